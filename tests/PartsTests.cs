using System.IO;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

public class PartsTests : GameTest {
	static GameManager Game { get { return GameManager.getInstance; } }
	static GamepadInput Pad { get { return GamepadInput.getInstance; } }

	static void StartRound(string map = "simple_a_plant") {
		Play(map, "press R", "wait 3.2");
		Assert.True(Game.gameStarted);
	}

	static float Angle(float a) {
		return (a + 540) % 360 - 180;
	}

	static float Turned(Transform t, float before) {
		return Angle(t.eulerAngles.y - before);
	}

	// With the gamepad on, A (on release) starts the countdown, the trigger fires and Start pauses.
	[Fact]
	public void GamepadStartsFiresAndPauses() {
		Play("main_menu", "wait 0.05", "pad connect");
		OptionsManager.getInstnce.gamepadActive = true;
		Run("load simple_a_plant", "wait 0.05");
		Assert.Equal("PRESS A TO START", Shown("message"));
		Run("pad A", "wait 0.05");
		Assert.Equal("GAME STARTS IN 3", Shown("message"));
		Run("wait 3.2", "pad RightTrigger", "wait 0.05");
		Assert.Equal(1, Game.totalShots);
		Run("pad Start", "wait 0.05");
		Assert.Equal("PAUSE", Shown("pauseTitle"));
	}

	// A held fire button shoots on its first frame only; only the configured button fires.
	[Fact]
	public void GamepadFireEdgesAndConfiguredButton() {
		StartRound();
		OptionsManager.getInstnce.gamepadActive = true;
		Run("pad connect", "wait 0.05");
		GamePad.SetTrigger(PlayerIndex.One, true, 0.5f);
		Run("wait 0.05");
		Assert.True(Pad.FireButtonPressed());
		Assert.False(Pad.FireButtonReleased());
		Run("wait 0.2");
		Assert.Equal(1, Game.totalShots);
		GamePad.SetTrigger(PlayerIndex.One, true, 0);
		Run("wait 0.05");
		Assert.True(Pad.FireButtonReleased());
		OptionsManager.getInstnce.fireButton = "Button X";
		Run("pad RightTrigger", "wait 0.05", "pad LeftShoulder", "wait 0.05");
		Assert.Equal(1, Game.totalShots);
		Run("pad X", "wait 0.05");
		Assert.Equal(2, Game.totalShots);
	}

	// A pad plugged into another slot is found.
	[Fact]
	public void GamepadFoundInAnotherSlot() {
		Play("simple_a_plant", "wait 0.05");
		GamePad.Connect(PlayerIndex.Three, true);
		Run("wait 0.05");
		GamePad.SetButton(PlayerIndex.Three, "Start", true);
		Run("wait 0.05");
		Assert.Equal("PAUSE", Shown("pauseTitle"));
	}

	// The mouse turns the player by the current game's sensitivity, scaled by fov over the option's fov; inversion flips it.
	[Fact]
	public void MouseLookSensitivityInversionAndFov() {
		Play("simple_a_plant");
		Transform player = Commands.Find("Player").transform;
		Transform eye = Camera.main.transform;
		float yaw = player.eulerAngles.y;
		Run("mouse 10 5", "wait 0.02");
		Assert.Equal(13.2f, Turned(player, yaw), 2);
		Assert.Equal(-6.6f, Angle(eye.localEulerAngles.x), 2);
		OptionsManager.getInstnce.SetCurrentGame(1);
		OptionsManager.getInstnce.mouseInversionY = true;
		Run("wait 0.02");
		yaw = player.eulerAngles.y;
		Run("mouse 10 5", "wait 0.02");
		Assert.Equal(3.96f, Turned(player, yaw), 2);
		Assert.Equal(-6.6f + 1.98f, Angle(eye.localEulerAngles.x), 2);
		OptionsManager.getInstnce.mouseInversionX = true;
		Camera.main.fieldOfView = 30;
		Run("wait 0.02");
		yaw = player.eulerAngles.y;
		Run("mouse 10 0", "wait 0.02");
		Assert.Equal(-1.98f, Turned(player, yaw), 2);
	}

	// Holding H frees the cursor and stops the look; letting go locks it again.
	[Fact]
	public void HoldingHFreesTheCursor() {
		Play("simple_a_plant", "wait 0.05");
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Transform player = Commands.Find("Player").transform;
		float yaw = player.eulerAngles.y;
		Run("hold H", "mouse 10 0", "wait 0.05");
		Assert.Equal(0, Turned(player, yaw), 3);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Assert.True(Cursor.visible);
		Run("release H", "wait 0.05");
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.False(Cursor.visible);
	}

	// No kick while recoil is off; a shot kicks the camera pivot by the recoil force, a second one stacks, and it recovers to zero over the recovery time.
	[Fact]
	public void RecoilKickStacksAndRecovers() {
		StartRound();
		OptionsManager.getInstnce.recoilForce = -2;
		Transform pivot = Commands.Find("cameraPivot").transform;
		Run("click", "wait 0.02");
		Assert.Equal(0, Angle(pivot.localEulerAngles.x), 3);
		OptionsManager.getInstnce.recoilEnable = true;
		OptionsManager.getInstnce.recoilRecoveryTime = 1;
		Run("click", "wait 0.02");
		Assert.InRange(Angle(pivot.localEulerAngles.x), -2.01f, -1.9f);
		Run("click", "wait 0.02");
		Assert.InRange(Angle(pivot.localEulerAngles.x), -4.01f, -3.8f);
		Run("wait 1.5");
		Assert.InRange(Angle(pivot.localEulerAngles.x), -1.2f, -0.5f);
		Run("wait 0.6");
		Assert.Equal(0, Angle(pivot.localEulerAngles.x), 3);
		Assert.Equal(3, Game.totalShots);
	}

