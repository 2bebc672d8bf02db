/*
 * Turns the object to face the Player-tagged object every frame, then adds a 90-degree turn about
 * its own Y axis.
 */
using UnityEngine;

public class rotate_to_player : MonoBehaviour {

	void Start () {

	}

	void Update () {
		transform.LookAt(GameObject.FindGameObjectWithTag("Player").transform.position);
		transform.rotation = transform.rotation * Quaternion.Euler (0, 90, 0);
	}
}
