/*
 * Appends one semicolon-separated row of the current match results from GameManager to stats.csv
 * in the data folder, writing a header row first when the file does not yet exist.
 */
using UnityEngine;
using System.IO;
using System;

public class StatisticsCSV : MonoBehaviour
{
  public void AddStatisticCSV(string inMap)
    {
        // The header is written only when the file is created, so later calls append data rows
        // only.
        if(!File.Exists(Application.dataPath+"/stats.csv"))
        {
            StreamWriter swInit = new StreamWriter(Application.dataPath + "/stats.csv", true);
            swInit.WriteLine("Game mode;Map;Difficulty;Total shots;Total hits;Total misses;Accuracy;Time per hit (s);Score;Date");
            swInit.Close();
        }

        StreamWriter sw = new StreamWriter(Application.dataPath + "/stats.csv", true);

        CSVStatistic statistic = new CSVStatistic();
        statistic.mode = GameManager.getInstance.gameMode;
        statistic.map = inMap;
        statistic.difficulty = GameManager.getInstance.difficulty;
        statistic.totalShots = GameManager.getInstance.totalShots;
        // Hits and misses are taken from positiveScore and negativeScore.
        statistic.totalHits = GameManager.getInstance.positiveScore;
        statistic.totalMisses = GameManager.getInstance.negativeScore;
        statistic.accuracy = GameManager.getInstance.accuracy;
        statistic.timePerHit = GameManager.getInstance.timePerHit;
        statistic.score = GameManager.getInstance.GetScore();
        statistic.dateTime = DateTime.Now;

        // Values are joined with their default ToString, so decimal separators and the date format
        // follow the current culture.
        sw.WriteLine("" + statistic.mode + ";" + statistic.map + ";" + statistic.difficulty + ";" + statistic.totalShots + ";" + statistic.totalHits + ";" + statistic.totalMisses + ";" +
            statistic.accuracy + ";" + statistic.timePerHit + ";" + statistic.score + ";" + statistic.dateTime);

        sw.Close();
    }
}
