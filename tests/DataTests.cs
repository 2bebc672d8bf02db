/*
 * Tests for high scores, statistics, the CSV records and two statistics UI components. Each score
 * test boots the main menu scene through Boot and works on the HighScoresManager and StatsManager
 * singletons. It then checks the files written under GameFile and boots again to see what is
 * reloaded from them. The CSV test sets GameManager counters directly before calling the writers,
 * and the two UI tests build bare GameObjects with only the components they need.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A serializable subclass declared in the test assembly, so the file holds a Highscore-derived
/// type that is not one of the game's own.
/// </summary>
[Serializable]
public class ForeignScore : Highscore {
}

public class DataTests : GameTest {
	/// <summary>
	/// Getters rather than stored fields, so each use reads the instance current after the latest
	/// Boot.
	/// </summary>
	static HighScoresManager Scores { get { return HighScoresManager.instance; } }
	static StatsManager Stats { get { return StatsManager.instance; } }

	static void Boot() {
		// Loading main_menu and waiting one short step is what makes the managers read their saved
		// files again.
		Play("main_menu", "wait 0.05");
	}

	// A score is kept in highscores.dat across a reboot; only a strictly higher one replaces it.
	[Fact]
	public void HighscoreSurvivesRebootAndOnlyAHigherOneReplaces() {
		Boot();
		Scores.SetScore(GameMode.simple, 0, "simple_a_plant", 250);
		Scores.SetScore(GameMode.sniper, 3, "sniper_range", 40);
		Boot();
		Assert.Equal(250, Scores.GetHighscore(GameMode.simple, 0, "simple_a_plant"));
		Assert.Equal(40, Scores.GetHighscore(GameMode.sniper, 3, "sniper_range"));
		// Difficulty 1 was never set, so the lookup falls back to 0.
		Assert.Equal(0, Scores.GetHighscore(GameMode.simple, 1, "simple_a_plant"));
		// With the file gone, only a write can bring it back, which shows whether a given SetScore
		// saved.
		File.Delete(GameFile("highscores.dat"));
		Scores.SetScore(GameMode.simple, 0, "simple_a_plant", 200);
		// 200 is lower and 250 equals the kept score, so neither replaces it and neither writes
		// the file.
		Scores.SetScore(GameMode.simple, 0, "simple_a_plant", 250);
		Assert.False(File.Exists(GameFile("highscores.dat")));
		Assert.Equal(250, Scores.GetHighscore(GameMode.simple, 0, "simple_a_plant"));
		// 251 is strictly higher, so it is kept and saved, as the next Boot shows.
		Scores.SetScore(GameMode.simple, 0, "simple_a_plant", 251);
		Boot();
		Assert.Equal(251, Scores.GetHighscore(GameMode.simple, 0, "simple_a_plant"));
	}

	// The binder refuses a file holding a type other than the highscore types; the scores stay unloaded.
	[Fact]
	public void BinderRefusesForeignTypes() {
		Boot();
		string path = GameFile("highscores.dat");
		// HighScoresData is not public, so it is found by name in the assembly holding Highscore
		// and built with its non-public constructor allowed.
		object data = Activator.CreateInstance(typeof(Highscore).Assembly.GetType("HighScoresData"), true);
		data.GetType().GetField("scores").SetValue(data, new System.Collections.Generic.List<Highscore> { new ForeignScore { score = 999 } });
#pragma warning disable SYSLIB0011
		// SYSLIB0011 is the obsolescence warning for BinaryFormatter, switched off only around
		// this write.
		using (FileStream s = File.Create(path))
			new BinaryFormatter().Serialize(s, data);
#pragma warning restore SYSLIB0011
		// The length is taken so the refused file can be shown unchanged after the reboot, not
		// rewritten.
		long written = new FileInfo(path).Length;
		Boot();
		// With the file refused the scores stay null, so the lookup throws instead of returning 0.
		Assert.Throws<NullReferenceException>(() => Scores.GetHighscore(GameMode.simple, 0, "simple_a_plant"));
		Assert.Equal(written, new FileInfo(path).Length);
	}

	// Defaults take the older PlayerPrefs scores; RemoveStatistic rebuilds them and saves.
	[Fact]
	public void DefaultsMigrateOlderScoresAndRemoveRebuilds() {
		// The old keys, read as the asserts below pair them: hall_classic52 is classic difficulty
		// 2 on classic_hall, a_plant_simple10 is simple difficulty 0, b_plant_penta31 is penta
		// difficulty 1.
		PlayerPrefs.SetInt("hall_classic52", 1234);
		PlayerPrefs.SetInt("a_plant_simple10", 77);
		PlayerPrefs.SetInt("b_plant_penta31", 55);
		PlayerPrefs.Save();
		Boot();
		Assert.Equal(1234, Scores.GetHighscore(GameMode.classic, 2, "classic_hall"));
		Assert.Equal(77, Scores.GetHighscore(GameMode.simple, 0, "simple_a_plant"));
		Assert.Equal(55, Scores.GetHighscore(GameMode.penta, 1, "penta_b_plant"));
		// No old key exists for classic difficulty 1, so it reads 0.
		Assert.Equal(0, Scores.GetHighscore(GameMode.classic, 1, "classic_hall"));
		// The migrated defaults are saved at boot.
		Assert.True(File.Exists(GameFile("highscores.dat")));
		Scores.SetScore(GameMode.classic, 2, "classic_hall", 5000);
		Scores.SetScore(GameMode.classic, 3, "classic_hall", 60);
		Scores.RemoveStatistic();
		// Rebuilding takes the PlayerPrefs values again, so 5000 falls back to 1234 and difficulty
		// 3, which had no key, back to 0.
		Assert.Equal(1234, Scores.GetHighscore(GameMode.classic, 2, "classic_hall"));
		Assert.Equal(0, Scores.GetHighscore(GameMode.classic, 3, "classic_hall"));
		Assert.True(File.Exists(GameFile("highscores.dat")));
	}

	// Scores and totals are kept in statistic.dat across a reboot.
	[Fact]
	public void StatisticsSurviveReboot() {
		Boot();
		Stats.AddStatistic(GameMode.simple, 0, "simple_a_plant", 250);
		Stats.AddStatistic(GameMode.simple, 0, "simple_b_plant", 100);
		Stats.AddStatistic(GameMode.simple, 0, "simple_a_plant", 300);
		// In the totals below, bestScore reads 200, the second call's value. The other four are
		// sums: 180 + 60 = 240, 4 + 10 = 14, 3 + 6 = 9 and 1 + 4 = 5.
		Stats.AddTotalStats(GameMode.simple, 0, "simple_a_plant", 250, 180, 4, 3, 1);
		Stats.AddTotalStats(GameMode.simple, 0, "simple_a_plant", 200, 60, 10, 6, 4);
		// The file is written right after each add and holds the map names as text.
		Assert.Contains("simple_b_plant", File.ReadAllText(GameFile("statistic.dat")));
		Boot();
		Assert.Equal(new float[] { 250, 300 }, Stats.GetStats(GameMode.simple, 0, "simple_a_plant").Select(s => s.score));
		Assert.Empty(Stats.GetStats(GameMode.simple, 1, "simple_a_plant"));
		// Difficulty 5 is outside the used range and still gives an empty list rather than
		// throwing.
		Assert.Empty(Stats.GetStats(GameMode.simple, 5, "simple_a_plant"));
		TotalStatistic total = Stats.GetTotalStats(GameMode.simple, 0, "simple_a_plant");
		Assert.Equal(new float[] { 200, 240, 14, 9, 5 }, new[] { total.bestScore, total.totatallyPlayed, total.totalShots, total.totalHits, total.totalMisses });
		// Totals never recorded, for another difficulty or mode, read 0.
		Assert.Equal(0, Stats.GetTotalStats(GameMode.simple, 2, "simple_a_plant").totalShots);
		Assert.Equal(0, Stats.GetTotalStats(GameMode.sniper, 0, "sniper_range").totalShots);
	}

	// Each map keeps maxCapacity + 1 scores per difficulty, dropping its oldest.
	[Fact]
	public void StatisticsTrimPerMap() {
		Boot();
		Assert.Equal(10, Stats.maxCapacity);
		for (int i = 0; i < 13; i++)
			Stats.AddStatistic(GameMode.classic, 3, "classic_hall", i);
		// Another map and another difficulty keep their own lists, so the trim above leaves them
		// one score each.
		Stats.AddStatistic(GameMode.classic, 3, "classic_hall_slim", 100);
		Stats.AddStatistic(GameMode.classic, 2, "classic_hall", 50);
		Assert.Equal(Enumerable.Range(2, 11).Select(i => (float)i), Stats.GetStats(GameMode.classic, 3, "classic_hall").Select(s => s.score));
		Assert.Single(Stats.GetStats(GameMode.classic, 3, "classic_hall_slim"));
		Assert.Single(Stats.GetStats(GameMode.classic, 2, "classic_hall"));
	}

	// ClearStats empties one map of a difficulty and saves; RemoveStatistic deletes the file.
	[Fact]
	public void ClearAndRemoveStatistics() {
		Boot();
		Stats.AddStatistic(GameMode.penta, 1, "penta_a_plant", 10);
		Stats.AddStatistic(GameMode.penta, 1, "penta_b_plant", 20);
		Stats.AddStatistic(GameMode.penta, 2, "penta_a_plant", 30);
		Stats.ClearStats(GameMode.penta, 1, "penta_a_plant");
		Assert.Empty(Stats.GetStats(GameMode.penta, 1, "penta_a_plant"));
		Assert.Single(Stats.GetStats(GameMode.penta, 2, "penta_a_plant"));
		Assert.Single(Stats.GetStats(GameMode.penta, 1, "penta_b_plant"));
		Stats.RemoveStatistic();
		Assert.False(File.Exists(GameFile("statistic.dat")));
		Assert.Empty(Stats.GetStats(GameMode.penta, 2, "penta_a_plant"));
		// After the removal the reboot finds nothing to load.
		Boot();
		Assert.Empty(Stats.GetStats(GameMode.penta, 1, "penta_b_plant"));
	}

	// The CSV records: stats.csv with its header once, full_statistic.csv one line a call.
	[Fact]
	public void CsvRecords() {
		// stats.csv sits under Application.dataPath, not in the GameFile folder.
		string csv = Path.Combine(Application.dataPath, "stats.csv");
		File.Delete(csv);
		try {
			Play("simple_a_plant");
			GameManager gm = GameManager.getInstance;
			gm.totalShots = 4;
			gm.positiveScore = 3;
			gm.negativeScore = 1;
			gm.timer = 160;
			StatisticsCSV writer = new GameObject("csv").AddComponent<StatisticsCSV>();
			writer.AddStatisticCSV("simple_a_plant");
			writer.AddStatisticCSV("simple_a_plant");
			string[] lines = File.ReadAllLines(csv);
			Assert.Equal(3, lines.Length);
			Assert.StartsWith("Game mode;Map;Difficulty;", lines[0]);
			// The record reads 3 / 4 shots = 75 % accuracy, (180 − 160) / 4 = 5 seconds per shot
			// and 3 × 100 − 1 × 50 = 250 points. The three lines checked above are the header once
			// plus one line for each of the two calls.
			Assert.StartsWith("simple;simple_a_plant;0;4;3;1;75;5;250;", lines[2]);
		} finally {
			File.Delete(csv);
		}
		// full_statistic.csv gets one line a call and no header.
		Stats.AddRecordToCSV(GameMode.reflex, "reflex_hall", 2, 10, 8, 2, 80, 1.5f, 700, new DateTime(2020, 1, 2));
		Stats.AddRecordToCSV(GameMode.reflex, "reflex_hall", 2, 5, 5, 0, 100, 2, 500, new DateTime(2020, 1, 3));
		string[] full = File.ReadAllLines(GameFile("full_statistic.csv"));
		Assert.Equal(2, full.Length);
		// The date 2020-01-02 is written month first, and 1.5 keeps its decimal point.
		Assert.StartsWith("reflex;reflex_hall;2;10;8;2;80;1.5;700;01/02/2020", full[0]);
	}

	// A column shows its value with a bar no shorter than (log10(value) + 1) * 0.04.
	[Fact]
	public void StatisticColumnFloor() {
		GameObject go = new GameObject("column");
		StatisticColumn column = go.AddComponent<StatisticColumn>();
		column.slider = go.AddComponent<Slider>();
		column.scores = go.AddComponent<Text>();
		go.SetActive(false);
		// For 100, log10 is 2, so the floor is (2 + 1) × 0.04 = 0.12. That is above 0.05, so the
		// bar shows 0.12, and Refresh also turns the inactive object back on.
		column.Refresh(100, 0.05f);
		Assert.Equal("100", column.scores.text);
		Assert.Equal(0.12f, column.slider.value, 4);
		Assert.True(go.activeSelf);
		column.Refresh(100, 0.5f);
		// 0.5 is above the floor, so the bar shows it unchanged.
		Assert.Equal(0.5f, column.slider.value, 4);
	}

	// Disabling a statistics row takes only that row out of the shared list.
	[Fact]
	public void StatsAdderRowLeavesListOnDisable() {
		// The shared list is cleared first so that the count covers only the two rows made here,
		// which join it as they are enabled.
		StatsAdder.statistics = null;
		StatsAdder a = new GameObject("row0").AddComponent<StatsAdder>();
		StatsAdder b = new GameObject("row1").AddComponent<StatsAdder>();
		Assert.Equal(2, StatsAdder.statistics.Count);
		a.enabled = false;
		Assert.Same(b, Assert.Single(StatsAdder.statistics));
	}
}
