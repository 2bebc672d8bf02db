/*
 * Holds the Text fields of one statistics row. Each enabled instance adds itself to the shared
 * static list and removes itself when disabled, so the list holds only enabled rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatsAdder : MonoBehaviour {
    //-----------------------------------------------------------
    public Text difficulty;
    public Text score;
    public Text place;
    public Text bestScore;
    public Text totalPlayed;
    public Text totalShots;
    public Text totalHits;
    public Text totalMisses;
    public Text totalAccuraccy;
    //----------------------------------------------------------------------
    public static List<StatsAdder> statistics;
    //---------------------------------------------------------
    void OnEnable()
    {
        // The first instance to be enabled creates the list.
        if(statistics==null)
        {
            statistics = new List<StatsAdder>();
        }
        statistics.Add(this);
    }
    //---------------------------------------------------------
    void OnDisable()
    {
        statistics.Remove(this);
    }
}
