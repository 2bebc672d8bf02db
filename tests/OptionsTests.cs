using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests : GameTest {
	static OptionsManager Options { get { return OptionsManager.getInstnce; } }

	string Saved() {
		return File.ReadAllText(GameFile("options.dat"));
	}

	static void OpenOptions(string section) {
		Play("main_menu", "wait 0.05", "call MainMenu ShowOptions", "call OptionsWindow Show" + section, "wait 0.05");
	}

	static T Control<T>(string name) where T : Component {
		return Commands.Find(name).GetComponent<T>();
	}

	// The window fills from the options, shows one section at a time and saves to options.dat.
	[Fact]
	public void OptionsWindowFillsShowsOneSectionAndSaves() {
		OpenOptions("Audio");
		Assert.Equal("0.7", Shown("soundText"));
		Assert.Null(Shown("aspectCaption"));
		Run("set soundText 0.25", "call OptionsWindow ShowVideo", "wait 0.05");
		Assert.Null(Shown("soundText"));
		Assert.Equal("16 : 9", Shown("aspectCaption"));
		Assert.Equal("1920 x 1080", Shown("resolutionCaption"));
		Assert.Equal(0.25f, Options.soundVolume);
		Assert.Contains("\"soundVolume\":0.7", Saved());
		Run("call OptionsWindow SaveOptions", "wait 0.05");
		Assert.Contains("\"soundVolume\":0.25", Saved());
	}

	// Text fields parse, clamp, take empty as 0 and leave the control unchanged on bad text.
	[Fact]
	public void TextFieldsParseClampAndTakeEmptyAsZero() {
		OpenOptions("Audio");
		Run("set soundText 5", "set musicText", "wait 0.05");
		Assert.Equal("1", Shown("soundText"));
		Assert.Equal("0", Shown("musicText"));
		Assert.Equal(0f, Options.musicVolume);
		Run("set soundText abc", "wait 0.05");
		Assert.Equal(1f, Control<Slider>("soundSlider").value);
	}

	// The crosshair's name and preview; an index out of range falls back to 0.
	[Fact]
	public void CrosshairChoiceAndFallback() {
		Play("main_menu", "wait 0.05");
		Options.SetCrosshair(3);
		Run("call MainMenu ShowOptions", "call OptionsWindow ShowCrosshair", "set crosshairScaleText 1", "wait 0.05");
		Assert.Equal("DOT", Shown("crosshairName"));
		Assert.Equal(108f, Control<Image>("crosshairPreview").rectTransform.sizeDelta.x, 3);
		Run("call OptionsWindow SetCrosshair 5", "wait 0.05");
		Assert.Equal("CROSS 1", Shown("crosshairName"));
		Assert.Equal("crosshair_1", Control<Image>("crosshairPreview").sprite.name);
		Run("call OptionsWindow SaveOptions", "wait 0.05");
		Assert.Contains("\"crosshair\":0,\"crosshairScale\":1.0", Saved());
	}

	// Aspect and resolution captions follow the sliders; saving applies the resolution.
	[Fact]
	public void AspectAndResolution() {
		OpenOptions("Video");
		Run("set aspectSlider 0", "wait 0.05");
		Assert.Equal("4 : 3", Shown("aspectCaption"));
		Assert.Equal("1280 x 960", Shown("resolutionCaption"));
		Run("set aspectSlider 2", "set resolutionSlider 5", "set qualitySlider 0", "wait 0.05");
		Assert.Equal("16 : 10", Shown("aspectCaption"));
		Assert.Equal("2560 x 1600", Shown("resolutionCaption"));
		Assert.Equal("LOW", Shown("qualityCaption"));
		Run("call OptionsWindow SaveOptions", "wait 0.05");
		Assert.Contains("\"aspect\":2,\"resolution\":4", Saved());
		Assert.Equal(2560, Screen.width);
		Assert.Equal(1600, Screen.height);
	}

	// Language and game buttons name their choice and reach the options before any save.
	[Fact]
	public void LanguageAndGameButtons() {
		OpenOptions("Game");
		Run("call OptionsWindow SetLanguage 3", "call OptionsWindow SetGame 2", "wait 0.05");
		Assert.Equal("한국의", Shown("languageText"));
		Assert.Equal(LocalizationLanguage.korean, Options.language);
		Assert.Equal(2, Options.currentGame);
		Assert.Contains("\"language\":0", Saved());
		Run("call OptionsWindow ShowSensitivity", "wait 0.05");
		Assert.Equal("Battlefield 4", Shown("game"));
		Run("call OptionsWindow SetLanguage 1", "call OptionsWindow SaveOptions", "wait 0.05");
		Assert.Equal("Русский", Control<Text>("languageText").text);
		Assert.Contains("\"currentGame\":2,", Saved());
		Assert.Contains("\"language\":1", Saved());
	}

	// A game switch shows that game's sensitivity; saving stores the sensitivity under the chosen game, recoil
	// negated, gamepad sensitivity / 30; reopening shows them back.
	[Fact]
	public void SaveConvertsAndPrepareShowsBack() {
		OpenOptions("Sensitivity");
		Assert.False(Commands.Find("gamepadSensRow").activeSelf);
		Run("set sensitivityText 9", "call OptionsWindow SetGame 1", "wait 0.05");
		Assert.Equal("3", Shown("sensitivityText"));
		Run("set sensitivityText 7", "set enableGamepad true", "set gamepadSens 15", "call OptionsWindow ShowCrosshair", "set recoilForceText 2", "wait 0.05");
		Assert.True(Commands.Find("gamepadSensRow").activeSelf);
		Run("call OptionsWindow SaveOptions", "wait 0.05");
		string saved = Saved();
		Assert.Contains("{\"game\":0,\"mouseSensitivity\":3.0},{\"game\":1,\"mouseSensitivity\":7.0}", saved);
		Assert.Contains("\"recoilForce\":-2.0", saved);
		Assert.Contains("\"gamepadActive\":true,\"gamepadSensitivity\":0.5", saved);
		Play("main_menu", "wait 0.05", "call MainMenu ShowOptions", "call OptionsWindow ShowCrosshair", "wait 0.05");
		Assert.Equal("2", Shown("recoilForceText"));
		Assert.Equal("0.2", Shown("recoilRecoveryTimeText"));
		Run("call OptionsWindow ShowSensitivity", "wait 0.05");
		Assert.Equal("15", Shown("gamepadSens"));
		Assert.Equal("7", Shown("sensitivityText"));
		Assert.Equal("Overwatch", Shown("game"));
	}

	// The fire button row takes the first pad button pressed; a key gives the old one back.
	[Fact]
	public void GamepadFireButtonSelection() {
		OpenOptions("Sensitivity");
		Run("pad connect", "set enableGamepad true", "wait 0.05");
		Assert.Equal("Right Trigger", Shown("gamepadFireButton"));
		Run("call gamepadFireRow PrepareSetup", "wait 0.05");
		Assert.Equal("PRESS ANY BUTTON", Shown("gamepadFireButton"));
		Run("pad B", "wait 0.05");
		Assert.Equal("Button B", Shown("gamepadFireButton"));
		Run("call gamepadFireRow PrepareSetup", "wait 0.05", "press Space", "wait 0.05");
		Assert.Equal("Button B", Shown("gamepadFireButton"));
		Run("call OptionsWindow SaveOptions", "wait 0.05");
		Assert.Equal("Button B", Options.fireButton);
	}

	// Reset in the window goes back to the defaults, ignoring the older PlayerPrefs values that the first start took.
	[Fact]
	public void ResetOptionsIgnoresOlderPrefs() {
		PlayerPrefs.SetFloat("saved_musvolume", 0.2f);
		PlayerPrefs.SetFloat("saved_gamevolume", 0.3f);
		PlayerPrefs.Save();
		OpenOptions("Audio");
		Assert.Equal("0.3", Shown("soundText"));
		Assert.Equal("0.2", Shown("musicText"));
		Run("call OptionsWindow ResetOptions", "wait 0.05");
		Assert.Equal("0.7", Shown("soundText"));
		Assert.Equal("0.7", Shown("musicText"));
		Assert.Contains("\"soundVolume\":0.7,\"musicVolume\":0.7", Saved());
	}

	// Options saved with SaveCFG come back on the next start.
	[Fact]
	public void OptionsSurviveReboot() {
		Play("main_menu", "wait 0.05");
		Options.SetSoundVolume(0.4f);
		Options.SetCurrentGame(2);
		Options.SetSensitivity(Game.battlefield4, 5);
		Options.fov = 90;
		Options.mouseInversionY = true;
		Options.fireButton = "Button X";
		Options.floorColor = new ColorRGBA(0.2f, 0.3f, 0.4f, 1f);
		Options.SaveCFG();
		Play("main_menu", "wait 0.05");
		Assert.Equal(0.4f, Options.soundVolume);
		Assert.Equal(5 * 0.132f, Options.GetSensitivity(), 4);
		Assert.Equal(90f, Options.fov);
		Assert.True(Options.mouseInversionY);
		Assert.Equal("Button X", Options.fireButton);
		Assert.Equal(0.3f, Options.floorColor.g);
	}

	// A broken options.dat falls back to the defaults, taking the older PlayerPrefs values, and is written again.
	[Fact]
	public void BadOptionsFileFallsBackToDefaults() {
		Play("main_menu", "wait 0.05");
		File.WriteAllText(GameFile("options.dat"), "{ broken");
		PlayerPrefs.SetInt("saved_game_sens", 1);
		PlayerPrefs.SetFloat("saved_sensitivity", 4);
		PlayerPrefs.SetInt("saved_cross_type", 2);
		PlayerPrefs.SetFloat("saved_cross_size", 0.8f);
		PlayerPrefs.Save();
		Play("main_menu", "wait 0.05");
		Assert.Equal(1, Options.currentGame);
		Assert.Equal(4f, Options.GetSensitivity(Game.paladins));
		Assert.Equal(2, Options.crosshair);
		Assert.Equal(0.7f, Options.soundVolume);
		Assert.Contains("\"crosshair\":2,\"crosshairScale\":0.8", Saved());
	}

	// SetSensitivity updates or adds a game's set; GetSensitivity() scales the current game's by its multiplier;
	// a file with no set for the current game reads the default 3, in the window too.
	[Fact]
	public void SensitivityPerGame() {
		Play("main_menu", "wait 0.05");
		Assert.Equal(3 * 0.44f, Options.GetSensitivity(), 4);
		Assert.Equal(3f, Options.GetSensitivity(Game.paladins));
		Options.SetSensitivity(Game.overwatch, 5);
		Options.SetSensitivity(Game.paladins, 7);
		Options.SetCurrentGame(1);
		Assert.Equal(5 * 0.132f, Options.GetSensitivity(), 4);
		Options.SetCurrentGame(3);
		Assert.Equal(7 * 0.183112f, Options.GetSensitivity(), 4);
		Options.SaveCFG();
		Assert.Contains("{\"game\":1,\"mouseSensitivity\":5.0},{\"game\":2,\"mouseSensitivity\":3.0},{\"game\":3,\"mouseSensitivity\":7.0}]", Saved());
		File.WriteAllText(GameFile("options.dat"), Saved().Replace(",{\"game\":3,\"mouseSensitivity\":7.0}", ""));
		Play("main_menu", "wait 0.05");
		Assert.Equal(3 * 0.183112f, Options.GetSensitivity(), 4);
		Run("call MainMenu ShowOptions", "call OptionsWindow ShowSensitivity", "wait 0.05");
		Assert.Equal("3", Shown("sensitivityText"));
	}

	// Loading applies the screen, quality and frame settings, with fov 0, fpsLimit < 30, an empty fire button and missing colours replaced.
	[Fact]
	public void LoadAppliesSettings() {
		Play("main_menu", "wait 0.05");
		string sets = "\"sensitivitySets\":[{\"game\":0,\"mouseSensitivity\":3.0}]";
		File.WriteAllText(GameFile("options.dat"), "{" + sets + ",\"aspect\":0,\"resolution\":2,\"fullScreen\":true,\"quality\":1,\"vertSync\":true,\"fov\":0,\"fpsLimit\":10,\"fireButton\":\"\",\"wallsColor\":null,\"crosshairColor\":{\"r\":1,\"g\":0,\"b\":0,\"a\":1}}");
		Play("main_menu", "wait 0.05");
		Assert.Equal(1152, Screen.width);
		Assert.Equal(864, Screen.height);
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.Equal(1, QualitySettings.vSyncCount);
		Assert.Equal(60f, Options.fov);
		Assert.Equal(300, Application.targetFrameRate);
		Assert.Equal("Right Trigger", Options.fireButton);
		Assert.Equal(1f, Options.wallsColor.g);
		Assert.Equal(Color.red, GameManager.getInstance.gameUI.targeter.color);
		File.WriteAllText(GameFile("options.dat"), "{" + sets + ",\"aspect\":0,\"resolution\":2,\"fullScreen\":false,\"quality\":0,\"fpsLimit\":100}");
		Play("main_menu", "wait 0.05");
		Assert.False(Screen.fullScreen);
		Assert.Equal(1152, Screen.width);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(0, QualitySettings.vSyncCount);
		Assert.Equal(100, Application.targetFrameRate);
	}

	// Each of the five languages shows its own text.
	[Fact]
	public void TextsInFiveLanguages() {
		string[] texts = new string[5];
		for (int i = 0; i < 5; i++) {
			Play("main_menu", "wait 0.05");
			Options.language = (LocalizationLanguage)i;
			Options.SaveCFG();
			Play("simple_a_plant");
			texts[i] = Shown("message");
		}
		Assert.Equal(new[] { "PRESS R TO START", "НАЖМИТЕ R ДЛЯ СТАРТА", "按 R 键开始", "R 키를 눌러 시작", "R キーでスタート" }, texts);
	}

	// A language chosen in the window applies on the next level load.
	[Fact]
	public void LanguageAppliesOnNextLevelLoad() {
		OpenOptions("Game");
		Run("call OptionsWindow SetLanguage 1", "wait 0.05");
		Assert.Equal("LOW", LoadTables.instance.GetText("label_quality_low"));
		Run("load simple_a_plant", "wait 0.05", "press R", "wait 0.1");
		Assert.Equal("ИГРА НАЧНЁТСЯ ЧЕРЕЗ 3", Shown("message"));
	}
}
