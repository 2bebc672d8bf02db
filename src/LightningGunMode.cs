/*
 * Drives a target that alternates between moves and stops. While moving, it yaws targetPivot and
 * shifts it vertically in random directions for minMoveTime to maxMoveTime seconds. Speeds come
 * from the difficulty or from custom params, and the lightning gun is reset whenever the mode
 * starts or stops.
 */
using UnityEngine;

public class LightningGunMode : MonoBehaviour {

	public float minMoveTime = 0.2f;
	public float maxMoveTime = 0.5f;
	public float pointsPerSecond;
	public float xSpeed;
	public float ySpeed;							// При каждом сдвиге цели добавляется случайное значение сдвига по оси Y.
	public float yPosMin;
	public float yPosMax;
	public Transform targetPivot;
	public Transform targetScale;
	public PlayerCameraLook playerCamera;
	public LightningGun gun;

	float timer;									// Таймер отвечает за смену скорости(а вернее, направления) движения цели.
	bool isMoving;									// True - цель движется; False - покой.
	float dirX, dirY;
	bool modeStarted;

	void Start ()
	{
		GameManager.getInstance.weaponsManager.Initialize(new [] {1}, 0);
		if (GameManager.getInstance.difficulty != 3) {
			// Scale is fixed at 150 except on custom difficulty, where customParams[3] sets it on
			// all three axes.
			targetScale.localScale = new Vector3(150, 150, 150);		
		} else {
			targetScale.localScale = new Vector3(GameManager.getInstance.customParams[3], GameManager.getInstance.customParams[3], GameManager.getInstance.customParams[3]);
		}
	}

	public void StartMode ()
	{
		// Difficulty 3 has no case here and keeps the inspector speeds; the Move methods read
		// customParams for it instead.
		switch (GameManager.getInstance.difficulty) {
			case 0: xSpeed = 6; ySpeed = 1f; break;
			case 1: xSpeed = 7; ySpeed = 1.5f; break;
			case 2: xSpeed = 10; ySpeed = 2; break;
		}
		targetPivot.transform.localPosition = Vector3.zero;
		targetPivot.transform.localEulerAngles = new Vector3(0, -90, 0);
		targetPivot.gameObject.SetActive(true);
		isMoving = true;
		
		modeStarted = true;

		WeaponsManager.getInstance.weapons[1].GetComponent<LightningGun>().Reset();
	}

	public void StopMode ()
	{
		modeStarted = false;

		WeaponsManager.getInstance.weapons[1].GetComponent<LightningGun>().Reset();
	}

	void BreakMode ()
	{
		StopMode();
		GameManager.getInstance.StopMode();
		WeaponsManager.getInstance.weapons[1].GetComponent<LightningGun>().Reset();
	}

	void Update ()
	{
		if (!modeStarted)
			return;

		MoveTargetX();
		MoveTargetY();
		Timer();
	}

	void MoveTargetX ()
	{
		if (isMoving && GameManager.getInstance.difficulty != 3)
			targetPivot.localEulerAngles += new Vector3(0, (xSpeed + GameManager.getInstance.difficulty * 10) * Time.deltaTime * dirX, 0);
		else if (isMoving)
			targetPivot.localEulerAngles += new Vector3(0, GameManager.getInstance.customParams[1] * Time.deltaTime * dirX, 0);			
	}

	void MoveTargetY ()
	{
		if (!isMoving) return;

		Vector3 currentPosition = targetPivot.position;
		if (GameManager.getInstance.difficulty != 3)
			currentPosition += new Vector3(0, (ySpeed + GameManager.getInstance.difficulty * 0.75f) * Time.deltaTime * dirY, 0);
		else
			currentPosition += new Vector3(0, GameManager.getInstance.customParams[2] * Time.deltaTime * dirY, 0);

		// At either height limit the position is clamped, and timer is pushed into the past so
		// that Timer ends the current move this same frame.
		if (currentPosition.y < yPosMin) {
			currentPosition.y = yPosMin;
			timer = Time.time - 1f;
		}
		if (currentPosition.y > yPosMax) {
			currentPosition.y = yPosMax;
			timer = Time.time - 1f;
		}
		
		targetPivot.position = currentPosition;
	}

	void Timer ()
	{
		// A stop sets timer to the current time, so it lasts until the next frame. A move then
		// picks fresh directions and a random duration.
		if (timer < Time.time) {
			if (isMoving) {
				// Если цель сейчас двигалась, просчитать паузу.
				timer = Time.time;
			}
			else {	
				// Если цель стояла, придать ей случайное направление по осям.
				timer = Time.time + Random.Range(minMoveTime, maxMoveTime);
				dirX = Random.Range(-1f, 1f);
				dirY = Random.Range(-1f, 1f);
			}
			
			isMoving = !isMoving;
		}
	}
}
