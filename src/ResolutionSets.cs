using UnityEngine;

/// <summary>
/// Screen resolutions offered for each aspect ratio; the options store an index into one of them.
/// </summary>
public static class ResolutionSets {
	public static Vector2[] mode4_3 = {
		new Vector2(800, 600),
		new Vector2(1024, 768),
		new Vector2(1152, 864),
		new Vector2(1280, 960),
		new Vector2(1400, 1050),
		new Vector2(1600, 1200),
	};

	public static Vector2[] mode16_9 = {
		new Vector2(1280, 720),
		new Vector2(1366, 768),
		new Vector2(1600, 900),
		new Vector2(1920, 1080),
		new Vector2(2560, 1440),
		new Vector2(3840, 2160),
	};

	public static Vector2[] mode16_10 = {
		new Vector2(1280, 800),
		new Vector2(1440, 900),
		new Vector2(1680, 1050),
		new Vector2(1920, 1200),
		new Vector2(2560, 1600),
	};
}
