/*
 * Fills the end-of-round result panel from GameManager's counters and passes the round's score to
 * the high-score and statistics managers. ShowWindow activates the panel and writes localized
 * difficulty and mode names, the shot, hit and miss counts, accuracy and time per hit. It then
 * computes the score from the mode's points per hit and per miss. The score is submitted to
 * HighScoresManager before the best score is read back, and both are then recorded through
 * StatsManager together with the time played.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResultWindow : MonoBehaviour
{
    public Text totalShots;
    public Text totalHits;
    public Text totalMisses;
    public Text accuracy;
    public Text avgTimePerHit;
    public Text totalScore;
    public Text bestScore;
    public Text difficulty;
    public Text mode;

    public void ShowWindow()
    {
        print(GameManager.getInstance.positiveScore);
        gameObject.SetActive(true);

        // Difficulty 3 is the custom setting; values outside 0 to 3 leave the label text
        // unchanged.
        switch (GameManager.getInstance.difficulty)
        {
            case 0:
                difficulty.text = LoadTables.instance.GetText("btn_low");
                break;

            case 1:
                difficulty.text = LoadTables.instance.GetText("btn_medium");
                break;

            case 2:
                difficulty.text = LoadTables.instance.GetText("btn_high");
                break;

            case 3:
                difficulty.text = LoadTables.instance.GetText("btn_custom");
                break;
        }

        // The font comes from LoadTables' font list at the current language's index, so that list
        // needs an entry for each language.
        mode.font = LoadTables.instance.fonts[(Int32)LoadTables.instance.language];

        switch (GameManager.getInstance.gameMode)
        {
            case GameMode.classic:
                mode.text = LoadTables.instance.GetText("btn_classic");
                break;

            case GameMode.fast_aim:
                mode.text = LoadTables.instance.GetText("btn_fast_aim");
                break;

            case GameMode.lightning_gun:
                mode.text = LoadTables.instance.GetText("btn_lg");
                break;

            case GameMode.penta:
                mode.text = LoadTables.instance.GetText("btn_penta");
                break;

            case GameMode.reflex:
                mode.text = LoadTables.instance.GetText("btn_reflex");
                break;

            case GameMode.simple:
                mode.text = LoadTables.instance.GetText("btn_simple");
                break;

            case GameMode.strafing:
                mode.text = LoadTables.instance.GetText("btn_strafing");
                break;

            case GameMode.sniper:
                mode.text = LoadTables.instance.GetText("btn_sniper");
                break;
        }

        // The Int32 casts truncate the counters toward zero.
        totalShots.text = ((Int32)GameManager.getInstance.totalShots).ToString();
        totalHits.text = ((Int32)GameManager.getInstance.positiveScore).ToString();
        totalMisses.text = ((Int32)GameManager.getInstance.negativeScore).ToString();
        var gameDuration = 0f;

        // Preset difficulties last 180 seconds; custom rounds use the first custom parameter as
        // their length.
        if (GameManager.getInstance.difficulty != 3)
        {
            gameDuration = 180f;
        }
        else
        {
            gameDuration = GameManager.getInstance.customParams[0];
        }

        // Elapsed time is duration minus the timer left, divided by shots. Example: 180 - 60 = 120
        // s over 60 shots gives 2 SEC. With zero shots both figures show 0.
        avgTimePerHit.text = GameManager.getInstance.timePerHit + " SEC.";
        accuracy.text = GameManager.getInstance.accuracy + " %";

        // The entry for the current mode supplies the points per hit and per miss.
        var modemaps = GameManager.getInstance.modeMaps.Find(t => t.mode == GameManager.getInstance.gameMode);
        // Score is hits times pointsPerHit, minus misses times pointsPerMiss, plus
        // additionalScore. For example, 50 hits at 10 and 5 misses at 2 with no bonus gives 500 -
        // 10 = 490.
        totalScore.text = ((Int32)(GameManager.getInstance.positiveScore) * modemaps.pointsPerHit - (Int32)(GameManager.getInstance.negativeScore) * modemaps.pointsPerMiss + GameManager.getInstance.additionalScore).ToString();
        HighScoresManager.instance.SetScore(GameManager.getInstance.gameMode, GameManager.getInstance.difficulty, GameManager.getInstance.map, (Int32)(GameManager.getInstance.positiveScore) * modemaps.pointsPerHit - (Int32)(GameManager.getInstance.negativeScore) * modemaps.pointsPerMiss + GameManager.getInstance.additionalScore);

        // The best score is read after this round's score has been submitted.
        bestScore.text = HighScoresManager.instance.GetHighscore(GameManager.getInstance.gameMode, GameManager.getInstance.difficulty, GameManager.getInstance.map).ToString();

        // Score and best score are parsed back from the label texts. AddTotalStats also gets the
        // time played, computed from gameDuration and the remaining timer.
        StatsManager.instance.AddStatistic(GameManager.getInstance.gameMode, GameManager.getInstance.difficulty, GameManager.getInstance.map, Single.Parse(totalScore.text));
        StatsManager.instance.AddTotalStats(GameManager.getInstance.gameMode, GameManager.getInstance.difficulty, GameManager.getInstance.map, Int32.Parse(bestScore.text), (gameDuration) - GameManager.getInstance.timer, GameManager.getInstance.totalShots, GameManager.getInstance.positiveScore, GameManager.getInstance.negativeScore);
    }
}
