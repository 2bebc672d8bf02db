/*
 * Moves, scales and shows or hides one target cube each frame, depending on the integer mode in
 * Scene_Controller.game_mode. Start derives size, speed, delay and maximum scale from
 * GameController.difficulty and places the cube. Update re-derives these when the mode changes and
 * then calls one per-mode routine. The routines share latch fields such as is_new, first_way,
 * timer and the trigger ints. When a target goes inactive, a crashed prefab is spawned once and
 * the cube is usually parked out of view at y = -20.
 */
using UnityEngine;

public class target_controller : MonoBehaviour {

	// ints
	private int timer, new_target;
	private int first_way = 1;
	private int difficulty = 1;
	private int newpos_gen = 1;
	private int lives_tick = 1;
	public int game_mode = 6;
	/// <summary>
	/// Only is_new starts at 1; is_vertical, is_active and is_impact start at 0.
	/// </summary>
	public int is_vertical, is_active, is_impact, is_new = 1;
	private int is_active_trigger, scaling_trigger;
	// floats
	private float speed = 3f;
	private float amplitude, amplitude_right = 0.1f;
	private float rand;
	private float timer_move, delay_timer;
	private float max_size = 500f;
	private float time_coef, sound_volume;							// counters
	public float amplitude_max = 3.5f;
	public float delay = 0.9f;
	// other
	private Vector3 start_point, newpos;
	private AudioSource impact_source;
	public GameObject crashed;										// crash gameObj
	public AudioClip impact_sound;									// hit sound

	void Start () {
		// get values
		difficulty = GameController.difficulty;
		// Scale shrinks as difficulty rises: 0 gives 170, 1 gives 140 and 2 gives 110.
		transform.localScale = new Vector3(170-30*difficulty, 170-30*difficulty,170-30*difficulty);
		speed = 2 + difficulty;
		// Difficulty 0, 1 and 2 give 450, 325 and 200; Update uses a different base when the mode
		// later changes.
		max_size = 450-125*difficulty;
		game_mode = Scene_Controller.game_mode;
		impact_source = GetComponent<AudioSource> ();
		// Other difficulty values keep the field default of 0.9.
		if (difficulty==0) {
			delay=0.7f;
		}
		if (difficulty==1) {
			delay=0.65f;
		}	
		if (difficulty==2) {
			delay=0.6f;
		}
		// set up vars
		start_point = transform.position;
		is_new = 1;
		// set up cube's first position
		if (game_mode==5) {
			transform.localScale = new Vector3(0f,0f,0f);
			transform.position = new Vector3(-17.4f,Random.Range(2.6f,7.1f),Random.Range(-3.6f,2.9f));
		}
		if (game_mode==6) {
			transform.position = new Vector3(-17.4f,Random.Range(2.6f,7.1f),Random.Range(-3.6f,2.9f));
		}
		// get settings
		sound_volume = PlayerPrefs.GetFloat("saved_gamevolume");
	}
	
	void Update () {

		// detect mode changing from main controller
		if (game_mode!=Scene_Controller.game_mode) { 
			game_mode = Scene_Controller.game_mode;
			difficulty = GameController.difficulty;
			transform.localScale = new Vector3(170-30*difficulty, 170-30*difficulty,170-30*difficulty);
			speed = 2 + difficulty;
			if (difficulty==0) {
				delay=0.7f;
			}
			if (difficulty==1) {
				delay=0.65f;
			}	
			if (difficulty==2) {
				delay=0.63f;
			}
			max_size = 600-125*difficulty;
		}
		// player in simple mode
		if (game_mode==1) {
			SimpleTraining();
		}
		// player in strafing mode
		else if (game_mode==2) {
			StrafingTraining();
		}
		// player in penta
		else if (game_mode==3) {
			PentaTraining();
		}
		// reflex
		else if (game_mode==4) {
			ReflexTraining();
		}
		// classic
		else if (game_mode==5) {
			ClassicTraining();
		}
		// fastAim
		else if (game_mode==6) {
			FastAimTraining();
		}
	}

