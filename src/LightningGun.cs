/*
 * Scores a continuous beam by how long the crosshair stays on targets. On each frame that the fire
 * input is held, Beam casts a ray from the screen centre and adds time to an on-target counter or
 * a miss counter. It then writes both counters into GameManager's score fields.
 */
using UnityEngine;

public class LightningGun : MonoBehaviour {

	public LineRenderer laser;
	
	public GameObject impact;
	public AudioSource sound;

	private float onTargetTimer;
	private float missTargetTimer;

	private float points;
	private void Awake() {
		sound.volume = 0.0f;
	}

	/// <summary>
	/// Enables or disables the component; the counters are cleared either way.
	/// </summary>
	public void SetActive(bool val) {
		points = 1.0f;
		enabled = val;
		laser.gameObject.SetActive(false); 
		onTargetTimer = 0;
		missTargetTimer = 0;
		points = 0;
	}
	
	public void Reset() {
		onTargetTimer = 0;
		missTargetTimer = 0;
		points = 0;
		laser.gameObject.SetActive(false); 
	}

	private void Update() {
		// While paused or before the round starts, the beam is hidden and muted.
		if(GameManager.getInstance.Pause || !GameManager.getInstance.gameStarted) {
			laser.gameObject.SetActive(false); 
			sound.volume = 0;
			
			return;
		}
		
		// The laser shows for the input that fires the beam; the beam sound plays only on the mouse path.
		if(Input.GetMouseButton(0) && OptionsManager.getInstnce.gamepadActive == false) {
			
			laser.gameObject.SetActive(true); 
			Beam();
			if(OptionsManager.getInstnce.lightningGunSound)
				sound.volume = OptionsManager.getInstnce.soundVolume;
			
		} else if(GamepadInput.getInstance.FireButtonPressed() && OptionsManager.getInstnce.gamepadActive) {
			
			laser.gameObject.SetActive(true); 
			Beam();
		
		} else {
			laser.gameObject.SetActive(false); 
			sound.volume = 0;
		}

		if(OptionsManager.getInstnce.weaponVisibility == true)
			laser.transform.localPosition = new Vector3(3, -2, 12.79f);
		else
			laser.transform.localPosition = new Vector3(3, -2, 0);
	}

	private void Beam() {
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));


		if(Physics.Raycast(ray, out hit, 1000.0f)) {

			switch(hit.collider.tag) {
			case "Obstacle":
				// Time is scaled by 10, giving one point per tenth of a second: 2 seconds on a
				// target gives onTargetTimer 20 and positiveScore 20. Colliders with other tags
				// add to neither counter.
				missTargetTimer += Time.deltaTime * 10;
				break;
			case "Target":
				onTargetTimer += Time.deltaTime * 10;
				break;
			}
			impact.transform.position = hit.point;
		} else {
			missTargetTimer += Time.deltaTime * 10;						
		}

		// These overwrite GameManager's counters every frame instead of adding to them; totalShots
		// truncates the sum, so 1.6 and 1.6 give 1, 1 and 3.
		GameManager.getInstance.positiveScore = (int)onTargetTimer;
		GameManager.getInstance.negativeScore = (int)missTargetTimer;
		GameManager.getInstance.totalShots = (int)(onTargetTimer + missTargetTimer);
	}

}
