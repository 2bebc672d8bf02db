using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new engine with its own HOME (with Documents in it), never the real home.
/// </summary>
public abstract class GameTest : IDisposable {
	protected readonly string home;

	protected GameTest() {
		home = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(home, "Documents"));
		Environment.SetEnvironmentVariable("HOME", home);
		Engine.Reset();
		Commands.Reset();
	}

	/// <summary>
	/// Boots the scene as the example does, then plays the commands.
	/// </summary>
	protected static void Play(string scene, params string[] lines) {
		Scenes.Boot(scene);
		Run(lines);
	}

	protected static void Run(params string[] lines) {
		foreach (string line in lines)
			Commands.Run(line);
	}

	/// <summary>
	/// The text of the named active object on the screen, as `show` prints it.
	/// </summary>
	protected static string Shown(string name) {
		return Commands.Show().Where(t => t.StartsWith(name + ": ")).Select(t => t.Substring(name.Length + 2)).FirstOrDefault();
	}

	/// <summary>
	/// A file of the game's folder under My Games.
	/// </summary>
	protected string GameFile(string file) {
		return Path.Combine(Directory.GetDirectories(Path.Combine(home, "Documents", "My Games")).Single(), file);
	}

	public void Dispose() {
		Engine.Reset();
		Environment.SetEnvironmentVariable("HOME", null);
		Directory.Delete(home, true);
	}
}
