/*
 * Draws the chosen crosshair texture at the centre of the screen with the immediate-mode GUI. Its
 * size is computed once in Start from GameController's crosshair-size setting. It draws while a
 * round is not over or a countdown is running, and never for weapon_type 2, where Scope_Controller
 * fades in its scope overlay instead.
 */
using UnityEngine;

public class CroshAir : MonoBehaviour {
	public Texture2D crosshair;
	public Texture2D crosshair_1;
	public Texture2D crosshair_2;
	public Texture2D crosshair_3;
	public float crosshair_width;
	public float crosshair_height;
	float scope_width;
	public Texture2D scope_1;

	void Start () {
		// Example: with a size of 0.5 the divisor is 50 - 20 = 30, so a 1080-pixel-high screen
		// gives a 36-pixel square. A size of 1 gives 108 pixels, and 0 gives 21.6. A size of 1.25
		// makes the divisor zero.
		crosshair_height = Screen.height / (50 - 40 * GameController.tmp_cross_size);
		crosshair_width = Screen.height / (50 - 40 * GameController.tmp_cross_size);
	}

	void OnGUI() {
		if(Scene_Controller.game_end == 0 || Scene_Controller.start_event == 1){
			if(shooting.weapon_type != 2){
				// Only types 0 to 3 have a texture. Any other value, such as the type 4 that
				// CrossAirPreview hides, draws nothing.
				if (GameController.tmp_cross_type == 0) {
					GUI.DrawTexture (new Rect (Screen.width / 2 - crosshair_width / 2, Screen.height / 2 - (crosshair_height / 2), crosshair_width, crosshair_height), crosshair);
				}
				if(GameController.tmp_cross_type == 1){
					GUI.DrawTexture(new Rect(Screen.width / 2 - crosshair_width / 2, Screen.height / 2 - (crosshair_height / 2), crosshair_width, crosshair_height), crosshair_1);
				}
				if(GameController.tmp_cross_type == 2){
					GUI.DrawTexture(new Rect(Screen.width / 2 - crosshair_width / 2, Screen.height / 2 - (crosshair_height / 2), crosshair_width, crosshair_height), crosshair_2);
				}
				if(GameController.tmp_cross_type == 3){
					GUI.DrawTexture(new Rect(Screen.width / 2 - crosshair_width / 2, Screen.height / 2 - (crosshair_height / 2), crosshair_width, crosshair_height), crosshair_3);
				}
			}
		}
	}
}
