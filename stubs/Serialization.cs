// Stand-in for the engine's serializer as Instantiate and AddComponent use it: which fields count, empty defaults, and cloning a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

	/// <summary>
	/// Instantiate clones the whole tree of a GameObject, or the tree a component sits on, in two
	/// passes. CloneTree builds each object, its transform and fresh components of the same types,
	/// and records source-to-clone pairs in a reference map. Each component's fields are then
	/// copied through that map, so references inside the tree point at clones while references
	/// outside it stay shared. Field choice is made by reflection and cached per type, and null
	/// serialized fields of the clones get empty lists, arrays or class instances. Nesting beyond
	/// MaxDepth is neither filled nor deep-copied, and other objects get a member-wise copy.
	/// </summary>
	internal static class Serialization {
		const int MaxDepth = 7;
		static readonly Assembly engine = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> publicFields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();

		static bool IsCore(Type t) {
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		static bool IsList(Type t) {
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static bool IsSystem(Type t) {
			string n = t.Assembly.GetName().Name;
			return t.Assembly == typeof(object).Assembly || n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("Newtonsoft");
		}

		// A plain class or struct whose fields the serializer goes into.
		static bool IsSerializableClass(Type t) {
			if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType) {
				return false;
			}
			return t.Assembly == engine || (t.IsDefined(typeof(SerializableAttribute), false) && !IsSystem(t));
		}

		static bool CanSerialize(Type t, bool element) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) {
				return true;
			}
			if (t.IsArray) {
				return !element && t.GetArrayRank() == 1 && CanSerialize(t.GetElementType(), true);
			}
			if (IsList(t)) {
				return !element && CanSerialize(t.GetGenericArguments()[0], true);
			}
			return IsSerializableClass(t);
		}

		static bool Skipped(FieldInfo f) {
			return f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType);
		}

		// Public or [SerializeField] fields of serializable types, bases included.
		static FieldInfo[] PublicFields(Type type) {
			return Fields(type, publicFields, (t, f) => Serialized(f));
		}

		// What a clone gets: the serialized fields of scripts, every field of the engine's own types.
		static FieldInfo[] CopiedFields(Type type) {
			return Fields(type, copiedFields, (t, f) => t.Assembly == engine ? !typeof(Delegate).IsAssignableFrom(f.FieldType) : Serialized(f));
		}

		static bool Serialized(FieldInfo f) {
			return !Skipped(f) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && CanSerialize(f.FieldType, false);
		}

		// The instance fields of type and its bases below the core types that keep takes, cached.
		static FieldInfo[] Fields(Type type, Dictionary<Type, FieldInfo[]> cache, Func<Type, FieldInfo, bool> keep) {
			FieldInfo[] cached;
			if (cache.TryGetValue(type, out cached)) {
				return cached;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && !IsCore(t); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (keep(t, f)) {
						list.Add(f);
					}
				}
			}
			cached = list.ToArray();
			cache[type] = cached;
			return cached;
		}

		static object Construct(Type t) {
			try {
				return Activator.CreateInstance(t, true);
			} catch (MissingMethodException) {
				return null;
			}
		}

		static object CreateEmpty(Type t, int depth) {
			if (t.IsArray) {
				return Array.CreateInstance(t.GetElementType(), 0);
			}
			if (IsList(t)) {
				return Activator.CreateInstance(t);
			}
			if (t.IsValueType || !IsSerializableClass(t)) {
				return null;
			}
			object o = Construct(t);
			if (o != null && t.Assembly != engine) {
				FillNulls(o, depth + 1);
			}
			return o;
		}

		// Null lists, arrays and serializable classes become empty instances, as after the engine's serializer.
		internal static void FillNulls(object target, int depth) {
			if (depth > MaxDepth) {
				return;
			}
			foreach (FieldInfo f in PublicFields(target.GetType())) {
				Type t = f.FieldType;
				if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) {
					continue;
				}
				if (f.GetValue(target) == null) {
					f.SetValue(target, CreateEmpty(t, depth));
				}
			}
		}

		// A copy of a field's value: objects inside the cloned hierarchy point at their clones.
		static object CopyValue(object value, Dictionary<object, object> map, int depth) {
			if (value == null) {
				return null;
			}
			if (value is Object) {
				object mapped;
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			Type t = value.GetType();
			if (t.IsValueType || value is string || depth > MaxDepth) {
				return value;
			}
			if (t.IsArray && t.GetArrayRank() == 1) {
				Array src = (Array)value;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) {
					dst.SetValue(CopyValue(src.GetValue(i), map, depth + 1), i);
				}
				return dst;
			}
			if (IsList(t)) {
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) {
					dst.Add(CopyValue(item, map, depth + 1));
				}
				return dst;
			}
			if (IsSerializableClass(t)) {
				object dst = Construct(t) ?? RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(value, dst, map, depth + 1);
				return dst;
			}
			return value;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth) {
			foreach (FieldInfo f in CopiedFields(src.GetType())) {
				f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
			}
		}

		// Clones the whole hierarchy of a GameObject or component; other objects are copied as they are.
		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation) {
			if (Object.IsNull(original)) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject srcRoot = original as GameObject;
			if (original is Component) {
				srcRoot = ((Component)original).gameObject;
			}
			if (srcRoot is null) {
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(srcRoot, null, map, pairs);
			foreach (KeyValuePair<Component, Component> pair in pairs) {
				CopyFields(pair.Key, pair.Value, map, 0);
				FillNulls(pair.Value, 0);
				if (pair.Key is Behaviour) {
					((Behaviour)pair.Value).m_enabled = ((Behaviour)pair.Key).m_enabled;
				}
			}
			root.name = srcRoot.name + "(Clone)";
			if (placed) {
				root.transform.localPosition = position;
				root.transform.localRotation = rotation;
			} else {
				root.transform.localPosition = srcRoot.transform.position;
				root.transform.localRotation = srcRoot.transform.rotation;
			}
			if (!Engine.building) {
				Engine.SyncTree(root);
			}
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs) {
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.m_activeSelf = src.m_activeSelf;
			if (src.transform is RectTransform) {
				dst.MakeRectTransform();
				((RectTransform)dst.transform).sizeDelta = ((RectTransform)src.transform).sizeDelta;
			}
			Transform t = dst.transform;
			t.CopyLocal(src.transform);
			if (!(parent is null)) {
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			map[src] = dst;
			map[src.transform] = t;
			foreach (Component c in src.components) {
				if (c is Transform || c.m_destroyed) {
					continue;
				}
				Component copy = Engine.CreateComponent(c.GetType());
				dst.Attach(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform.m_children) {
				CloneTree(child.gameObject, t, map, pairs);
			}
			return dst;
		}
	}
}
