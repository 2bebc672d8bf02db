using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

public class OlderTests : GameTest {
	static GameObject[] Targets() {
		return GameObject.FindGameObjectsWithTag("Target");
	}

	static T Get<T>(string name) where T : Component {
		return Commands.Find(name).GetComponent<T>();
	}

	static void Old(string level, params string[] lines) {
		GameController.old_game_mode = -1;
		GameController.difficulty = 1;
		GameController.tmp_cross_type = 0;
		GameController.tmp_cross_size = 0.5f;
		Scene_Controller.round_time = 180;
		Scene_Controller.ammo = 7;
		shooting.weapon_type = shooting.zoom_now = 0;
		Play(level, lines);
	}

	static void Shoot(string at = null) {
		Run(at == null ? "aim" : "aim " + at, "click", "wait 0.05");
	}

	static void Prefs(string key, float value) {
		PlayerPrefs.SetFloat(key, value);
		PlayerPrefs.Save();
	}

	static bool Faces(Transform t, Vector3 to) {
		return Vector3.Dot(-t.right, (to - t.position).normalized) > 0.999f;
	}

	// Defaults written to the prefs file, best-score key from level, mode and difficulty.
	[Fact]
	public void GameControllerWritesDefaults() {
		Old("hall_classic", "wait 0.1");
		PlayerPrefs.Reset();
		Assert.Equal(2.5f, PlayerPrefs.GetFloat("saved_sensitivity", -1));
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("saved_gamevolume", -1));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("saved_cross_size", -1));
		Assert.Equal(0f, PlayerPrefs.GetFloat("saved_musvolume", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("saved_game_sens", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("saved_cross_type", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("hall_classic51", -1));
	}

	// Saved settings load into the settings fields; music volume follows saved_musvolume every frame.
	[Fact]
	public void GameControllerLoadsSettings() {
		Prefs("saved_musvolume", 0.4f);
		Prefs("saved_gamevolume", 0.3f);
		PlayerPrefs.SetInt("saved_game_sens", 3);
		Prefs("saved_cross_size", 0.8f);
		Old("hall_classic", "call OldSettings SetActive true", "wait 0.1");
		Assert.Equal("0.4", Shown("MusicField_Controller1"));
		Assert.Equal("0.3", Shown("GameField_Controller"));
		Assert.Equal("0.8", Shown("CrossSize_Controller"));
		Assert.Equal("Paladins", Shown("GameSens_controller"));
		AudioSource music = Get<AudioSource>("GameController");
		Assert.Equal(0.4f, music.volume);
		PlayerPrefs.SetFloat("saved_musvolume", 0.1f);
		Run("wait 0.05");
		Assert.Equal(0.1f, music.volume);
	}

	// A level keys its best score and the level list by its own name; a mode switch picks the mode's first level and difficulty 1; a second controller removes itself.
	[Fact]
	public void GameControllerSwitchesMode() {
		Old("b_plant_penta");
		GameController.difficulty = 2;
		Run("wait 0.05");
		Assert.Equal("b_plant_penta32", GameController.save_name);
		string[] first = { "a_plant_simple", "hall_strafing", "b_plant_penta", "hall_reflex", "hall_classic", "hall_fastaim" };
		for (int mode = 1; mode <= 6; mode++) {
			GameController.difficulty = 0;
			Run("call GameController SetGameMode " + mode, "wait 0.05");
			Assert.Equal(first[mode - 1] + mode + "1", GameController.save_name);
		}
		Run("load b_plant_simple", "wait 0.05", "call OldSettings SetActive true", "wait 0.05");
		Assert.Single(GameObject.FindGameObjectsWithTag("Game_Controller"));
		Assert.Equal("b_plant_simple11", GameController.save_name);
		Assert.Equal("b_plant_simple", Shown("LevelSelect_controller"));
	}

	// R starts the 2 s countdown, then the 180 s round, then the results.
	[Fact]
	public void RoundCountdownAndTimer() {
		Old("a_plant_simple", "wait 0.1");
		Assert.Equal("PRESS R TO START TRAINING", Shown("start_time_text"));
		Run("press R", "wait 0.5");
		Assert.Equal("START IN 2 SEC", Shown("start_time_text"));
		Run("wait 1");
		Assert.Equal("START IN 1 SEC", Shown("start_time_text"));
		Run("wait 0.6");
		Assert.Null(Shown("start_time_text"));
		Assert.Equal("180", Shown("Info_Time"));
		Assert.Null(Shown("Score_Score"));
		Run("wait 100");
		Assert.Equal("80", Shown("Info_Time"));
		Run("wait 80");
		Assert.Equal("0", Shown("Score_Shots"));
		Run("press R", "wait 0.1");
		Assert.Null(Shown("Score_Shots"));
	}

	// Penta waves spawn from WayHolder, 7 shots a wave, ammo refills once the wave is gone.
	[Fact]
	public void PentaWavesAndAmmo() {
		Old("b_plant_penta", "press R", "wait 3.5");
		Assert.Equal(5, Targets().Length);
		Assert.All(Targets(), t => Assert.StartsWith("wayHolder", t.name));
		Shoot();
		Assert.Equal(4, Targets().Length);
		Assert.Equal("1", Shown("Info_Hits"));
		Assert.NotNull(Commands.Find("Debris(Clone)"));
		for (int i = 0; i < 7; i++)
			Shoot("missSpot");
		Assert.Equal("6", Shown("Info_Miss"));
		Run("wait 2.3");
		Assert.Empty(Targets());
		Shoot("missSpot");
		Assert.Equal("7", Shown("Info_Miss"));
		Run("wait 2");
		Assert.NotEmpty(Targets());
	}

	static void HitBiggest() {
		Camera.main.transform.LookAt(Targets().OrderBy(t => -t.transform.localScale.y).First().transform.position);
		Run("click", "wait 0.5");
	}

	// Classic targets grow, a vanished one costs a life, levels rise every 15 s refilling lives, no lives ends the round.
	[Fact]
	public void ClassicLevelsAndLives() {
		Old("hall_classic", "press R", "wait 3.55");
		Assert.Equal(3, Targets().Length);
		float size = Targets().Max(t => t.transform.localScale.y);
		Assert.InRange(size, 150, 180);
		Run("wait 4.6");
		Assert.Equal("LIVES: 2", Shown("classic_lives_text"));
		for (int i = 0; i < 16; i++)
			HitBiggest();
		Assert.Equal("LEVEL: 1", Shown("classic_level_text"));
		Run("wait 1");
		Assert.Equal("LEVEL: 2", Shown("classic_level_text"));
		Assert.Equal("LIVES: 5", Shown("classic_lives_text"));
		Assert.Equal(4, Targets().Length);
		Run("wait 20");
		Assert.Empty(Targets());
		Assert.NotNull(Shown("Score_Score"));
	}

	// Fast aim spawns a target every 0.4 s and ends the round at 10 targets.
	[Fact]
	public void FastAimEndsAtTenTargets() {
		Old("hall_fastaim", "press R", "wait 2.05");
		Assert.Single(Targets());
		Run("wait 1.8");
		Assert.Equal(5, Targets().Length);
		Assert.Null(Shown("Score_Score"));
		Run("wait 2.5");
		Assert.Equal(10, Targets().Length);
		Assert.Equal("0", Shown("Score_Score"));
		Assert.Equal("176", Shown("Info_Time"));
	}

	// Escape loads main_menu, removes the controller and resets the round state.
	[Fact]
	public void EscapeBackToMenu() {
		Old("hall_fastaim", "press R", "wait 2.1");
		Shoot();
		Assert.Equal("1", Shown("Info_Hits"));
		Run("press Escape", "wait 0.1");
		Assert.NotNull(Commands.Find("MainMenu"));
		Assert.Null(GameObject.FindGameObjectWithTag("Game_Controller"));
		Assert.Equal(0, Scene_Controller.game_start);
		Assert.Equal(0, Score_Controller.hits + Score_Controller.shoots);
	}

	// The simple target slides along its axis; a hit switches it off, leaving debris, and another starts.
	[Fact]
	public void SimpleTargetMovesAndBreaks() {
		Old("a_plant_simple", "press R", "wait 2.2");
		GameObject live = Targets().Single(t => t.transform.position.y > -10);
		Vector3 p = live.transform.position;
		Run("wait 0.3");
		Vector3 q = live.transform.position;
		Assert.Equal(p.x, q.x, 3);
		Assert.Equal(p.y, q.y, 3);
		Assert.NotEqual(p.z, q.z);
		Shoot();
		Assert.Equal("1", Shown("Info_Hits"));
		Assert.Equal(-20, live.transform.position.y);
		Shoot(live.name);
		Assert.Equal("1", Shown("Info_Hits"));
		Assert.Equal(q.y, Commands.Find("Debris(Clone)").transform.position.y, 3);
		Assert.NotSame(live, Targets().Single(t => t.transform.position.y > -10));
	}

	// The strafing target faces the player turned 90 degrees, strafes in the round, waits at its start outside it.
	[Fact]
	public void StrafingTargetFacesAndMoves() {
		Old("hall_strafing", "wait 0.5");
		Transform t = Commands.Find("oldTarget0").transform;
		Vector3 player = Commands.Find("Player").transform.position;
		Assert.Equal(new Vector3(-15, 4.5f, -0.3f), t.position);
		Assert.True(Faces(t, player));
		Assert.Equal(110, t.localScale.x);
		Scene_Controller.round_time = 2;
		Run("press R", "wait 3");
		Assert.NotEqual(-0.3f, t.position.z);
		Assert.True(Faces(t, player));
		Run("wait 1.5");
		Assert.Equal(new Vector3(-15, 4.5f, -0.3f), t.position);
	}

	// A penta target flies from its start and is destroyed at amplitude_max.
	[Fact]
	public void PentaTargetDestroyedAtAmplitude() {
		Old("b_plant_penta", "press R", "wait 2.02");
		GameObject t = Targets().Single();
		Vector3 last = t.transform.position;
		while (t != null) {
			last = t.transform.position;
			Run("wait 0.01");
		}
		Assert.InRange(last.z, 6, 6.1f);
	}

	// The reflex target hides until the round, then shows at new spots in turns; a hit leaves debris.
	[Fact]
	public void ReflexTargetToggles() {
		Old("hall_reflex", "wait 0.5");
		Transform t = Commands.Find("oldTarget0").transform;
		Assert.Equal(-20, t.position.y);
		Run("press R", "wait 2.05");
		List<Vector3> seen = new List<Vector3>();
		for (int i = 0; i < 120; i++) {
			Run("wait 0.01");
			seen.Add(t.position);
		}
		Assert.Contains(seen, v => v.y == -20);
		Assert.All(seen.Where(v => v.y != -20), v => Assert.Equal(-17.4f, v.x));
		Assert.InRange(seen.Where(v => v.y != -20).Distinct().Count(), 2, 3);
		while (t.position.y == -20)
			Run("wait 0.01");
		Shoot("oldTarget0");
		Assert.NotNull(Commands.Find("Debris(Clone)"));
	}

	// A round's shots (none after its end), hits, misses, accuracy and score; the best score is stored only when beaten.
	[Fact]
	public void ScoringAndBestScore() {
		Old("hall_fastaim", "press R", "wait 3");
		Shoot();
		Shoot();
		Shoot("missSpot");
		Assert.Equal("2", Shown("Info_Hits"));
		Assert.Equal("1", Shown("Info_Miss"));
		Run("wait 6");
		Shoot("missSpot");
		string[] panel = { "Score_Shots", "Score_Hits", "Score_Misses", "Score_Accuracy", "Score_Score", "Score_BestScore" };
		Assert.Equal(new[] { "3", "2", "1", "66", "1500", "1500" }, panel.Select(Shown));
		PlayerPrefs.Reset();
		Assert.Equal(1500, PlayerPrefs.GetInt("hall_fastaim61"));
		Run("press R", "wait 3");
		Shoot();
		Run("wait 6");
		Assert.Equal(new[] { "1", "1", "0", "100", "1000", "1500" }, panel.Select(Shown));
		PlayerPrefs.Reset();
		Assert.Equal(1500, PlayerPrefs.GetInt("hall_fastaim61"));
	}

	// The price of a miss per mode.
	[Theory]
	[InlineData("hall_strafing", "-250")]
	[InlineData("hall_reflex", "-250")]
	[InlineData("hall_classic", "-2000")]
	public void MissPrice(string level, string score) {
		Old(level);
		Scene_Controller.round_time = 3;
		Run("press R", "wait 2.1");
		Shoot("missSpot");
		Run("wait 3");
		Assert.Equal(score, Shown("Score_Score"));
		Assert.Equal("0", Shown("Score_BestScore"));
	}

	// Crosshair and its preview sized and chosen from the settings; the dropdowns show the statics.
	[Fact]
	public void CrosshairAndSettingsWidgets() {
		PlayerPrefs.SetInt("saved_cross_type", 2);
		Prefs("saved_cross_size", 1);
		Old("a_plant_simple", "call OldSettings SetActive true", "wait 0.1");
		Assert.Equal(108, Get<CroshAir>("CroshAir").crosshair_height);
		Image preview = Get<Image>("CrossAirPreview");
		Assert.Equal("crosshair_2", preview.sprite.name);
		Assert.Equal(new Vector2(108, 108), preview.rectTransform.sizeDelta);
		Assert.Equal("circle", Shown("CrossType_Controller"));
		Assert.Equal("medium", Shown("DifficultyField_cotroller"));
		Assert.Equal("a_plant_simple", Shown("LevelSelect_controller"));
		GameController.tmp_cross_type = 4;
		GameController.tmp_cross_size = 0;
		GameController.difficulty = 2;
		GameController.old_level = 2;
		GameController.tmp_gamevolume = 0.2f;
		Run("wait 0.05");
		Assert.Equal("0.2", Shown("GameField_Controller"));
		Assert.False(preview.enabled);
		Assert.Equal(21.6f, preview.rectTransform.sizeDelta.x, 3);
		Assert.Equal("high", Shown("DifficultyField_cotroller"));
		Assert.Equal("box_long_simple", Shown("LevelSelect_controller"));
	}

	// With the scoped weapon, right clicks cycle the zoom, halving then dividing the sensitivity by ten.
	[Fact]
	public void ScopeZoom() {
		Prefs("saved_sensitivity", 5);
		Old("a_plant_simple", "click 1", "wait 0.5");
		Assert.Equal(0, shooting.zoom_now);
		Assert.Equal(2.2f, MouseLook.XSensitivity, 3);
		CanvasGroup scope = Get<CanvasGroup>("Scope_Controller");
		Run("weapon 2");
		float[] sens = { 1.1f, 0.22f, 2.2f };
		float[] alpha = { 1, 1, 0 };
		for (int i = 0; i < 3; i++) {
			Run("click 1", "wait 0.1");
			Assert.Equal(2.2f, MouseLook.XSensitivity, 3);
			Run("wait 0.3");
			Assert.Equal(sens[i], MouseLook.XSensitivity, 3);
			Assert.Equal(alpha[i], scope.alpha, 3);
		}
	}

	// The info board faces the player turned 90 degrees.
	[Fact]
	public void InfoBoardFacesPlayer() {
		Old("a_plant_simple", "wait 0.05");
		Assert.True(Faces(Commands.Find("infoBoard").transform, Commands.Find("Player").transform.position));
	}
}
