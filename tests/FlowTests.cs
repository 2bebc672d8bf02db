/*
 * Game-flow tests that drive scenes through command strings passed to Play and Run, then read
 * shown texts through Shown and the manager singletons. RoundTest adds helpers that start a round,
 * poll a condition in game time, aim at a point and run the main menu's mode window. FlowTests
 * uses them to cover option loading, menu choices, round timing and pause, scoring, results and
 * custom difficulty.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public abstract class RoundTest : GameTest {
	/// <summary>
	/// The default 3.5 s wait covers the countdown after R, so the round is already running when
	/// the helper returns.
	/// </summary>
	protected static void Round(string map, string wait = "wait 3.5") {
		Play(map, "press R", wait);
	}

	protected static GameObject Obj(string name) {
		return Commands.Find(name);
	}

	protected static GameObject[] Targets() {
		return GameObject.FindGameObjectsWithTag("Target");
	}

	/// <summary>
	/// Polls in 0.05 s steps of game time and fails once max seconds pass without ok becoming true.
	/// </summary>
	protected static void Until(Func<bool> ok, float max = 10) {
		for (float t = 0; !ok(); t += 0.05f) {
			Assert.True(t < max, "timed out");
			Run("wait 0.05");
		}
	}

	/// <summary>
	/// aim takes an object name, so a temporary object marks the point and is destroyed once aimed
	/// at.
	/// </summary>
	protected static void AimAt(Vector3 p) {
		GameObject spot = new GameObject("spot");
		spot.transform.position = p;
		Run("aim spot");
		UnityEngine.Object.DestroyImmediate(spot);
	}

	protected static Vector3 Near(Vector3 target) {
		// Shifts the point 1.5 units along z: toward smaller z when z is positive and larger z
		// otherwise, so (0, 1, 4) becomes (0, 1, 2.5).
		return target + new Vector3(0, 0, target.z > 0 ? -1.5f : 1.5f);
	}

	protected static void Shoot(string target = "") {
		// With no name the command is a bare "aim ", and the rounds below count that shot as a
		// hit.
		Run("aim " + target, "click", "wait 0.1");
	}

	// A reflex round with one shot just beside the target; gives the bonus it scored.
	protected static float ReflexNearMiss() {
		Round("reflex_hall");
		Until(() => Obj("reflexTarget").activeInHierarchy);
		AimAt(Near(Obj("reflexTarget").transform.position));
		Run("click", "wait 0.1");
		float bonus = GameManager.getInstance.additionalScore;
		// A shot beside the reflex target must score a bonus between 40 and 60.
		Assert.InRange(bonus, 40, 60);
		return bonus;
	}

	protected static void Menu(int mode, string difficulty, params string[] lines) {
		// Closes the main menu and opens the mode window on the given mode and difficulty. The
		// extra lines, such as slider settings, run after that, and only then is Play pressed.
		Play("main_menu", "wait 0.1", "call MainMenu SetActive false", "call ModeSelectWindow SetActive true", "call ModeSelectWindow ShowGameMode " + mode, "call ModeSelectWindow Set" + difficulty + "Difficulty");
		Run(lines);
		Run("call ModeSelectWindow Play", "wait 0.5");
	}
}

public class FlowTests : RoundTest {
	// Options from older PlayerPrefs keys, music, crosshair, saved language.
	[Fact]
	public void BootTakesOlderPrefsAndSavedLanguage() {
		PlayerPrefs.SetInt("saved_game_sens", 1);
		PlayerPrefs.SetFloat("saved_sensitivity", 2.5f);
		PlayerPrefs.SetInt("saved_cross_type", 2);
		PlayerPrefs.SetFloat("saved_cross_size", 0.25f);
		PlayerPrefs.SetFloat("saved_musvolume", 0.4f);
		PlayerPrefs.SetFloat("saved_gamevolume", 0.6f);
		PlayerPrefs.Save();
		Play("main_menu", "wait 0.1");
		JObject o = JObject.Parse(File.ReadAllText(GameFile("options.dat")));
		// The options file is JSON, so its fields can be read back after migration from the old
		// keys.
		Assert.Equal(1, (int)o["currentGame"]);
		Assert.Equal(2.5f, (float)o["sensitivitySets"][2]["mouseSensitivity"]);
		Assert.Equal(2, (int)o["crosshair"]);
		Assert.Equal(0.25f, (float)o["crosshairScale"]);
		Assert.Equal(0.6f, (float)o["soundVolume"]);
		Assert.Equal(0.4f, (float)o["musicVolume"]);
		Assert.Equal("Track", AudioControl.getInstance.music.clip.name);
		Assert.Equal(0.4f, AudioControl.getInstance.music.volume);
		Assert.Equal("crosshair_circle", GameManager.getInstance.gameUI.targeter.sprite.name);
		Assert.Equal(1080 / 40f, GameManager.getInstance.gameUI.targeter.rectTransform.sizeDelta.x, 3);
		// Language 1 written into the file turns the round's start prompt into Russian.
		o["language"] = 1;
		File.WriteAllText(GameFile("options.dat"), o.ToString());
		Play("simple_a_plant");
		Assert.Equal("НАЖМИТЕ R ДЛЯ СТАРТА", Shown("message"));
	}

	// Mode, custom difficulty and map reach the round; back to the menu on them; options; quit.
	[Fact]
	public void MainMenuPlaysChoiceAndComesBackOnIt() {
		Menu(4, "Custom", "set customSlider0 30", "set customSlider3 0.5", "set maps 1");
		Assert.Equal("reflex_hall_slim", GameManager.getInstance.map);
		Assert.Equal(GameMode.reflex, GameManager.getInstance.gameMode);
		Assert.Equal(3, GameManager.getInstance.difficulty);
		// Only sliders 0 and 3 were set; the other three values stay at 4, 140 and 1. Custom is
		// difficulty 3, and map index 1 is reflex_hall_slim.
		Assert.Equal(new float[] { 30, 4, 140, 0.5f, 1 }, GameManager.getInstance.customParams);
		Assert.NotNull(Obj("ReflexMode"));
		Assert.Equal("PRESS R TO START", Shown("message"));
		Run("call GameManager ToMainMenu", "wait 0.5");
		Assert.False(Obj("MainMenu").activeSelf);
		// Back on the menu the mode window still shows the chosen mode, map and custom sliders.
		Assert.Equal("A target flashes up on the screens; hit it before it hides.", Shown("description"));
		Assert.Equal("reflex_hall_slim", Shown("maps"));
		Assert.Equal("ROUND TIME", Shown("customCaption0"));
		Assert.Null(Shown("message"));
		Run("call MainMenu ShowOptions", "wait 0.1");
		Assert.True(Obj("OptionsWindow").activeInHierarchy);
		// The method name is used as it stands.
		Run("call MainMenu CloseApllication", "wait 0.1");
		Assert.True(Application.isQuitRequested);
	}

	// Countdown, 180 s round with the HUD, pause, results, restart clearing the counters.
	[Fact]
	public void RoundCountsDownRunsPausesEndsAndRestarts() {
		Play("simple_a_plant", "press R", "wait 1");
		// One second into the three-second countdown the prompt shows 2.
		Assert.Equal("GAME STARTS IN 2", Shown("message"));
		Run("wait 2.5");
		Assert.Null(Shown("message"));
		Shoot();
		Shoot("missSpot");
		Assert.Equal("179", Shown("timer"));
		Assert.Equal("1", Shown("positiveScore"));
		Assert.Equal("1", Shown("negativeScore"));
		Run("press Escape", "wait 0.1");
		Assert.Equal("PAUSE", Shown("pauseTitle"));
		// While paused, shots are not counted and the timer stays at 179 through the 5 s wait.
		Shoot("missSpot");
		Assert.Equal("1", Shown("negativeScore"));
		Run("wait 5");
		Assert.Equal("179", Shown("timer"));
		Run("press Escape", "wait 0.1");
		Assert.Null(Shown("pauseTitle"));
		// Together with the second already played, 178.3 s does not yet reach 180, so the results
		// are not up yet; the next second ends the round.
		Run("wait 178.3");
		Assert.Null(Shown("totalShots"));
		Run("wait 1");
		Assert.Equal("2", Shown("totalShots"));
		Assert.Equal("0", Shown("timer"));
		// R on the results screen restarts the countdown and clears the counters.
		Run("press R", "wait 0.1");
		Assert.Null(Shown("totalShots"));
		Assert.Equal("GAME STARTS IN 3", Shown("message"));
		Assert.Equal("0", Shown("positiveScore"));
		Assert.Equal(0, GameManager.getInstance.totalShots);
		Run("wait 3.5");
		Assert.Equal("179", Shown("timer"));
	}

	// Shots, hits, misses only while the round runs; "Fire" kicks the camera pivot by the recoil force.
	[Fact]
	public void ShootingCountsAndRecoilKicks() {
		// Recoil is switched on and saved in the options window, then the round map is loaded with
		// those options.
		Play("main_menu", "wait 0.1", "call MainMenu ShowOptions", "set enableRecoilToggle true", "set recoilForce 3", "call OptionsWindow SaveOptions", "wait 0.1", "load simple_a_plant", "wait 0.5");
		// Before R starts the round, shots are not counted.
		Shoot("missSpot");
		Assert.Equal(0, GameManager.getInstance.totalShots);
		Run("press R", "wait 3.5", "aim", "click", "wait 0.05");
		float kick = Obj("cameraPivot").transform.localEulerAngles.x;
		// A kick upward is a small negative pitch, read back in 0 to 360, so a kick of up to 3
		// degrees lands between 357 and 359.9.
		Assert.InRange(kick, 357, 359.9f);
		Shoot("missSpot");
		Shoot("missSpot");
		Assert.Equal("1", Shown("positiveScore"));
		Assert.Equal("2", Shown("negativeScore"));
		Assert.Equal(3, GameManager.getInstance.totalShots);
		Run("wait 1");
		// The kick fades out within a second.
		Assert.Equal(0, Obj("cameraPivot").transform.localEulerAngles.x, 3);
	}

	// Results and boot loading: the window's figures, best score, records kept in highscores.dat and statistic.dat.
	[Fact]
	public void ResultsShowFiguresAndRecordScores() {
		Round("simple_a_plant");
		Shoot();
		Shoot();
		Shoot();
		Shoot("missSpot");
		Run("wait 181");
		string[] names = { "totalShots", "totalHits", "totalMisses", "accuracy", "avgTimePerHit", "totalScore", "bestScore", "difficulty", "mode" };
		// 3 hits out of 4 shots give 75 %, 180 s / 4 shots gives 45 s, and 3 × 100 − 1 × 50 gives
		// 250.
		Assert.Equal(new[] { "4", "3", "1", "75 %", "45 SEC.", "250", "250", "LOW", "SIMPLE" }, names.Select(Shown));
		GameManager gm = GameManager.getInstance;
		Assert.Equal(new[] { 75f, 45f, 250f }, new[] { gm.accuracy, gm.timePerHit, gm.GetScore() });
		Run("press R", "wait 3.5");
		Shoot("missSpot");
		Run("wait 181");
		// A single miss scores −50, and the best score stays 250.
		Assert.Equal("-50", Shown("totalScore"));
		Assert.Equal("250", Shown("bestScore"));
		// The totals add the 4 shots of the first round to the 1 shot of the second.
		Assert.Contains("\"totalShots\":5.0", File.ReadAllText(GameFile("statistic.dat")));
		Run("call GameManager ToMainMenu", "wait 0.5");
		Assert.Null(Shown("totalShots"));
		Play("main_menu", "wait 0.1");
		Assert.Equal(250, HighScoresManager.instance.GetHighscore(GameMode.simple, 0, "simple_a_plant"));
		Assert.Equal(new[] { 250f, -50f }, StatsManager.instance.statsByMode.Single().lowDifficulty.Select(m => m.score));
	}

	// Rule: custom difficulty: round length from customParams[0], target size from customParams[2].
	[Fact]
	public void CustomDifficultyTakesItsParameters() {
		Menu(0, "Custom", "set customSlider0 20", "set customSlider2 100");
		Assert.Equal(100, Obj("simpleTarget0").transform.localScale.x);
		Run("press R", "wait 3.5");
		// Half a second into a 20 s round the timer shows 19, and target size 100 came from slider
		// 2.
		Assert.Equal("19", Shown("timer"));
		Shoot("missSpot");
		Run("wait 20");
		Assert.Equal("CUSTOM", Shown("difficulty"));
		// One shot over the 20 s round plus the last wait step.
		Assert.Equal("20.02 SEC.", Shown("avgTimePerHit"));
		Assert.Equal(20.02f, GameManager.getInstance.timePerHit);
	}

	// Rule: the score adds the reflex bonus: hits x pointsPerHit - misses x pointsPerMiss + additionalScore.
	[Fact]
	public void ScoreAddsBonusInWindowAndGameManager() {
		float bonus = ReflexNearMiss();
		Until(() => Obj("reflexTarget").activeInHierarchy);
		Shoot("reflexTarget");
		Run("wait 181");
		// In reflex a hit scores 100 and a miss takes off 25, before the bonus is added.
		float score = 100 - 25 + bonus;
		Assert.Equal(score.ToString(), Shown("totalScore"));
		Assert.Equal(score, GameManager.getInstance.GetScore());
		Assert.Equal("50 %", Shown("accuracy"));
		Assert.Equal("REFLEX", Shown("mode"));
	}
	// Rule: back to the menu from a paused round: no HUD, pause or results there, R idle, the next round unpaused.
	[Fact]
	public void LeavingPausedRoundClearsIt() {
		Round("simple_a_plant");
		// R is pressed on the menu after leaving the paused round, and the 190 s wait outlasts a
		// whole round without anything starting.
		Run("press Escape", "wait 0.1", "call GameManager ToMainMenu", "wait 0.5", "press R", "wait 190");
		Assert.All(new[] { "pauseTitle", "timer", "message", "totalShots" }, n => Assert.Null(Shown(n)));
		// No round ended, so nothing was recorded.
		Assert.False(File.Exists(GameFile("statistic.dat")));
		Run("call ModeSelectWindow Play", "wait 0.5", "press R", "wait 3.5");
		Shoot();
		Assert.Equal("1", Shown("positiveScore"));
		Assert.Null(Shown("pauseTitle"));
	}

	// Rule: each mode takes its custom target size from its own customParams row.
	[Theory]
	[InlineData(0, 2, "simpleTarget0")]
	[InlineData(1, 2, "strafingTarget")]
	[InlineData(3, 1, "pentaTarget0")]
	[InlineData(4, 2, "reflexTarget")]
	[InlineData(5, 2, "fastAimTarget9")]
	[InlineData(6, 3, "lightningTarget")]
	public void CustomTargetSizePerMode(int mode, int row, string target) {
		Menu(mode, "Custom", "set customSlider" + row + " 77", "wait 0.1");
		Run("press R", "wait 3.1");
		// Each mode's target takes the value from the slider row named for it.
		Assert.Equal(77, Obj(target).transform.localScale.x);
	}
}
