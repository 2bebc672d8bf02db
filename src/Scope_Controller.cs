/*
 * Fades a scope overlay in over 0.1 s while weapon_type 2 is zoomed and its zoom timer has run
 * out, and lowers mouse-look sensitivity at the same time. Example: a saved sensitivity of 2.5
 * gives a base of 1.1, which becomes 0.55 at zoom 1 and 0.11 at zoom 2.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class Scope_Controller : MonoBehaviour {
	float old_sens;
	float time = 0.1f;
	void Start () {
		gameObject.GetComponent<CanvasGroup>().alpha = 0;
		old_sens = PlayerPrefs.GetFloat("saved_sensitivity") * 0.44f;
	}

	void Update () {
		if(shooting.weapon_type == 2 && shooting.zoom_now != 0 && shooting.zoom_timer <= 0){
			if(gameObject.GetComponent<CanvasGroup>().alpha <1 ){
				gameObject.GetComponent<CanvasGroup>().alpha += Time.deltaTime / time;
			}
			if (shooting.zoom_now == 1) {
				MouseLook.XSensitivity = old_sens/2;
				MouseLook.YSensitivity = old_sens/2;
			}
			if (shooting.zoom_now == 2) {
				MouseLook.XSensitivity = old_sens/10;
				MouseLook.YSensitivity = old_sens/10;
			}
		} else {
			if(gameObject.GetComponent<CanvasGroup>().alpha >0 ){
				gameObject.GetComponent<CanvasGroup>().alpha -= Time.deltaTime / time;
			}				
			// Restores the base sensitivity on every frame out of zoom.
			MouseLook.XSensitivity = old_sens;
			MouseLook.YSensitivity = old_sens;
		}
	}

}
