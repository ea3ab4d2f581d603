// Stand-in for the UnityEngine API (Camera, PlayerPrefs, Application, Resources, Debug, Handheld, Renderer,
// AudioClip, AudioSource, attributes). Nothing renders or plays; logs go to Engine.log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute {}
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) {} }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute {
		public Type m_Type0;
		public RequireComponent(Type type) { m_Type0 = type; }
	}

	// A 480x800 pixel view, one world unit a pixel, whose bottom-left corner is the camera's position.
	public partial class Camera : Behaviour {
		/// <summary>
		/// Only adds the camera's position to the point, ignoring rotation and projection; Unity's
		/// version projects through the camera and treats z as a depth in front of it.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p + transform.position; }
		public static Camera main {
			get {
				// Returns the first live, enabled camera on an active object and ignores tags,
				// while Unity's Camera.main looks for an enabled camera tagged MainCamera.
				foreach (Component c in Engine.comps) if (c is Camera cam && !cam.destroyed && cam.enabled && cam.gameObject.activeInHierarchy) return cam;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }
	}

	public partial class Renderer : Component {
		[field: SerializeField] public bool enabled { get; set; } = true;
	}

	public sealed partial class AudioClip : Object {}

	public partial class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop is called, whereas in Unity it turns false by itself
		/// once a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) {}
	}

	public static partial class Debug {
		static string text(object m) { return m == null ? "Null" : m.ToString(); }
		public static void Log(object message) { Engine.say(text(message)); }
		public static void LogError(object message) { Engine.say("Error: " + text(message)); }
		public static void DrawLine(Vector3 start, Vector3 end) {}
	}

	public static partial class Handheld {
		public static void Vibrate() { Engine.say("Vibrate"); }
	}

	public static partial class Application {
		public static int loadedLevel { get; internal set; }
		public static string persistentDataPath { get { return Engine.dataPath; } }
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void LoadLevel(string name) {
			int i = Engine.scenes == null ? -1 : Array.IndexOf(Engine.scenes, name);
			if (i < 0) Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			else LoadLevel(i);
		}
		public static void Quit() { Engine.quitRequested = true; Engine.say("Quit"); }
		public static void OpenURL(string url) { Engine.say("OpenURL: " + url); }
	}

	// Assets by path, registered by the host; a GameObject registered here becomes a prefab.
	public static partial class Resources {
		static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();
		public static void register(string path, Object asset) {
			if (asset is GameObject g) Engine.makePrefab(g);
			assets.Add(new KeyValuePair<string, Object>(path, asset));
		}
		static Object asType(Object o, Type type) {
			if (type.IsInstanceOfType(o)) return o;
			return o is GameObject g && typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : null;
		}
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) {
			foreach (var a in assets) if (a.Key == path) { Object o = asType(a.Value, systemTypeInstance); if (o != null) return o; }
			return null;
		}
		public static Object[] LoadAll(string path, Type systemTypeInstance) {
			var r = new List<Object>();
			string folder = path.TrimEnd('/') + "/";
			foreach (var a in assets)
				if (a.Key == path || a.Key.StartsWith(folder)) { Object o = asType(a.Value, systemTypeInstance); if (o != null) r.Add(o); }
			return r.ToArray();
		}
		public static void UnloadUnusedAssets() {}
	}

	// Kept in Engine.dataPath/playerprefs.txt, one "key<TAB>type<TAB>value" line each (i, f or s; \\ \t \n escaped).
	public static partial class PlayerPrefs {
		static Dictionary<string, object> data;
		static string loadedFrom;
		static string file { get { return Path.Combine(Engine.dataPath, "playerprefs.txt"); } }
		static Dictionary<string, object> prefs {
			get {
				if (data != null && loadedFrom == Engine.dataPath) return data;
				data = new Dictionary<string, object>(); loadedFrom = Engine.dataPath;
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file)) {
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string v = unescape(p[2]);
						data[unescape(p[0])] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return data;
			}
		}
		static string escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string unescape(string s) {
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
				b.Append(c);
			}
			return b.ToString();
		}
		/// <summary>
		/// Writes the whole file on every Set call, while Unity keeps changes in memory until Save
		/// or quitting.
		/// </summary>
		static void set(string key, object value) { prefs[key] = value; Save(); }

		public static void Save() {
			var b = new StringBuilder();
			foreach (var kv in prefs) {
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				b.Append(escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(escape(v)).Append('\n');
			}
			Directory.CreateDirectory(Engine.dataPath);
			File.WriteAllText(file, b.ToString());
		}
		public static void SetInt(string key, int value) { set(key, value); }
		public static void SetFloat(string key, float value) { set(key, value); }
		public static void SetString(string key, string value) { set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void DeleteKey(string key) { if (prefs.Remove(key)) Save(); }
		public static void DeleteAll() { prefs.Clear(); Save(); }
	}
}
