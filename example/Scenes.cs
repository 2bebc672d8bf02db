using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds every scene of the game in code, as the engine's scene files did: the objects, the values
/// of their fields, blank art, and the wiring of the controls to the methods they call. The newer
/// modes' halls have their screens on a wall at x = -20 and the player looking along -x at them.
/// </summary>
public static class Scenes {
	/// <summary>
	/// A mode: its maps (GameManager.modeMaps), the points of its score, its description in the
	/// mode window and the builder of its scenes.
	/// </summary>
	class Mode {
		public GameMode mode;
		public int hit, miss;
		public string[] maps;
		public string description;
		public Action<string> build;
	}

	static readonly Mode[] modes = {
		new Mode { mode = GameMode.simple, hit = 100, miss = 50, build = Simple, maps = new[] { "simple_a_plant", "simple_b_plant", "simple_box_long" },
			description = "One target at a time slides back and forth." },
		new Mode { mode = GameMode.strafing, hit = 100, miss = 25, build = Strafing, maps = new[] { "strafing_hall" },
			description = "One target strafes left and right in front of you." },
		new Mode { mode = GameMode.classic, hit = 100, miss = 200, build = Classic, maps = new[] { "classic_hall", "classic_hall_slim", "classic_hall_3_screens" },
			description = "Targets grow and shrink on the screens; one that vanishes costs a life." },
		new Mode { mode = GameMode.penta, hit = 100, miss = 50, build = Penta, maps = new[] { "penta_a_plant", "penta_b_plant", "penta_box_long" },
			description = "Five targets fly past; five shots for each launch." },
		new Mode { mode = GameMode.reflex, hit = 100, miss = 25, build = Reflex, maps = new[] { "reflex_hall", "reflex_hall_slim", "reflex_hall_3_screens" },
			description = "A target flashes up on the screens; hit it before it hides." },
		new Mode { mode = GameMode.fast_aim, hit = 100, miss = 50, build = FastAim, maps = new[] { "fast_aim_hall", "fast_aim_hall_slim", "fast_aim_hall_3_screens" },
			description = "Targets pile up on the screens; the round ends when the pool runs out." },
		new Mode { mode = GameMode.lightning_gun, hit = 10, miss = 5, build = LightningGunHall, maps = new[] { "lightning_gun_hall" },
			description = "Keep the beam on the moving target." },
		new Mode { mode = GameMode.sniper, hit = 100, miss = 50, build = SniperRange, maps = new[] { "sniper_range" },
			description = "Shoot the falling targets with the scoped rifle." },
	};

	/// <summary>
	/// The older levels by game mode, as the rows of GameController.levels hold them.
	/// </summary>
	static readonly string[][] oldLevels = {
		new string[0],
		new[] { "a_plant_simple", "b_plant_simple", "box_long_simple" },
		new[] { "hall_strafing" },
		new[] { "b_plant_penta", "a_plant_penta", "box_long_penta" },
		new[] { "hall_reflex" },
		new[] { "hall_classic" },
		new[] { "hall_fastaim" },
	};

	/// <summary>
	/// The scene names registered, and every object the scenes built (prefabs aside), so that
	/// commands find inactive objects by name too.
	/// </summary>
	public static readonly List<string> names = new List<string>();
	public static readonly List<GameObject> built = new List<GameObject>();

	/// <summary>
	/// What a control calls when the player changes it, as the inspector's event wiring does:
	/// a slider, toggle or dropdown on a new value, an input field at the end of an edit.
	/// </summary>
	public static readonly Dictionary<Component, Action> wiring = new Dictionary<Component, Action>();

	static bool asset;

	public static void RegisterAll() {
		names.Clear();
		Register("main_menu", MainMenuScene);
		foreach (Mode m in modes)
			foreach (string map in m.maps)
				Register(map, () => m.build(map));
		Register("classic_360", Classic360);
		for (int row = 1; row < oldLevels.Length; row++) {
			int mode = row;
			foreach (string level in oldLevels[row])
				Register(level, () => OldLevel(mode, level));
		}
	}

	static void Register(string name, Action build) {
		names.Add(name);
		Engine.RegisterScene(name, () => {
			built.RemoveAll(go => go == null);
			build();
		});
	}

	/// <summary>
	/// Starts the game afresh in a scene. A mode's map is reached as a player reaches it, through
	/// the main menu and GameManager.LoadScene (three frames run for that); other scenes load at once.
	/// </summary>
	public static void Boot(string scene) {
		Engine.Reset();
		built.Clear();
		wiring.Clear();
		Commands.Reset();
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		RegisterAll();
		bool map = modes.Any(m => m.maps.Contains(scene));
		SceneManager.LoadScene(map ? "main_menu" : scene);
		if (map) {
			Commands.Run("load " + scene);
			Commands.Run("wait 0.05");
		}
	}

	// ---- helpers ----

