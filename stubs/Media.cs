// Stand-in for the engine's screen, display settings and media: Screen, Resolution, QualitySettings, Cursor, GUI, Texture, Texture2D, Sprite, Material, Font, AudioClip, AudioSource, Renderer, LineRenderer, TextMesh, CanvasGroup.
using System;
using System.Globalization;

namespace UnityEngine {

	public struct Resolution {
		public int width;
		public int height;
	}

	// A 1920 x 1080 monitor; SetResolution and fullScreen only store their values.
	public static class Screen {
		static int m_width = 1920;
		static int m_height = 1080;
		static bool m_fullScreen = true;

		public static int width { get { return m_width; } }
		public static int height { get { return m_height; } }

		public static bool fullScreen {
			get { return m_fullScreen; }
			set { m_fullScreen = value; }
		}

		// The monitor's own resolution, whatever the window's.
		public static Resolution currentResolution {
			get { return new Resolution { width = 1920, height = 1080 }; }
		}

		public static void SetResolution(int width, int height, bool fullscreen) {
			m_width = width;
			m_height = height;
			m_fullScreen = fullscreen;
		}

		public static void Reset() {
			m_width = 1920;
			m_height = 1080;
			m_fullScreen = true;
		}
	}

	public static class QualitySettings {
		static int level;

		public static int vSyncCount { get; set; }

		public static void SetQualityLevel(int index) {
			level = index;
		}

		public static int GetQualityLevel() {
			return level;
		}
	}

	public enum CursorLockMode {
		None,
		Locked,
		Confined
	}

	public static class Cursor {
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; } = CursorLockMode.None;
	}

	// Immediate-mode drawing: nothing is drawn here.
	public static class GUI {
		public static void DrawTexture(Rect position, Texture image) {
		}
	}

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object {
	}

	public class Material : Object {
	}

	public class Font : Object {
		public Font() {
		}

		public Font(string name) {
			this.name = name;
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name) {
			this.name = name;
		}
	}

	// Nothing is heard: what it plays is written to standard error as
	// "audio: <object name> plays <clip name> at <volume>".
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		public void Play() {
			Report(clip, volume);
		}

		// volumeScale scales the source's volume.
		public void PlayOneShot(AudioClip clip, float volumeScale) {
			Report(clip, volume * volumeScale);
		}

		void Report(AudioClip played, float atVolume) {
			if (played == null) {
				return;
			}
			Console.Error.WriteLine("audio: " + gameObject.name + " plays " + played.name + " at " + atVolume.ToString(CultureInfo.InvariantCulture));
		}
	}

	public class Renderer : Component {
		public bool enabled { get; set; } = true;
	}

	public class LineRenderer : Renderer {
	}

	// Text shown in the world.
	public class TextMesh : Component {
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class CanvasGroup : Behaviour {
		float m_alpha = 1f;

		// Kept within 0..1.
		public float alpha {
			get { return m_alpha; }
			set { m_alpha = Mathf.Clamp01(value); }
		}
	}
}

namespace UnityEngine.Audio {
	// Only holds the namespace that the scripts import.
	public class AudioMixer : Object {
	}
}
