using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XInputDotNetPure;

/// <summary>
/// The start: `dotnet run --project example [-- SCENE]` loads the scene (main_menu by default) and
/// plays the commands read from standard input, one a line, until the input ends or the game quits.
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		// The game's files go under MyDocuments, which is empty on Linux unless ~/Documents exists.
		Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Documents"));
		Scenes.Boot(args.Length > 0 ? args[0] : "main_menu");
		string line;
		while (!Application.isQuitRequested && (line = Console.ReadLine()) != null) {
			try {
				Commands.Run(line);
			} catch (ArgumentException e) {
				Console.Error.WriteLine(line + ": " + e.Message);
			} catch (Exception e) {
				Console.Error.WriteLine(line + ": " + e);
			}
		}
	}
}

/// <summary>
/// The player's commands. Input and UI events only take effect in the frames that `wait` runs:
/// a press is down in the first of them and up in the next; call, set, point and load reach the
/// game inside the first, as the engine's event system sends them.
/// </summary>
public static class Commands {
	public static TextWriter output = Console.Out;

	static readonly List<Action> releases = new List<Action>();
	static UiEvents events;

	public static void Reset() {
		releases.Clear();
	}

	public static void Run(string line) {
		string[] w = line.Trim().Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
			return;
		string arg = w.Length > 1 ? w[1] : null;
		switch (w[0]) {
			case "press":
				KeyCode key = Key(arg);
				Input.SetKey(key, true);
				releases.Add(() => Input.SetKey(key, false));
				break;
			case "hold":
			case "release":
				Hold(arg, w[0] == "hold");
				break;
			case "click":
				int button = arg == null ? 0 : int.Parse(arg);
				Input.SetMouseButton(button, true);
				releases.Add(() => Input.SetMouseButton(button, false));
				break;
			case "mouse":
				Input.SetAxis("Mouse X", Number(w[1]));
				Input.SetAxis("Mouse Y", Number(w[2]));
				break;
			case "aim":
				Aim(arg == null ? NearestTarget() : Find(arg));
				break;
			case "pad":
				Pad(arg);
				break;
			case "weapon":
				shooting.weapon_type = int.Parse(arg);
				break;
			case "call":
				Call(Find(arg), w[2], w.Length > 3 ? w[3] : null);
				break;
			case "set":
				Set(Find(arg), line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(2) ?? "");
				break;
			case "point":
				GameObject pointed = Find(arg);
				Ui(() => {
					foreach (IPointerDownHandler h in pointed.GetComponents<Component>().OfType<IPointerDownHandler>())
						h.OnPointerDown(new PointerEventData());
				});
				break;
			case "load":
				Load(arg);
				break;
			case "wait":
				Wait(Number(arg));
				break;
			case "show":
				foreach (string text in Show())
					output.WriteLine(text);
				break;
			default:
				throw new ArgumentException("unknown command " + w[0]);
		}
	}

