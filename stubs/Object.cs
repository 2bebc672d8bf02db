// Stand-in for the engine's Object: names, destroyed objects that compare equal to null, Instantiate, Destroy and the lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		string m_name;
		internal bool m_destroyed;

		public virtual string name {
			get { return m_name; }
			set { m_name = value; }
		}

		// A destroyed object reads as null, as in the engine.
		internal static bool IsNull(Object o) {
			return o is null || o.m_destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public override bool Equals(object other) {
			if (other != null && !(other is Object)) {
				return false;
			}
			return this == (Object)other;
		}

		public override int GetHashCode() {
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString() {
			return name + " (" + GetType().FullName + ")";
		}

		internal Object ShallowCopy() {
			return (Object)MemberwiseClone();
		}

		public static Object Instantiate(Object original) {
			return Serialization.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Serialization.Instantiate(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Serialization.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T)Serialization.Instantiate(original, true, position, rotation);
		}

		// At the end of the frame, or t seconds (scaled time) later.
		public static void Destroy(Object obj, float t = 0f) {
			if (IsNull(obj)) {
				return;
			}
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) {
			if (IsNull(obj)) {
				return;
			}
			Engine.DestroyNow(obj);
		}

		// Keeps the whole hierarchy the object belongs to across scene loads.
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject;
			if (target is Component) {
				go = ((Component)target).gameObject;
			}
			if (IsNull(go)) {
				return;
			}
			go.transform.root.gameObject.keep = true;
		}

		// Components (or GameObjects) on objects active in the hierarchy, enabled or not, prefabs left out.
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			bool gameObjects = typeof(GameObject).IsAssignableFrom(type);
			foreach (GameObject go in Engine.LiveObjects()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				if (gameObjects) {
					found.Add(go);
					continue;
				}
				foreach (Component c in go.components) {
					if (!c.m_destroyed && type.IsInstanceOfType(c)) {
						found.Add(c);
					}
				}
			}
			Object[] result = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, found.Count) : new Object[found.Count];
			for (int i = 0; i < found.Count; i++) {
				result[i] = found[i];
			}
			return result;
		}

	}
}
