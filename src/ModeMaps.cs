using System;
using System.Collections.Generic;

/// <summary>
/// The scenes of one game mode and the points its score gives per hit and takes per miss.
/// </summary>
[Serializable]
public class ModeMaps {
	public GameMode mode;
	public List<string> scene_names;
	public int pointsPerHit;
	public int pointsPerMiss;
}
