// Stand-in for the engine's player loop: the live objects, lifecycle messages, frames, destroys, scene loads and prefabs, driven by the example.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public static class Engine {
		// Every live GameObject in creation order, prefabs included (they carry isPrefab).
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> receivers = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static string pendingScene;
		static bool inFrame;
		static bool loading;

		// True while a scene's builder runs: its objects get no lifecycle call until it returns.
		public static bool building { get; private set; }

		public static void RegisterScene(string name, Action build) {
			if (!scenes.ContainsKey(name)) {
				sceneOrder.Add(name);
			}
			scenes[name] = build;
		}

		// One frame of 1/60 s: Starts, Updates, coroutines, OnGUI, destroys, then a requested scene load.
		public static void Frame() {
			if (inFrame) {
				throw new InvalidOperationException("Engine.Frame called inside a frame");
			}
			inFrame = true;
			try {
				Time.Advance();
				Input.BeginFrame();
				RunStarts();
				// Only Update and OnGUI are sent each frame, with OnGUI called once, whereas Unity
				// also sends FixedUpdate and LateUpdate and may call OnGUI several times per
				// frame.
				foreach (MonoBehaviour b in Behaviours()) {
					if (Running(b) && b.started) {
						Call(b, "Update", null);
					}
				}
				RunCoroutines();
				foreach (MonoBehaviour b in Behaviours()) {
					if (Running(b) && b.started) {
						Call(b, "OnGUI", null);
					}
				}
				RunDestroys();
			} finally {
				inFrame = false;
			}
			try {
				LoadPendingScene();
			} finally {
				Input.EndFrame();
			}
		}

		public static void Run(float seconds) {
			int frames = Mathf.CeilToInt(seconds * 60f - 0.001f);
			for (int i = 0; i < frames && !Application.isQuitRequested; i++) {
				Frame();
			}
		}

		// Back to a new engine: every object gone (OnDisable and OnDestroy sent, so listeners leave),
		// no prefabs, no scenes, time 0.
		public static void Reset() {
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in objects) {
				if (!go.isPrefab && go.transform.m_parent is null) {
					roots.Add(go);
				}
			}
			DestroyObjects(roots);
			foreach (GameObject go in objects) {
				go.m_destroyed = true;
				foreach (Component c in go.components) {
					c.m_destroyed = true;
				}
			}
			objects.Clear();
			scenes.Clear();
			sceneOrder.Clear();
			pendingStarts.Clear();
			foreach (Coroutine c in coroutines) {
				c.done = true;
			}
			coroutines.Clear();
			destroys.Clear();
			pendingScene = null;
			inFrame = false;
			loading = false;
			building = false;
			Time.Reset();
			Application.Reset();
			Input.Reset();
			Screen.Reset();
			PlayerPrefs.Reset();
			XInputDotNetPure.GamePad.Reset();
		}

		// Marks go and its children as an asset: no lifecycle, never found, kept across loads.
		public static GameObject Prefab(GameObject go) {
			MarkPrefab(go);
			return go;
		}

		internal static void MarkPrefab(GameObject go) {
			go.isPrefab = true;
			foreach (Transform child in go.transform.m_children) {
				MarkPrefab(child.gameObject);
			}
		}

		internal static void Register(GameObject go) {
			objects.Add(go);
		}

		internal static int IndexOfRef<T>(List<T> list, T item) where T : class {
			for (int i = 0; i < list.Count; i++) {
				if (ReferenceEquals(list[i], item)) {
					return i;
				}
			}
			return -1;
		}

		// Live objects that are not prefabs, in creation order.
		internal static IEnumerable<GameObject> LiveObjects() {
			foreach (GameObject go in objects) {
				if (!go.isPrefab) {
					yield return go;
				}
			}
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects) {
				if (go.isPrefab) {
					continue;
				}
				foreach (Component c in go.components) {
					if (c is MonoBehaviour) {
						list.Add((MonoBehaviour)c);
					}
				}
			}
			return list;
		}

		static bool Running(MonoBehaviour b) {
			return !b.m_destroyed && b.onEnableCalled && b.m_enabled && !b.m_gameObject.isPrefab && b.m_gameObject.activeInHierarchy;
		}

		// ---- lifecycle ----

		internal static Component CreateComponent(Type type) {
			if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) {
				throw new ArgumentException("Not a component type: " + type);
			}
			try {
				return (Component)Activator.CreateInstance(type, true);
			} catch (MissingMethodException) {
				return (Component)RuntimeHelpers.GetUninitializedObject(type);
			}
		}

		// Brings one behaviour in line with its object's state: Awake once active, OnEnable/OnDisable
		// as it becomes active and enabled or stops being so; deactivation stops its coroutines.
		internal static void SyncBehaviour(MonoBehaviour b) {
			GameObject go = b.m_gameObject;
			if (building || b.m_destroyed || go is null || go.m_destroyed || go.isPrefab || go.destroying) {
				return;
			}
			if (!go.activeInHierarchy) {
				b.StopAllCoroutines();
				if (b.onEnableCalled) {
					b.onEnableCalled = false;
					Call(b, "OnDisable", null);
				}
				return;
			}
			if (!b.awoken) {
				b.awoken = true;
				Call(b, "Awake", null);
				if (b.m_destroyed || go.destroying || !go.activeInHierarchy) {
					return;
				}
			}
			if (b.m_enabled && !b.onEnableCalled) {
				b.onEnableCalled = true;
				if (!b.started && IndexOfRef(pendingStarts, b) < 0) {
					pendingStarts.Add(b);
				}
				Call(b, "OnEnable", null);
			} else if (!b.m_enabled && b.onEnableCalled) {
				b.onEnableCalled = false;
				Call(b, "OnDisable", null);
			}
		}

		internal static void SyncObject(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour) {
					SyncBehaviour((MonoBehaviour)c);
				}
			}
		}

		internal static void SyncTree(GameObject go) {
			if (building) {
				return;
			}
			SyncObject(go);
			foreach (Transform child in go.transform.m_children.ToArray()) {
				if (!child.m_destroyed) {
					SyncTree(child.gameObject);
				}
			}
		}

		static void RunStarts() {
			while (pendingStarts.Count > 0) {
				MonoBehaviour[] batch = pendingStarts.ToArray();
				pendingStarts.Clear();
				foreach (MonoBehaviour b in batch) {
					if (b.started || !Running(b)) {
						continue;
					}
					b.started = true;
					object result = Call(b, "Start", null);
					if (result is IEnumerator && Running(b)) {
						b.StartCoroutine((IEnumerator)result);
					}
				}
			}
		}

		static void RunCoroutines() {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done || c.lastFrame == Time.frameCount) {
					continue;
				}
				MonoBehaviour owner = c.owner;
				if (owner.m_destroyed || owner.m_gameObject.isPrefab || !owner.m_gameObject.activeInHierarchy) {
					c.Stop();
					continue;
				}
				if (c.Ready) {
					c.Step();
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		// Finds a message method on the runtime type or its bases, any access level.
		static MethodInfo FindMessage(Type type, string message) {
			Dictionary<string, MethodInfo> byName;
			if (!messages.TryGetValue(type, out byName)) {
				byName = new Dictionary<string, MethodInfo>();
				messages[type] = byName;
			}
			MethodInfo found;
			if (byName.TryGetValue(message, out found)) {
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == message && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) {
						if (found == null || m.GetParameters().Length == 0) {
							found = m;
						}
					}
				}
				if (found != null) {
					break;
				}
			}
			byName[message] = found;
			return found;
		}

		// Calls a lifecycle message if the behaviour has it; an exception is logged, as the engine does.
		internal static object Call(MonoBehaviour b, string message, object arg) {
			MethodInfo m = FindMessage(b.GetType(), message);
			if (m == null) {
				return null;
			}
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1) {
				args = new object[] { arg != null && ps[0].ParameterType.IsInstanceOfType(arg) ? arg : DefaultOf(ps[0].ParameterType) };
			}
			try {
				return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
			} catch (Exception e) {
				Debug.LogException(e);
				return null;
			}
		}

		static object DefaultOf(Type t) {
			return t.IsValueType ? Activator.CreateInstance(t) : null;
		}

		// By reflection on every component, any access level, 0 or 1 argument, whatever the active state.
		internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue) {
			// Receivers are called even when the object is inactive, unlike Unity, which sends no
			// message to an inactive GameObject; disabled behaviours receive the message in both.
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				if (c.m_destroyed) {
					continue;
				}
				MethodInfo m = FindReceiver(c.GetType(), methodName, value, hasValue);
				if (m == null) {
					continue;
				}
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new object[] { hasValue ? value : DefaultOf(ps[0].ParameterType) };
				m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			if (!received) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		static MethodInfo FindReceiver(Type type, string methodName, object value, bool hasValue) {
			Dictionary<string, MethodInfo[]> byName;
			if (!receivers.TryGetValue(type, out byName)) {
				byName = new Dictionary<string, MethodInfo[]>();
				receivers[type] = byName;
			}
			MethodInfo[] candidates;
			if (!byName.TryGetValue(methodName, out candidates)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Object); t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == methodName && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) {
							list.Add(m);
						}
					}
				}
				candidates = list.ToArray();
				byName[methodName] = candidates;
			}
			MethodInfo noArg = null;
			MethodInfo oneArg = null;
			foreach (MethodInfo m in candidates) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) {
					if (noArg == null) {
						noArg = m;
					}
				} else if (oneArg == null) {
					Type p = ps[0].ParameterType;
					if (!hasValue || (value == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(value))) {
						oneArg = m;
					}
				}
			}
			if (hasValue) {
				return oneArg ?? noArg;
			}
			return noArg ?? oneArg;
		}

		// ---- destroying ----

		internal static void ScheduleDestroy(Object obj, float t) {
			double due = t <= 0f ? double.NegativeInfinity : Time.exactTime + t;
			destroys.Add(new KeyValuePair<Object, double>(obj, due));
		}

		static void RunDestroys() {
			while (true) {
				List<Object> due = new List<Object>();
				for (int i = 0; i < destroys.Count; i++) {
					if (Time.exactTime >= destroys[i].Value - 1e-6) {
						due.Add(destroys[i].Key);
						destroys.RemoveAt(i);
						i--;
					}
				}
				if (due.Count == 0) {
					return;
				}
				foreach (Object o in due) {
					if (!o.m_destroyed) {
						DestroyNow(o);
					}
				}
			}
		}

		internal static void DestroyNow(Object obj) {
			if (obj.m_destroyed) {
				return;
			}
			if (obj is GameObject) {
				DestroyObjects(new List<GameObject> { (GameObject)obj });
			} else if (obj is Transform) {
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the GameObject instead.");
			} else if (obj is Component) {
				Component c = (Component)obj;
				if (c is MonoBehaviour) {
					MonoBehaviour b = (MonoBehaviour)c;
					b.StopAllCoroutines();
					if (b.onEnableCalled) {
						b.onEnableCalled = false;
						Call(b, "OnDisable", null);
					}
					if (b.awoken) {
						Call(b, "OnDestroy", null);
					}
				}
				if (!(c.m_gameObject is null)) {
					int i = IndexOfRef(c.m_gameObject.components, c);
					if (i >= 0) {
						c.m_gameObject.components.RemoveAt(i);
					}
				}
				c.m_destroyed = true;
			} else {
				obj.m_destroyed = true;
			}
		}

		// OnDisable to every behaviour of the trees, then OnDestroy, then all of them are gone.
		static void DestroyObjects(List<GameObject> roots) {
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in roots) {
				Collect(root, all);
			}
			foreach (GameObject go in all) {
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b is null) {
						continue;
					}
					b.StopAllCoroutines();
					if (b.onEnableCalled) {
						b.onEnableCalled = false;
						Call(b, "OnDisable", null);
					}
				}
			}
			foreach (GameObject go in all) {
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (!(b is null) && b.awoken && !b.m_destroyed) {
						Call(b, "OnDestroy", null);
					}
				}
			}
			foreach (GameObject go in all) {
				Transform t = go.transform;
				if (!(t.m_parent is null) && !t.m_parent.gameObject.destroying) {
					t.m_parent.m_children.RemoveAt(IndexOfRef(t.m_parent.m_children, t));
				}
				foreach (Component c in go.components) {
					c.m_destroyed = true;
					MonoBehaviour b = c as MonoBehaviour;
					if (!(b is null)) {
						b.StopAllCoroutines();
					}
				}
				go.m_destroyed = true;
				int i = IndexOfRef(objects, go);
				if (i >= 0) {
					objects.RemoveAt(i);
				}
			}
		}

		// Marks the tree as going; parts already going (a destroy within a destroy) are left out.
		static void Collect(GameObject go, List<GameObject> into) {
			if (go.destroying || go.m_destroyed) {
				return;
			}
			go.destroying = true;
			into.Add(go);
			foreach (Transform child in go.transform.m_children) {
				Collect(child.gameObject, into);
			}
		}

		// ---- scenes ----

		internal static void RequestScene(string name) {
			if (name == null || !scenes.ContainsKey(name)) {
				throw new ArgumentException("Scene '" + name + "' is not registered");
			}
			if (inFrame || loading) {
				pendingScene = name;
				return;
			}
			LoadScene(name);
			LoadPendingScene();
		}

		static void LoadPendingScene() {
			while (pendingScene != null && !inFrame && !loading) {
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		// Destroys what is not kept, builds the scene, wakes its objects, then OnLevelWasLoaded.
		static void LoadScene(string name) {
			Action build = scenes[name];
			loading = true;
			try {
				List<GameObject> roots = new List<GameObject>();
				foreach (GameObject go in objects) {
					if (!go.isPrefab && !go.keep && go.transform.m_parent is null) {
						roots.Add(go);
					}
				}
				DestroyObjects(roots);
				building = true;
				try {
					build();
				} finally {
					building = false;
				}
				foreach (GameObject go in objects.ToArray()) {
					if (!go.m_destroyed && !go.isPrefab) {
						SyncObject(go);
					}
				}
				// The level number passed is the scene's position in registration order, whereas
				// Unity passes the scene's build index.
				int index = sceneOrder.IndexOf(name);
				foreach (MonoBehaviour b in Behaviours()) {
					if (!b.m_destroyed && b.m_gameObject.activeInHierarchy) {
						Call(b, "OnLevelWasLoaded", index);
					}
				}
			} finally {
				loading = false;
			}
		}
	}
}
