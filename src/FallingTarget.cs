using UnityEngine;

/// <summary>
/// Sniper target that falls along the given direction, faster and faster under gravity.
/// </summary>
public class FallingTarget : MonoBehaviour {
	public float gravity = 9.81f;

	private Vector3 direction;
	private float speed;

	public void Activate(Vector3 _direction) {
		direction = _direction;
		speed = 0f;
		gameObject.SetActive(true);
	}

	public void Hit() {
		GameManager.getInstance.DestroyTarget(this.transform, 1f);
		gameObject.SetActive(false);
	}

	void Update() {
		speed += gravity * Time.deltaTime;
		transform.position += direction * speed * Time.deltaTime;
	}
}
