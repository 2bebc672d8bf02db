// Stand-in for the engine's small runtime services: Time, SceneManager, Application, Debug and the inspector attributes.
using System;
using System.IO;

namespace UnityEngine {

	// A fixed step of 1/60 s per frame; deltaTime and time follow timeScale.
	public static class Time {
		const float Step = 1f / 60f;
		static double s_time;
		static int s_frameCount;

		public static float timeScale { get; set; } = 1f;

		public static float time {
			get { return (float)s_time; }
		}

		public static float deltaTime {
			get { return Step * timeScale; }
		}

		internal static int frameCount {
			get { return s_frameCount; }
		}

		internal static double exactTime {
			get { return s_time; }
		}

		internal static void Advance() {
			s_frameCount++;
			s_time += deltaTime;
		}

		internal static void Reset() {
			s_time = 0;
			s_frameCount = 0;
			timeScale = 1f;
		}
	}

	public static class Application {
		static bool s_quit;

		// The folder "Data" beside the build.
		public static string dataPath {
			get {
				string path = Path.Combine(AppContext.BaseDirectory, "Data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static bool runInBackground { get; set; }

		public static int targetFrameRate { get; set; } = -1;

		// Set by Quit; the example ends its loop on it.
		public static bool isQuitRequested {
			get { return s_quit; }
		}

		public static void Quit() {
			s_quit = true;
		}

		public static void LoadLevel(string name) {
			SceneManagement.SceneManager.LoadScene(name);
		}

		internal static void Reset() {
			s_quit = false;
			runInBackground = false;
			targetFrameRate = -1;
		}
	}

	// Writes to standard error, so that standard output stays the game's screen.
	public static class Debug {
		public static void Log(object message) {
			Console.Error.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message) {
			Console.Error.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
		}

		internal static void LogException(Exception e) {
			Console.Error.WriteLine("Exception: " + e);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute {
		public readonly string header;

		public HeaderAttribute(string header) {
			this.header = header;
		}
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		// At the end of the current frame, or at once when no frame is running.
		public static void LoadScene(string sceneName) {
			Engine.RequestScene(sceneName);
		}
	}
}
