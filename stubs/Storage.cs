// Stand-in for the engine's storage: PlayerPrefs (a JSON file in the home folder), JsonUtility (through Newtonsoft.Json), Resources and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine {

	// Kept in $HOME/.playerprefs.json: read on first use, written by Save. Each key holds one value,
	// an int or a float; reading it as the other type gives the default.
	public static class PlayerPrefs {
		class Store {
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
		}

		static Store store;

		static string FilePath {
			get {
				string home = Environment.GetEnvironmentVariable("HOME");
				if (string.IsNullOrEmpty(home)) {
					home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
				}
				return Path.Combine(home, ".playerprefs.json");
			}
		}

		static Store Data {
			get {
				if (store == null) {
					store = new Store();
					string path = FilePath;
					if (File.Exists(path)) {
						try {
							Store read = JsonConvert.DeserializeObject<Store>(File.ReadAllText(path));
							if (read != null) {
								store = read;
							}
						} catch (JsonException) {
							Console.Error.WriteLine("PlayerPrefs: " + path + " is not readable, starting empty");
						}
					}
					if (store.ints == null) {
						store.ints = new Dictionary<string, int>();
					}
					if (store.floats == null) {
						store.floats = new Dictionary<string, float>();
					}
				}
				return store;
			}
		}

		public static bool HasKey(string key) {
			Store s = Data;
			return s.ints.ContainsKey(key) || s.floats.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0) {
			int value;
			return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f) {
			float value;
			return Data.floats.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Remove(key);
			Data.ints[key] = value;
		}

		public static void SetFloat(string key, float value) {
			Remove(key);
			Data.floats[key] = value;
		}

		static void Remove(string key) {
			Store s = Data;
			s.ints.Remove(key);
			s.floats.Remove(key);
		}

		public static void Save() {
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
		}

		// Drops the copy in memory (unsaved changes too); the next use reads the file under the current HOME.
		public static void Reset() {
			store = null;
		}
	}

	// Fields only, as the engine's serializer: public ones and [SerializeField] ones (private too, in
	// base classes too), not [NonSerialized], not readonly; no properties. Enums are numbers. A field
	// missing from the JSON keeps its initial value; a list or object in the JSON replaces the
	// field's value. Bad JSON throws ArgumentException.
	public static class JsonUtility {
		class FieldsOnly : DefaultContractResolver {
			protected override List<MemberInfo> GetSerializableMembers(Type objectType) {
				List<MemberInfo> members = new List<MemberInfo>();
				HashSet<string> names = new HashSet<string>();
				for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) {
							continue;
						}
						if (names.Add(f.Name)) {
							members.Add(f);
						}
					}
				}
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization) {
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = true;
				property.Writable = true;
				return property;
			}
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
			ContractResolver = new FieldsOnly(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			Formatting = Formatting.None
		};

		public static string ToJson(object obj) {
			if (obj == null) {
				return string.Empty;
			}
			return JsonConvert.SerializeObject(obj, settings);
		}

		public static T FromJson<T>(string json) {
			try {
				return JsonConvert.DeserializeObject<T>(json, settings);
			} catch (JsonException e) {
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
		}
	}

	// The text of a file under Resources/.
	public class TextAsset : Object {
		string m_text;

		public TextAsset() : this(string.Empty) {
		}

		public TextAsset(string text) {
			m_text = text;
		}

		public string text { get { return m_text; } }
	}

	// Files in the folder Resources/ beside the build (AppContext.BaseDirectory); path has no
	// extension and uses '/'. A file loads as a TextAsset named after it.
	public static class Resources {
		public static T Load<T>(string path) where T : Object {
			if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) {
				return null;
			}
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
			string folder = Path.GetDirectoryName(full);
			string name = Path.GetFileName(full);
			if (!Directory.Exists(folder)) {
				return null;
			}
			foreach (string file in Directory.GetFiles(folder, name + ".*")) {
				if (Path.GetFileNameWithoutExtension(file) == name) {
					TextAsset asset = new TextAsset(File.ReadAllText(file));
					asset.name = name;
					return (T)(Object)asset;
				}
			}
			return null;
		}
	}
}