	/// <summary>
	/// A new object, a child of parent when one is given, at pos (local to the parent), tagged.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent = null, Vector3? pos = null, string tag = null) {
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		if (pos != null)
			go.transform.localPosition = pos.Value;
		if (tag != null)
			go.tag = tag;
		if (!asset)
			built.Add(go);
		return go;
	}

	public static T Comp<T>(string name, GameObject parent = null, Vector3? pos = null, string tag = null) where T : Component {
		return Obj(name, parent, pos, tag).AddComponent<T>();
	}

	static T Keep<T>(string name) where T : Component {
		T c = Comp<T>(name);
		UnityEngine.Object.DontDestroyOnLoad(c.gameObject);
		return c;
	}

	static GameObject Inactive(GameObject go) {
		go.SetActive(false);
		return go;
	}

	static GameObject Prefab(Func<GameObject> make) {
		asset = true;
		GameObject go = make();
		asset = false;
		return Engine.Prefab(go);
	}

	static T Art<T>(string name) where T : UnityEngine.Object, new() {
		T art = new T();
		art.name = name;
		return art;
	}

	static Texture2D Texture(string name) {
		Texture2D t = new Texture2D(64, 64);
		t.name = name;
		return t;
	}

	/// <summary>
	/// A box tagged "Obstacle", so that a shot that misses hits something.
	/// </summary>
	static BoxCollider Block(string name, Vector3 pos, Vector3 size) {
		BoxCollider box = Comp<BoxCollider>(name, null, pos, "Obstacle");
		box.size = size;
		return box;
	}

	/// <summary>
	/// A wall or screen facing x: 0.2 thick, height along y, width along z.
	/// </summary>
	static BoxCollider Wall(string name, Vector3 pos, float width, float height) {
		return Block(name, pos, new Vector3(0.2f, height, width));
	}

	/// <summary>
	/// A target: tagged "Target", a model 0.01 a side scaled up as the game sizes its targets.
	/// </summary>
	static GameObject TargetObj(string name, GameObject parent, Vector3 pos, float scale) {
		GameObject go = Obj(name, parent, pos, "Target");
		go.transform.localScale = Vector3.one * scale;
		go.AddComponent<BoxCollider>().size = Vector3.one * 0.01f;
		return go;
	}

	/// <summary>
	/// The player turned by yaw (-90 looks along -x), with the main camera under its pivot, and
	/// PlayerCameraLook when look is set.
	/// </summary>
	static GameObject Player(Vector3 pos, float yaw = -90, bool look = true) {
		GameObject player = Obj("Player", null, pos, "Player");
		player.transform.rotation = Quaternion.Euler(0, yaw, 0);
		GameObject pivot = Obj("cameraPivot", player);
		Camera camera = Comp<Camera>("MainCamera", pivot, null, "MainCamera");
		if (look) {
			PlayerCameraLook l = player.AddComponent<PlayerCameraLook>();
			l.cameraPivot = pivot.transform;
			l.playerCamera = camera;
			l.sensitivity = new Vector2(0.1f, 10);
		}
		return player;
	}

	static T ModeController<T>(string name, Vector3? pos = null) where T : Component {
		return Comp<T>(name, null, pos, "ModeController");
	}

	static GameObject MissPrefab() {
		return Prefab(() => Obj("MissMark"));
	}

	/// <summary>
	/// Scaling targets waiting, inactive, for the mode to put them on a screen; targetMode hears
	/// when one shrinks away.
	/// </summary>
	static ScalingTarget[] Pool(string name, int count, GameObject parent, GameObject targetMode, float min, float max) {
		ScalingTarget[] pool = new ScalingTarget[count];
		for (int i = 0; i < count; i++) {
			GameObject t = TargetObj(name + i, parent, Vector3.zero, min);
			pool[i] = t.AddComponent<ScalingTarget>();
			pool[i].scaleMin = min;
			pool[i].scaleMax = max;
			pool[i].targetMode = targetMode;
			t.SetActive(false);
		}
		return pool;
	}

	static Slider NewSlider(string name, GameObject parent, float min, float max, float value) {
		Slider s = Comp<Slider>(name, parent);
		s.minValue = min;
		s.maxValue = max;
		s.value = value;
		return s;
	}

	static List<string> Words(params string[] words) {
		return words.ToList();
	}

	// ---- main menu and the kept objects ----

	static List<Sprite> crosshairs;

	static void MainMenuScene() {
		if (GameManager.getInstance == null)
			Kept();

		foreach (Component dead in wiring.Keys.Where(c => c == null).ToList())
			wiring.Remove(dead);
		MainMenu menu = Comp<MainMenu>("MainMenu");
		ModeSelectWindow window = Comp<ModeSelectWindow>("ModeSelectWindow");
		GameObject w = window.gameObject;
		menu.modeSelect = window;
		window.previews = modes.Select(m => new ModePreview { mode = m.mode, image = Art<Sprite>("preview_" + m.mode), description = m.description }).ToList();
		window.preview = Comp<Image>("preview", w);
		window.description = Comp<Text>("description", w);
		window.maps = Comp<Dropdown>("maps", w);
		// The dropdown's open list: a pointer down anywhere on it closes it.
		Comp<HideList>("mapsList", window.maps.gameObject);

		// Row 0 is the round's length in seconds; rows 1 to 4 are the mode's own parameters.
		window.customSection = Obj("customSection", w);
		string[] captions = { "ROUND TIME", "PARAMETER 1", "PARAMETER 2", "PARAMETER 3", "PARAMETER 4" };
		float[][] ranges = { new[] { 10f, 600, 60 }, new[] { 0f, 500, 4 }, new[] { 0f, 500, 140 }, new[] { 0f, 500, 2 }, new[] { 0f, 10, 1 } };
		window.customParams = new List<CustomParamUI>();
		for (int i = 0; i < 5; i++) {
			CustomParamUI row = new CustomParamUI();
			row.parent = Obj("customParam" + i, window.customSection);
			row.slider = NewSlider("customSlider" + i, row.parent, ranges[i][0], ranges[i][1], ranges[i][2]);
			row.caption = Comp<Text>("customCaption" + i, row.parent);
			row.caption.text = captions[i];
			row.inputField = Comp<InputField>("customInput" + i, row.parent);
			row.inputField.text = row.slider.value.ToString();
			wiring[row.slider] = () => row.inputField.text = row.slider.value.ToString();
			wiring[row.inputField] = () => row.slider.value = row.inputField.text == "" ? 0 : float.Parse(row.inputField.text);
			window.customParams.Add(row);
		}
		window.customSection.SetActive(false);
		w.SetActive(false);
	}

	/// <summary>
	/// The objects the game keeps from its first scene on: GameManager with the windows under it,
	/// and the managers beside it.
	/// </summary>
	static void Kept() {
		GameManager gm = Comp<GameManager>("GameManager");
		gm.modeMaps = modes.Select(m => new ModeMaps { mode = m.mode, scene_names = m.maps.ToList(), pointsPerHit = m.hit, pointsPerMiss = m.miss }).ToList();
		gm.customParams = new float[] { 60, 4, 140, 2, 1 };
		gm.destroyedTargetPrefab = Prefab(() => Obj("DestroyedTarget"));
		gm.hittedTargetPrefab = Prefab(() => Obj("HittedTarget"));

		Keep<OptionsManager>("OptionsManager");
		Keep<LoadTables>("LoadTables").fonts = Enum.GetNames(typeof(LocalizationLanguage)).Select(n => new Font(n)).ToList();
		AudioControl audio = Keep<AudioControl>("AudioControl");
		audio.clips = Words("Track", "target_destroy", "metall_hit", "start_game", "empty_click", "snap_shot").Select(n => new AudioClip(n)).ToList();
		audio.music = Comp<AudioSource>("music", audio.gameObject);
		audio.sound = Comp<AudioSource>("sound", audio.gameObject);
		// HighScoresManager keeps itself.
		Comp<HighScoresManager>("HighScoresManager");
		Keep<StatsManager>("StatsManager").maxCapacity = 10;
		Keep<GamepadInput>("GamepadInput");
		Keep<SaveLoadManager>("SaveLoadManager");

		crosshairs = Words("crosshair_1", "crosshair_2", "crosshair_circle", "crosshair_dot", "crosshair_none").Select(Art<Sprite>).ToList();
		gm.weaponsManager = Weapons();
		gm.gameUI = GameUi(gm.gameObject);
		gm.resultWindow = Results(gm.gameUI.gameObject);
		gm.optionsWindow = Options(gm.gameObject);
	}

	static WeaponsManager Weapons() {
		WeaponsManager wm = Keep<WeaponsManager>("WeaponsManager");
		GameObject sniper = Obj("SniperRifle", wm.gameObject);
		GameObject lightning = Obj("LightningGun", wm.gameObject);
		GameObject usual = Obj("UsualGun", wm.gameObject);
		sniper.AddComponent<SniperRifle>().fireRate = 1;
		LightningGun gun = lightning.AddComponent<LightningGun>();
		gun.laser = Comp<LineRenderer>("lightningLaser", lightning);
		gun.laser.gameObject.SetActive(false);
		gun.impact = Obj("lightningImpact", lightning);
		gun.sound = lightning.AddComponent<AudioSource>();
		gun.sound.clip = new AudioClip("lightning_beam");
		gun.sound.loop = true;
		usual.AddComponent<UsualGun>();
		wm.weapons = new[] { sniper, lightning, usual };
		wm.models = wm.weapons.Select(w => Obj(w.name + "Model", w)).ToArray();
		foreach (GameObject w in wm.weapons)
			w.SetActive(false);
		return wm;
	}

	/// <summary>
	/// Gives each public Text field of owner a child of parent named after the field.
	/// </summary>
	static void Texts(object owner, GameObject parent) {
		foreach (FieldInfo f in owner.GetType().GetFields())
			if (f.FieldType == typeof(Text))
				f.SetValue(owner, Comp<Text>(f.Name, parent));
	}

	static GameUI GameUi(GameObject root) {
		GameUI ui = Comp<GameUI>("GameUI", root);
		GameObject go = ui.gameObject;
		Texts(ui, go);
		ui.targeter = Comp<Image>("targeter", go);
		ui.crosshairSprites = crosshairs;
		ui.normalFov = 60;
		ui.muzzleFov = 55;
		ui.sniper1Fov = 4;
		ui.sniper2Fov = 8;
		ui.sniperScope = Obj("sniperScope", go);
		ui.sniperScopeBlur = Comp<Image>("sniperScopeBlur", ui.sniperScope);
		ui.notBlurred = Art<Material>("not_blurred");
		ui.blurred = Art<Material>("blurred");
		ui.sniperScope.SetActive(false);
		ui.pauseMenu = Obj("pauseMenu", go);
		Comp<Text>("pauseTitle", ui.pauseMenu).text = "PAUSE";
		ui.pauseMenu.SetActive(false);
		ui.options = Inactive(Obj("pauseOptions", go));
		go.SetActive(false);
		return ui;
	}

	static ResultWindow Results(GameObject root) {
		ResultWindow w = Comp<ResultWindow>("ResultWindow", root);
		Texts(w, w.gameObject);
		// Its CSV button: AddStatisticCSV with the map.
		w.gameObject.AddComponent<StatisticsCSV>();
		w.gameObject.SetActive(false);
		return w;
	}

	/// <summary>
	/// OptionsWindow's controls: the first name of a line is the section or row they sit in, the
	/// others are fields of the window, each a child named after its field.
	/// </summary>
	static readonly string[][] optionsLayout = {
		new[] { "sensitivitySection", "game", "sensitivitySlider", "sensitivityText", "mouseInvertionX", "mouseInvertionY", "enableGamepad" },
		new[] { "gamepadSensRow", "gamepadSensSlider", "gamepadSens" },
		new[] { "gamepadFireKey", "gamepadFireButton" },
		new[] { "crosshairSection", "crosshairPreview", "crosshairScaleSlider", "crosshairScaleText", "crosshairName", "crosshairColorImage",
			"enableRecoilToggle", "recoilForce", "recoilForceText", "recoilRecoveryTime", "recoilRecoveryTimeText" },
		new[] { "audioSection", "soundSlider", "soundText", "musicSlider", "musicText", "lightningGunSound" },
		new[] { "videoSection", "aspectCaption", "aspectSlider", "resolutionCaption", "resolutionSlider", "modeToggle", "qualityCaption", "qualitySlider",
			"fovCaption", "fovSlider", "verticalSync", "fpsLimit", "fpsLimitInput" },
		new[] { "gameSection", "languageText", "weaponText", "weaponToggle", "destroyEffectToggle", "enableReflexScore",
			"wallsColorImage", "wallsColor2Image", "targetsColorImage", "targetsColor2Image", "missColorImage" },
	};

	static readonly Dictionary<string, float[]> optionsRanges = new Dictionary<string, float[]> {
		{ "sensitivitySlider", new[] { 0.01f, 20 } }, { "gamepadSensSlider", new[] { 0.3f, 30 } },
		{ "crosshairScaleSlider", new[] { 0f, 1 } }, { "recoilForce", new[] { 0f, 5 } }, { "recoilRecoveryTime", new[] { 0.05f, 1 } },
		{ "soundSlider", new[] { 0f, 1 } }, { "musicSlider", new[] { 0f, 1 } },
		{ "aspectSlider", new[] { 0f, 2 } }, { "resolutionSlider", new[] { 0f, 5 } }, { "qualitySlider", new[] { 0f, 2 } },
		{ "fovSlider", new[] { 50f, 120 } }, { "fpsLimit", new[] { 30f, 300 } },
	};

	/// <summary>
	/// The OptionsWindow method each control calls when the player changes it.
	/// </summary>
	static readonly Dictionary<string, string> optionsWiring = new Dictionary<string, string> {
		{ "sensitivitySlider", "RefreshSensitivity" }, { "sensitivityText", "SetSensitivity" },
		{ "gamepadSensSlider", "RefreshSensitivityGamepad" }, { "gamepadSens", "SetSensitivityGamepad" }, { "enableGamepad", "RefreshGamepadSection" },
		{ "soundSlider", "RefreshSound" }, { "soundText", "SetSound" }, { "musicSlider", "RefreshMusic" }, { "musicText", "SetMusic" },
		{ "crosshairScaleSlider", "RefreshCrosshairPreview" }, { "crosshairScaleText", "SetCrosshairScale" }, { "enableRecoilToggle", "RefreshRecoilSection" },
		{ "recoilForce", "RefresRecoilForce" }, { "recoilForceText", "SetRecoilForce" },
		{ "recoilRecoveryTime", "RefreshRecoilRecoveryTime" }, { "recoilRecoveryTimeText", "SetRecoilRecoveryTime" },
		{ "aspectSlider", "RefreshAspect" }, { "resolutionSlider", "RefreshResolution" }, { "modeToggle", "RefreshMode" },
		{ "qualitySlider", "RefreshQuality" }, { "fovSlider", "RefreshFOV" }, { "fovCaption", "SetFOV" },
		{ "fpsLimit", "RefreshFPSLimit" }, { "fpsLimitInput", "SetFPSLimit" }, { "weaponToggle", "SetWeaponVisibility" },
	};

	static OptionsWindow Options(GameObject root) {
		OptionsWindow w = Comp<OptionsWindow>("OptionsWindow", root);
		GameObject go = w.gameObject;
		Dictionary<string, GameObject> parts = new Dictionary<string, GameObject>();
		foreach (string[] line in optionsLayout)
			if (line[0].EndsWith("Section")) {
				parts[line[0]] = Obj(line[0], go);
				typeof(OptionsWindow).GetField(line[0]).SetValue(w, parts[line[0]]);
			}
		// RefreshGamepadSection hides the slider's parent and the fire button text's grandparent.
		parts["gamepadSensRow"] = Obj("gamepadSensRow", parts["sensitivitySection"]);
		GameObject fireRow = Obj("gamepadFireRow", parts["sensitivitySection"]);
		parts["gamepadFireKey"] = Obj("gamepadFireKey", fireRow);

		foreach (string[] line in optionsLayout)
			foreach (string name in line.Skip(1)) {
				FieldInfo f = typeof(OptionsWindow).GetField(name);
				Component c = Obj(name, parts[line[0]]).AddComponent(f.FieldType);
				f.SetValue(w, c);
				float[] range;
				if (optionsRanges.TryGetValue(name, out range)) {
					((Slider)c).minValue = range[0];
					((Slider)c).maxValue = range[1];
				}
				string method;
				if (optionsWiring.TryGetValue(name, out method))
					wiring[c] = (Action)Delegate.CreateDelegate(typeof(Action), w, method);
			}

		w.minCrosshairScale = 0;
		w.maxCrosshairScale = 1;
		w.crosshairSprites = crosshairs;
		Color[] palette = { Color.white, Color.red, Color.green, Color.yellow, new Color(0, 0, 1, 1) };
		w.colors = palette.Select((c, i) => {
			Image image = Comp<Image>("color" + i, parts["gameSection"]);
			image.color = c;
			return image;
		}).ToList();
		SelectGamepadKey key = fireRow.AddComponent<SelectGamepadKey>();
		key.fireButtonText = w.gamepadFireButton;
		key.enabled = false;
		foreach (string section in new[] { "crosshairSection", "audioSection", "videoSection", "gameSection" })
			parts[section].SetActive(false);
		go.SetActive(false);
		return w;
	}

	// ---- the newer modes ----

	/// <summary>
	/// The hall: a back wall at x = -21 (with missSpot on it, away from every target) and the
	/// screens in front of it at x = -20: one, a tall slim one, or three side by side.
	/// </summary>
	static BoxCollider[] Hall(string map) {
		Wall("backWall", new Vector3(-21, 5, 0), 60, 30);
		Obj("missSpot", null, new Vector3(-21, 11, 15));
		if (map.EndsWith("_3_screens"))
			return new[] {
				Wall("screenLeft", new Vector3(-20, 5.05f, -13), 12, 8),
				Wall("screenCenter", new Vector3(-20, 5.05f, -0.37f), 12, 8),
				Wall("screenRight", new Vector3(-20, 5.05f, 12.3f), 12, 8),
			};
		if (map.EndsWith("_slim"))
			return new[] { Wall("screen", new Vector3(-20, 5.05f, -0.337f), 8, 10) };
		return new[] { Wall("screen", new Vector3(-20, 4.061f, -0.337f), 16, 9) };
	}

	static readonly Vector3 playerStart = new Vector3(-10, 4.061f, -0.337f);

	/// <summary>
	/// Four targets on the sides of the wall, sliding along z (up along y on the b_plant map).
	/// </summary>
	static void Simple(string map) {
		Hall("");
		Player(playerStart);
		SimpleMode mode = ModeController<SimpleMode>("SimpleMode");
		mode.targets = new SimpleTarget[4];
		for (int i = 0; i < 4; i++) {
			SimpleTarget t = TargetObj("simpleTarget" + i, null, new Vector3(-19, 2.5f + 3 * (i % 2), i < 2 ? -9 : 3), 170).AddComponent<SimpleTarget>();
			t.moveAxis = map.Contains("b_plant") ? MovingAxis.y : MovingAxis.z;
			t.distance = 4;
			mode.targets[i] = t;
		}
	}

	/// <summary>
	/// The target faces the mode's object, which stands where the player does.
	/// </summary>
	static void Strafing(string map) {
		Hall("");
		GameObject player = Player(new Vector3(-2, 4.061f, -0.337f));
		StrafingMode mode = ModeController<StrafingMode>("StrafingMode", player.transform.position);
		mode.xSpeed = 4;
		mode.target = TargetObj("strafingTarget", null, new Vector3(-17, 4.061f, -0.337f), 130).transform;
		mode.target.gameObject.AddComponent<StrafingTarget>();
		mode.playerCamera = player.GetComponent<PlayerCameraLook>();
	}

	static void Classic(string map) {
		BoxCollider[] screens = Hall(map);
		ClassicTrainingMode mode = ModeController<ClassicTrainingMode>("ClassicMode");
		mode.player = Player(playerStart);
		mode.screens = screens;
		mode.targetScaleRate = 2.5f;
		mode.targetsPool = Pool("classicTarget", 6, mode.gameObject, mode.gameObject, 10, 450);
		mode.missPrefab = MissPrefab();
		mode.lifes = 5;
		mode.startTargetsCount = 2;
		mode.finalTargetsCount = 6;
		mode.difficultyIncreaseTime = 15;
		mode.lifesText = Comp<TextMesh>("lifesText", null, new Vector3(-20, 10, -4));
		mode.levelText = Comp<TextMesh>("levelText", null, new Vector3(-20, 10, 4));
	}

	/// <summary>
	/// Five targets start on one side of the wall and fly along z to the other (from the right on
	/// the b_plant map).
	/// </summary>
	static void Penta(string map) {
		Hall("");
		Player(playerStart);
		PentaKillMode mode = ModeController<PentaKillMode>("PentaMode");
		mode.minSpeed = 4;
		mode.maxSpeed = 6;
		mode.restartDistance = 18;
		mode.restartDelay = 1;
		mode.shotsPerLaunch = 5;
		float side = map.Contains("b_plant") ? 9 : -9;
		mode.startPoint = Obj("pentaStart", null, new Vector3(-19, 4.5f, side)).transform;
		mode.targets = new MovingTarget[5];
		for (int i = 0; i < 5; i++) {
			GameObject t = TargetObj("pentaTarget" + i, null, new Vector3(-19, 2.5f + i, side), 170);
			t.transform.rotation = Quaternion.Euler(0, side > 0 ? 180 : 0, 0);
			mode.targets[i] = t.AddComponent<MovingTarget>();
			mode.targets[i].axis = MovingAxis.z;
		}
	}

	static void Reflex(string map) {
		ReflexMode mode = ModeController<ReflexMode>("ReflexMode");
		mode.centerPoint = Hall(map);
		mode.player = Player(playerStart).transform;
		mode.maxMissDistance = 3;
		mode.activeTime = 1.2f;
		mode.notActiveTime = 0.6f;
		GameObject target = TargetObj("reflexTarget", null, Vector3.zero, 170);
		target.AddComponent<ReflexTarget>().mode = mode;
		mode.target = Inactive(target);
		mode.missPrefab = MissPrefab();
		mode.scorePrefab = Prefab(() => {
			GameObject go = Obj("ReflexScore");
			go.AddComponent<ReflexScore>().textMesh = go.AddComponent<TextMesh>();
			return go;
		}).GetComponent<ReflexScore>();
	}

	static void FastAim(string map) {
		FastAimMode mode = ModeController<FastAimMode>("FastAimMode");
		mode.centerPoint = Hall(map).Select(s => s.transform).ToArray();
		mode.player = Player(playerStart).transform;
		mode.targetsPool = Pool("fastAimTarget", 10, mode.gameObject, null, 170, 170);
		mode.rate = 0.8f;
		mode.scaleRate = 0.5f;
		mode.missPrefab = MissPrefab();
		mode.planeSize = new Vector2(16, 9);
	}

	/// <summary>
	/// The target circles the player 12 away, on a pivot under the mode's object where the player stands.
	/// </summary>
	static void LightningGunHall(string map) {
		Hall("");
		GameObject player = Player(new Vector3(0, 4.061f, -0.337f));
		LightningGunMode mode = ModeController<LightningGunMode>("LightningGunMode", player.transform.position);
		mode.pointsPerSecond = 10;
		mode.xSpeed = 6;
		mode.ySpeed = 1;
		mode.yPosMin = 2.5f;
		mode.yPosMax = 6.5f;
		GameObject pivot = Obj("targetPivot", mode.gameObject);
		pivot.transform.localEulerAngles = new Vector3(0, -90, 0);
		mode.targetPivot = pivot.transform;
		mode.targetScale = TargetObj("lightningTarget", pivot, new Vector3(0, 0, 12), 150).transform;
		mode.playerCamera = player.GetComponent<PlayerCameraLook>();
		if (WeaponsManager.getInstance != null)
			mode.gun = WeaponsManager.getInstance.weapons[1].GetComponent<LightningGun>();
	}

	/// <summary>
	/// A range looking along -z, as SniperMode places its targets: falling targets thrown down and
	/// aside 60 away, the silhouette 80 away, the scaling target's board at the back.
	/// </summary>
	static void SniperRange(string map) {
		Block("rangeBackWall", new Vector3(0, 20, -171), new Vector3(300, 60, 0.2f));
		Block("ground", new Vector3(0, -0.1f, -80), new Vector3(300, 0.2f, 200));
		Obj("missSpot", null, new Vector3(60, 40, -171));
		Player(new Vector3(0, 4.061f, 0), 180);
		SniperMode mode = ModeController<SniperMode>("SniperMode");
		mode.pauseBetweenTargets = 1;
		mode.fallTargetPlaces = new[] { Obj("fallPlaceLeft", null, new Vector3(20, 12, -60)).transform, Obj("fallPlaceRight", null, new Vector3(-20, 12, -60)).transform };
		mode.fallTargetPlaces[0].rotation = Quaternion.Euler(0, 0, 30);
		mode.fallTargetPlaces[1].rotation = Quaternion.Euler(0, 180, 30);
		mode.fallingTargetPrefab = Prefab(() => {
			GameObject go = TargetObj("FallingTarget", null, Vector3.zero, 200);
			go.AddComponent<FallingTarget>().gravity = 2.5f;
			return go;
		});
		mode.scalingTarget = Pool("sniperScalingTarget", 1, Obj("sniperBoard", null, new Vector3(0, 12, 0)), null, 10, 300)[0];
		SilouetteTarget silhouette = TargetObj("silouetteTarget", null, new Vector3(0, 1, -80), 200).AddComponent<SilouetteTarget>();
		silhouette.sniperMode = mode;
		// Offsets from where it stands: it rises from cover and sinks back, or rises and walks aside.
		silhouette.behaviours = new[] {
			new TargetBehaviour { name = "rise", waypoints = new[] { Waypoint(0, 0, 0, 1.5f, 1), Waypoint(0, 0, 1.5f, 0, 0) } },
			new TargetBehaviour { name = "walk", waypoints = new[] { Waypoint(0, 0, 0, 1.5f, 0.2f), Waypoint(0, 6, 1.5f, 1.5f, 0.5f), Waypoint(6, 6, 1.5f, 0, 0) } },
		};
		mode.silouetteTarget = silhouette;
		silhouette.gameObject.SetActive(false);
		mode.silouetteTargetPlaces = new[] { Block("silouettePlace0", new Vector3(-10, 0.5f, -80), new Vector3(4, 1, 1)), Block("silouettePlace1", new Vector3(10, 0.5f, -80), new Vector3(4, 1, 1)) };
	}

	static TargetWaypoint Waypoint(float x0, float x1, float y0, float y1, float pause) {
		return new TargetWaypoint {
			pause = pause,
			posX = new AnimationCurve(new Keyframe(0, x0), new Keyframe(1, x1)),
			posY = new AnimationCurve(new Keyframe(0, y0), new Keyframe(1, y1)),
		};
	}

	/// <summary>
	/// The target turns on a pivot at the origin, 10 ahead of the player standing there.
	/// </summary>
	static void Classic360() {
		Player(Vector3.zero, 0, false);
		Classic360TrainingMode mode = Comp<Classic360TrainingMode>("Classic360Mode");
		mode.horSpeed = 30;
		mode.vertSpeed = 2;
		mode.speedAcc = 1;
		mode.switchDirectionTime = 1.5f;
		GameObject pivot = Obj("classic360Pivot");
		TargetObj("classic360Target", pivot, new Vector3(0, 0, 10), 150);
		mode.target = pivot.transform;
	}

	// ---- the older generation ----

	/// <summary>
	/// An older level: the controllers, told the level as the older level menu did, the targets of
	/// its mode (row of GameController.levels), the player with the gun, the HUD and the older
	/// settings widgets. Its wall is at x = -18.5, behind where target_controller puts its targets,
	/// and its untagged floor covers the targets parked at y = -20.
	/// </summary>
	static void OldLevel(int row, string level) {
		GameController game = Comp<GameController>("GameController", null, null, "Game_Controller");
		game.gameObject.AddComponent<AudioSource>();
		game.music_track = new AudioClip("music_track");
		game.SetGameMode(row);
		GameController.old_game_mode = row;
		GameController.level_name = level;
		GameController.old_level = Array.IndexOf(oldLevels[row], level);

		Scene_Controller scene = Comp<Scene_Controller>("Scene_Controller");
		scene.gameObject.AddComponent<AudioSource>();
		scene.game_start_sound = new AudioClip("game_start");
		GameObject debris = Prefab(() => Obj("Debris"));
		AudioClip impact = new AudioClip("impact");
		scene.WayHolder = new GameObject[row == 3 ? 5 : 0];
		for (int i = 0; i < scene.WayHolder.Length; i++) {
			int n = i;
			scene.WayHolder[i] = Prefab(() => OldTarget("wayHolder" + n, new Vector3(-17, 2.5f + n, -6), debris, impact, 12, 1));
		}
		scene.classic_target = Prefab(() => OldTarget("ClassicTarget", Vector3.zero, debris, impact)).transform;
		scene.fa_target = Prefab(() => OldTarget("FastAimTarget", Vector3.zero, debris, impact)).transform;

		Wall("oldWall", new Vector3(-18.5f, 5, 0), 40, 20);
		Comp<BoxCollider>("oldFloor", null, new Vector3(-9, 0, 0)).size = new Vector3(20, 0.2f, 40);
		Obj("missSpot", null, new Vector3(-18.5f, 12, 15));
		if (row == 1)
			for (int i = 0; i < 4; i++)
				OldTarget("oldTarget" + i, new Vector3(-17, 3 + 3 * (i % 2), i < 2 ? -4 : 2), debris, impact);
		if (row == 2 || row == 4)
			OldTarget("oldTarget0", new Vector3(-15, 4.5f, -0.3f), debris, impact);

		Player(new Vector3(0, 4.5f, -0.3f), -90, false).AddComponent<shooting>();
		Comp<Score_Controller>("Score_Controller");
		GameObject hud = Obj("OldHud");
		foreach (Type t in new[] { typeof(Info_Hits), typeof(Info_Miss), typeof(Info_Time), typeof(classic_level_text), typeof(classic_lives_text) })
			Widget(t, hud);
		Widget(typeof(start_time_text), Widget(typeof(start_time_control), hud, typeof(CanvasGroup)));
		GameObject results = Widget(typeof(Score_UI_control), hud, typeof(CanvasGroup));
		foreach (Type t in new[] { typeof(Score_Shots), typeof(Score_Hits), typeof(Score_Misses), typeof(Score_Accuracy), typeof(Score_Avg_To_Hit), typeof(Score_Score), typeof(Score_BestScore) })
			Widget(t, results);
		Widget(typeof(Scope_Controller), hud, typeof(CanvasGroup));
		CroshAir cross = Comp<CroshAir>("CroshAir", hud);
		cross.crosshair = Texture("crosshair");
		cross.crosshair_1 = Texture("crosshair_1");
		cross.crosshair_2 = Texture("crosshair_2");
		cross.crosshair_3 = Texture("crosshair_3");
		cross.scope_1 = Texture("scope_1");
		Comp<rotate_to_player>("infoBoard", null, new Vector3(-17, 9, 5));

		GameObject settings = Obj("OldSettings");
		CrossAirPreview preview = (CrossAirPreview)Widget(typeof(CrossAirPreview), settings, typeof(Image)).GetComponent(typeof(CrossAirPreview));
		preview.crosshair = Art<Sprite>("crosshair");
		preview.crosshair_1 = Art<Sprite>("crosshair_1");
		preview.crosshair_2 = Art<Sprite>("crosshair_2");
		preview.crosshair_3 = Art<Sprite>("crosshair_3");
		foreach (Type t in new[] { typeof(CrossSize_Controller), typeof(GameField_Controller), typeof(MusicField_Controller1) })
			Widget(t, settings, typeof(InputField));
		Choices(typeof(CrossType_Controller), settings, "cross", "cross 2", "circle", "dot", "none");
		Choices(typeof(DifficultyField_cotroller), settings, "low", "medium", "high");
		Choices(typeof(GameSens_controller), settings, "CS:GO", "Overwatch", "Battlefield 4", "Paladins");
		Choices(typeof(LevelSelect_controller), settings, oldLevels[row]);
		// A closed panel: `call OldSettings SetActive true` opens it.
		settings.SetActive(false);
	}

	/// <summary>
	/// A target of the older generation; active 1 sets it going at once (the penta ones).
	/// </summary>
	static GameObject OldTarget(string name, Vector3 pos, GameObject debris, AudioClip sound, float amplitude = 3.5f, int active = 0) {
		GameObject t = TargetObj(name, null, pos, 140);
		t.AddComponent<AudioSource>();
		target_controller c = t.AddComponent<target_controller>();
		c.crashed = debris;
		c.impact_sound = sound;
		c.amplitude_max = amplitude;
		c.is_active = active;
		return t;
	}

	/// <summary>
	/// An older widget: an object named after its class, with the control it writes to (a Text
	/// unless said otherwise).
	/// </summary>
	static GameObject Widget(Type widget, GameObject parent, Type control = null) {
		GameObject go = Obj(widget.Name, parent);
		go.AddComponent(control ?? typeof(Text));
		go.AddComponent(widget);
		return go;
	}

	static void Choices(Type widget, GameObject parent, params string[] options) {
		Widget(widget, parent, typeof(Dropdown)).GetComponent<Dropdown>().AddOptions(options.ToList());
	}
}
