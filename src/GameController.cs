/*
 * Holds the game-wide settings in static fields that the other scripts read and write directly.
 * Start keeps a single tagged instance and loads each saved setting from PlayerPrefs into both its
 * cur_ and tmp_ copies, writing the default when a key is missing. It then fills the level table,
 * clears Scene_Controller's round flags and survives scene loads. Update notices a change of
 * game_mode, selects that mode's first level and rebuilds save_name, which Score_Controller uses
 * as the PlayerPrefs key for the best score.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
	public static int difficulty = 1;
	public static int game_mode = 5;
	public static int old_game_mode = 5;
	public static string save_name;
	public static int old_level = 0;
	public static string level_name = "hall_classic";
	/// <summary>
	/// The table is indexed [game_mode, level]. Only rows 1 to 6 are filled, and Update reads
	/// column 0.
	/// </summary>
	public static string[,] levels = new string[20,20];
	public AudioClip music_track;
	AudioSource game_music;
	public static float music_volume;
	public static int options_mode = 5;

	public static int tmp_game_sens = 0;
	public static int cur_game_sens = 0;

	public static float tmp_sensitivity = 2.5f;
	public static float cur_sensitivity = 2.5f;

	public static float tmp_musvolume = 0;
	public static float cur_musvolume = 0;

	public static float tmp_gamevolume = 0.7f;
	public static float cur_gamevolume = 0.7f;

	public static int tmp_cross_type = 0;
	public static int cur_cross_type = 0;

	public static float tmp_cross_size = 0.5f;
	public static float cur_cross_size = 0.5f;

	void Start () {
		game_music = GetComponent<AudioSource>();
		// The count includes this object, so a second copy arriving with a reloaded scene removes
		// itself. Destroy is deferred, so the rest of Start still runs for that copy.
		if (GameObject.FindGameObjectsWithTag("Game_Controller").Length > 1) {
			Destroy(gameObject, 0);
		}

		// Each tmp_ value is the one the settings fields and the crosshair code read. Both copies
		// start from the saved value, or stay at their initialisers when no key exists yet.
		if (PlayerPrefs.HasKey ("saved_game_sens")) {
			cur_game_sens = PlayerPrefs.GetInt("saved_game_sens");	
			tmp_game_sens = cur_game_sens;
		} else {
			PlayerPrefs.SetInt ("saved_game_sens", 0);
		}

		if (PlayerPrefs.HasKey ("saved_sensitivity")) {
			cur_sensitivity = PlayerPrefs.GetFloat("saved_sensitivity");	
			tmp_sensitivity = cur_sensitivity;
		} else {
			PlayerPrefs.SetFloat ("saved_sensitivity", 2.5f);
		}
		if (PlayerPrefs.HasKey ("saved_musvolume")) {
			cur_musvolume = PlayerPrefs.GetFloat("saved_musvolume");	
			tmp_musvolume = cur_musvolume;
		} else {
			PlayerPrefs.SetFloat ("saved_musvolume", 0);
		}
		if (PlayerPrefs.HasKey ("saved_gamevolume")) {
			cur_gamevolume = PlayerPrefs.GetFloat("saved_gamevolume");	
			tmp_gamevolume = cur_gamevolume;
		} else {
			PlayerPrefs.SetFloat ("saved_gamevolume", 0.7f);
		}
		if (PlayerPrefs.HasKey ("saved_cross_type")) {
			cur_cross_type = PlayerPrefs.GetInt("saved_cross_type");	
			tmp_cross_type = cur_cross_type;
		} else {
			PlayerPrefs.SetInt ("saved_cross_type", 0);
		}
		if (PlayerPrefs.HasKey ("saved_cross_size")) {
			cur_cross_size = PlayerPrefs.GetFloat("saved_cross_size");	
			tmp_cross_size = cur_cross_size;
		} else {
			PlayerPrefs.SetFloat ("saved_cross_size", 0.5f);
		}

		levels[1,0] = "a_plant_simple";
		levels[1,1] = "b_plant_simple";
		levels[1,2] = "box_long_simple";

		levels[2,0] = "hall_strafing";

		levels[3,0] = "b_plant_penta";
		levels[3,1] = "a_plant_penta";
		levels[3,2] = "box_long_penta";

		levels[4,0] = "hall_reflex";

		levels[5,0] = "hall_classic";

		levels[6,0] = "hall_fastaim";

		Scene_Controller.game_end = 0;
		Scene_Controller.start_event = 0;
		Scene_Controller.game_start = 0;

		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// Only records the mode. Update applies the level change on the next frame.
	/// </summary>
	public void SetGameMode(int val) {
		game_mode = val;
	}

	void Update () {
		// old_game_mode starts equal to game_mode (5), so the default "hall_classic" already
		// matches levels[5,0] and no switch happens on the first frame.
		if(old_game_mode != game_mode){
			level_name = levels[game_mode, 0];
			difficulty = 1;
			old_level = 0;
			old_game_mode = game_mode;
		}

		// The music volume is reread from PlayerPrefs every frame, so a saved change takes effect
		// without a restart.
		music_volume = PlayerPrefs.GetFloat ("saved_musvolume");
		game_music.volume = music_volume;

		// Example: "hall_classic", mode 5 and difficulty 1 give the key "hall_classic51", so each
		// level, mode and difficulty keeps its own best score.
		save_name = level_name + game_mode + difficulty;
	}
}
