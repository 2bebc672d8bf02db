/*
 * Captures a gamepad button for the fire action by polling the controller each frame after
 * PrepareSetup is called. PrepareSetup saves the label's current text, shows a prompt and enables
 * the component so Update runs. Update writes into the label the GamepadFireButtons name of the
 * first input it finds pressed, then disables itself. Pressing a keyboard or mouse key instead
 * restores the saved text and ends the capture.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

public class SelectGamepadKey : MonoBehaviour
{
    public Text fireButtonText;
    private String previousKey;

    public void PrepareSetup()
    {
        previousKey = fireButtonText.text;
        fireButtonText.text = "PRESS ANY BUTTON";
        // Enabling the component starts the per-frame polling in Update; each branch there
        // disables it again to end the capture.
        enabled = true;
    }

    private void Update()
    {
        // Inputs are checked in a fixed order: A, B, X, Y, right trigger, left trigger, left
        // bumper, right bumper. When several are held, the earliest in that order wins.
        if (GamepadInput.getInstance.state.Buttons.A == ButtonState.Pressed)
        {
            fireButtonText.text = GamepadFireButtons.Button_A;
            enabled = false;
            return;
        }
        if (GamepadInput.getInstance.state.Buttons.B == ButtonState.Pressed)
        {
            fireButtonText.text = GamepadFireButtons.Button_B;
            enabled = false;
            return;
        }
        if (GamepadInput.getInstance.state.Buttons.X == ButtonState.Pressed)
        {
            fireButtonText.text = GamepadFireButtons.Button_X;
            enabled = false;
            return;
        }
        if (GamepadInput.getInstance.state.Buttons.Y == ButtonState.Pressed)
        {
            fireButtonText.text = GamepadFireButtons.Button_Y;
            enabled = false;
            return;
        }
        // Any trigger travel above zero counts as a press.
        if (GamepadInput.getInstance.state.Triggers.Right > 0)
        {
            fireButtonText.text = GamepadFireButtons.Right_Trigger;
            enabled = false;
            return;
        }
        if (GamepadInput.getInstance.state.Triggers.Left > 0)
        {
            fireButtonText.text = GamepadFireButtons.Left_Trigger;
            enabled = false;
            return;
        }
        if (GamepadInput.getInstance.state.Buttons.LeftShoulder == ButtonState.Pressed)
        {
            fireButtonText.text = GamepadFireButtons.Left_Bumper;
            enabled = false;
            return;
        }
        if (GamepadInput.getInstance.state.Buttons.RightShoulder == ButtonState.Pressed)
        {
            fireButtonText.text = GamepadFireButtons.Right_Bumper;
            enabled = false;
            return;
        }
        // Reached only when none of the gamepad inputs above is pressed. It cancels the capture
        // and puts back the text saved by PrepareSetup.
        if (Input.anyKey)
        {
            fireButtonText.text = previousKey;
            enabled = false;
            return;
        }
    }
}

/// <summary>
/// Names written into the fire-button label when a capture succeeds.
/// </summary>
public static class GamepadFireButtons
{
    public static String Button_A = "Button A";
    public static String Button_B = "Button B";
    public static String Button_X = "Button X";
    public static String Button_Y = "Button Y";
    public static String Left_Trigger = "Left Trigger";
    public static String Right_Trigger = "Right Trigger";
    public static String Left_Bumper = "Left Bumper";
    public static String Right_Bumper = "Right Bumper";
}
