using UnityEngine;

public class shooting : MonoBehaviour {
	public static int weapon_type = 0;
	public static int zoom_now = 0;
	public static float zoom_timer = 0.0f;
	float zoom_time = 0.2f;

	void Update () {
		if (zoom_timer > 0) {
			zoom_timer -= Time.deltaTime;
		}

		// A shot counts only while a round runs and the magazine allows it.
		if (Input.GetMouseButtonDown(0) && Scene_Controller.canshoot == 1 && Scene_Controller.game_start == 1) {
			Score_Controller.shoots++;
			if (Scene_Controller.game_mode == 3) {
				Scene_Controller.ammo--;
			}

			Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 1000) && hit.collider.tag == "Target") {
				Score_Controller.hits++;
				// Simple, strafing and reflex let Scene_Controller handle the hit target.
				if (Scene_Controller.game_mode == 1 || Scene_Controller.game_mode == 2 || Scene_Controller.game_mode == 4) {
					Scene_Controller.need_update_target = 1;
				}
				// Penta leaves the target's debris behind.
				if (Scene_Controller.game_mode == 3) {
					Instantiate(hit.collider.GetComponent<target_controller>().crashed, hit.transform.position, Quaternion.identity);
					Destroy(hit.collider.gameObject, 0);
				}
				if (Scene_Controller.game_mode == 5 || Scene_Controller.game_mode == 6) {
					Destroy(hit.collider.gameObject, 0);
				}
			}
		}

		// The scoped weapon cycles the zoom 0, 1, 2; the overlay waits for zoom_timer.
		if (Input.GetMouseButtonDown(1) && weapon_type == 2) {
			zoom_now++;
			if (zoom_now > 2) {
				zoom_now = 0;
			}
			zoom_timer = zoom_time;
		}
	}
}
