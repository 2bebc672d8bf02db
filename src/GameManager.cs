/*
 * Runs the round lifecycle and the shared game state through one persistent instance reached by
 * getInstance. RestartScene clears the counters and starts a three-second countdown coroutine. The
 * countdown starts a second coroutine that counts the round time down and then calls StopMode to
 * show the results. During play, weapons write positiveScore, negativeScore and totalShots, and
 * the properties below turn them into accuracy, time per shot and score. Both coroutines stop
 * early when R is pressed or sceneLoaded turns false, which ToMainMenu does.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Security;

using UnityEngine;

using UnityEngine.SceneManagement;

using UnityEngine.Audio;

public class GameManager : MonoBehaviour {
	public List<ModeMaps> modeMaps;
	public GameUI gameUI;
	public ResultWindow resultWindow;
	public OptionsWindow optionsWindow;
	public WeaponsManager weaponsManager;
	[Header("Prefabs")]
	public GameObject destroyedTargetPrefab;
	public GameObject hittedTargetPrefab;
	
	[HideInInspector]
	public float positiveScore;
	[HideInInspector]
	public float negativeScore;
	[HideInInspector]
	public float timer;
	[HideInInspector]
	public float totalShots;
	[HideInInspector]
	public float bestScore;	
	[HideInInspector]
	public float additionalScore;
	public float[] customParams;

	[HideInInspector]
	public bool firstRun = true;
	
	private bool pause;

	private static GameManager _instance;

	GameManager() { }


	public Language language { get; private set; }

	/// <summary>
	/// Setting this also freezes or resumes game time through Time.timeScale.
	/// </summary>
	public bool Pause {
		get {
			return pause;
		}

		set {
			pause = value;

			if(!value)
				Time.timeScale = 1.0f;
			else
				Time.timeScale = 0.0f;
		}
	}

	public GameMode gameMode { get; private set; }
	public int difficulty { get; set; }
	public string map { get; private set; }

	/// <summary>
	/// The round's figures by the rules of the results window: hits per shot in percent, seconds
	/// played per shot, and hits times pointsPerHit less misses times pointsPerMiss plus the bonus.
	/// </summary>
	public float accuracy {
		get {
			return totalShots == 0 ? 0 : (float)Math.Round((positiveScore / totalShots) * 100f, 2);
		}
	}

	public float timePerHit {
		get {
			// Elapsed time is the round length minus the remaining timer; e.g. difficulty 1 with
			// 60 seconds left and 40 shots gives (180 - 60) / 40 = 3, while difficulty 3 takes its
			// round length from customParams[0].
			return totalShots == 0 ? 0 : (float)Math.Round(((difficulty != 3 ? 180f : customParams[0]) - timer) / totalShots, 2);
		}
	}

	public float GetScore() {
		ModeMaps modeMap = modeMaps.Find(t => t.mode == gameMode);

		// Counters are truncated to int first; e.g. 30 hits, 5 misses, pointsPerHit 10,
		// pointsPerMiss 5 and no bonus give 300 - 25 = 275.
		return (int)positiveScore * modeMap.pointsPerHit - (int)negativeScore * modeMap.pointsPerMiss + additionalScore;
	}

	private GameObject currentModeController;

	public GameObject CurentModeController {
		get {
			// Unity's overloaded null check is also true for a destroyed object, so after a scene
			// change the controller is looked up again by the ModeController tag.
			if(currentModeController == null)
				currentModeController = GameObject.FindGameObjectWithTag("ModeController");

			return currentModeController;
		}

		set {
			currentModeController = value;
		}
	}

	[HideInInspector]
	public bool sceneLoaded { get; private set; }
	[HideInInspector]
	public bool gameStarted { get; private set; }

    public static GameManager getInstance {
		get {

			return _instance;

		}

	}

    private void Awake() {
		// A second GameManager destroys its own object, leaving the first one, which survives
		// scene loads, as the instance.
		if(_instance != null) {
			
			DestroyImmediate(gameObject);
		
		} else {
		
			_instance = this;		
		
			DontDestroyOnLoad(gameObject);
		
		}
        
		if(FindObjectsOfType(GetType()).Length > 1) {
		
			Destroy(gameObject);
		
		}

        Application.runInBackground = true;
    }
	private void Start() {
		CheckMyGamesExist();

		OptionsManager.getInstnce.LoadCFG();
	
		AudioControl.getInstance.PlayMusicTheme("Track");
		gameUI.RefreshCrosshair();
	}

	private void CheckMyGamesExist() {
		if(!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games")) {
		
			Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games");
		
		}	
	}
	
	private void Update() {
		if(Input.GetKeyUp(KeyCode.R) || GamepadInput.getInstance.RestartButtonUp()) {
			if(sceneLoaded)
				RestartScene();
		}

		if(Input.GetKeyDown(KeyCode.Escape) || GamepadInput.getInstance.MenuButtonDown()) {
			if(sceneLoaded) {
				if(!pause)
					gameUI.ShowPause();
				else
					gameUI.HidePause();
			}
		}
	}



	public void ToMainMenu() {
		SceneManager.LoadScene("main_menu");

		gameUI.gameObject.SetActive(false);

		gameUI.HidePause();

		sceneLoaded = false;
		// Clearing the pause restores Time.timeScale to 1 so the menu is not frozen; sceneLoaded
		// false ends any running countdown or round coroutine at its next frame and disables the R
		// and Escape handling.
		PauseGame(false);

		weaponsManager.Deactivate();

		Cursor.visible = true;
	}

	public void LoadScene(GameMode mode, int index) {
		ModeMaps modeMap =  modeMaps.Find(t => t.mode == mode);
		
		map = modeMap.scene_names[index];
		gameMode = modeMap.mode;
		firstRun = false;

		SceneManager.LoadScene(map);

		// Unlike RestartScene, this reset leaves totalShots and bestScore unchanged and starts no
		// countdown.
		ResetUIAndParams();

		weaponsManager.Activate(0);
		

		sceneLoaded = true;
	}
	public void RestartScene() {
		positiveScore = 0f;
		negativeScore = 0f;
		totalShots = 0f;
		bestScore = 0f;
		additionalScore = 0f;
		
		// ResetUIAndParams clears gameStarted, which ends a running Game coroutine on its next
		// frame; the mode controller then gets StopMode, and the new countdown sends StartMode
		// about three seconds later.
		ResetUIAndParams();	

		StopCoroutine(BeforeGameTimer());
		StartCoroutine(BeforeGameTimer());

		CurentModeController.SendMessage("StopMode");
	}
	public void StopMode() {
		// Clearing gameStarted first makes the Game coroutine exit at its next check and makes
		// LightningGun hide and mute its beam.
		gameStarted = false;

		CurentModeController.SendMessage("StopMode");
		resultWindow.ShowWindow();

	}
	
	public void PauseGame(bool value) {
		Pause = value;
	}
	
	public void CloseApplication() {
		Application.Quit();
	}

	public void DestroyTarget(Transform target, float scaleFactor = 1f) {
		if(OptionsManager.getInstnce.showDestroyEffect) {
			GameObject obj = Instantiate(destroyedTargetPrefab, target.position, target.rotation);

			// scaleFactor multiplies the prefab's own scale, e.g. 0.5 halves it; the effect object
			// is removed after 5 seconds, and the sound below plays even with effects off.
			obj.transform.localScale *= scaleFactor;

			Destroy(obj, 5.0f);
		}

		AudioControl.getInstance.PlaySound("target_destroy");
	}
	public void HitTarget(Transform target) {
		if(OptionsManager.getInstnce.showDestroyEffect) {
		GameObject obj = Instantiate(hittedTargetPrefab, target.position, target.rotation);

		Destroy(obj, 5.0f);
		}

		AudioControl.getInstance.PlaySound("metall_hit");
	}

	//Вызывается при перезагрузке уровня, подгружает новый язык
	private void OnLevelWasLoaded() {
		LoadTables.instance.ResetTextes(OptionsManager.getInstnce.language);
	}

	private void ResetUIAndParams() {
		resultWindow.gameObject.SetActive(false);

		gameUI.ResetUI();
		
		gameStarted = false;
		positiveScore = 0f;
		negativeScore = 0f;
		additionalScore = 0f;
		timer = 0f;
	}
	private void RefreshGameUI() {
		if(sceneLoaded) {
			gameUI.RefreshTimer((int)timer);
			gameUI.RefreshNegativeScore((int)negativeScore);
			gameUI.RefreshPositiveScore((int)positiveScore);
		}
	}
	private void StartGameRound() {
		gameStarted = true;

		gameUI.MessageSetActiveTo(false);
		StartCoroutine(Game());

		CurentModeController.SendMessage("StartMode");


		AudioControl.getInstance.PlaySound("start_game");
	}
	//Корутина, отсчитывающая время игровой сессии
	private IEnumerator Game() {
		if(difficulty != 3)
			timer = 180;
		else
			timer = customParams[0];

		// Time.deltaTime is 0 while Pause holds timeScale at 0, so the timer stops during pause;
		// once it drops below zero the round ends and the final values are drawn.
		while(timer >= 0f) {
			if(Input.GetKeyDown(KeyCode.R) || gameStarted == false || sceneLoaded == false || GamepadInput.getInstance.RestartButtonDown()) {
				yield break;
			}

			RefreshGameUI();

			timer -= Time.deltaTime;
			yield return 0;
		}
		StopMode();

		RefreshGameUI();
	}
	//Корутина, отсчитывающая начальное время перед игровой сессией (до 3 сек.)
	private IEnumerator BeforeGameTimer() {
		float t = 3.0f;

		// The label shows the rounded remaining seconds down to 0, and the round starts once t
		// falls below zero, a little over three seconds after the start.
		while(t >= 0f) {
			if(Input.GetKeyDown(KeyCode.R) || sceneLoaded == false || GamepadInput.getInstance.RestartButtonDown()) {
				yield break;
			}

			gameUI.RefreshMessage(LoadTables.instance.GetText("label_game_start_in") + Mathf.RoundToInt(t));

			t -= Time.deltaTime;
			yield return 0;
		}
		StartGameRound();
	}
}
