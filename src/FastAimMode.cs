/*
 * Spawns fixed-size targets one at a time, at a steady interval, inside randomly chosen spawn
 * boxes. The mode ends when a new target is due but every pooled target is still active. Start
 * places the player by map and difficulty, and shots that land on a screen leave a mark for four
 * seconds.
 */
using UnityEngine;

public class FastAimMode : MonoBehaviour {

	public ScalingTarget[] targetsPool;
	public float rate;						// Интервал между появлениями новых целей.
	public float scaleRate;
	public Transform player;
	public GameObject missPrefab;
	public Transform[] centerPoint;
	public Vector2 planeSize;				// Размер игровой плоскости, на которой появляется цель.

	bool modeStarted;
	float timer;							// Таймер до появления новой цели.

	void Start ()
	{
		GameManager.getInstance.weaponsManager.Initialize(new [] {2}, 0);
		if (GameManager.getInstance.map != "fast_aim_hall_3_screens") {
			if (GameManager.getInstance.difficulty != 3)
				player.transform.position = new Vector3(-10f + 4 * GameManager.getInstance.difficulty, 4.061f, -0.337f);
			else if (GameManager.getInstance.difficulty == 3)
				player.transform.position = new Vector3(-10f + GameManager.getInstance.customParams[1], 4.061f, -0.337f);
			if (GameManager.getInstance.map == "fast_aim_hall_slim")
				player.transform.position = new Vector3(player.transform.position.x, 5.05f, -0.337f);
		} else if (GameManager.getInstance.map == "fast_aim_hall_3_screens") {
			if (GameManager.getInstance.difficulty != 3)
				player.transform.position = new Vector3(1, 5.05f, -0.37f);
			else if (GameManager.getInstance.difficulty == 3)
				player.transform.position = new Vector3(-10f + GameManager.getInstance.customParams[1], 5.05f, -0.37f);
		}
	}

	void OnEnable ()
	{
		// Subscribing here and unsubscribing in OnDisable means marks are only created while the
		// mode is enabled.
		Messenger<RaycastHit>.AddListener("ScreenHit", ScreenHitted);
	}
	
	void OnDisable ()
	{
		Messenger<RaycastHit>.RemoveListener("ScreenHit", ScreenHitted);
	}

	void ScreenHitted (RaycastHit hit)
	{
		GameObject objMiss = Instantiate(missPrefab);
		objMiss.transform.parent = hit.transform;
		objMiss.transform.localEulerAngles = Vector3.zero;
		objMiss.SetActive(true);
		objMiss.transform.position = hit.point;
		Destroy(objMiss, 4);
	}

	public void StartMode ()
	{
		// Every target is hidden first so that ResetTarget can pick any of them.
		for (int i = 0; i < targetsPool.Length; i++) {
			targetsPool[i].gameObject.SetActive(false);
			if (GameManager.getInstance.difficulty != 3) {
				// Setting scaleMin equal to scaleMax fixes the size: 170, 140 and 110 for
				// difficulties 0 to 2, or customParams[2] on custom.
				targetsPool[i].scaleMax = 170 - 30 * GameManager.getInstance.difficulty;
				targetsPool[i].scaleMin = 170 - 30 * GameManager.getInstance.difficulty;
			} else {
				targetsPool[i].scaleMax = GameManager.getInstance.customParams[2];
				targetsPool[i].scaleMin = GameManager.getInstance.customParams[2];
			}
		}
		modeStarted = true;
	}

	public void StopMode ()
	{
		for (int i = 0; i < targetsPool.Length; i++)
			targetsPool[i].gameObject.SetActive(false);		
	}

	void BreakMode ()
	{
		modeStarted = false;
		GameManager.getInstance.StopMode();
	}

	void Update ()
	{
		if (!modeStarted)
			return;

		// timer starts at 0, so the first target appears on the first frame after StartMode.
		if (Time.time > timer)
			ResetTarget();
	}

	void ResetTarget ()
	{
		// Найти неактивную цель.
		ScalingTarget newTarget = null;
		// The loop does not stop at the first match, so the last inactive target in the pool is
		// the one used.
		for (int i = 0; i < targetsPool.Length; i++) {
			if (!targetsPool[i].gameObject.activeSelf)
				newTarget = targetsPool[i];
		}

		// Если неактивных целей нет, прервать режим.
		if (newTarget == null) {
			BreakMode();
			return;
		}

		// Расчитать позицию цели на игровой плоскости.
		Vector3 newPosition = Vector3.zero;
		// The position is a local offset with x at 0, and y and z drawn within half the chosen
		// BoxCollider's size, relative to that collider's transform.
		BoxCollider currentCenter = centerPoint[Random.Range(0, centerPoint.Length)].GetComponent<BoxCollider>();
		newPosition.y += Random.Range(-currentCenter.size.y/2, currentCenter.size.y/2);
		newPosition.z += Random.Range(-currentCenter.size.z/2, currentCenter.size.z/2);

		// Активировать цель.
		newTarget.Activate(scaleRate, newPosition, currentCenter.transform, false, 1);

		// Запустить таймер для активации новой цели.
		if (GameManager.getInstance.difficulty != 3)
			timer = Time.time + (rate - 0.1f * GameManager.getInstance.difficulty);
		else
			timer = Time.time + GameManager.getInstance.customParams[3];
	}
}
