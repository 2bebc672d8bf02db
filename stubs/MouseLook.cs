// Stand-in for the engine's first-person camera-look sample script (MouseLook), written from its callers.
using System;
using UnityEngine;
using XInputDotNetPure;

namespace UnityStandardAssets.Characters.FirstPerson {

	// Turns the character about Y by the horizontal look axis and the camera about X by the vertical
	// one, each times its sensitivity, starting from their current local rotations. The axes are
	// "Mouse X"/"Mouse Y", or the first pad's right stick when the gamepad is on. The camera's pitch
	// stays within 90 degrees up or down.
	[Serializable]
	public class MouseLook {
		public static float XSensitivity = 2f;
		public static float YSensitivity = 2f;

		const float maximumPitch = 90f;

		bool gamepad;

		public void Init(Transform character, Transform camera) {
		}

		public void LookRotation(Transform character, Transform camera) {
			float axisX;
			float axisY;
			if (gamepad) {
				GamePadState state = GamePad.GetState(PlayerIndex.One);
				axisX = state.ThumbSticks.Right.X;
				axisY = state.ThumbSticks.Right.Y;
			} else {
				axisX = Input.GetAxis("Mouse X");
				axisY = Input.GetAxis("Mouse Y");
			}
			float yaw = axisX * XSensitivity;
			float pitch = axisY * YSensitivity;

			character.localRotation = character.localRotation * Quaternion.Euler(0f, yaw, 0f);

			float current = camera.localEulerAngles.x;
			if (current > 180f) {
				current -= 360f;
			}
			float target = Mathf.Clamp(current - pitch, -maximumPitch, maximumPitch);
			camera.localRotation = camera.localRotation * Quaternion.Euler(target - current, 0f, 0f);
		}

		// Locked: the cursor is held and hidden; unlocked: free and shown.
		public void SetCursorLock(bool value) {
			Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.None;
			Cursor.visible = !value;
		}

		// Sets the static sensitivities; gamepad chooses where the axes come from.
		public void SetSensitivity(float x, float y, bool gamepad) {
			XSensitivity = x;
			YSensitivity = y;
			this.gamepad = gamepad;
		}
	}
}
