/*
 * Counts hits and shots, fills the live counters and the result panel, and keeps a best score per
 * save_name in PlayerPrefs. OnGUI writes its values into the static fields of the UI text classes,
 * which copy them to the screen. Setting restart to 1 clears the counters at the start of each
 * round. The score is hits times hit_price minus misses times a miss_price that depends on the
 * mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score_Controller : MonoBehaviour {
	int hit_price = 1000;
	public static int hits = 0;
	public static int shoots = 0;
	int misses = 0;
	float accuracy = 0;
	float time_to_hit = 0;
	int score = 0;
	
	float game_timer = 0.0f;
	float start_timer;
	int best_score = 0;
	int step = 0;
	public static int restart = 0;
	int miss_price = 2000;

	void Update () {
		// Step counts 0, 1, 2, so the best score is loaded on the third frame, after
		// GameController.Update has built save_name. Step then jumps to 10 and stays there.
		if (step == 2) {
			if (PlayerPrefs.HasKey(GameController.save_name)) {
				best_score = PlayerPrefs.GetInt(GameController.save_name);
				Debug.Log("Loaded");
			} else {
				PlayerPrefs.SetInt(GameController.save_name,0);
				best_score = 0;
				PlayerPrefs.Save();
				Debug.Log("Saved");
			}
			step = 10;
		} else if (step < 3) {
				step += 1;
		}
		// Sets the miss penalty for the mode: 250 for modes 2 and 4, 2000 for mode 5, and 500 for
		// the rest.
		miss_price = 500;
		if (GameController.game_mode == 2) {
			miss_price = 250;
		}
		if (GameController.game_mode == 4) {
			miss_price = 250;
		}
		if (GameController.game_mode == 5){
			miss_price = 2000;
		}
	}

	void OnGUI () {
		if (restart == 1) {
			hits = 0;
			shoots= 0;
			misses = 0;
			accuracy = 0;
			
			game_timer = 0.0f;
			time_to_hit = 0;
			score = 0;
			restart = 0;
		}

		if(Scene_Controller.game_mode == 5){
			classic_level_text.draw_text = "LEVEL: " +(Scene_Controller.train_level + 1);
			classic_lives_text.draw_text = "LIVES: " + Scene_Controller.lives;
		}

		if (Scene_Controller.game_end == 0 && Scene_Controller.game_start == 0) {
			start_time_control.alpha = 1;
			start_time_text.draw_text = "PRESS R TO START TRAINING";
		}

		if (Scene_Controller.start_event == 1) {
			// Rounds the countdown up for display. For example, 1.3 s left shows "START IN 2 SEC".
			start_timer = (int)Scene_Controller.start_real_time + 1;	
			if (Scene_Controller.start_real_time > 0) {
				start_time_control.alpha = 1;
				start_time_text.draw_text = "START IN "+ start_timer + " SEC";				
			}else{
				start_time_control.alpha = 0;
			}
		} 

		if (Scene_Controller.game_end != 1) {
			// Every shot that is not a hit counts as a miss.
			misses = shoots - hits;
			if (Scene_Controller.real_time > 0){
				game_timer = (int)Scene_Controller.real_time + 1;
			} else {
				game_timer = 0;
			}
			if (hits > 0 & shoots > 0) {
				// Integer arithmetic gives a whole percentage. For example, 2 hits from 3 shots
				// shows 66.
				accuracy = hits * 100 / shoots;	
			}

			Info_Hits.draw_text = hits;
			Info_Miss.draw_text = misses;
			Info_Time.draw_text = (int)game_timer;	
		}

		if (Scene_Controller.game_end == 1) {
			if (Scene_Controller.start_event == 0) {
				Score_UI_control.alpha = 1;	
				
				// Average seconds per hit over elapsed round time; with zero hits it stays 0.
				if (hits > 0) {
					time_to_hit = (Scene_Controller.round_time - Scene_Controller.real_time)/hits;			
				}


				// Example in mode 5: 30 hits and 10 misses give 30000 - 20000 = 10000. More misses
				// can make the score negative.
				score = hits * hit_price - misses * miss_price;

				Score_Shots.draw_text = shoots;
				Score_Hits.draw_text = hits;
				Score_Misses.draw_text = misses;
				Score_Accuracy.draw_text = accuracy;
				Score_Avg_To_Hit.draw_text = time_to_hit;
				Score_Score.draw_text = score;
				Score_BestScore.draw_text = best_score;

				// A new record is written at once. Later passes then find the score equal to the
				// best score, so the record is saved only once.
				if (score > best_score) {
					PlayerPrefs.SetInt(GameController.save_name,score);
					best_score = score;
					PlayerPrefs.Save();
					Debug.Log("Saved New Record");
				}
			} else {
				Score_UI_control.alpha = 0;
			}
		} else {
			Score_UI_control.alpha = 0;
		}
	}
}
