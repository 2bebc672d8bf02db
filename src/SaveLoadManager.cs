using System.Collections.Generic;
using UnityEngine;
using System.IO;

/// <summary>
/// This script is responsible for all save and load operations.
/// </summary>
public class SaveLoadManager : MonoBehaviour
{
    /// <summary>
    /// Link to cfg file which is extracted from game .exe.
    /// </summary>
    Dictionary<string, string> extractedXml;
    //singleton
    static SaveLoadManager _instance;

    private SaveLoadManager()
    {
    }

    public static SaveLoadManager getInstance
    {
        get
        {
            return _instance;
        }
    }
    /// <summary>
    /// Each Awake overwrites the singleton, so the last one to wake wins.
    /// </summary>
    void Awake()
    {
        _instance = this;
        LoadCFG();
    }

    /// <summary>
    /// Opens options.cfg in the data folder for appending and adds one blank line. This creates the
    /// file if it does not exist and grows it by a line on every call.
    /// </summary>
    void LoadCFG()
    {
        print(Application.dataPath);
        StreamWriter writer = new StreamWriter(Application.dataPath+"/options.cfg", true);
        writer.WriteLine();
        writer.Close();

        print(writer.ToString());
    }
}
