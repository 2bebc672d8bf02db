// Stand-in for the XInput gamepad library (XInputDotNetPure): four pad slots whose state the example sets.
using System;
using System.Collections.Generic;

namespace XInputDotNetPure {

	public enum PlayerIndex {
		One,
		Two,
		Three,
		Four
	}

	// Released is the default, so an empty state reads every button released.
	public enum ButtonState {
		Released = 0,
		Pressed = 1
	}

	public struct GamePadButtons {
		public ButtonState A { get; internal set; }
		public ButtonState B { get; internal set; }
		public ButtonState X { get; internal set; }
		public ButtonState Y { get; internal set; }
		public ButtonState Start { get; internal set; }
		public ButtonState LeftShoulder { get; internal set; }
		public ButtonState RightShoulder { get; internal set; }
	}

	// 0 (released) to 1 (fully pressed).
	public struct GamePadTriggers {
		public float Left { get; internal set; }
		public float Right { get; internal set; }
	}

	// -1 to 1 on each axis; the stand-in's sticks stay centred.
	public struct GamePadThumbSticks {
		public struct StickValue {
			public float X { get; internal set; }
			public float Y { get; internal set; }
		}

		public StickValue Right { get; internal set; }
	}

	public struct GamePadState {
		public bool IsConnected { get; internal set; }
		public GamePadButtons Buttons { get; internal set; }
		public GamePadTriggers Triggers { get; internal set; }
		public GamePadThumbSticks ThumbSticks { get; internal set; }
	}

	// A pad not connected reads all released and 0, whatever was set on it.
	public static class GamePad {
		class Pad {
			public bool connected;
			public HashSet<string> pressed = new HashSet<string>();
			public float leftTrigger, rightTrigger;
		}

		static readonly string[] buttonNames = { "A", "B", "X", "Y", "Start", "LeftShoulder", "RightShoulder" };

		static Pad[] pads = NewPads();

		static Pad[] NewPads() {
			return new Pad[] { new Pad(), new Pad(), new Pad(), new Pad() };
		}

		public static GamePadState GetState(PlayerIndex playerIndex) {
			Pad pad = pads[(int)playerIndex];
			if (!pad.connected) {
				return new GamePadState();
			}
			GamePadButtons buttons = new GamePadButtons {
				A = State(pad, "A"),
				B = State(pad, "B"),
				X = State(pad, "X"),
				Y = State(pad, "Y"),
				Start = State(pad, "Start"),
				LeftShoulder = State(pad, "LeftShoulder"),
				RightShoulder = State(pad, "RightShoulder")
			};
			return new GamePadState {
				IsConnected = true,
				Buttons = buttons,
				Triggers = new GamePadTriggers { Left = pad.leftTrigger, Right = pad.rightTrigger }
			};
		}

		static ButtonState State(Pad pad, string name) {
			return pad.pressed.Contains(name) ? ButtonState.Pressed : ButtonState.Released;
		}

		public static void Connect(PlayerIndex playerIndex, bool connected) {
			pads[(int)playerIndex].connected = connected;
		}

		// name: A, B, X, Y, Start, LeftShoulder or RightShoulder (any letter case).
		public static void SetButton(PlayerIndex playerIndex, string name, bool pressed) {
			string button = Array.Find(buttonNames, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
			if (button == null) {
				throw new ArgumentException("No gamepad button named " + name, "name");
			}
			if (pressed) {
				pads[(int)playerIndex].pressed.Add(button);
			} else {
				pads[(int)playerIndex].pressed.Remove(button);
			}
		}

		public static void SetTrigger(PlayerIndex playerIndex, bool right, float value) {
			if (right) {
				pads[(int)playerIndex].rightTrigger = value;
			} else {
				pads[(int)playerIndex].leftTrigger = value;
			}
		}

		// Every pad disconnected and released.
		public static void Reset() {
			pads = NewPads();
		}
	}
}
