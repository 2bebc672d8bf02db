/*
 * Holds every player option as a property on one kept instance and persists them as JSON in
 * options.dat under the user's Documents folder. ResetOptions seeds sensitivity, crosshair and
 * volumes from PlayerPrefs when present and gives all other options defaults, then calls SaveCFG.
 * SaveCFG writes the file and always ends by calling LoadCFG, which reads it back and applies the
 * values to the camera, quality, frame rate, crosshair, weapon visibility and screen resolution,
 * so every save is also an apply. When the file is missing or its JSON is malformed, LoadCFG falls
 * back to ResetOptions. Mouse sensitivity is kept per game in a list and scaled by currentGame in
 * GetSensitivity().
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

//system to save CFG
/// <summary>
/// This MonoBehaviour controls all game options.
/// </summary>
public partial class OptionsManager : MonoBehaviour
{
    public TextAsset cfg;
    //sensitivity for every game
    List<SensitivitySet> sensitivitySets;

    //singleton
    static OptionsManager _instance;

    private OptionsManager()
    {
    }

    //crosshair values
    public int crosshair
    {
        // Set only through SetCrosshair, ResetOptions and LoadCFG; the reset default is 0.
        get;
        private set;
    }

    //crosshair scale
    public float crosshairScale
    {
        // Changed through SetCrosshairScale; resets to 0.5 when no saved crosshair is found.
        get;
        private set;
    }

    /// <summary>
    /// Sound and music volumes both reset to 0.7 when no saved values are found.
    /// </summary>
    public float soundVolume
    {
        get;
        private set;
    }

    public float musicVolume
    {
        get;
        private set;
    }

    /// <summary>
    /// Cast to Game to look up the stored sensitivity, and picks the multiplier in
    /// GetSensitivity(); resets to 0 without saved prefs.
    /// </summary>
    public int currentGame
    {
        get;
        private set;
    }

    /// <summary>
    /// When LoadCFG applies the resolution, 0 picks the 4:3 table, 1 the 16:9 table and any other
    /// value the 16:10 table.
    /// </summary>
    public int aspectRatio
    {
        get;
        set;
    }

    /// <summary>
    /// Index into the table that aspectRatio selects; it must be below that table's length or
    /// indexing the array in LoadCFG throws.
    /// </summary>
    public int resolutionIndex
    {
        get;
        set;
    }

    public bool fullScreen
    {
        get;
        set;
    }

    /// <summary>
    /// Passed to QualitySettings.SetQualityLevel in LoadCFG; resets to 2.
    /// </summary>
    public int quality
    {
        get;
        set;
    }

    /// <summary>
    /// A reference type, so it can be null after loading; LoadCFG then restores the green default
    /// before tinting the crosshair.
    /// </summary>
    public ColorRGBA crosshairColor
    {
        get;
        set;
    }

    public bool weaponVisibility
    {
        get;
        set;
    }

    public bool showDestroyEffect
    {
        get;
        set;
    }

    /// <summary>
    /// Range colors; LoadCFG replaces any null one with the same default ResetOptions assigns.
    /// </summary>
    public ColorRGBA wallsColor
    {
        get;
        set;
    }

    public ColorRGBA floorColor
    {
        get;
        set;
    }

    public ColorRGBA linesColor
    {
        get;
        set;
    }

    public ColorRGBA targetColor
    {
        get;
        set;
    }

    public ColorRGBA targetColor2
    {
        get;
        set;
    }

    public ColorRGBA missesColor
    {
        get;
        set;
    }

    public bool vertSync
    {
        get;
        set;
    }

    /// <summary>
    /// Degrees for Camera.main; LoadCFG turns a stored 0 into 60, and PlayerCameraLook divides the
    /// live camera FOV by this value to scale sensitivity.
    /// </summary>
    public float fov
    {
        get;
        set;
    }
    public bool mouseInversionX
    {
        get;
        set;
    }

    public bool mouseInversionY
    {
        get;
        set;
    }

    /// <summary>
    /// Written to Application.targetFrameRate; LoadCFG replaces values under 30 with 300, so 0 or
    /// 29 become 300 while 30 stays.
    /// </summary>
    public int fpsLimit
    {
        get;
        set;
    }

    public bool lightningGunSound
    {
        get;
        set;
    }

    public LocalizationLanguage language
    {
        get;
        set;
    }

    public bool recoilEnable
    {
        get;
        set;
    }

    public float recoilForce
    {
        get;
        set;
    }

    public float recoilRecoveryTime
    {
        get;
        set;
    }

    public bool enableReflexScores
    {
        get;
        set;
    }

    /// <summary>
    /// Null until the first Awake runs.
    /// </summary>
    public static OptionsManager getInstnce
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        // A second instance destroys its own GameObject at once, so the first one remains the only
        // instance.
        if (_instance != null)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            _instance = this;
        }
    }

    /// <summary>
    /// Overwrites the value of an existing set for the game or appends a new set. It needs
    /// sensitivitySets to exist, which ResetOptions or LoadCFG create, and the change reaches the
    /// file only on the next SaveCFG.
    /// </summary>
    public void SetSensitivity(Game inGame, float value)
    {
        SensitivitySet set = sensitivitySets.Find(t => t.game == inGame);
        if (set == null)
        {
            sensitivitySets.Add(new SensitivitySet() { game = inGame, mouseSensitivity = value });
        }
        else
        {
            set.mouseSensitivity = value;
        }
    }

    /// <summary>
    /// Finds the set whose game matches; a game with no set yet reads the default 3 until
    /// SetSensitivity adds it.
    /// </summary>
    public float GetSensitivity(Game game)
    {
        SensitivitySet set = sensitivitySets.Find(t => t.game == game);
        return set == null ? 3f : set.mouseSensitivity;
    }

    public float GetSensitivity()
    {
        // Values of currentGame outside 0 to 3 keep the multiplier 1.
        float multiplier = 1f;
        switch (currentGame)
        {
            case 0: multiplier = 0.44f; break;
            case 1: multiplier = 0.132f; break;
            case 2: multiplier = 0.132f; break;
            case 3: multiplier = 0.183112f; break;
        }
        // For example, currentGame 1 with a stored value of 3 gives 3 × 0.132 = 0.396.
        return GetSensitivity((Game)currentGame) * multiplier;
    }

    public void SetCrosshair(int value)
    {
        crosshair = value;
    }

    public void SetCrosshairScale(float value)
    {
        crosshairScale = value;
    }

    public void SetSoundVolume(float value)
    {
        soundVolume = value;
    }

    public void SetMusicVolume(float value)
    {
        musicVolume = value;
    }

    public void SetCurrentGame(int value)
    {
        currentGame = value;
    }

    /// <summary>
    /// With usePlayerPrefs false every option takes its default; with true, only sensitivity,
    /// crosshair and volumes can come from PlayerPrefs, and the rest still take defaults.
    /// </summary>
    public void ResetOptions(bool usePlayerPrefs = true)
    {
        if (PlayerPrefs.HasKey("saved_game_sens") && usePlayerPrefs)
        {
            // The saved index becomes the current game, and the one saved float is used for each
            // set.
            currentGame = PlayerPrefs.GetInt("saved_game_sens");
            sensitivitySets = new List<SensitivitySet>();
            // One saved sensitivity value seeds all four games.
            sensitivitySets.Add(new SensitivitySet() { game = Game.cs_go, mouseSensitivity = PlayerPrefs.GetFloat("saved_sensitivity") });
            sensitivitySets.Add(new SensitivitySet() { game = Game.overwatch, mouseSensitivity = PlayerPrefs.GetFloat("saved_sensitivity") });
            sensitivitySets.Add(new SensitivitySet() { game = Game.battlefield4, mouseSensitivity = PlayerPrefs.GetFloat("saved_sensitivity") });
            sensitivitySets.Add(new SensitivitySet() { game = Game.paladins, mouseSensitivity = PlayerPrefs.GetFloat("saved_sensitivity") });
        }
        else
        {
            currentGame = 0;
            sensitivitySets = new List<SensitivitySet>();
            sensitivitySets.Add(new SensitivitySet() { game = Game.cs_go, mouseSensitivity = 3f });
            sensitivitySets.Add(new SensitivitySet() { game = Game.overwatch, mouseSensitivity = 3f });
            sensitivitySets.Add(new SensitivitySet() { game = Game.battlefield4, mouseSensitivity = 3f });
            sensitivitySets.Add(new SensitivitySet() { game = Game.paladins, mouseSensitivity = 3f });
        }

        // Type and scale share one presence check on the type key.
        if (PlayerPrefs.HasKey("saved_cross_type") && usePlayerPrefs)
        {
            crosshair = PlayerPrefs.GetInt("saved_cross_type");
            crosshairScale = PlayerPrefs.GetFloat("saved_cross_size");
        }
        else
        {
            crosshair = 0;
            crosshairScale = 0.5f;
        }

        // The presence check uses the music key, and both volumes are then read in the same
        // branch.
        if (PlayerPrefs.HasKey("saved_musvolume") && usePlayerPrefs)
        {
            soundVolume = PlayerPrefs.GetFloat("saved_gamevolume");
            musicVolume = PlayerPrefs.GetFloat("saved_musvolume");
        }
        else
        {
            soundVolume = 0.7f;
            musicVolume = 0.7f;
        }

        //pick the resolution that matches the current screen
        for (int i = 0; i < ResolutionSets.mode4_3.Length; i++)
        {
            // The tables are scanned in the order 4:3, 16:9, 16:10, so a size listed in more than
            // one table ends with the last match; with no match, both values keep what they held
            // before.
            if (Screen.currentResolution.width == ResolutionSets.mode4_3[i].x && Screen.currentResolution.height == ResolutionSets.mode4_3[i].y)
            {
                resolutionIndex = i;
                aspectRatio = 0;
            }
        }
        for (int i = 0; i < ResolutionSets.mode16_9.Length; i++)
        {
            if (Screen.currentResolution.width == ResolutionSets.mode16_9[i].x && Screen.currentResolution.height == ResolutionSets.mode16_9[i].y)
            {
                resolutionIndex = i;
                aspectRatio = 1;
            }
        }
        for (int i = 0; i < ResolutionSets.mode16_10.Length; i++)
        {
            if (Screen.currentResolution.width == ResolutionSets.mode16_10[i].x && Screen.currentResolution.height == ResolutionSets.mode16_10[i].y)
            {
                resolutionIndex = i;
                aspectRatio = 2;
            }
        }

        // From here on nothing has a PlayerPrefs source, so these values are assigned on every
        // reset.
        fullScreen = true;
        quality = 2;
        crosshairColor = new ColorRGBA(0.3897f, 1f, 0.3897f, 1f);
        weaponVisibility = true;
        showDestroyEffect = true;
        wallsColor = new ColorRGBA(1f, 1f, 1f, 1f);
        floorColor = new ColorRGBA(1f, 1f, 1f, 1f);
        linesColor = new ColorRGBA(0f, 0f, 1f, 1f);
        targetColor = new ColorRGBA(1f, 0f, 0f, 1f);
        targetColor2 = new ColorRGBA(1f, 1f, 1f, 1f);
        missesColor = new ColorRGBA(0.5f, 0f, 0f, 1f);
        vertSync = false;
        mouseInversionX = false;
        mouseInversionY = false;
        fov = 60f;
        fpsLimit = 300;
        gamepadActive = false;
        gamepadSensitivity = 0.1f;
        fireButton = GamepadFireButtons.Right_Trigger;
        lightningGunSound = true;
        language = LocalizationLanguage.english;
        recoilEnable = false;
        recoilForce = 0f;
        recoilRecoveryTime = 0.2f;
        enableReflexScores = false;
        // Writes the new values and, through LoadCFG, applies them to the screen and camera.
        SaveCFG();
    }

    public void SaveCFG()
    {
        // LoadCFG builds this same path by hand, so both strings must change together.
        string folder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero";
        if (!Directory.Exists(folder))
        {
            // The folder is created first because File.WriteAllText does not create missing
            // directories.
            Directory.CreateDirectory(folder);
        }

        OptionsData data = new OptionsData();
        data.currentGame = currentGame;
        // The list in memory is handed to the record, and JsonUtility writes it as an array of
        // sets.
        data.sensitivitySets = sensitivitySets;
        data.soundVolume = soundVolume;
        data.musicVolume = musicVolume;
        data.crosshair = crosshair;
        data.crosshairScale = crosshairScale;
        // Several record fields have other names (enableRecoil, aspect, resolution, targetsColor,
        // targets2Color), and LoadCFG must map them back the same way.
        data.enableRecoil = recoilEnable;
        data.recoilForce = recoilForce;
        data.recoilRecoveryTime = recoilRecoveryTime;
        data.aspect = aspectRatio;
        data.resolution = resolutionIndex;
        data.fullScreen = fullScreen;
        data.quality = quality;
        data.crosshairColor = crosshairColor;
        data.weaponVisibility = weaponVisibility;
        data.showDestroyEffect = showDestroyEffect;
        data.vertSync = vertSync;
        data.fov = fov;
        data.mouseInversionX = mouseInversionX;
        data.mouseInversionY = mouseInversionY;
        data.fpsLimit = fpsLimit;
        data.wallsColor = wallsColor;
        data.floorColor = floorColor;
        data.linesColor = linesColor;
        data.targetsColor = targetColor;
        data.targets2Color = targetColor2;
        data.missesColor = missesColor;
        data.gamepadActive = gamepadActive;
        data.gamepadSensitivity = gamepadSensitivity;
        data.fireButton = fireButton;
        data.lightningGunSound = lightningGunSound;
        data.language = language;
        data.enableReflexScores = enableReflexScores;

        // Replaces the whole file with the JSON of the record.
        File.WriteAllText(folder + "/options.dat", JsonUtility.ToJson(data));
        // Reading the file back applies every value, so calling SetX methods and then SaveCFG
        // makes them take effect at once.
        LoadCFG();
    }

    public void LoadCFG()
    {
        string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero/options.dat";
        OptionsData data = null;
        if (File.Exists(path))
        {
            try
            {
                // JsonUtility throws ArgumentException on malformed JSON; that case, like a
                // missing file, leaves data null.
                data = JsonUtility.FromJson<OptionsData>(File.ReadAllText(path));
            }
            catch (ArgumentException)
            {
                data = null;
            }
        }

        if (data == null)
        {
            // Falls back to defaults, which ResetOptions then saves and loads again.
            ResetOptions(true);
            return;
        }

        sensitivitySets = data.sensitivitySets;
        currentGame = data.currentGame;
        crosshair = data.crosshair;
        crosshairScale = data.crosshairScale;
        recoilEnable = data.enableRecoil;
        recoilForce = data.recoilForce;
        recoilRecoveryTime = data.recoilRecoveryTime;
        soundVolume = data.soundVolume;
        musicVolume = data.musicVolume;
        crosshairColor = data.crosshairColor;
        aspectRatio = data.aspect;
        resolutionIndex = data.resolution;
        fullScreen = data.fullScreen;
        quality = data.quality;
        weaponVisibility = data.weaponVisibility;
        showDestroyEffect = data.showDestroyEffect;
        mouseInversionX = data.mouseInversionX;
        mouseInversionY = data.mouseInversionY;
        vertSync = data.vertSync;
        language = data.language;
        // The text tables switch to the loaded language before the remaining values are applied.
        LoadTables.instance.ResetTextes(language);
        gamepadActive = data.gamepadActive;
        gamepadSensitivity = data.gamepadSensitivity;
        fireButton = data.fireButton;
        fpsLimit = data.fpsLimit;
        lightningGunSound = data.lightningGunSound;
        fov = data.fov;
        enableReflexScores = data.enableReflexScores;

        // A stored 0 would make the camera unusable, so it becomes 60 before it reaches
        // Camera.main.
        if (fov == 0f)
        {
            fov = 60f;
        }
        if (fireButton == string.Empty)
        {
            fireButton = GamepadFireButtons.Right_Trigger;
        }

        wallsColor = data.wallsColor == null ? new ColorRGBA(1f, 1f, 1f, 1f) : data.wallsColor;
        floorColor = data.floorColor == null ? new ColorRGBA(1f, 1f, 1f, 1f) : data.floorColor;
        linesColor = data.linesColor == null ? new ColorRGBA(0f, 0f, 1f, 1f) : data.linesColor;
        targetColor = data.targetsColor == null ? new ColorRGBA(1f, 0f, 0f, 1f) : data.targetsColor;
        targetColor2 = data.targets2Color == null ? new ColorRGBA(1f, 1f, 1f, 1f) : data.targets2Color;
        missesColor = data.missesColor == null ? new ColorRGBA(0.5f, 0f, 0f, 1f) : data.missesColor;

        // With no main camera the FOV is not applied here; PlayerCameraLook copies it to the
        // camera in its Start.
        if (Camera.main != null)
        {
            Camera.main.fieldOfView = fov;
        }

        QualitySettings.SetQualityLevel(quality);
        // vSyncCount 1 waits for every vertical blank and 0 turns syncing off.
        QualitySettings.vSyncCount = vertSync ? 1 : 0;

        if (fpsLimit < 30)
        {
            fpsLimit = 300;
        }
        if (crosshairColor == null)
        {
            crosshairColor = new ColorRGBA(0.3897f, 1f, 0.3897f, 1f);
        }
        Application.targetFrameRate = fpsLimit;

        // Requires GameManager and WeaponsManager instances, since LoadCFG, and through it SaveCFG
        // and ResetOptions, reaches both.
        GameManager.getInstance.gameUI.targeter.color = new Color(crosshairColor.r, crosshairColor.g, crosshairColor.b, crosshairColor.a);
        WeaponsManager.getInstance.SetVisibility();

        // Windowed mode switches fullscreen off and then applies the stored resolution in a window.
        if (!fullScreen)
        {
            Screen.fullScreen = false;
        }

        // For example, aspectRatio 1 with resolutionIndex 2 uses mode16_9[2], and the stored
        // fullScreen flag is passed to SetResolution as well.
        if (aspectRatio == 0)
        {
            Screen.SetResolution((int)ResolutionSets.mode4_3[resolutionIndex].x, (int)ResolutionSets.mode4_3[resolutionIndex].y, fullScreen);
        }
        else if (aspectRatio == 1)
        {
            Screen.SetResolution((int)ResolutionSets.mode16_9[resolutionIndex].x, (int)ResolutionSets.mode16_9[resolutionIndex].y, fullScreen);
        }
        else
        {
            Screen.SetResolution((int)ResolutionSets.mode16_10[resolutionIndex].x, (int)ResolutionSets.mode16_10[resolutionIndex].y, fullScreen);
        }
    }
}

/// <summary>
/// Flat record that SaveCFG fills and writes as JSON and LoadCFG reads back; JsonUtility uses the
/// field names as JSON keys, so renaming a field stops it from being read from existing files.
/// </summary>
[Serializable]
class OptionsData
{
    //current game
    public int currentGame;
    //sensitivity for every game
    public List<SensitivitySet> sensitivitySets;
    //crosshair
    public int crosshair;
    //crosshair
    public float crosshairScale;
    //crosshair color
    public ColorRGBA crosshairColor = new ColorRGBA(0.3897f, 1f, 0.3897f, 1f);
    //sound level
    public float soundVolume;
    //music level
    public float musicVolume;
    //aspect ratio level
    public int aspect;
    //resolution dropdown index
    public int resolution;
    //window mode
    public bool fullScreen;
    //FOV
    public float fov = 60;
    //quality level
    public int quality;
    //weapon visibility
    public bool weaponVisibility;
    public bool showDestroyEffect;
    //colors in range training
    public ColorRGBA wallsColor =  new ColorRGBA(1f,1f,1f,1f);
    /// <summary>
    /// SaveCFG assigns every field it maps after construction, so these initial values reach the
    /// file only for fields it does not set.
    /// </summary>
    public ColorRGBA floorColor = new ColorRGBA(0,0,1,1);
    public ColorRGBA linesColor = new ColorRGBA(0, 0, 1, 1);
    public ColorRGBA targetsColor = new ColorRGBA(1, 0, 0, 1);
    public ColorRGBA targets2Color = new ColorRGBA(1f, 1f, 1f, 1f);
    public ColorRGBA missesColor = new ColorRGBA(.5f, 0f, 0f, 1f);
    //vertical sync
    public bool vertSync;
    public bool mouseInversion;
    public bool mouseInversionX;
    public bool mouseInversionY;
    //gamepad
    public bool gamepadActive;
    public float gamepadSensitivity = 1f;
    public string fireButton = GamepadFireButtons.Right_Trigger;
    public int fpsLimit = 300;
    public bool lightningGunSound = true;
    public LocalizationLanguage language;
    //recoil
    public bool enableRecoil;
    public float recoilForce;
    public float recoilRecoveryTime = 0.2f;
    public bool er;
    public bool enableReflexScores = true;
    public bool enableReflex = true;
    public bool er2 = true;
    public bool er3 = true;
}

/// <summary>
/// This class fully implements a custom color.
/// </summary>
[Serializable]
public class ColorRGBA
{
    /// <summary>
    /// Plain serializable color so JsonUtility can store it; LoadCFG converts it to
    /// UnityEngine.Color for the crosshair.
    /// </summary>
    public float r, g, b, a;
    /// <summary>
    /// Stores the components as given with no clamping; every value in this file lies between 0 and
    /// 1.
    /// </summary>
    public ColorRGBA(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }
}
