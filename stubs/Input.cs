// Stand-in for the engine's keyboard and mouse input: Input and KeyCode, with the state set by the example between frames.
using System.Collections.Generic;

namespace UnityEngine {

	public enum KeyCode {
		None,
		Backspace,
		Tab,
		Return,
		Escape,
		Space,
		Delete,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
	}

	// Held state changes only through SetKey/SetMouseButton. A press or release made between two
	// frames is the Down or Up edge of the next frame only (BeginFrame to EndFrame), so a press and a
	// release made before one frame give both edges in that frame. Axes hold until the end of the
	// next frame.
	public static class Input {
		const int mouseButtons = 7;

		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> pressedSince = new HashSet<KeyCode>();
		static HashSet<KeyCode> releasedSince = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> up = new HashSet<KeyCode>();

		static bool[] mouseHeld = new bool[mouseButtons];
		static bool[] mousePressedSince = new bool[mouseButtons];
		static bool[] mouseDown = new bool[mouseButtons];

		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKey(KeyCode key) {
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			return down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key) {
			return up.Contains(key);
		}

		public static bool GetMouseButton(int button) {
			return button >= 0 && button < mouseButtons && mouseHeld[button];
		}

		public static bool GetMouseButtonDown(int button) {
			return button >= 0 && button < mouseButtons && mouseDown[button];
		}

		// "Mouse X", "Mouse Y": the movement set for this frame; 0 when none was set.
		public static float GetAxis(string axisName) {
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		// A key or mouse button held, or pressed this frame.
		public static bool anyKey {
			get {
				if (held.Count > 0 || down.Count > 0) {
					return true;
				}
				for (int i = 0; i < mouseButtons; i++) {
					if (mouseHeld[i] || mouseDown[i]) {
						return true;
					}
				}
				return false;
			}
		}

		public static void SetKey(KeyCode key, bool isHeld) {
			if (isHeld && held.Add(key)) {
				pressedSince.Add(key);
			} else if (!isHeld && held.Remove(key)) {
				releasedSince.Add(key);
			}
		}

		public static void SetMouseButton(int button, bool isHeld) {
			if (isHeld && !mouseHeld[button]) {
				mousePressedSince[button] = true;
			}
			mouseHeld[button] = isHeld;
		}

		public static void SetAxis(string axisName, float value) {
			axes[axisName] = value;
		}

		public static void BeginFrame() {
			down = pressedSince;
			up = releasedSince;
			pressedSince = new HashSet<KeyCode>();
			releasedSince = new HashSet<KeyCode>();
			for (int i = 0; i < mouseButtons; i++) {
				mouseDown[i] = mousePressedSince[i];
				mousePressedSince[i] = false;
			}
		}

		public static void EndFrame() {
			down.Clear();
			up.Clear();
			for (int i = 0; i < mouseButtons; i++) {
				mouseDown[i] = false;
			}
			axes.Clear();
		}

		public static void Reset() {
			held.Clear();
			pressedSince.Clear();
			releasedSince.Clear();
			down.Clear();
			up.Clear();
			for (int i = 0; i < mouseButtons; i++) {
				mouseHeld[i] = false;
				mousePressedSince[i] = false;
				mouseDown[i] = false;
			}
			axes.Clear();
		}
	}
}
