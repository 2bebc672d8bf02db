using UnityEngine;

/// <summary>
/// Fires one shot per click from the screen centre while a round runs.
/// </summary>
public class UsualGun : MonoBehaviour {

	public void SetActive(bool val) {
		enabled = val;
	}

	void Update() {
		if(!GameManager.getInstance.gameStarted || GameManager.getInstance.Pause)
			return;

		if(Input.GetMouseButtonDown(0) || (OptionsManager.getInstnce.gamepadActive && GamepadInput.getInstance.FireButtonDown()))
			Fire();
	}

	/// <summary>
	/// A "Target" hit counts as positive and is told "Hit"; any other hit counts as negative and is
	/// broadcast as "ScreenHit".
	/// </summary>
	void Fire() {
		Messenger.Broadcast("Fire");
		GameManager.getInstance.totalShots++;

		Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 1000)) {
			if(hit.collider.tag == "Target") {
				GameManager.getInstance.positiveScore++;
				hit.collider.SendMessage("Hit");
			} else {
				GameManager.getInstance.negativeScore++;
				Messenger<RaycastHit>.Broadcast("ScreenHit", hit);
			}
		}
	}
}