	// Listeners with 0 to 3 arguments hear their broadcasts; removing the last handler drops the event.
	[Fact]
	public void MessengerBroadcastsToListeners() {
		string heard = "";
		Callback h0 = () => heard += "0";
		Callback h0b = () => heard += "b";
		Callback<int> h1 = a => heard += a;
		Callback<int, string> h2 = (a, b) => heard += a + b;
		Callback<int, string, bool> h3 = (a, b, c) => heard += a + b + c;
		Messenger.AddListener("test0", h0);
		Messenger.AddListener("test0", h0b);
		Messenger<int>.AddListener("test1", h1);
		Messenger<int, string>.AddListener("test2", h2);
		Messenger<int, string, bool>.AddListener("test3", h3);
		Messenger.Broadcast("test0");
		Messenger<int>.Broadcast("test1", 1);
		Messenger<int, string>.Broadcast("test2", 2, "x");
		Messenger<int, string, bool>.Broadcast("test3", 3, "y", true);
		Messenger.Broadcast("nobody");
		Assert.Equal("0b12x3yTrue", heard);
		Messenger.RemoveListener("test0", h0);
		Messenger.Broadcast("test0");
		Assert.Equal("0b12x3yTrueb", heard);
		Messenger.RemoveListener("test0", h0b);
		Messenger<int>.RemoveListener("test1", h1);
		Messenger<int, string>.RemoveListener("test2", h2);
		Messenger<int, string, bool>.RemoveListener("test3", h3);
		foreach (string e in new[] { "test0", "test1", "test2", "test3" })
			Assert.False(MessengerInternal.eventTable.ContainsKey(e));
	}

	// Required listener missing, another signature added, removed or broadcast with 3 arguments all throw.
	[Fact]
	public void MessengerRefusesWrongUse() {
		Callback h = () => { };
		Assert.Throws<MessengerInternal.BroadcastException>(() => Messenger.Broadcast("nobody", MessengerMode.REQUIRE_LISTENER));
		Assert.Throws<MessengerInternal.ListenerException>(() => Messenger.RemoveListener("nobody", h));
		Messenger.AddListener("wrong", h);
		try {
			Messenger.Broadcast("wrong", MessengerMode.REQUIRE_LISTENER);
			Assert.Throws<MessengerInternal.ListenerException>(() => Messenger<int>.AddListener("wrong", a => { }));
			Assert.Throws<MessengerInternal.ListenerException>(() => Messenger<int>.RemoveListener("wrong", a => { }));
			Messenger<int>.Broadcast("wrong", 1);
			Assert.Throws<MessengerInternal.BroadcastException>(() => Messenger<int, int, int>.Broadcast("wrong", 1, 2, 3));
		} finally {
			Messenger.RemoveListener("wrong", h);
		}
	}

	// A pointer down on the dropdown's open list hides it.
	[Fact]
	public void HideListHidesOnPointerDown() {
		Play("main_menu", "wait 0.05", "call MainMenu SetActive false", "call ModeSelectWindow SetActive true", "wait 0.05");
		GameObject list = Commands.Find("mapsList");
		Assert.True(list.activeInHierarchy);
		Run("point mapsList", "wait 0.05");
		Assert.False(list.activeSelf);
	}

	// The main menu's SaveLoadManager, and each other that wakes, appends a line to options.cfg in the data folder.
	[Fact]
	public void SaveLoadManagerAppendsALine() {
		string cfg = Path.Combine(Application.dataPath, "options.cfg");
		File.Delete(cfg);
		try {
			Play("main_menu", "wait 0.05");
			Assert.Same(Commands.Find("SaveLoadManager").GetComponent<SaveLoadManager>(), SaveLoadManager.getInstance);
			SaveLoadManager last = new GameObject("saveLoad2").AddComponent<SaveLoadManager>();
			Assert.Equal(System.Environment.NewLine + System.Environment.NewLine, File.ReadAllText(cfg));
			Assert.Same(last, SaveLoadManager.getInstance);
		} finally {
			File.Delete(cfg);
		}
	}

	// A reflex score shows its sign, then rises 1 and fades out over 2 s.
	[Fact]
	public void ReflexScoreShowsAndFades() {
		GameObject go = new GameObject("score");
		go.transform.position = new Vector3(0, 2, 0);
		ReflexScore score = go.AddComponent<ReflexScore>();
		score.textMesh = go.AddComponent<TextMesh>();
		score.Show(-3, Color.red);
		Assert.Equal("-3", score.textMesh.text);
		score.Show(0, Color.red);
		Assert.Equal("0", score.textMesh.text);
		score.Show(5, Color.red);
		Assert.Equal("+5", score.textMesh.text);
		Run("wait 1");
		Assert.Equal(0.5f, score.textMesh.color.a, 1);
		Assert.Equal(2.5f, go.transform.position.y, 1);
		Run("wait 1.1");
		Assert.Equal(0f, score.textMesh.color.a, 3);
		Assert.Equal(3f, go.transform.position.y, 3);
		Assert.Equal(1f, score.textMesh.color.r);
	}
}
