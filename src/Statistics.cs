using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class stores the score of a match.
/// </summary>
[Serializable]
public class MatchStatistic
{
    public string map;
    public Period period;
    public float score;
    public DateTime dateTime;
    
    /// <summary>
    /// Stamps the local time of creation; period stays at its default value.
    /// </summary>
    public MatchStatistic(string _map, float _score)
    {
        map = _map;
        score = _score;
        dateTime = DateTime.Now;
    }
}

/// <summary>
/// One row of the CSV statistics.
/// </summary>
[Serializable]
public class CSVStatistic
{
    public GameMode mode;
    public string map;
    public int difficulty;
    public float totalShots;
    public float totalHits;
    public float totalMisses;
    public float accuracy;
    public float timePerHit;
    public float score;
    public DateTime dateTime;
}

/// <summary>
/// Match results of one game mode, grouped by difficulty.
/// </summary>
[Serializable]
public class ModeStatistic
{
    public GameMode mode;
    public List<MatchStatistic> lowDifficulty;
    public List<MatchStatistic> mediumDifficulty;
    public List<MatchStatistic> highDifficulty;
    public List<MatchStatistic> customDifficulty;
    public List<TotalStatistic> totalStats;

    /// <summary>
    /// totalStats is not created here and stays null until it is assigned.
    /// </summary>
    public ModeStatistic(GameMode _mode)
    {
        mode = _mode;
        lowDifficulty = new List<MatchStatistic>();
        mediumDifficulty = new List<MatchStatistic>();
        highDifficulty = new List<MatchStatistic>();
        customDifficulty = new List<MatchStatistic>();
    }
}

/// <summary>
/// Summed results for one difficulty on one map.
/// </summary>
[Serializable]
public class TotalStatistic
{
    public int difficulty;
    public string map;
    public float bestScore;
    /// <summary>
    /// Seconds played, summed over matches.
    /// </summary>
    public float totatallyPlayed;
    public float totalShots;
    public float totalHits;
    public float totalMisses;
    public float totalAccuracy;

    public TotalStatistic(int _difficulty, string _map)
    {
        difficulty = _difficulty;
        map = _map;
        bestScore = 0;
        totatallyPlayed = 0;
        totalShots = 0;
        totalHits = 0;
        totalMisses = 0;
        totalAccuracy = 0;
    }
}
