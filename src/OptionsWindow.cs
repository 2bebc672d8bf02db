/*
 * Drives an options screen that copies settings from the OptionsManager singleton into UI
 * controls, lets the player edit them, and writes them back. PrepareWindow loads every control
 * from OptionsManager, runs the Refresh methods so captions and previews match the loaded values,
 * and only then shows the window. Each numeric setting pairs a slider with an input field: a Set
 * method parses the typed text into the slider, and a Refresh method writes the slider back as
 * text. Sound and music volume, the current game and the language reach OptionsManager as soon as
 * they change. Other edits stay in the controls until SaveOptions copies them over and calls
 * SaveCFG.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OptionsWindow : MonoBehaviour
{
    public float minCrosshairScale;
    public float maxCrosshairScale;
    public List<Image> colors;

    [Header("Sections")]
    public GameObject sensitivitySection;

    public GameObject crosshairSection;
    public GameObject audioSection;
    public GameObject videoSection;
    public GameObject gameSection;

    [Header("Sensitivity")]
    public Text game;

    public Slider sensitivitySlider;
    public InputField sensitivityText;
    public Toggle mouseInvertionX;
    public Toggle mouseInvertionY;
    public Toggle enableGamepad;
    public InputField gamepadSens;
    public Slider gamepadSensSlider;
    public Text gamepadFireButton;

    [Header("Volume")]
    public Slider soundSlider;

    public Slider musicSlider;
    public InputField soundText;
    public InputField musicText;
    public Toggle lightningGunSound;

    [Header("Crosshair")]
    public Image crosshairPreview;

    public Slider crosshairScaleSlider;
    public InputField crosshairScaleText;
    public Text crosshairName;
    /// <summary>
    /// Indexed by crosshair number; its Count bounds the indices SetCrosshair accepts.
    /// </summary>
    public List<Sprite> crosshairSprites;
    public Image crosshairColorImage;
    public Toggle enableRecoilToggle;
    public Slider recoilForce;
    public Slider recoilRecoveryTime;
    public InputField recoilForceText;
    public InputField recoilRecoveryTimeText;

    [Header("Video")]
    public Text aspectCaption;

    public Slider aspectSlider;
    public Text resolutionCaption;
    public Slider resolutionSlider;
    public Toggle modeToggle;
    public Text qualityCaption;
    public Slider qualitySlider;
    public InputField fovCaption;
    public Slider fovSlider;
    public Toggle verticalSync;
    public Slider fpsLimit;
    public InputField fpsLimitInput;

    [Header("Game")]
    public Text languageText;
    public Text weaponText;
    public Toggle weaponToggle;
    public Toggle destroyEffectToggle;
    public Toggle enableReflexScore;
    public Image wallsColorImage;
    public Image wallsColor2Image;
    public Image targetsColorImage;
    public Image targetsColor2Image;
    public Image missColorImage;

    /// <summary>
    /// The game whose sensitivity the sensitivity slider shows and SaveOptions stores.
    /// PrepareWindow and SetGame set it.
    /// </summary>
    private Game gameType;
    /// <summary>
    /// Crosshair index chosen in the window. SetCrosshair keeps it within crosshairSprites, and
    /// SaveOptions stores it.
    /// </summary>
    private Int32 crosshair;

    public void PrepareWindow()
    {
        gameType = (Game)OptionsManager.getInstnce.currentGame;
        crosshair = OptionsManager.getInstnce.crosshair;
        // Besides filling the game label and sensitivity slider, SetGame reports the game back to
        // OptionsManager as the current one.
        SetGame(OptionsManager.getInstnce.currentGame);
        sensitivitySlider.value = OptionsManager.getInstnce.GetSensitivity(gameType);
        soundSlider.value = OptionsManager.getInstnce.soundVolume;
        musicSlider.value = OptionsManager.getInstnce.musicVolume;
        // An out-of-range stored index falls back to 0 inside SetCrosshair, which also sets the
        // preview sprite and name.
        SetCrosshair(OptionsManager.getInstnce.crosshair);
        crosshairScaleSlider.value = OptionsManager.getInstnce.crosshairScale;
        aspectSlider.value = OptionsManager.getInstnce.aspectRatio;
        resolutionSlider.value = OptionsManager.getInstnce.resolutionIndex;
        weaponToggle.isOn = OptionsManager.getInstnce.weaponVisibility;
        destroyEffectToggle.isOn = OptionsManager.getInstnce.showDestroyEffect;
        // Colours are copied channel by channel from OptionsManager's values into Unity Color
        // swatches; SaveOptions converts them back the same way.
        crosshairColorImage.color = new Color(OptionsManager.getInstnce.crosshairColor.r, OptionsManager.getInstnce.crosshairColor.g, OptionsManager.getInstnce.crosshairColor.b, OptionsManager.getInstnce.crosshairColor.a);
        wallsColorImage.color = new Color(OptionsManager.getInstnce.wallsColor.r, OptionsManager.getInstnce.wallsColor.g, OptionsManager.getInstnce.wallsColor.b, OptionsManager.getInstnce.wallsColor.a);
        wallsColor2Image.color = new Color(OptionsManager.getInstnce.linesColor.r, OptionsManager.getInstnce.linesColor.g, OptionsManager.getInstnce.linesColor.b, OptionsManager.getInstnce.linesColor.a);
        targetsColorImage.color = new Color(OptionsManager.getInstnce.targetColor.r, OptionsManager.getInstnce.targetColor.g, OptionsManager.getInstnce.targetColor.b, OptionsManager.getInstnce.targetColor.a);
        targetsColor2Image.color = new Color(OptionsManager.getInstnce.targetColor2.r, OptionsManager.getInstnce.targetColor2.g, OptionsManager.getInstnce.targetColor2.b, OptionsManager.getInstnce.targetColor2.a);
        missColorImage.color = new Color(OptionsManager.getInstnce.missesColor.r, OptionsManager.getInstnce.missesColor.g, OptionsManager.getInstnce.missesColor.b, OptionsManager.getInstnce.missesColor.a);
        enableRecoilToggle.isOn = OptionsManager.getInstnce.recoilEnable;
        // Recoil force is kept negative in OptionsManager and shown positive here, and SaveOptions
        // negates it back: a stored -2 shows as 2 and saves as -2.
        recoilForce.value = OptionsManager.getInstnce.recoilForce * -1;
        recoilRecoveryTime.value = OptionsManager.getInstnce.recoilRecoveryTime;
        enableGamepad.isOn = OptionsManager.getInstnce.gamepadActive;
        // The gamepad slider and field show the stored sensitivity times 30, and SaveOptions
        // divides by 30, so a stored 0.1 shows as 3.
        gamepadSensSlider.value = OptionsManager.getInstnce.gamepadSensitivity * 30;
        gamepadSens.text = (OptionsManager.getInstnce.gamepadSensitivity * 30).ToString();
        gamepadFireButton.text = OptionsManager.getInstnce.fireButton;
        lightningGunSound.isOn = OptionsManager.getInstnce.lightningGunSound;
        enableReflexScore.isOn = OptionsManager.getInstnce.enableReflexScores;
        modeToggle.isOn = OptionsManager.getInstnce.fullScreen;
        verticalSync.isOn = OptionsManager.getInstnce.vertSync;
        mouseInvertionX.isOn = OptionsManager.getInstnce.mouseInversionX;
        mouseInvertionY.isOn = OptionsManager.getInstnce.mouseInversionY;
        fovSlider.value = OptionsManager.getInstnce.fov;
        fpsLimit.value = OptionsManager.getInstnce.fpsLimit;
        enableRecoilToggle.isOn = OptionsManager.getInstnce.recoilEnable;
        qualitySlider.value = OptionsManager.getInstnce.quality;
        // The Refresh calls come after every value is assigned so captions, preview size and
        // resolution text follow the loaded sliders. RefreshSound and RefreshMusic also push the
        // loaded volumes to OptionsManager.
        RefreshSensitivity();
        RefreshMusic();
        RefreshSound();
        RefreshCrosshairPreview();
        // RefreshAspect sets the resolution slider's maximum for the loaded aspect and calls
        // RefreshResolution itself.
        RefreshAspect();
        RefreshResolution();
        RefreshMode();
        RefreshQuality();
        RefreshGamepadSection();
        RefreshFOV();
        RefreshFPSLimit();
        RefresRecoilForce();
        // SetLanguage also writes the language back into OptionsManager.
        SetLanguage((Int32)OptionsManager.getInstnce.language);
        RefreshCrosshairPreview();
        gameObject.SetActive(true);
    }

    public void ResetOptions()
    {
        // OptionsManager resets its own values. PrepareWindow then reloads every control from
        // them, so the window shows the reset settings.
        OptionsManager.getInstnce.ResetOptions(false);
        PrepareWindow();
    }

    /// <summary>
    /// Each Show method first hides all five sections and then shows one, so only the chosen
    /// section stays active.
    /// </summary>
    public void ShowSensitivity()
    {
        sensitivitySection.SetActive(false);
        crosshairSection.SetActive(false);
        audioSection.SetActive(false);
        videoSection.SetActive(false);
        gameSection.SetActive(false);
        sensitivitySection.SetActive(true);
    }

    public void ShowCrosshair()
    {
        sensitivitySection.SetActive(false);
        crosshairSection.SetActive(false);
        audioSection.SetActive(false);
        videoSection.SetActive(false);
        gameSection.SetActive(false);
        crosshairSection.SetActive(true);
        // Reapplies the window's crosshair index, so the preview sprite and name are set again
        // whenever this section opens.
        SetCrosshair(crosshair);
    }

    public void ShowAudio()
    {
        sensitivitySection.SetActive(false);
        crosshairSection.SetActive(false);
        audioSection.SetActive(false);
        videoSection.SetActive(false);
        gameSection.SetActive(false);
        audioSection.SetActive(true);
    }

    public void ShowVideo()
    {
        sensitivitySection.SetActive(false);
        crosshairSection.SetActive(false);
        audioSection.SetActive(false);
        videoSection.SetActive(false);
        gameSection.SetActive(false);
        videoSection.SetActive(true);
    }

    public void ShowGame()
    {
        sensitivitySection.SetActive(false);
        crosshairSection.SetActive(false);
        audioSection.SetActive(false);
        videoSection.SetActive(false);
        gameSection.SetActive(false);
        gameSection.SetActive(true);
    }

    /// <summary>
    /// Sets the game label and that game's stored sensitivity, and makes it the current game in
    /// OptionsManager at once. Values outside 0 to 3 leave the label unchanged but are still stored.
    /// </summary>
    public void SetGame(Int32 newValue)
    {
        gameType = (Game)newValue;
        // Switching game replaces the slider with the new game's stored value. A slider edit for
        // the previous game is kept only if SaveOptions ran before the switch.
        sensitivitySlider.value = OptionsManager.getInstnce.GetSensitivity(gameType);

        switch (newValue)
        {
            case 0:
                game.text = "CS:GO";
                break;

            case 1:
                game.text = "Overwatch";
                break;

            case 2:
                game.text = "Battlefield 4";
                break;

            case 3:
                game.text = "Paladins";
                break;
        }

        OptionsManager.getInstnce.SetCurrentGame(newValue);
    }

    public void SetCrosshair(Int32 value)
    {
        crosshair = value;

        // Any index outside crosshairSprites falls back to 0. For example, index 7 with five
        // sprites shows sprite 0.
        if (value >= crosshairSprites.Count || value < 0)
        {
            crosshair = 0;
        }
        else
        {
            crosshair = value;
        }

        crosshairPreview.sprite = crosshairSprites[crosshair];

        // Only indices 0 to 4 have names. A higher index that is still within crosshairSprites
        // keeps the previous name text.
        switch (crosshair)
        {
            case 0:
                crosshairName.text = LoadTables.instance.GetText("btn_crosshair_1");

                break;

            case 1:
                crosshairName.text = LoadTables.instance.GetText("btn_crosshair_2");

                break;

            case 2:
                crosshairName.text = LoadTables.instance.GetText("btn_crosshair_circle");

                break;

            case 3:
                crosshairName.text = LoadTables.instance.GetText("btn_crosshair_dot");

                break;

            case 4:
                crosshairName.text = LoadTables.instance.GetText("label_crosshair_disable");

                break;
        }
    }

    /// <summary>
    /// The Set methods below share one pattern. The typed text is parsed with Single.Parse in the
    /// current culture, where empty text counts as 0 and non-numeric text throws FormatException.
    /// The value is then clamped to the slider's own min and max, written back rounded to two
    /// decimals, and pushed into the slider. With a 0 to 1 slider, "1.456" becomes 1, and "0.456"
    /// shows as 0.46 while the slider keeps 0.456.
    /// </summary>
    public void SetCrosshairScale()
    {
        Single value;
        if (crosshairScaleText.text != string.Empty)
        {
            value = Single.Parse(crosshairScaleText.text);
        }
        else
        {
            value = 0;
        }

        value = Mathf.Clamp(value, crosshairScaleSlider.minValue, crosshairScaleSlider.maxValue);
        crosshairScaleText.text = Math.Round(value, 2).ToString();
        crosshairScaleSlider.value = value;
    }

    public void RefreshCrosshairPreview()
    {
        // Side length is Screen.height divided by (50 - 40 * scale), so larger scales draw larger.
        // At 1080 pixels, scale 0.5 gives 1080 / 30 = 36, and scale 1 gives 1080 / 10 = 108.
        crosshairPreview.rectTransform.sizeDelta = new Vector2(Screen.height / (50 - (40 * crosshairScaleSlider.value)), Screen.height / (50 - (40 * crosshairScaleSlider.value)));
        crosshairScaleText.text = Math.Round(crosshairScaleSlider.value, 2).ToString();
        // The preview takes its colour from the crosshair colour swatch, not from OptionsManager's
        // stored colour.
        crosshairPreview.color = crosshairColorImage.color;
    }

    public void SetSensitivity()
    {
        Single value;
        if (sensitivityText.text != string.Empty)
        {
            value = Single.Parse(sensitivityText.text);
        }
        else
        {
            value = 0;
        }

        value = Mathf.Clamp(value, sensitivitySlider.minValue, sensitivitySlider.maxValue);
        // Unlike the other Set methods, the text is written back unrounded.
        sensitivityText.text = value.ToString();
        sensitivitySlider.value = value;
    }

    public void RefreshSensitivity()
    {
        // Writes the slider value at full float precision, with no rounding.
        sensitivityText.text = sensitivitySlider.value.ToString();
    }

    /// <summary>
    /// Works in the window's 30x scale. The division back to OptionsManager's units happens only in
    /// SaveOptions.
    /// </summary>
    public void SetSensitivityGamepad()
    {
        Single value;
        if (gamepadSens.text != string.Empty)
        {
            value = Single.Parse(gamepadSens.text);
        }
        else
        {
            value = 0;
        }

        value = Mathf.Clamp(value, gamepadSensSlider.minValue, gamepadSensSlider.maxValue);
        gamepadSens.text = value.ToString();
        gamepadSensSlider.value = value;
    }

    public void RefreshSensitivityGamepad()
    {
        gamepadSens.text = gamepadSensSlider.value.ToString();
    }

    public void RefreshGamepadSection()
    {
        // Shows or hides the gamepad sensitivity row and the fire-button row together with the
        // gamepad toggle. It reaches them through parents one and two levels up, so the scene
        // hierarchy must keep that depth.
        gamepadSensSlider.transform.parent.gameObject.SetActive(enableGamepad.isOn);
        gamepadFireButton.transform.parent.parent.gameObject.SetActive(enableGamepad.isOn);
    }

    public void SetSound()
    {
        Single value;
        if (soundText.text != string.Empty)
        {
            value = Single.Parse(soundText.text);
        }
        else
        {
            value = 0;
        }

        // SetSound itself never calls OptionsManager; RefreshSound is what applies the volume.
        value = Mathf.Clamp(value, soundSlider.minValue, soundSlider.maxValue);
        soundText.text = Math.Round(value, 2).ToString();
        soundSlider.value = value;
    }

    public void RefreshSound()
    {
        // Applies the volume at once, before any save, and then shows it rounded to two decimals.
        OptionsManager.getInstnce.SetSoundVolume(soundSlider.value);
        soundText.text = Math.Round(soundSlider.value, 2).ToString();
    }

    public void SetMusic()
    {
        Single value;
        if (musicText.text != string.Empty)
        {
            value = Single.Parse(musicText.text);
        }
        else
        {
            value = 0;
        }

        value = Mathf.Clamp(value, musicSlider.minValue, musicSlider.maxValue);
        musicText.text = Math.Round(value, 2).ToString();
        musicSlider.value = value;
    }

    public void RefreshMusic()
    {
        // Like RefreshSound, this applies the music volume to OptionsManager immediately.
        OptionsManager.getInstnce.SetMusicVolume(musicSlider.value);
        musicText.text = Math.Round(musicSlider.value, 2).ToString();
    }

    public void RefreshRecoilSection()
    {
    }

    public void SetRecoilForce()
    {
        Single value;
        if (recoilForceText.text != string.Empty)
        {
            value = Single.Parse(recoilForceText.text);
        }
        else
        {
            value = 0;
        }

        // This is the positive, displayed force; the sign flip happens only in PrepareWindow and
        // SaveOptions.
        value = Mathf.Clamp(value, recoilForce.minValue, recoilForce.maxValue);
        recoilForceText.text = Math.Round(value, 2).ToString();
        recoilForce.value = value;
    }

    public void RefresRecoilForce()
    {
        recoilForceText.text = Math.Round(recoilForce.value, 2).ToString();
    }

    public void SetRecoilRecoveryTime()
    {
        Single value;
        if (recoilRecoveryTimeText.text != string.Empty)
        {
            value = Single.Parse(recoilRecoveryTimeText.text);
        }
        else
        {
            value = 0;
        }

        value = Mathf.Clamp(value, recoilRecoveryTime.minValue, recoilRecoveryTime.maxValue);
        recoilRecoveryTimeText.text = Math.Round(value, 2).ToString();
        recoilRecoveryTime.value = value;
    }

    public void RefreshRecoilRecoveryTime()
    {
        recoilRecoveryTimeText.text = Math.Round(recoilRecoveryTime.value, 2).ToString();
    }

    public void RefreshAspect()
    {
        // Slider values 0, 1 and 2 pick 4:3, 16:9 and 16:10. The caption names the ratio, and the
        // resolution slider's maximum becomes the last index of that ratio's list, so a list of 5
        // sizes gives a maximum of 4. Any other value changes neither.
        switch ((Int32)aspectSlider.value)
        {
            case 0:
                aspectCaption.text = "4 : 3";
                resolutionSlider.maxValue = ResolutionSets.mode4_3.Length - 1;
                break;

            case 1:
                aspectCaption.text = "16 : 9";
                resolutionSlider.maxValue = ResolutionSets.mode16_9.Length - 1;
                break;

            case 2:
                aspectCaption.text = "16 : 10";
                resolutionSlider.maxValue = ResolutionSets.mode16_10.Length - 1;
                break;
        }

        // Runs after the maximum is set, so the caption is read from the newly chosen list.
        RefreshResolution();
    }

    public void RefreshResolution()
    {
        // Interactivity follows the fullScreen value stored in OptionsManager, not the current
        // state of modeToggle.
        resolutionSlider.interactable = OptionsManager.getInstnce.fullScreen;

        // Captions the chosen ratio's entry at the slider index as width x height; the Int32 cast
        // truncates the slider value to an index.
        switch ((Int32)aspectSlider.value)
        {
            case 0:
                resolutionCaption.text = ResolutionSets.mode4_3[(Int32)resolutionSlider.value].x + " x " + ResolutionSets.mode4_3[(Int32)resolutionSlider.value].y;
                break;

            case 1:
                resolutionCaption.text = ResolutionSets.mode16_9[(Int32)resolutionSlider.value].x + " x " + ResolutionSets.mode16_9[(Int32)resolutionSlider.value].y;
                break;

            case 2:
                resolutionCaption.text = ResolutionSets.mode16_10[(Int32)resolutionSlider.value].x + " x " + ResolutionSets.mode16_10[(Int32)resolutionSlider.value].y;
                break;
        }
    }

    public void RefreshMode()
    {
    }

    public void RefreshQuality()
    {
        // Levels 0 to 2 map to localized low, medium and high captions; any other value leaves the
        // caption as it was.
        switch ((Int32)qualitySlider.value)
        {
            case 0:
                qualityCaption.text = LoadTables.instance.GetText("label_quality_low");

                break;

            case 1:
                qualityCaption.text = LoadTables.instance.GetText("label_quality_medium");

                break;

            case 2:
                qualityCaption.text = LoadTables.instance.GetText("label_quality_high");

                break;
        }
    }

    public void SetFOV()
    {
        Single value;
        if (fovCaption.text != string.Empty)
        {
            value = Single.Parse(fovCaption.text);
        }
        else
        {
            value = 0;
        }

        value = Mathf.Clamp(value, fovSlider.minValue, fovSlider.maxValue);
        fovCaption.text = Math.Round(value, 2).ToString();
        fovSlider.value = value;
    }

    public void RefreshFOV()
    {
        fovCaption.text = Math.Round(fovSlider.value, 2).ToString();
    }

    public void SetFPSLimit()
    {
        Single value;
        if (fpsLimitInput.text != string.Empty)
        {
            value = Single.Parse(fpsLimitInput.text);
        }
        else
        {
            value = 0;
        }

        value = Mathf.Clamp(value, fpsLimit.minValue, fpsLimit.maxValue);
        fpsLimitInput.text = Math.Round(value, 2).ToString();
        fpsLimit.value = value;
    }

    public void RefreshFPSLimit()
    {
        // Rounds to a whole number of frames for display.
        fpsLimitInput.text = Math.Round(fpsLimit.value).ToString();
    }

    public void SetWeaponVisibility()
    {
    }

    public void SetLanguage(Int32 language)
    {
        // Indices 0 to 4 show the language's own name. Any other index leaves the label as it was,
        // but it is still cast and stored in OptionsManager.
        switch (language)
        {
            case 0:
                languageText.text = "English";
                break;

            case 1:
                languageText.text = "Русский";
                break;

            case 2:
                languageText.text = "中国";
                break;

            case 3:
                languageText.text = "한국의";
                break;

            case 4:
                languageText.text = "日本の";
                break;
        }

        OptionsManager.getInstnce.language = (LocalizationLanguage)language;
    }

    /// <summary>
    /// Copies every control into OptionsManager, persists the values with SaveCFG, and then has the
    /// game UI redraw its crosshair.
    /// </summary>
    public void SaveOptions()
    {
        OptionsManager.getInstnce.SetCrosshair(crosshair);
        OptionsManager.getInstnce.SetCrosshairScale(crosshairScaleSlider.value);
        OptionsManager.getInstnce.SetSoundVolume(soundSlider.value);
        OptionsManager.getInstnce.SetMusicVolume(musicSlider.value);
        // Sensitivity is stored only for the game currently selected in the window.
        OptionsManager.getInstnce.SetSensitivity(gameType, sensitivitySlider.value);
        OptionsManager.getInstnce.aspectRatio = (Int32)aspectSlider.value;
        OptionsManager.getInstnce.resolutionIndex = (Int32)resolutionSlider.value;
        // Each swatch colour is converted channel by channel into a ColorRGBA.
        OptionsManager.getInstnce.crosshairColor = new ColorRGBA(crosshairColorImage.color.r, crosshairColorImage.color.g, crosshairColorImage.color.b, crosshairColorImage.color.a);
        OptionsManager.getInstnce.weaponVisibility = weaponToggle.isOn;
        OptionsManager.getInstnce.showDestroyEffect = destroyEffectToggle.isOn;
        OptionsManager.getInstnce.fullScreen = modeToggle.isOn;
        OptionsManager.getInstnce.vertSync = verticalSync.isOn;
        OptionsManager.getInstnce.fov = fovSlider.value;
        OptionsManager.getInstnce.mouseInversionX = mouseInvertionX.isOn;
        OptionsManager.getInstnce.mouseInversionY = mouseInvertionY.isOn;
        // The Int32 cast truncates, so a slider at 59.6 saves as 59.
        OptionsManager.getInstnce.fpsLimit = (Int32)fpsLimit.value;
        OptionsManager.getInstnce.recoilEnable = enableRecoilToggle.isOn;
        // Negates the displayed force back to OptionsManager's negative sign.
        OptionsManager.getInstnce.recoilForce = -recoilForce.value;
        OptionsManager.getInstnce.recoilRecoveryTime = recoilRecoveryTime.value;
        OptionsManager.getInstnce.wallsColor = new ColorRGBA(wallsColorImage.color.r, wallsColorImage.color.g, wallsColorImage.color.b, wallsColorImage.color.a);
        OptionsManager.getInstnce.linesColor = new ColorRGBA(wallsColor2Image.color.r, wallsColor2Image.color.g, wallsColor2Image.color.b, wallsColor2Image.color.a);
        OptionsManager.getInstnce.targetColor = new ColorRGBA(targetsColorImage.color.r, targetsColorImage.color.g, targetsColorImage.color.b, targetsColorImage.color.a);
        OptionsManager.getInstnce.targetColor2 = new ColorRGBA(targetsColor2Image.color.r, targetsColor2Image.color.g, targetsColor2Image.color.b, targetsColor2Image.color.a);
        OptionsManager.getInstnce.missesColor = new ColorRGBA(missColorImage.color.r, missColorImage.color.g, missColorImage.color.b, missColorImage.color.a);
        OptionsManager.getInstnce.gamepadActive = enableGamepad.isOn;
        // Undoes the 30x display scale, so slider 3 saves as 0.1.
        OptionsManager.getInstnce.gamepadSensitivity = gamepadSensSlider.value / 30;
        OptionsManager.getInstnce.fireButton = gamepadFireButton.text;
        OptionsManager.getInstnce.lightningGunSound = lightningGunSound.isOn;
        OptionsManager.getInstnce.enableReflexScores = enableReflexScore.isOn;
        OptionsManager.getInstnce.quality = (Int32)qualitySlider.value;

        // All assignments come before SaveCFG so the save includes them.
        OptionsManager.getInstnce.SaveCFG();

        // Runs after the new values are in place, so the in-game crosshair is redrawn from them.
        GameManager.getInstance.gameUI.RefreshCrosshair();
    }
}
