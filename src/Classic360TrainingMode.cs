/*
 * Moves and spins a target about its vertical axis. At intervals it picks one of four drives (spin
 * one way, spin the other, rise, sink), speeds up toward a capped speed, and keeps the height
 * within ±2.5, forcing a new pick at either limit.
 */
using UnityEngine;

public class Classic360TrainingMode : MonoBehaviour {

	public float horSpeed;
	public float vertSpeed;
	public float speedAcc;
	public float switchDirectionTime;
	public Transform target;
	float timer;
	Vector3 rotation;
	Vector3 velocity;
	float hSpeed;
	float vSpeed;

	void Start ()
	{
		Application.targetFrameRate = 60;
	}

	void Update ()
	{
		if (timer < Time.time) {
			hSpeed = 0;
			vSpeed = 0;
			// Picking a spin clears the vertical drive and the reverse, so only one axis speeds
			// up. If the chosen drive is already active, the method returns before timer is set,
			// so another pick is tried next frame.
			switch (Random.Range(0, 4)) {
				case 0:
					if (rotation.y != 1 ) {
						rotation.y = 1;
						velocity.y = 0;
					} else
						return;
				break;
				case 1:
					if (rotation.y != -1) {
						rotation.y = -1;
						velocity.y = 0;
					} else
						return;
				break;
				case 2:
					if (velocity.y != 1) {
						velocity.y = 1;
						rotation.y = 0;
					} else
						return;
				break;
				case 3:
					if (velocity.y != -1) {
						velocity.y = -1;
						rotation.y = 0;
					} else
						return;
				break;
			}			
			timer = Time.time + switchDirectionTime;
		}

		// From zero, speed reaches its cap in one second, since it grows by horSpeed per second;
		// for example, horSpeed 90 tops out at 90 degrees per second.
		hSpeed += rotation.y * Time.deltaTime * horSpeed;
		vSpeed += velocity.y * Time.deltaTime * vertSpeed;

		if (hSpeed > horSpeed)
			hSpeed = horSpeed;
		else if (hSpeed < -horSpeed)
			hSpeed = -horSpeed;

		if (vSpeed > vertSpeed)
			vSpeed = vertSpeed;
		else if (vSpeed < -vertSpeed)
			vSpeed = -vertSpeed;

		target.position += new Vector3(0, vSpeed, 0) * Time.deltaTime;
		target.localEulerAngles += new Vector3(0, hSpeed, 0) * Time.deltaTime;

		// Setting timer to 0 forces a new drive on the next frame. The reset position also zeroes
		// x and z.
		if (target.position.y > 2.5f) {
			target.position = new Vector3(0, 2.5f, 0);
			timer = 0;
		}

		if (target.position.y < -2.5f) {
			target.position = new Vector3(0, -2.5f, 0);
			timer = 0;
		}
	}
}
