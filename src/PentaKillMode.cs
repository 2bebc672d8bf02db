/*
 * Runs rounds in which the pooled moving targets launch one by one, in random order, with short
 * random gaps, and the player has shotsPerLaunch shots per round. A new round is queued after
 * restartDelay once the shots run out, or once every active target is at least restartDistance
 * from startPoint. Shots are counted through the "Fire" message, and clicking with no shots left
 * plays an empty sound.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PentaKillMode : MonoBehaviour, IMode {

	public float minSpeed;
	public float maxSpeed;
	public float restartDistance;
	public float restartDelay;
	public int shotsPerLaunch;
	public Transform startPoint;
	public MovingTarget[] targets;

	bool modeStarted;
	float launchTimer;
	float delayTimer;
	bool needToLaunch;
	List<MovingTarget> targetsToLaunch = new List<MovingTarget>();
	int shots;
	int targetIndex;
	bool fireButtonPressed;

	void Start ()
	{		
		GameManager.getInstance.weaponsManager.Initialize(new [] {2}, 0);
	}

	void OnEnable ()
	{
		Messenger.AddListener("Fire", ShotRegister);
	}
	
	void OnDisable ()
	{
		Messenger.RemoveListener("Fire", ShotRegister);
	}

	void ShotRegister ()
	{
		// The last shot disables the gun and queues a full relaunch, with every target back in the
		// list.
		if (shots > 0) {
			shots--;
			if (shots <= 0) {
				launchTimer = Time.time + restartDelay;
				needToLaunch = true;
				targetsToLaunch = targets.ToList();
				WeaponsManager.getInstance.weapons[WeaponsManager.getInstance.currentWeapon].GetComponent<UsualGun>().SetActive(false);
			}
		}
	}

	public void StartMode ()
	{
		needToLaunch = true;
		targetsToLaunch = targets.ToList();
		modeStarted = true;
	}

	public void StopMode ()
	{
		for (int i = 0; i < targets.Length; i++) {
			targets[i].Deactivate();
			if (GameManager.getInstance.difficulty != 3)
				targets[i].transform.localScale = new Vector3(130 - 20 * GameManager.getInstance.difficulty, 130 - 20 * GameManager.getInstance.difficulty, 130 - 20 * GameManager.getInstance.difficulty);
			else
				targets[i].transform.localScale = new Vector3(GameManager.getInstance.customParams[1], GameManager.getInstance.customParams[1], GameManager.getInstance.customParams[1]);
		}
		modeStarted = false;
	}

	void BreakMode ()
	{
		StopMode();
		GameManager.getInstance.StopMode();
	}

	void Update ()
	{
		if (!modeStarted)
			return;

		CheckLaunch();
		if (Input.GetMouseButtonDown(0) || (OptionsManager.getInstnce.gamepadActive && GamepadInput.getInstance.FireButtonDown()))
			if (shots <= 0)
				AudioControl.getInstance.PlaySound("empty_click");
	}

	void CheckLaunch ()
	{
		// Если таймер истек и нужно запустить цели, запустить.
		if (launchTimer < Time.time && needToLaunch && delayTimer < Time.time)
			LaunchTargets();

		// Если хоть одна цель не дошла до точки рестарта, выйти.
		for (int i = 0; i < targets.Length; i++)
			if (targets[i].gameObject.activeSelf && Vector3.Distance(targets[i].transform.position, startPoint.position) < restartDistance)
				return;

		// Если все цели дошли до точки рестарта, перезапустить их.
		if (!needToLaunch) {
			launchTimer = Time.time + restartDelay;
			needToLaunch = true;
			targetsToLaunch = targets.ToList();
		}
	}

	void LaunchTargets ()
	{
		// A full list marks the first launch of a round: every target is hidden, shots are
		// refilled and the gun is enabled.
		if (targetsToLaunch.Count == targets.Length) {
			AudioControl.getInstance.PlaySound("start_game");
			targetsToLaunch.ForEach(t => t.gameObject.SetActive(false));
			shots = shotsPerLaunch;
			WeaponsManager.getInstance.weapons[WeaponsManager.getInstance.currentWeapon].GetComponent<UsualGun>().SetActive(true);
		}

		// Выбрать произвольную цель из тех, что еще активны и запустить её.
		targetIndex = Random.Range(0, targetsToLaunch.Count);

		if (GameManager.getInstance.difficulty != 3)
			targetsToLaunch[targetIndex].Activate(maxSpeed);
		else
			targetsToLaunch[targetIndex].Activate(GameManager.getInstance.customParams[2]);

		targetsToLaunch.Remove(targetsToLaunch[targetIndex]);

		// Генерируем новый таймер
		delayTimer = Time.time + Random.Range(0.15f, 0.3f);

		// Если все цели запущены, выключить флаг запуска.
		if (targetsToLaunch.Count <= 0)
			needToLaunch = false;
	}
}
