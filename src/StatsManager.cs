/*
 * Keeps match scores and running totals for each mode, saved as JSON in statistic.dat in a folder
 * under My Games in the user's Documents. It also appends a semicolon-separated CSV log to a file
 * beside it. Scores are grouped first by mode, then by difficulty 0 to 3 into four lists, and each
 * list is filtered by map name. The readers reload from disk first. The score and total writers
 * save and then reload, so the in-memory lists are replaced by freshly deserialized ones after
 * each change. The static instance is set in Start, so any caller before then sees null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

/// <summary>
/// Wrapper object, because JsonUtility serializes objects rather than bare lists.
/// </summary>
[Serializable]
public class StatisticData{
    public List<ModeStatistic> statsByMode;
}

public class StatsManager : MonoBehaviour {

    /// <summary>
    /// For each map and difficulty, AddStatistic starts dropping old entries once more than this
    /// many are stored.
    /// </summary>
    public int maxCapacity;
    public static StatsManager instance;

    public List<ModeStatistic> statsByMode;
    public List<CSVStatistic> csvStats;

    private void Start(){
        instance = this;
        LoadStatistic();
    }

    public List<MatchStatistic> GetStats(GameMode mode, int difficulty, string map){
        // Reloads so the results match the saved file. A mode that is missing gets added in memory
        // here but is not saved.
        LoadStatistic();
        List<MatchStatistic> stats = new List<MatchStatistic>();

        ModeStatistic modeStat = null;

        modeStat = statsByMode.Find(t => t.mode == mode);

        if(modeStat == null){
            modeStat = new ModeStatistic(mode);
            statsByMode.Add(modeStat);
        }

        // A difficulty outside 0 to 3 matches no branch, and the list comes back empty.
        if(difficulty == 0){
            modeStat.lowDifficulty.FindAll(t => t.map==map).ForEach(t => stats.Add(t));
        }

        if(difficulty == 1){
            modeStat.mediumDifficulty.FindAll(t => t.map==map).ForEach(t => stats.Add(t));
        }

        if(difficulty == 2){
            modeStat.highDifficulty.FindAll(t => t.map==map).ForEach(t => stats.Add(t));
        }

        if(difficulty == 3){
            modeStat.customDifficulty.FindAll(t => t.map==map).ForEach(t => stats.Add(t));
        }

        return stats;
    }

    public TotalStatistic GetTotalStats(GameMode mode, int difficulty, string map){
        LoadStatistic();
        TotalStatistic result;
        ModeStatistic ms = null;

        ms = statsByMode.Find(t => t.mode==mode);

        // An unknown mode gets a fresh TotalStatistic that is stored nowhere. A known mode gets a
        // stored entry for this difficulty and map, created if missing, which stays in memory only
        // until the next save or reload.
        if(ms != null){
            if(ms.totalStats == null){
                ms.totalStats = new List<TotalStatistic>();
                ms.totalStats.Add(new TotalStatistic(difficulty, map));
            }
            result = ms.totalStats.Find(t => t.difficulty==difficulty && t.map==map);

            if(result == null){
                ms.totalStats.Add(new TotalStatistic(difficulty, map));
                result = ms.totalStats.Find(t => t.difficulty==difficulty && t.map==map);
            }
        }else{
            result = new TotalStatistic(difficulty, map);
        }

        
        

        return result;

    }

    /// <summary>
    /// Clears the given map's scores of the given difficulty and saves.
    /// </summary>
    public void ClearStats(GameMode mode, int difficulty, string map){
        // Works on the current in-memory lists without reloading first, then saves.
        ModeStatistic modeStat = null;

        modeStat = statsByMode.Find(t => t.mode==mode);

        if(modeStat == null){
            return;
        }

        if(difficulty == 0){
            modeStat.lowDifficulty.RemoveAll(t => t.map==map);
        }

        if(difficulty == 1){
            modeStat.mediumDifficulty.RemoveAll(t => t.map==map);
        }

        if(difficulty == 2){
            modeStat.highDifficulty.RemoveAll(t => t.map==map);
        }

        if(difficulty == 3){
            modeStat.customDifficulty.RemoveAll(t => t.map==map);
        }

        SaveStatistic();
    }

    public void AddStatistic(GameMode _mode, int _difficulty, string map, float _score){
        // Makes sure a ModeStatistic exists for the mode, then looks it up again to get the stored
        // object.
        if(statsByMode.Find(t => t.mode == _mode) == null){
            statsByMode.Add(new ModeStatistic(_mode));
        }
        var modeStat = statsByMode.Find(t => t.mode == _mode);

        switch(_difficulty){
            case 0:
                if(modeStat.lowDifficulty == null){
                    modeStat.lowDifficulty = new List<MatchStatistic>();
                }
                // The first entry for this map in list order, which is the earliest added, is
                // removed only when more than maxCapacity are already stored. With maxCapacity 10
                // and 11 stored, one is removed and the new one appended, which leaves 11.
                if(modeStat.lowDifficulty.FindAll(t => t.map==map).Count > maxCapacity){
                    modeStat.lowDifficulty.RemoveAt(modeStat.lowDifficulty.IndexOf(modeStat.lowDifficulty.First(t => t.map==map)));
                }
                modeStat.lowDifficulty.Add(new MatchStatistic(map, _score));
                break;
            case 1:
                if(modeStat.mediumDifficulty == null){
                    modeStat.mediumDifficulty = new List<MatchStatistic>();
                }
                if(modeStat.mediumDifficulty.FindAll(t => t.map==map).Count > maxCapacity){
                    modeStat.mediumDifficulty.RemoveAt(modeStat.mediumDifficulty.IndexOf(modeStat.mediumDifficulty.First(t => t.map==map)));
                }
                modeStat.mediumDifficulty.Add(new MatchStatistic(map, _score));
                break;
            case 2:
                if(modeStat.highDifficulty == null){
                    modeStat.highDifficulty = new List<MatchStatistic>();
                }
                if(modeStat.highDifficulty.FindAll(t => t.map==map).Count > maxCapacity){
                    modeStat.highDifficulty.RemoveAt(modeStat.highDifficulty.IndexOf(modeStat.highDifficulty.First(t => t.map==map)));
                }
                modeStat.highDifficulty.Add(new MatchStatistic(map, _score));
                break;
            case 3:
                if(modeStat.customDifficulty == null){
                    modeStat.customDifficulty = new List<MatchStatistic>();
                }
                if(modeStat.customDifficulty.FindAll(t => t.map==map).Count > maxCapacity){
                    modeStat.customDifficulty.RemoveAt(modeStat.customDifficulty.IndexOf(modeStat.customDifficulty.First(t => t.map==map)));
                }

                modeStat.customDifficulty.Add(new MatchStatistic(map, _score));
                break;
        }

        
        
        SaveStatistic();
    }

    public void AddTotalStats(GameMode mode, int difficulty, string map, float bestScore, float playedTime, float shots, float hits, float misses){
        TotalStatistic result;
        ModeStatistic ms = null;
        

        // Expects a ModeStatistic for this mode to be in the list already, such as one created by
        // AddStatistic.
        ms = statsByMode.Find(t => t.mode==mode);

        if(ms.totalStats == null){
            ms.totalStats = new List<TotalStatistic>();
        }

        result = ms.totalStats.Find(t => t.difficulty==difficulty && t.map==map);

        if(result == null){
            ms.totalStats.Add(new TotalStatistic(difficulty, map));
            result = ms.totalStats.Find(t => t.difficulty==difficulty && t.map==map);
        }

        // bestScore replaces the stored value outright, while played time, shots, hits and misses
        // are added to the running totals.
        result.bestScore = bestScore;
        result.totatallyPlayed += playedTime;
        result.totalShots += shots;
        result.totalHits += hits;
        result.totalMisses += misses;

        SaveStatistic();

    }


    public void SaveStatistic(){
        // The folder is created first because File.Create needs it, and File.Create empties any
        // existing file.
        if(!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero")){
            System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero");
        }
        FileStream file = File.Create (Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)  + "/My Games/Aim Hero/statistic.dat");
        StatisticData dt = new StatisticData();
        if(statsByMode == null){
            statsByMode = new List<ModeStatistic>();
        }
        
        dt.statsByMode = statsByMode;
        using(StreamWriter writer = new StreamWriter(file)){
            writer.Write(JsonUtility.ToJson(dt));
        }
        file.Close();

        // Reloading after the write replaces statsByMode with newly deserialized objects, so any
        // references callers held to the old entries are no longer in the list.
        LoadStatistic();
    }

    public void LoadStatistic(){
        if(File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero/statistic.dat")){
            FileStream file = File.Open(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero/statistic.dat", FileMode.Open);
            string json;
            using(StreamReader reader = new StreamReader(file)){
                json = reader.ReadToEnd();
            }
            file.Close();
            // Malformed JSON makes JsonUtility throw ArgumentException, which is caught so the
            // current lists stay in place. A missing file also leaves them unchanged.
            try{
                StatisticData data = JsonUtility.FromJson<StatisticData>(json);
                if(data != null){
                    statsByMode = data.statsByMode;
                }
            }catch(ArgumentException){
            }
        }
    }

    public void RemoveStatistic(){
        if(File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero/statistic.dat")){
            File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero/statistic.dat");
            // The lists are emptied only when a file existed. The load that follows finds no file
            // and changes nothing.
            statsByMode = new List<ModeStatistic>();
            LoadStatistic();
        }
        
    }


    //CSV section
    public void AddRecordToCSV(GameMode mode, string map, int difficulty, float shots, float hits, float misses, float accuracy, float timePerHit, float score, DateTime dateTime){
        string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero/full_statistic.csv";
        
        // Creates an empty file if none exists. This needs the folder to exist, which
        // SaveStatistic creates.
        if(!File.Exists(path)){
            FileStream tmpStream = File.Create (Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero/full_statistic.csv");
            tmpStream.Close();
        }

        using(FileStream stream = new FileStream(path, FileMode.Append, FileAccess.Write)){
            using(StreamWriter writer = new StreamWriter(stream)){
                // Each line holds mode, map, difficulty, shots, hits, misses, accuracy, time per
                // hit, score and date-time, separated by semicolons and written with their default
                // string form.
                writer.WriteLine(mode.ToString() + ";" + 
                                    map + ";" + 
                                    difficulty.ToString() + ";" + 
                                    shots.ToString() + ";" + 
                                    hits.ToString() + ";" + 
                                    misses.ToString() + ";" + 
                                    accuracy.ToString() + ";" + 
                                    timePerHit + ";" +
                                    score.ToString() + ";" + 
                                    dateTime);
                writer.Close();
                stream.Close();
            }
        }
    }

    private void LoadFromCSV(){

    }
}
