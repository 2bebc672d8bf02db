/*
 * Polls an XInput gamepad once per frame and answers button queries for the rest of the game.
 * Update keeps the previous and the current state, so the Down and Up queries find the frame a
 * button changed, while the Pressed and Released queries look at the current state only. The fire
 * queries test the one button chosen in OptionsManager.fireButton, and the restart and menu
 * queries are fixed to A and Start. Other scripts reach the component through getInstance, which
 * is assigned in Start.
 */
using UnityEngine;

//Используется библиотека для управления геймпадом XInput
using XInputDotNetPure;

public class GamepadInput : MonoBehaviour {

	/// <summary>
	/// Stays null until Start has run; GameManager.Update and LightningGun call through it every
	/// frame.
	/// </summary>
	public static GamepadInput getInstance;


	//Состояние контроллера
	public GamePadState state;
	private bool playerIndexSet = false;
	private PlayerIndex playerIndex;



	//Состояние контроллера в прошлом обновлении
	public GamePadState prevState;

	
	private void Start() {
		getInstance = this;
	}
	void Update () {
		//Если контроллер не подключен, ищет его
		if(!prevState.IsConnected) {
			// Scans player slots 0 to 3 only while the previous state shows no connection; with no
			// break, the highest connected slot wins.
			for(int i = 0; i < 4; ++i) {
				PlayerIndex testPlayerIndex = (PlayerIndex)i;
				GamePadState testState = GamePad.GetState(testPlayerIndex);
				if(testState.IsConnected) {
					Debug.Log(string.Format("GamePad found {0}", testPlayerIndex));
					playerIndex = testPlayerIndex;
					playerIndexSet = true;
				}
			}
		}
		
		//Получает состояние контроллера, в случае если он присоединён
 		prevState = state;
		// Until a pad is found, playerIndex keeps its enum default.
		state = GamePad.GetState(playerIndex);
	}

	/// <summary>
	/// True on every frame while the button named by OptionsManager.fireButton is held. The name is
	/// matched against the GamepadFireButtons labels. A trigger counts as held at any value above
	/// zero.
	/// </summary>
	public bool FireButtonPressed() {
		if(state.Buttons.A == ButtonState.Pressed && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Button_A ||
			state.Buttons.B == ButtonState.Pressed && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Button_B ||
			state.Buttons.X == ButtonState.Pressed && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Button_X ||
			state.Buttons.Y == ButtonState.Pressed && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Button_Y ||
			state.Triggers.Left > 0.0f && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Left_Trigger ||
			state.Triggers.Right > 0.0f && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Right_Trigger ||
			state.Buttons.LeftShoulder == ButtonState.Pressed && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Left_Bumper ||
			state.Buttons.RightShoulder == ButtonState.Pressed && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Right_Bumper)
			return true;

		return false;
	}
	/// <summary>
	/// Level check, not an edge: true on every frame the chosen button is up, and a trigger counts
	/// as released only at exactly zero.
	/// </summary>
	public bool FireButtonReleased() {
		if(state.Buttons.A == ButtonState.Released && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Button_A ||
			state.Buttons.B == ButtonState.Released && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Button_B ||
			state.Buttons.X == ButtonState.Released && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Button_X ||
			state.Buttons.Y == ButtonState.Released && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Button_Y ||
			state.Triggers.Left == 0.0f && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Left_Trigger||
			state.Triggers.Right == 0.0f && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Right_Trigger ||
			state.Buttons.LeftShoulder == ButtonState.Released && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Left_Bumper ||
			state.Buttons.RightShoulder == ButtonState.Released && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Right_Bumper)
			return true;

		return false;
	}
	/// <summary>
	/// True only on the first frame of a press, e.g. Right_Trigger reading 0.3 now after 0 in the
	/// previous frame; a trigger that never returns to exactly 0 does not fire again.
	/// </summary>
	public bool FireButtonDown() {

		if((state.Buttons.A == ButtonState.Pressed && prevState.Buttons.A == ButtonState.Released) && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Button_A ||
			(state.Buttons.B == ButtonState.Pressed && prevState.Buttons.B == ButtonState.Released) && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Button_B||
			(state.Buttons.X == ButtonState.Pressed && prevState.Buttons.X == ButtonState.Released) && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Button_X||
			(state.Buttons.Y == ButtonState.Pressed && prevState.Buttons.Y == ButtonState.Released) && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Button_Y||
			(state.Triggers.Left > 0.0f && prevState.Triggers.Left == 0.0f) && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Left_Trigger||
			(state.Triggers.Right > 0.0f && prevState.Triggers.Right == 0.0f) && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Right_Trigger ||
			(state.Buttons.LeftShoulder == ButtonState.Pressed && prevState.Buttons.LeftShoulder == ButtonState.Released) && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Left_Bumper||
			(state.Buttons.RightShoulder == ButtonState.Pressed && prevState.Buttons.RightShoulder == ButtonState.Released) && OptionsManager.getInstnce.fireButton == GamepadFireButtons.Right_Bumper)
			return true;

		return false;
	}
	
	/// <summary>
	/// Edge on the A button, whatever fireButton is set to: true on the frame A goes from pressed
	/// to released.
	/// </summary>
	public bool RestartButtonUp() {
		if((state.Buttons.A == ButtonState.Released && prevState.Buttons.A == ButtonState.Pressed))
			return true;

		return false;
	}
	public bool RestartButtonDown() {
		if((state.Buttons.A == ButtonState.Pressed && prevState.Buttons.A == ButtonState.Released))
			return true;

		return false;
	}
    /// <summary>
    /// True on the single frame Start goes down, which GameManager uses to toggle the pause panel.
    /// </summary>
    public bool MenuButtonDown() {
        if ((state.Buttons.Start == ButtonState.Pressed && prevState.Buttons.Start == ButtonState.Released))
            return true;

        return false;
    }
}
