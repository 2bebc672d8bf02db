using UnityEngine;

/// <summary>
/// This script is responsible for all match statistic including logic and one path storage.
/// </summary>
public class StatManager : MonoBehaviour
{
    //singleton
    static StatManager _instance;
    /// <summary>
    /// Last instance to wake is the one returned.
    /// </summary>
    public static StatManager getInstance
    {
        get
        {
            return _instance;
        }
    }
    void Awake()
    {
        _instance = this;
    }
}