	/// <summary>
	/// Swings the cube along its forward or up axis between about amplitude_right behind
	/// start_point and amplitude_max ahead of it, for as long as is_active is 1.
	/// </summary>
	private void SimpleTraining() {
		// set pos first
		if (is_active==1) {
			if (is_new==1) {
				transform.position = start_point;
				is_new = 0;
			}
			if (new_target==1) {
				transform.position = start_point;
				first_way = 1;
				amplitude = 0;
				new_target = 0;
			}
			float distance;
			distance = Vector3.Distance(start_point, transform.position);
			// if amplitude has changed
			if (distance>amplitude) {
				// timer for new direction
				if (timer==0) {
					if (first_way == 1 ) {
						first_way = 2;
						amplitude = amplitude_max;
						timer = 10;
					}
					else {
						first_way = 1;
						amplitude = amplitude_right;
						timer = 10;
					}
				}	
			}
			else {
				timer = 0;
			}
			// direction
			if (is_vertical == 0) {
				if (first_way==1) {
					transform.position -= transform.forward * speed * Time.deltaTime;
				}
				else {
					transform.position += transform.forward * speed * Time.deltaTime;
				}
			}
			else {
				if (first_way==1) {
					transform.position -= transform.up * speed * Time.deltaTime;
				}
				else {
					transform.position += transform.up * speed * Time.deltaTime;
				}
			}
		}
		// off
		else {
			// The is_new latch spawns the crash prefab once per deactivation rather than every
			// frame.
			if (is_new==0) {
				Instantiate(crashed, transform.position, Quaternion.identity);
				is_new = 1;
			}
			transform.position = new Vector3(0f, -20, 0f);	
		}
	}
	private void StrafingTraining() {
		// Scale is forced every frame: 130, 110 or 90 for difficulty 0, 1 or 2.
		transform.localScale = new Vector3(130-20*difficulty, 130-20*difficulty,130-20*difficulty);
		// set pos first
		if (is_active==1) {
			transform.LookAt(GameObject.FindGameObjectWithTag("Player").transform.position);
			// After facing the player, a 90° yaw makes forward point sideways, so movement strafes
			// across the line of sight.
			transform.rotation *= Quaternion.Euler(0, 90, 0); 
			if (is_impact==1) { // hit sound
				impact_source.PlayOneShot(impact_sound, sound_volume);
				is_impact=0;
			}
			// set new position
			if (is_new==1) {
				transform.position = start_point;
				is_new = 0;
			}
			// random movement
			if (timer_move > 0.2) {
				if (first_way==1) {
					transform.position -= transform.forward * speed * Time.deltaTime;
				}
				else {
					transform.position += transform.forward * speed * Time.deltaTime;
				}
				timer_move = timer_move - Time.deltaTime;
			}
			else {
				timer_move = timer_move - Time.deltaTime;
				if (timer_move<=0) { // time has come, change direction
					timer_move = Random.Range(0.4f,0.8f);		// new timer
					// The integer Random.Range excludes its upper bound, so rand is 1 to 99, and
					// 70 of those 99 values flip the direction.
					rand = Random.Range(1,100);					// rand to change direction?
					if (rand<=70) {								// if rand is less than 70% then change direction
						if (first_way==1) {
							// Any value other than 1 moves in the positive direction, so 0 here
							// acts like 2 in the other modes.
							first_way = 0;
						}
						else {
							first_way = 1;
						}
					}
				}
			}
		}
		// if cube is not active, set him into default position for strafingMode.
		else {
			// Zeroing timer_move makes the first active frame draw a fresh interval before any
			// movement.
			timer_move = 0f;
			transform.position = start_point;
			transform.LookAt(GameObject.FindGameObjectWithTag("Player").transform.position);
			transform.rotation *= Quaternion.Euler(0, 90, 0); 
		}
	}
	/// <summary>
	/// Uses the same swing as SimpleTraining at a fixed speed of 4.5.
	/// </summary>
	private void PentaTraining() {
		// disable cube if stop
		if (is_active==1) {
			if (is_new==1) {
				transform.position = start_point;
				is_new = 0;
			}
			// get a new target if got hit
			if (new_target==1) {
				transform.position = start_point;
				first_way = 1;
				amplitude = 0;
				new_target = 0;
			}
			float distance;
			distance = Vector3.Distance(start_point, transform.position);
			// This check runs before the flip, so reaching amplitude_max destroys the cube instead
			// of reversing it; Destroy takes effect after this frame, so the rest of the method
			// still runs.
			if (distance>=amplitude_max) {
				Destroy(gameObject,0);
			}
			// if amplitude has changed
			if (distance>amplitude) {
				if (timer==0) {
					if (first_way == 1 ) {
						first_way = 2;
						amplitude = amplitude_max;
						timer = 10;
					}
					else {
						first_way = 1;
						amplitude = amplitude_right;
						timer = 10;
					}
				}	
			}
			else {
				timer = 0;
			}
			// direction
			if (is_vertical == 0) {
				if (first_way==1) {
					transform.position -= transform.forward * 4.5f * Time.deltaTime;
				}
				else {
					transform.position += transform.forward * 4.5f * Time.deltaTime;
				}
			}
			else {
				if (first_way==1) {
					transform.position -= transform.up * 4.5f * Time.deltaTime;
				}
				else {
					transform.position += transform.up * 4.5f * Time.deltaTime;
				}
			}
		}
		// else destroy
		else if (is_new==0) {
			Instantiate(crashed, transform.position, Quaternion.identity);
			is_new = 1;
		}
	}
	private void ReflexTraining() {
		// "freezone"
		if ((Scene_Controller.game_start==1)) { 
			if (is_new==0) {
				Instantiate(crashed, transform.position, Quaternion.identity);
				is_new = 1;
			}
			// delay based on difficulty
			if (delay_timer<=0) {
				// Toggles visibility each time the countdown expires, so the target alternates
				// between shown and hidden phases.
				if (is_active_trigger==1) {
					is_active = 0;
					is_active_trigger=0;
				}
				else {
					is_active = 1;
					is_active_trigger=1;
				}
				delay_timer = delay;
			}
			else {
				// Dividing by delay makes each phase last delay² seconds; for example, 0.65 gives
				// about 0.42 s.
				delay_timer = delay_timer - Time.deltaTime/(delay);
			}
			// if active, or not
			if (is_active==0) {
				transform.position = new Vector3(0f, -20, 0f);	
				newpos_gen = 1;
			}
			else {
				// newpos_gen is re-armed while hidden, so each shown phase gets exactly one random
				// position.
				if (newpos_gen==1) {
					 newpos = new Vector3(-17.4f,Random.Range(2.6f,7.1f),Random.Range(-3.6f,2.9f));
					 newpos_gen=0;
				}
				transform.position = newpos;
			}
		}
		// if not freezone, make default
		else {
			transform.position = new Vector3(0f, -20, 0f);
		}
		// This runs after the branch above, so while start_event is 1 it overrides the position
		// and resets every latch, making the next cycle start with the target shown.
		if (Scene_Controller.start_event==1) {
			transform.position = new Vector3(0f, -20, 0f);
			is_new = 1;
			delay_timer = 0f;
			is_active_trigger = 0;
			newpos_gen = 1;
		}
	}
	private void ClassicTraining() {
		// if increasing/decreasing of cube size over the border
		if (transform.localScale.y>=max_size && lives_tick==1) {
			if(scaling_trigger==1) {
				scaling_trigger = 0;
			}
			else {
				scaling_trigger = 1;
			}
			lives_tick = 0;
		}

		// Height grows by max_size / (3 - time_coef) per second, so a full grow takes 3 -
		// time_coef seconds. For example, train_level 4 gives time_coef 1, and the grow takes 2 s.
		time_coef = Scene_Controller.train_level*0.25f;

		if (scaling_trigger==0) {							
			// x changes at 100 instead of max_size, so width reaches 100 when height reaches
			// max_size.
			transform.localScale += new Vector3(Time.deltaTime*(1*100f)   		/ (3f - time_coef),
				                                Time.deltaTime*max_size 		/ (3f - time_coef),
												Time.deltaTime*max_size 		/ (3f - time_coef));
		}
		else {
			transform.localScale -= new Vector3(Time.deltaTime*(1*100f)    		/ (3f - time_coef),
		                                        Time.deltaTime*max_size  		/ (3f - time_coef),
												Time.deltaTime*max_size   		/ (3f - time_coef));
		}
		// if cube's size lower than 0, move cube to center, set new scaling to increase
		if (transform.localScale.y<=0 && lives_tick==0) {
			transform.position  = new Vector3(-17.4f, Random.Range(2.6f, 7.1f), Random.Range(-3.6f, 2.9f));
			if (scaling_trigger==1) {						// if decrease - increase
				scaling_trigger = 0;
			}
			else {											// if increase - decrease
				scaling_trigger = 1;
			}
			// Each full grow-and-shrink cycle that ends at zero height costs one life, and the
			// cube reappears at a new random spot.
			Scene_Controller.lives -= 1;						// decrease lives
			lives_tick = 1;									// lives don't loss immidiatelly, so bool needed
		}
	}
	private void FastAimTraining() {

	}
}
