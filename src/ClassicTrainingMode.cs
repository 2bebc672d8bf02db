/*
 * Runs a mode of growing targets on screens. Start places the player by map and difficulty.
 * StartMode resets lives and level. Each Update keeps activeTargetsCount pooled targets alive on
 * random screens, while a timer raises that count toward finalTargetsCount. Shots that land on a
 * screen arrive through the "ScreenHit" message and leave a mark for four seconds. DecreaseLifes
 * ends the mode through GameManager once lives reach zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClassicTrainingMode : MonoBehaviour, IMode {

	[Header("Targets parameters")]
	public Collider[] screens;
	public float targetScaleRate;

	[Header("Other mode parameters")]
	public ScalingTarget[] targetsPool;
	public GameObject missPrefab;
	public int lifes;
	public int startTargetsCount;
	public int finalTargetsCount;
	public float difficultyIncreaseTime;


	//Параметры класса
	List<ScalingTarget> activeTargets = new List<ScalingTarget>();
	/// <summary>
	/// The current number of active targets allowed
	/// </summary>
	int activeTargetsCount;
	float difficultyTimer;
	bool modeStarted;
	float sizeX, sizeY;

	public GameObject player;
	public TextMesh lifesText;
	public TextMesh levelText;
	
	void Start ()
	{		
		GameManager.getInstance.weaponsManager.Initialize(new int[]{2}, 0);
		if (GameManager.getInstance.map != "classic_hall_3_screens") {
			// Difficulty 3 is the custom setting, where customParams[1] gives the x offset instead
			// of 4 per level. For example, difficulty 2 puts the player at x = -10 + 8 = -2.
			if (GameManager.getInstance.difficulty != 3)
				player.transform.position = new Vector3(-10f + 4 * GameManager.getInstance.difficulty, 4.061f, -0.337f);
			else if (GameManager.getInstance.difficulty == 3)
				player.transform.position = new Vector3(-10f + GameManager.getInstance.customParams[1], 4.061f, -0.337f);
			if (GameManager.getInstance.map == "classic_hall_slim")
				player.transform.position = new Vector3(player.transform.position.x, 5.05f, -0.337f);
		} else if (GameManager.getInstance.map == "classic_hall_3_screens") {
			if (GameManager.getInstance.difficulty != 3)
				player.transform.position = new Vector3(1, 5.05f, -0.37f);
			else if (GameManager.getInstance.difficulty == 3)
				player.transform.position = new Vector3(-10f + GameManager.getInstance.customParams[1], 5.05f, -0.37f);
		}

		lifesText.text = string.Empty;
		levelText.text = string.Empty;
	}

	void OnEnable ()
	{
		// Subscribing here and unsubscribing in OnDisable means ScreenHitted only runs while this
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
		// The mark is parented to the hit object so it follows that object, and its rotation is
		// zeroed in the parent's space before it moves to the hit point.
		objMiss.transform.parent = hit.transform;
		objMiss.transform.localEulerAngles = Vector3.zero;
		objMiss.SetActive(true);
		objMiss.transform.position = hit.point;
		Destroy(objMiss, 4);
	}

	public void StartMode ()
	{
		activeTargetsCount = startTargetsCount;
		difficultyTimer = Time.time + difficultyIncreaseTime;
		modeStarted = true;
		activeTargets.Clear();
		gameObject.SetActive(true);

		lifes = 5;
		lifesText.text = LoadTables.instance.GetText("label_lifes") + ": " + lifes.ToString();
		levelText.text = LoadTables.instance.GetText("label_level") + ": " + 1;
	}

	public void StopMode ()
	{
		modeStarted = false;

		// Only the slots within the current count are hidden.
		for (int i = 0; i < activeTargetsCount; i++)
			activeTargets[i].gameObject.SetActive(false);
	}

	public void BreakMode ()
	{
		GameManager.getInstance.StopMode();
	}
	
	public void DecreaseLifes ()
	{
		lifes--;
		lifesText.text = LoadTables.instance.GetText("label_lifes") + ": " + lifes.ToString();
		if (lifes <= 0)
			BreakMode();
	}

	void Update ()
	{
		if (!modeStarted) return;

		ActivatingTargets();
		IncreasingDifficulty();
	}

	void ActivatingTargets ()
	{
		//Find new target
		for (int i = 0; i < activeTargetsCount; i++) {
			if (activeTargets.Count <= i)
				activeTargets.Add(null);
			//Если цели неактивны
			if (activeTargets[i] == null || !activeTargets[i].gameObject.activeSelf) {
				//Случайным образом выбираем экран, на который будет наложена цель
				int screen = Random.Range(0, screens.Length);
				//Ограничиваем максимальный размер цели по размеру выбранного экрана
				sizeX = screens[screen].bounds.size.z - 0.35f;
				sizeY = screens[screen].bounds.size.y - 0.35f;
				//Выбираем новую цель
				activeTargets[i] = targetsPool[i];
				if (GameManager.getInstance.difficulty != 3){
					// Maximum scale shrinks with difficulty: 450, 325 and 200 for difficulties 0
					// to 2.
					activeTargets[i].scaleMax = 450 - 125 * GameManager.getInstance.difficulty;
					//Активируем её с заранее заданной скоростью увеличения
					activeTargets[i].Activate(targetScaleRate, 
					                          new Vector3(0.1f, Random.Range(-sizeY / 2, sizeY / 2), Random.Range(-sizeX / 2, sizeX / 2)),
					          				  screens[screen].transform, true, 1);
				} else {
					//Выравниваем максимальный размер цели с учётом пользовательских настроек
					activeTargets[i].scaleMax = GameManager.getInstance.customParams[2];
					//Активируем её со скоростью, определенной игроком
					activeTargets[i].Activate(GameManager.getInstance.customParams[3], 
													new Vector3(0.1f, Random.Range(-sizeY / 2, sizeY / 2), Random.Range(-sizeX / 2, sizeX / 2)),
						                  screens[screen].transform, true, 1);
				}
			}
		}
	}

	void IncreasingDifficulty ()
	{
		//Increasing of difficute
		if (Time.time > difficultyTimer && activeTargetsCount < finalTargetsCount) {
			difficultyTimer = Time.time + difficultyIncreaseTime;
			activeTargetsCount++;
			lifes = 5;
			lifesText.text = LoadTables.instance.GetText("label_lifes") + ": " + lifes.ToString();
		}
		// The level shown is the number of added slots plus one, so it starts at 1. It is
		// rewritten every frame.
		levelText.text = LoadTables.instance.GetText("label_level") + ": " + (activeTargetsCount - startTargetsCount + 1).ToString();
	}
}
