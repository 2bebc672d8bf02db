using UnityEngine;

/// <summary>
/// "OptionsManager" file is split into two files.
/// "OptionsManagerGamepad" file is responsible for the gamepad support.
/// </summary>
public partial class OptionsManager : MonoBehaviour
{
    //Data for the gamepad support
    public bool gamepadActive
    {
        // Set on load and reset; when true, camera look uses gamepadSensitivity instead of the
        // per-game mouse value.
        get;
        set;
    }

    public float gamepadSensitivity
    {
        get;
        set;
    }
    /// <summary>
    /// Stored as a name string so it survives JSON round trips.
    /// </summary>
    public string fireButton
    {
        get;
        set;
    }
}
