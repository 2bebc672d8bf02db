/*
 * Runs the training round for six modes, and Update dispatches on a game_mode copied from
 * GameController. The round is a cycle of static flags shared with Score_Controller and CroshAir.
 * Pressing R sets start_event and starts a countdown of start_timer seconds. When the countdown
 * runs out, game_start is set and real_time counts down from round_time; at zero, game_end is set.
 * Modes 1, 2 and 4 drive targets already in the scene through their target_controller flags. Modes
 * 3, 5 and 6 spawn prefabs and destroy them when the round ends. Escape clears every flag and
 * returns to the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene_Controller : MonoBehaviour {
	/// <summary>
	/// Spawn prefabs for mode 3. They are shuffled at the start of each wave, and the array length
	/// is the most targets a wave holds.
	/// </summary>
	public GameObject[] WayHolder;
	int target_count = 0;
	float spawn_timer;
	float spawn_time = 2.0f;
	int spawn_randomed = 0;
	/// <summary>
	/// Mode 3 spawns while this is 1. It is cleared when a wave is full and set again when every
	/// target is gone.
	/// </summary>
	int need_spawn = 1;
	float spawn_delay;

	/// <summary>
	/// Mode 3 sets this from ammo. A mode change and Escape set it back to 1.
	/// </summary>
	public static int canshoot = 1;
	public static float start_timer = 2.0f;
	public static float round_time = 180.0f;
	public static int game_mode = 6;
	public static int ammo = 7;
	public static int lives = 5;
	GameObject live_target;
	/// <summary>
	/// A value of 1 asks the current mode to move or reset the live target on its next frame. Each
	/// handler clears it after acting on it.
	/// </summary>
	public static int need_update_target;
	GameObject[] target;
	float live_targets = 0.0f;
	public static int start_event = 0;
	public static int game_start = 0;
	public static int game_end = 0;
	public static float start_real_time;
	public static float real_time;
	public target_controller live_targetScript; 
	int target_num_new;
	int target_num_old;

	public AudioClip game_start_sound;
	AudioSource game_sounds;

	/// <summary>
	/// The classic level, from 0 to 11. It is shown to the player as train_level + 1.
	/// </summary>
	public static int train_level = 0;
	/// <summary>
	/// Seconds remaining before the classic level next rises.
	/// </summary>
	float level_timer = 15.0f;
	int old_level = 0;

	public Transform classic_target;
	/// <summary>
	/// In mode 6 the round ends early when this many targets exist at a spawn tick.
	/// </summary>
	int fa_target_max = 10;
	/// <summary>
	/// The base spawn interval in mode 6. The difficulty shortens it by 0.1 s per step, so
	/// difficulty 1 gives 0.4 s and difficulty 2 gives 0.3 s.
	/// </summary>
	float fa_new_timer = 0.5f;
	int fa_target_summ = 0;
	float fa_cur_timer = 0.0f;
	public Transform fa_target;

	public GameObject fps_sens_object;
	float sound_volume;

	void Start () {
		game_sounds = GetComponent<AudioSource>();
		game_mode = GameController.game_mode;
		canshoot = 1;
		lives = 5;
		train_level = 0;
		need_update_target = 0;
		// Picks one scene target at random to be live. With no tagged targets, live_targetScript
		// keeps whatever the inspector assigned.
		if (GameObject.FindGameObjectsWithTag ("Target").Length > 0) {
			target = GameObject.FindGameObjectsWithTag ("Target");
			target_num_new = Random.Range (0, target.Length);
			live_target = target [target_num_new];
			live_targetScript = live_target.GetComponent<target_controller> ();
        }
        sound_volume = PlayerPrefs.GetFloat("saved_gamevolume");
    }

	void Update () {
		// These flags are static and outlive the scene, so they are reset here before the menu
		// loads. Destroying the persistent GameController stops it carrying over into the menu.
		if(Input.GetKeyDown (KeyCode.Escape)){
			Cursor.visible = true;
			game_start = 0;
			game_end = 0;
			Score_Controller.restart = 1;
			start_event = 0;
			need_update_target = 0;
			canshoot = 1;
			Destroy (GameObject.FindGameObjectWithTag("Game_Controller"), 0);
			Application.LoadLevel ("main_menu");
		}

		// Follows a mode change made while the scene runs and allows shooting again.
		if(game_mode != GameController.game_mode){
			game_mode = GameController.game_mode;
			canshoot = 1;
		}

		if(game_mode == 1){
			SimpleTraining();
		}

		if(game_mode == 2){
			StrafingTraining();
		}

		if(game_mode == 3){
			PentaTraining();
		}

		if(game_mode == 4){
			ReflexTraining();
		}
		
		if(game_mode == 5){
			ClassicTraining();
		}

		if(game_mode == 6){
			FastAimTraining();
		}
	}

	/// <summary>
	/// Moves the active flag from the current target to a different one chosen at random. The loop
	/// rerolls until the new index differs from the previous one.
	/// </summary>
	void SimpleTraining(){

		if (need_update_target == 1) {
			live_targetScript.is_active = 0;
			target_num_old = target_num_new;
			target_num_new = Random.Range (0, target.Length);
			while(target_num_old == target_num_new) {
				target_num_new = Random.Range (0, target.Length);
			}
			live_target = target [target_num_new];
			live_targetScript = live_target.GetComponent<target_controller> ();
			live_targetScript.is_active = 1;
			need_update_target = 0;
		}

		if(Input.GetKeyDown(KeyCode.R)){
			start_real_time = start_timer;
			start_event = 1;
		}

		if(start_event == 1){
			if(start_real_time <= 0){
				// Starting the round requests a target switch, so the first live target is
				// activated on the next frame.
				need_update_target = 1;
				real_time = round_time;
				Score_Controller.restart = 1;
				game_end = 0;
				game_start = 1;
				start_event = 0;
				game_sounds.PlayOneShot(game_start_sound, sound_volume);
			} else {
				start_real_time -= Time.deltaTime;
				// Keeps the live target inactive for the whole countdown.
				live_targetScript.is_active = 0;
			}
		}

		if(game_start == 1){
			if(real_time > 0){
				real_time -= Time.deltaTime;
			} else {
				real_time = 0;
				game_end = 1;
				game_start = 0;
			}
		} 

		if(game_end == 1){
			// Deactivates the live target on every frame while the round stays ended.
			live_targetScript.is_active = 0;
		}
	}

	/// <summary>
	/// Keeps one live target and, on request, sets its is_impact flag instead of switching to
	/// another target. The target is activated only when the countdown ends.
	/// </summary>
	void StrafingTraining(){
		if (need_update_target == 1) {
			live_targetScript.is_impact = 1;
			need_update_target = 0;
		}

		if(Input.GetKeyDown(KeyCode.R)){
			start_real_time = start_timer;
			start_event = 1;
		}

		if(start_event == 1){
			if(start_real_time <= 0){
				real_time = round_time;
				Score_Controller.restart = 1;
				game_end = 0;
				game_start = 1;
				live_targetScript.is_active = 1;
				start_event = 0;
				game_sounds.PlayOneShot(game_start_sound,sound_volume);
			} else {
				start_real_time -= Time.deltaTime;
				live_targetScript.is_active = 0;
			}
		}

		if(game_start == 1){
			if(real_time > 0){
				real_time -= Time.deltaTime;
			} else {
				real_time = 0;
				game_end = 1;
				game_start = 0;
			}
		} 

		if(game_end == 1){
			live_targetScript.is_active = 0;
		}
	}

	/// <summary>
	/// Spawns targets in waves from WayHolder. Shooting is allowed while ammo remains, and ammo
	/// refills to 7 whenever no targets are left.
	/// </summary>
	void PentaTraining(){
		if(ammo > 0){
			canshoot = 1;
		}else{
			canshoot = 0;
		}	

		if(Input.GetKeyDown(KeyCode.R)){
			start_real_time = start_timer;
			start_event = 1;
			game_start = 0;
			// R stops any running round at once and clears the remaining targets before the new
			// countdown.
			DestroyAllTarget();
		}

		if(start_event == 1){
			if(start_real_time <= 0){
				real_time = round_time;
				Score_Controller.restart = 1;
				game_end = 0;
				game_start = 1;
				start_event = 0;

				target_count = 0;
				spawn_timer = 0.0f;
				spawn_time = 2.0f;
				spawn_randomed = 0;
				need_spawn = 1;
				spawn_delay = 0.0f;
				game_sounds.PlayOneShot(game_start_sound,sound_volume);
			} else {
				start_real_time -= Time.deltaTime;
			}
		}

		if(game_start == 1){
			target_count = GameObject.FindGameObjectsWithTag("Target").Length;

			if(target_count < 1){
				need_spawn = 1;
				ammo = 7;
			}

			// Example with three prefabs: after spawn_timer runs out, the wave is shuffled once,
			// then one prefab is spawned at index target_count every 0.15 to 0.3 s. At three live
			// targets the else branch closes the wave and waits for the field to be cleared.
			if(target_count < WayHolder.Length ){
				if(need_spawn == 1){
					if (spawn_timer <= 0){	
						if(spawn_randomed == 0) {
							// Fisher-Yates shuffle: each slot swaps with a random slot at or after
							// it, giving every order the same chance.
							for (int t = 0; t < WayHolder.Length; t++) {
								GameObject tmp = WayHolder [t];
								int r = Random.Range (t, WayHolder.Length);
								WayHolder [t] = WayHolder [r];
								WayHolder [r] = tmp;
							}
							game_sounds.PlayOneShot(game_start_sound,sound_volume);
							spawn_randomed = 1;
						}
						if (spawn_delay <= 0) {
							if (target_count < WayHolder.Length) {
								Instantiate (WayHolder [target_count]);
								spawn_delay = Random.Range (0.15f, 0.3f);
							}
						} else {
							spawn_delay -= Time.deltaTime;
						}
					} else {
						spawn_timer -= Time.deltaTime;
					}
				}
			} else {
				// Primes a 2-second pause before the next wave and forces a fresh shuffle.
				spawn_timer = spawn_time;
				spawn_randomed = 0;
				need_spawn = 0;
				spawn_delay = 0.0f;
			}	

			if(real_time > 0){
				real_time -= Time.deltaTime;
			} else {
				real_time = 0;
				game_end = 1;
				game_start = 0;
			}
		}

		if(game_end == 1){
			DestroyAllTarget();
		}
	}

	/// <summary>
	/// On request, clears is_active and is_new on the current live target without choosing another
	/// one.
	/// </summary>
	void ReflexTraining(){
		if (need_update_target == 1) {
			live_targetScript.is_active = 0;
			live_targetScript.is_new = 0;
			need_update_target = 0;
		}

		if(Input.GetKeyDown(KeyCode.R)){
			start_real_time = start_timer;
			start_event = 1;
		}

		if(start_event == 1){
			if(start_real_time <= 0){
				real_time = round_time;
				Score_Controller.restart = 1;
				game_end = 0;
				game_start = 1;
				start_event = 0;
				game_sounds.PlayOneShot(game_start_sound, sound_volume);
			} else {
				start_real_time -= Time.deltaTime;
				live_targetScript.is_active = 0;
			}
		}

		if(game_start == 1){
			if(real_time > 0){
				real_time -= Time.deltaTime;
			} else {
				real_time = 0;
				game_end = 1;
				game_start = 0;
			}
		} 

		if(game_end == 1){
			live_targetScript.is_active = 0;
		}
	}


	/// <summary>
	/// Keeps 3 + train_level classic targets alive, spawning at most one per frame. The level rises
	/// every 15 s up to 11, so there are at most 14 targets. Losing all lives ends the round early.
	/// Example: at train_level 2, targets are topped up to 5.
	/// </summary>
	void ClassicTraining(){
		if(game_start == 1){
			if(old_level != train_level){
				// Every new level restores 5 lives.
				lives = 5;
				old_level = train_level;
			}
			if(lives <= 0){
				game_end = 1;
				game_start = 0;
			}
			
			if(level_timer <= 0){
				if(train_level < 11){
					train_level++;
				}
				level_timer = 15.0f;
			} else {
				level_timer -= Time.deltaTime;
			}
		}

		if(game_start == 1){
			target = GameObject.FindGameObjectsWithTag("Target");
			if(target.Length < (3 + train_level) ){
				Instantiate(classic_target, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
			}
		}

		if(Input.GetKeyDown(KeyCode.R)){
			start_real_time = start_timer;
			start_event = 1;
		}

		if(start_event == 1){
			if(start_real_time <= 0){
				real_time = round_time;
				Score_Controller.restart = 1;
				lives = 5;
				level_timer = 15.0f;
				train_level = 0;
				game_end = 0;
				game_start = 1;
				start_event = 0;
				game_sounds.PlayOneShot(game_start_sound,sound_volume);
			} else {
				start_real_time -= Time.deltaTime;
			}
		}

		if(game_start == 1){
			if(real_time > 0){
				real_time -= Time.deltaTime;
			} else {
				real_time = 0;
				game_end = 1;
				game_start = 0;
			}
		}
		
		// Clears every tagged target on each frame while the round stays ended.
		if(game_end == 1 && GameObject.FindGameObjectsWithTag("Target") != null) {
			target = GameObject.FindGameObjectsWithTag("Target");
			if(target.Length > 0) {
				for (int i = 0; i <= target.Length - 1; i++){
					Destroy(target[i], 0);
				}
			} 
		}

	}

	/// <summary>
	/// Spawns one target per interval. The round ends either when time runs out or when
	/// fa_target_max targets are already present at a spawn tick.
	/// </summary>
	void FastAimTraining(){
		if(Input.GetKeyDown(KeyCode.R)){
			start_real_time = start_timer;
			game_start = 0;
			// Zeroing the timer makes the first target spawn on the first frame of play.
			fa_cur_timer = 0.0f;
			start_event = 1;
		}

		if(start_event == 1){
			if(start_real_time <= 0){
				real_time = round_time;
				Score_Controller.restart = 1;
				game_end = 0;
				game_start = 1;
				start_event = 0;
				game_sounds.PlayOneShot(game_start_sound,sound_volume);
			} else {
				start_real_time -= Time.deltaTime;
			
				// Targets left from the previous round are cleared on every countdown frame.
				if(GameObject.FindGameObjectsWithTag("Target") != null) {
					target = GameObject.FindGameObjectsWithTag("Target");
					if(target.Length > 0) {
						for (int i = 0; i <= target.Length - 1; i++){
							Destroy(target[i], 0);
						}
					} 
				}
			}
		}

		if(game_start == 1){
			if(fa_cur_timer <= 0){
				target = GameObject.FindGameObjectsWithTag("Target");
				if(target.Length < fa_target_max){
					Instantiate(fa_target, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
				} else {
					game_end = 1;
					game_start = 0;
				}
				// Example: difficulty 1 gives 0.5 - 0.1 = 0.4 s until the next spawn check.
				fa_cur_timer = fa_new_timer - (0.1f * GameController.difficulty);
			} else {
				fa_cur_timer -= Time.deltaTime;
			}
			
			if(real_time > 0){
				real_time -= Time.deltaTime;
			} else {
				real_time = 0;
				game_end = 1;
				game_start = 0;
			}
		}
	}

	/// <summary>
	/// Destroys every object tagged Target. Mode 3 uses it when R is pressed and when its round
	/// ends.
	/// </summary>
	void DestroyAllTarget(){
		if(GameObject.FindGameObjectsWithTag("Target") != null) {
			target = GameObject.FindGameObjectsWithTag("Target");
			if(target.Length > 0) {
				for (int i = 0; i <= target.Length - 1; i++){
					Destroy(target[i], 0);
				}
			} 
		}
	}
}
