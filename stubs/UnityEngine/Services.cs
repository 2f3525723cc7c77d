// Stands in for Unity's static services: Time, Input, Application, Screen, SystemInfo, Debug, Physics, Caching, PlayerPrefs, LightmapSettings, Handheld, GUI, TouchScreenKeyboard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Unity averages deltaTime over recent frames; this stub returns the raw deltaTime.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
		internal static void Advance(float step)
		{
			frameCount++;
			realtimeSinceStartup += step;
			deltaTime = step * scale;
			time += deltaTime;
		}
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; frameCount = 0; scale = 1; }
	}

	public static class Input
	{
		static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static void Press(KeyCode k) { lock (pending) pending.Add(k); }
		internal static void NextFrame()
		{
			up = down;
			lock (pending) { down = pending; pending = new HashSet<KeyCode>(); }
		}
		internal static void Reset() { lock (pending) pending.Clear(); down = new HashSet<KeyCode>(); up = new HashSet<KeyCode>(); }
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// A key sits in the down set only for the frame after Press, so GetKey and GetKeyDown give
		/// the same answer here, unlike Unity, where GetKey stays true while a key is held.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		/// <summary>
		/// Typed text, mouse position, axes and touches are always empty or zero here, unlike
		/// Unity, which reports the device's input.
		/// </summary>
		public static string inputString { get { return ""; } }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		// A touch (UICamera.Tap) is mouse button 0, pressed like a key.
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static float GetAxis(string axisName) { return 0f; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { return new Touch(); }
	}

	public static class Application
	{
		/// <summary>
		/// The platform is always Android and the language always English here, whatever machine
		/// runs the code.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string dataPath { get { return EngineHost.ProjectRoot.Replace('\\', '/').TrimEnd('/') + "/Assets"; } }
		public static string persistentDataPath { get { string p = EngineHost.PersistentDataPath; Directory.CreateDirectory(p); return p.Replace('\\', '/'); } }
		public static string loadedLevelName { get; internal set; } = "";
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static bool runInBackground { get; set; }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Nothing is opened: the address is only recorded and logged, unlike Unity, which hands it
		/// to the system.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); Debug.Log("Application.OpenURL: " + url); }
		/// <summary>
		/// Quit only sets a flag for the host, unlike Unity, which ends the player.
		/// </summary>
		public static void Quit() { EngineHost.QuitRequested = true; Debug.Log("Application.Quit"); }
		public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { AsyncOperation op = new AsyncOperation(); EngineHost.LoadLevel(name, op); return op; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1280 by 720 at 60 Hz, unlike Unity, which reports the real
		/// display.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Android device"; } }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	public static class Debug
	{
		static readonly object gate = new object();
		static void Write(string kind, object message)
		{
			// The context object is ignored and lines go to standard error with a prefix, unlike
			// Unity, which links the entry to the context object in the editor console.
			lock (gate) Console.Error.WriteLine(kind + (message == null ? "Null" : message.ToString()));
		}
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
		public static void LogException(Exception exception, Object context) { Write("Exception: ", exception); }
		/// <summary>
		/// Break does nothing here, unlike Unity, which pauses the editor.
		/// </summary>
		public static void Break() { }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			RaycastHit[] all = RaycastAll(ray, distance, layerMask);
			hit = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		public static bool Raycast(Ray ray, float distance, int layerMask) { RaycastHit h; return Raycast(ray, out h, distance, layerMask); }
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, DefaultRaycastLayers); }
		// Nearest first, over the enabled colliders of active objects in the mask's layers.
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject g in World.objects.ToArray())
			{
				if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
				foreach (Component c in g.comps.ToArray())
					if (c is Collider col && col.enabled && col.Raycast(ray, out RaycastHit h, distance)) hits.Add(h);
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}

	// Unity's cache of downloaded bundles (WWW.LoadFromCacheOrDownload), on disk in <PersistentDataPath>/UnityCache so a
	// later run finds them: a file a bundle and version, and index.txt of "address#version<TAB>file" lines. A bundle is
	// asked for by its address or by an ending of it after a "/" (as the game names a patched file, "policy/x.txt.asb").
	public static class Caching
	{
		// The index as read from the folder; the engine's reset empties it, and the next look reads the run's folder again.
		internal static readonly Dictionary<string, string> cached = new Dictionary<string, string>();
		static string Folder { get { return Path.Combine(EngineHost.PersistentDataPath, "UnityCache"); } }

		static string Find(string url, int version)
		{
			string index = Path.Combine(Folder, "index.txt"), end = url + "#" + version;
			if (cached.Count == 0 && File.Exists(index))
				foreach (string[] p in File.ReadAllLines(index).Select(l => l.Split('\t')).Where(p => p.Length == 2)) cached[p[0]] = p[1];
			return cached.Where(e => e.Key == end || e.Key.EndsWith("/" + end)).Select(e => Path.Combine(Folder, e.Value)).FirstOrDefault(File.Exists);
		}
		internal static byte[] Load(string url, int version) { lock (cached) { string file = Find(url, version); return file == null ? null : File.ReadAllBytes(file); } }
		internal static void Store(string url, int version, byte[] data)
		{
			lock (cached)
			{
				string key = url + "#" + version, file = Guid.NewGuid().ToString("N");
				Find(url, version);
				if (cached.TryGetValue(key, out string old)) File.Delete(Path.Combine(Folder, old));
				Directory.CreateDirectory(Folder);
				File.WriteAllBytes(Path.Combine(Folder, file), data);
				cached[key] = file;
				File.WriteAllLines(Path.Combine(Folder, "index.txt"), cached.Select(e => e.Key + "\t" + e.Value));
			}
		}
		// CRC-32 of the data, as a patch list gives it for a bundle.
		internal static uint Crc32(byte[] data)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320 & (0 - (c & 1)));
			}
			return ~c;
		}
		public static bool IsVersionCached(string url, int version) { lock (cached) return Find(url, version) != null; }
		public static bool CleanCache()
		{
			lock (cached)
			{
				cached.Clear();
				if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
			}
			return true;
		}
	}

	// Kept in <PersistentDataPath>/PlayerPrefs.txt, one "kind key value" line each, written on Save and on each change.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string FilePath { get { return Path.Combine(EngineHost.PersistentDataPath, "PlayerPrefs.txt"); } }
		internal static void Load()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string k = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
				values[k] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
			}
		}
		static Dictionary<string, object> Values { get { if (values == null) Load(); return values; } }
		/// <summary>
		/// Every change is written to disk at once, unlike Unity, which writes on Save or on quit.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(EngineHost.PersistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(p.Key) + "\t"
				+ Uri.EscapeDataString(p.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString())));
		}
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar, lightmapNear;
	}
	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
	}

	public static class Handheld
	{
		/// <summary>
		/// Vibrate does nothing here, unlike Unity, which vibrates the device.
		/// </summary>
		public static void Vibrate() { }
	}

	public static class GUI
	{
		/// <summary>
		/// Label draws nothing here, unlike Unity's GUI.Label.
		/// </summary>
		public static void Label(Rect position, string text) { }
	}

	public class TouchScreenKeyboard
	{
		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; set; }
		public bool wasCanceled { get; set; }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true,
			bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			// No keyboard is shown and done is never set, so the object keeps its start text until
			// code changes it.
			return new TouchScreenKeyboard { text = text ?? "", active = true };
		}
	}
}
