// Stand-in for the engine's GameObject: components, active state, tags, SendMessage and the finds.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool isPrefab;
		internal bool keep;
		internal bool destroying;

		/// <summary>
		/// Any string is accepted here, while Unity's tag setter throws for a tag that is not
		/// defined in the Tag Manager.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name = "New Game Object") {
			this.name = name;
			m_transform = new Transform();
			Attach(m_transform);
			Engine.Register(this);
		}

		public Transform transform {
			get { return m_transform; }
		}

		public bool activeSelf {
			get { return m_activeSelf; }
		}

		public bool activeInHierarchy {
			get {
				for (Transform t = m_transform; !(t is null); t = t.m_parent) {
					if (!t.gameObject.m_activeSelf) {
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value) {
			if (m_activeSelf == value) {
				return;
			}
			m_activeSelf = value;
			Engine.SyncTree(this);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		// Awake and OnEnable run at once on an active object, except inside a scene build.
		public Component AddComponent(Type componentType) {
			if (typeof(Transform).IsAssignableFrom(componentType)) {
				if (componentType == typeof(RectTransform)) {
					MakeRectTransform();
				}
				return m_transform;
			}
			Component c = Engine.CreateComponent(componentType);
			Attach(c);
			if (c is EventSystems.UIBehaviour) {
				MakeRectTransform();
			}
			Serialization.FillNulls(c, 0);
			if (c is MonoBehaviour) {
				Engine.SyncBehaviour((MonoBehaviour)c);
			}
			return c;
		}

		internal void Attach(Component c) {
			c.m_gameObject = this;
			components.Add(c);
		}

		// Swaps the Transform for a RectTransform with the same pose, parent and children.
		internal void MakeRectTransform() {
			if (m_transform is RectTransform) {
				return;
			}
			Transform old = m_transform;
			RectTransform rt = new RectTransform();
			rt.m_gameObject = this;
			rt.CopyLocal(old);
			rt.m_parent = old.m_parent;
			if (!(old.m_parent is null)) {
				List<Transform> siblings = old.m_parent.m_children;
				siblings[Engine.IndexOfRef(siblings, old)] = rt;
			}
			foreach (Transform child in old.m_children) {
				child.m_parent = rt;
				rt.m_children.Add(child);
			}
			old.m_children.Clear();
			old.m_parent = null;
			components[Engine.IndexOfRef(components, old)] = rt;
			m_transform = rt;
			old.m_destroyed = true;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() {
			List<T> found = new List<T>();
			foreach (Component c in components) {
				if (c is T) {
					found.Add((T)(object)c);
				}
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName) {
			Engine.SendMessage(this, methodName, null, false);
		}

		public void SendMessage(string methodName, object value) {
			Engine.SendMessage(this, methodName, value, true);
		}

		/// <summary>
		/// A tag that is not defined gives null here, and an empty array from
		/// FindGameObjectsWithTag, unlike Unity, where both throw a UnityException.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject go in Engine.LiveObjects()) {
				if (go.tag == tag && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects()) {
				if (go.tag == tag && go.activeInHierarchy) {
					found.Add(go);
				}
			}
			return found.ToArray();
		}

	}
}