	/// <summary>
	/// Every text on the screen as `name: text`, on active objects that no faded-out CanvasGroup
	/// (alpha 0) hides: the Texts, the texts of the input fields and the chosen options of the
	/// dropdowns (Texts inside those controls in the engine), then the TextMeshes.
	/// </summary>
	public static List<string> Show() {
		List<string> lines = new List<string>();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UIBehaviour))) {
			UIBehaviour ui = (UIBehaviour)o;
			Dropdown d = ui as Dropdown;
			string text;
			if (ui is Text)
				text = ((Text)ui).text;
			else if (ui is InputField)
				text = ((InputField)ui).text;
			else if (d != null && d.value >= 0 && d.value < d.options.Count)
				text = d.options[d.value].text;
			else
				continue;
			if (ui.enabled && Visible(ui.transform))
				lines.Add(ui.name + ": " + text);
		}
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
			lines.Add(t.name + ": " + t.text);
		return lines;
	}

	/// <summary>
	/// An object by name: an active one first (the game's clones too), then any object a scene
	/// built, inactive ones too.
	/// </summary>
	public static GameObject Find(string name) {
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
			if (t.name == name)
				return t.gameObject;
		foreach (GameObject go in Scenes.built)
			if (go != null && go.name == name)
				return go;
		throw new ArgumentException("no object named " + name);
	}

	static bool Visible(Transform t) {
		for (; t != null; t = t.parent) {
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			if (group != null && group.alpha <= 0)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Holds or lets go a key, or a mouse button named mouse0 or mouse1.
	/// </summary>
	static void Hold(string name, bool held) {
		if (name.StartsWith("mouse", StringComparison.OrdinalIgnoreCase))
			Input.SetMouseButton(int.Parse(name.Substring(5)), held);
		else
			Input.SetKey(Key(name), held);
	}

	static KeyCode Key(string name) {
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	static float Number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Runs the frames (1/60 s each) and lets the pressed input go after the first.
	/// </summary>
	static void Wait(float seconds) {
		int frames = (int)Math.Ceiling(seconds * 60 - 0.001);
		for (int i = 0; i < frames && !Application.isQuitRequested; i++) {
			Engine.Frame();
			if (i == 0) {
				foreach (Action release in releases)
					release();
				releases.Clear();
			}
		}
	}

	/// <summary>
	/// Turns the player about y and its camera up or down so that the camera looks at target.
	/// </summary>
	static void Aim(GameObject target) {
		Camera camera = Camera.main;
		if (camera == null)
			throw new ArgumentException("no main camera");
		Transform eye = camera.transform;
		Vector3 to = target.transform.position;
		Vector3 d = to - eye.position;
		if (eye.root != eye)
			eye.root.rotation = Quaternion.Euler(0, (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		eye.LookAt(to);
	}

	static GameObject NearestTarget() {
		Camera camera = Camera.main;
		if (camera == null)
			throw new ArgumentException("no main camera");
		GameObject nearest = GameObject.FindGameObjectsWithTag("Target").OrderBy(t => Vector3.Distance(t.transform.position, camera.transform.position)).FirstOrDefault();
		if (nearest == null)
			throw new ArgumentException("no active target");
		return nearest;
	}

	/// <summary>
	/// `pad connect` / `pad disconnect` plugs pad one in or out; `pad A` (a button as GamePadButtons
	/// names it) or `pad RightTrigger` presses it for one frame.
	/// </summary>
	static void Pad(string button) {
		if (button == "connect" || button == "disconnect") {
			GamePad.Connect(PlayerIndex.One, button == "connect");
		} else if (button.EndsWith("Trigger")) {
			bool right = button.StartsWith("Right");
			GamePad.SetTrigger(PlayerIndex.One, right, 1);
			releases.Add(() => GamePad.SetTrigger(PlayerIndex.One, right, 0));
		} else {
			GamePad.SetButton(PlayerIndex.One, button, true);
			releases.Add(() => GamePad.SetButton(PlayerIndex.One, button, false));
		}
	}

	/// <summary>
	/// A button's click: the message with its argument as an int, a float or else a string.
	/// SetActive true|false switches the object itself, as a button wired to it would.
	/// </summary>
	static void Call(GameObject go, string method, string arg) {
		if (method == "SetActive") {
			bool on = bool.Parse(arg);
			Ui(() => go.SetActive(on));
			return;
		}
		int i;
		float f;
		object value = arg;
		if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
			value = i;
		else if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
			value = f;
		Ui(() => {
			if (value == null)
				go.SendMessage(method);
			else
				go.SendMessage(method, value);
		});
	}

	/// <summary>
	/// Sets an input field's text, a slider's value, a toggle (true/false) or a dropdown's index,
	/// then calls what the control is wired to.
	/// </summary>
	static void Set(GameObject go, string value) {
		InputField field = go.GetComponent<InputField>();
		Slider slider = go.GetComponent<Slider>();
		Toggle toggle = go.GetComponent<Toggle>();
		Dropdown dropdown = go.GetComponent<Dropdown>();
		Component control = field != null ? field : slider != null ? slider : toggle != null ? toggle : (Component)dropdown;
		if (control == null)
			throw new ArgumentException(go.name + " is no input field, slider, toggle or dropdown");
		Ui(() => {
			if (field != null)
				field.text = value;
			else if (slider != null)
				slider.value = Number(value);
			else if (toggle != null)
				toggle.isOn = bool.Parse(value);
			else
				dropdown.value = int.Parse(value);
			Action wired;
			if (Scenes.wiring.TryGetValue(control, out wired))
				wired();
		}, control);
	}

	static object Value(Component c) {
		if (c is Slider)
			return ((Slider)c).value;
		if (c is Toggle)
			return ((Toggle)c).isOn;
		if (c is Dropdown)
			return ((Dropdown)c).value;
		return ((InputField)c).text;
	}

	/// <summary>
	/// A map of a mode loads through GameManager.LoadScene, as the mode window's play button does;
	/// any other scene through SceneManager.
	/// </summary>
	static void Load(string scene) {
		if (!Scenes.names.Contains(scene))
			throw new ArgumentException("no scene named " + scene);
		Ui(() => {
			GameManager gm = GameManager.getInstance;
			ModeMaps maps = gm == null ? null : gm.modeMaps.Find(t => t.scene_names.Contains(scene));
			if (maps != null)
				gm.LoadScene(maps.mode, maps.scene_names.IndexOf(scene));
			else
				SceneManager.LoadScene(scene);
		});
	}

	/// <summary>
	/// A UI event, after which what the sliders, toggles and dropdowns whose value it changed are
	/// wired to runs too (control's own wiring aside), as the engine calls it on each new value.
	/// </summary>
	static void Ui(Action action, Component control = null) {
		if (events == null) {
			GameObject go = new GameObject("EventSystem");
			UnityEngine.Object.DontDestroyOnLoad(go);
			events = go.AddComponent<UiEvents>();
		}
		events.queue.Add(() => {
			Dictionary<Component, object> before = Scenes.wiring.Keys.Where(c => c != null && !(c is InputField)).ToDictionary(c => c, Value);
			action();
			foreach (KeyValuePair<Component, object> c in before)
				if (c.Key != control && c.Key != null && !Equals(Value(c.Key), c.Value))
					Scenes.wiring[c.Key]();
		});
	}
}

/// <summary>
/// Hands the player's UI events to the game inside a frame, as the engine's event system does.
/// </summary>
public class UiEvents : MonoBehaviour {
	internal List<Action> queue = new List<Action>();

	void Update() {
		List<Action> now = new List<Action>(queue);
		queue.Clear();
		foreach (Action action in now)
			action();
	}
}
