// Stands in for Unity's asset loading: Resources (files under the project's Assets folder, else blank placeholders), WWW, AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textKinds = { ".bytes", ".txt", ".csv", ".xml", ".json", ".tsv", ".html", ".htm", ".yaml" };

		public static Object LoadAssetAtPath(string assetPath, Type type)
		{
			if (string.IsNullOrEmpty(assetPath)) return null;
			string key = assetPath + "|" + type;
			if (cache.TryGetValue(key, out Object hit) && hit) return hit;
			string full = IgnoringCase(Path.Combine(EngineHost.ProjectRoot, assetPath)), dir = Path.GetDirectoryName(full);
			// A name without extension (as bundles name assets) is the file of that name with any extension.
			if (!File.Exists(full) && !Path.HasExtension(full) && Directory.Exists(dir))
				full = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault(f => !f.EndsWith(".meta")) ?? full;
			Object asset = File.Exists(full) ? FromFile(full, File.ReadAllBytes(full), type) : Placeholder(assetPath, type);
			if (asset != null) cache[key] = asset;
			return asset;
		}

		// Asset paths ignore case, as on the editor's file systems: a path not found as written is the one that differs only in case.
		static string IgnoringCase(string full)
		{
			if (File.Exists(full)) return full;
			string at = EngineHost.ProjectRoot;
			foreach (string part in Path.GetRelativePath(at, full).Split('/', '\\'))
			{
				at = Directory.Exists(at) ? Directory.EnumerateFileSystemEntries(at).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase)) : null;
				if (at == null) return full;
			}
			return at;
		}

		// Unity's Resources folders: "name" is looked for as Assets/**/Resources/name.*; an "Assets/..." path is taken as is.
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			if (path.StartsWith("Assets/")) return LoadAssetAtPath(path, type);
			string assets = Path.Combine(EngineHost.ProjectRoot, "Assets");
			if (Directory.Exists(assets))
				foreach (string dir in Directory.GetDirectories(assets, "Resources", SearchOption.AllDirectories))
				{
					string folder = Path.GetDirectoryName(Path.Combine(dir, path));
					if (!Directory.Exists(folder)) continue;
					string file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault(f => !f.EndsWith(".meta"));
					if (file != null) return LoadAssetAtPath(Path.GetRelativePath(EngineHost.ProjectRoot, file).Replace('\\', '/'), type);
				}
			return null;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
		public static void UnloadAsset(Object assetToUnload) { }

		internal static Object FromFile(string path, byte[] data, Type type)
		{
			string ext = Path.GetExtension(path).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(path);
			if (ext == ".prefab" && (type == null || type == typeof(Object) || type == typeof(GameObject))) return View(name, data, Path.GetDirectoryName(path));
			if (type == typeof(TextAsset) || ((type == null || type == typeof(Object)) && textKinds.Contains(ext))) return new TextAsset(data, name);
			if (typeof(Texture).IsAssignableFrom(type ?? typeof(Object)) || ((type == null || type == typeof(Object)) && Kind(ext) == typeof(Texture2D)))
			{
				Texture2D tex = new Texture2D(0, 0) { name = name };
				tex.LoadImage(data);
				return tex;
			}
			return Placeholder(path, type);
		}

		// A prefab the project ships is a plain view, on a placeholder root (what it doesn't name is still made blank on
		// lookup): a line "path: Component, Component" an object ("." the root); an indented line "field: value, value"
		// sets a serialized field of the line's last component (objects are children looked up by name, an Animation's clips
		// as "animations: Clip=Event@time+path.localScale:1@time, Clip..."); "-path" starts inactive;
		// "!path" is an object of the prefab's own, under which nothing is made blank; "path: @file" lays the view of another
		// prefab (a path from this file's folder) on the object, as a nested prefab; "path: ~Component" says the object has
		// none (the game adds it itself), so none is made blank for it.
		static GameObject View(string name, byte[] data, string folder)
		{
			GameObject root = new GameObject(name, true) { placeholder = true };
			Lay(root.transform, Encoding.UTF8.GetString(data), folder);
			return root;
		}

		static void Lay(Transform root, string text, string folder)
		{
			Transform t = root;
			Component last = null;
			foreach (string line in text.Replace("\r", "").Split('\n'))
			{
				int colon = line.IndexOf(':');
				string key = colon < 0 ? line.Trim() : line.Substring(0, colon).Trim();
				string[] values = colon < 0 ? new string[0] : line.Substring(colon + 1).Split(',').Select(v => v.Trim()).Where(v => v.Length > 0).ToArray();
				if (key.Length == 0 || key.StartsWith("#")) continue;
				if (char.IsWhiteSpace(line[0]) && last != null) { SetField(last, key, values, root); continue; }
				t = key == "." ? root : root.Find(key.TrimStart('-', '!'));
				if (key.StartsWith("-")) t.gameObject.activeSelf = false;
				if (key.TrimStart('-').StartsWith("!")) t.gameObject.real = true;
				foreach (string c in values)
					if (c.StartsWith("@")) { string file = Path.Combine(folder, c.Substring(1)); Lay(t, File.ReadAllText(file), Path.GetDirectoryName(file)); last = null; }
					else if (c.StartsWith("~")) t.gameObject.removed.Add(TypeOf(c.Substring(1)));
					else last = t.gameObject.GetComponent(TypeOf(c));
			}
		}

		static Type TypeOf(string name) { return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false)).First(x => x != null); }

		static void SetField(Component c, string field, string[] values, Transform root)
		{
			System.Reflection.FieldInfo f = null;
			for (Type type = c.GetType(); f == null && type != null; type = type.BaseType)
				f = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			Type element = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : null;
			if (element == null) { f.SetValue(c, Value(c, f.FieldType, values.FirstOrDefault() ?? "", root)); return; }
			System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
			foreach (string v in values) list.Add(Value(c, element, v, root));
			if (f.FieldType.IsArray) { Array array = Array.CreateInstance(element, list.Count); list.CopyTo(array, 0); f.SetValue(c, array); }
			else f.SetValue(c, list);
		}

		// A value of a view's field: an object is the child at that path (from the view's root, or the nested view's, if it
		// starts with "/"); a plain serializable class gets the path's last part (or KEY in "KEY=path") in its first string
		// field and the child in its first object field.
		static object Value(Component c, Type type, string v, Transform root)
		{
			int eq = v.IndexOf('=');
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				Transform at = v == "/" ? root : v.StartsWith("/") ? root.Find(v.Substring(1)) : c.transform.Find(v);
				return type == typeof(GameObject) ? at.gameObject : (object)at.GetComponent(type);
			}
			if (type == typeof(string)) return v;
			if (type == typeof(AnimationClip)) return Clip(v);
			if (type.IsEnum) return Enum.Parse(type, v);
			if (type.IsPrimitive) return Convert.ChangeType(v, type, System.Globalization.CultureInfo.InvariantCulture);
			object o = Activator.CreateInstance(type);
			System.Reflection.FieldInfo[] fields = type.GetFields();
			fields.FirstOrDefault(x => x.FieldType == typeof(string))?.SetValue(o, eq < 0 ? v.Substring(v.LastIndexOf('/') + 1) : v.Substring(0, eq));
			System.Reflection.FieldInfo obj = fields.FirstOrDefault(x => typeof(Object).IsAssignableFrom(x.FieldType));
			if (obj != null) obj.SetValue(o, Value(c, obj.FieldType, v.Substring(eq + 1), root));
			return o;
		}

		// An animation clip of a view, "Name=Event@time+path.localScale:1@time+path.active:1@time": it lasts until its last
		// event or key.
		static AnimationClip Clip(string v)
		{
			AnimationClip clip = new AnimationClip { name = v.Split('=')[0] };
			foreach (string e in v.Contains('=') ? v.Substring(v.IndexOf('=') + 1).Split('+') : new string[0])
			{
				string what = e.Substring(0, e.IndexOf('@'));
				int key = what.IndexOf(".localScale:");
				AnimationEvent evt = new AnimationEvent { functionName = what, time = Number(e.Substring(e.IndexOf('@') + 1)) };
				if (key >= 0) { evt.scalePath = what.Substring(0, key); evt.scale = Number(what.Substring(key + 12)); }
				if (what.Contains(".active:")) { evt.activePath = what.Substring(0, what.IndexOf(".active:")); evt.active = what.EndsWith(":1"); }
				clip.AddEvent(evt);
				clip.length = Math.Max(clip.length, evt.time);
			}
			return clip;
		}

		static float Number(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

		static Type Kind(string ext)
		{
			switch (ext)
			{
				case ".png": case ".jpg": case ".jpeg": case ".tga": case ".exr": case ".psd": return typeof(Texture2D);
				case ".wav": case ".mp3": case ".ogg": return typeof(AudioClip);
				case ".mat": return typeof(Material);
				case ".anim": return typeof(AnimationClip);
				case ".prefab": case ".fbx": return typeof(GameObject);
			}
			return null;
		}

		// A blank asset of the type asked for (or of the file's kind), standing for an asset the project doesn't have.
		internal static Object Placeholder(string path, Type type)
		{
			if (type == null || type == typeof(Object)) type = Kind(Path.GetExtension(path).ToLowerInvariant());
			string name = Path.GetFileNameWithoutExtension(path);
			if (type == null || type == typeof(TextAsset)) return null;
			if (type == typeof(GameObject)) return new GameObject(name, true) { placeholder = true };
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(8, 8) { name = name };
			if (type == typeof(Material)) return new Material((Shader)null) { name = name };
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name, true) { placeholder = true };
				return go.GetComponent(type);
			}
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}

	// http(s) through HttpClient on a background task; anything else (a path or file://) is read from disk. Through
	// LoadFromCacheOrDownload a bundle of that version in the cache loads from it at once, else it is fetched, checked
	// against the CRC given (0: none) and kept in the cache.
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		volatile bool finished;
		byte[] data;
		string err;
		int version;
		uint crc;
		AssetBundle bundle;
		Texture2D tex;

		public WWW(string url) : this(url, -1, 0) { }
		WWW(string url, int version, uint crc)
		{
			this.url = url;
			this.crc = crc;
			byte[] hit = version < 0 ? null : Caching.Load(url, version);
			if (hit != null && crc != 0 && Caching.Crc32(hit) != crc) hit = null;
			this.version = hit == null ? version : -1;
			if (hit != null) Done(hit, null);
			else if (string.IsNullOrEmpty(url)) Done(null, "Empty URL");
			else if (url.StartsWith("http://") || url.StartsWith("https://")) Task.Run(Fetch);
			else
			{
				string path = url.StartsWith("file://") ? url.Substring(7) : url;
				if (File.Exists(path)) Done(File.ReadAllBytes(path), null);
				else Done(null, "Couldn't open file " + path);
			}
		}
		async Task Fetch()
		{
			try
			{
				using (HttpResponseMessage r = await http.GetAsync(url))
				{
					byte[] body = await r.Content.ReadAsByteArrayAsync();
					Done(body, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
				}
			}
			catch (Exception e) { Done(null, e.InnerException?.Message ?? e.Message); }
		}
		void Done(byte[] body, string error)
		{
			data = body ?? new byte[0];
			if (error == null && crc != 0 && Caching.Crc32(data) != crc)
				error = "CRC Mismatch. Provided " + crc + ", calculated " + Caching.Crc32(data) + " from data. Will not load AssetBundle '" + url + "'";
			err = error;
			if (error == null && version >= 0) Caching.Store(url, version, data);
			finished = true;
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return LoadFromCacheOrDownload(url, version, 0); }
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url, version, crc); }

		public string url { get; private set; }
		public bool isDone { get { return finished; } }
		public float progress { get { return finished ? 1f : 0f; } }
		public string error { get { return finished ? err : null; } }
		public byte[] bytes { get { return finished ? data : new byte[0]; } }
		public string text { get { return finished ? new TextAsset(data, "").text : ""; } }
		public Texture2D texture
		{
			get
			{
				if (tex == null) { tex = new Texture2D(8, 8) { name = Path.GetFileNameWithoutExtension(url ?? "") }; if (finished) tex.LoadImage(data); }
				return tex;
			}
		}
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && finished && err == null) bundle = new AssetBundle(url, data);
				return bundle;
			}
		}
		public void Dispose() { }
	}

	// The bundle format isn't read: a bundle whose bytes are plain text gives that text as its main TextAsset, any other
	// gives placeholder assets named after what is asked for (the main one of the kind its name tells: "x.png.asb" a texture).
	public sealed class AssetBundle : Object
	{
		readonly Object main;

		internal AssetBundle(string url, byte[] data)
		{
			name = Path.GetFileNameWithoutExtension((url ?? "").Split('?')[0]);
			bool text = data.Length > 0 && Array.IndexOf(data, (byte)0) < 0 && !Encoding.ASCII.GetString(data, 0, Math.Min(8, data.Length)).StartsWith("Unity");
			main = text ? new TextAsset(data, Path.GetFileNameWithoutExtension(name)) : Resources.Placeholder(name, null) ?? Resources.Placeholder(name, typeof(GameObject));
		}
		public Object mainAsset { get { return main; } }
		public bool Contains(string name) { return true; }
		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type)
		{
			if (name == this.name && type.IsInstanceOfType(main)) return main;
			return Resources.Placeholder(name, type == typeof(Object) ? typeof(GameObject) : type);
		}
		public Object[] LoadAll() { return new[] { main }; }
		public Object[] LoadAll(Type type) { return type.IsInstanceOfType(main) ? new[] { main } : new Object[0]; }
		public void Unload(bool unloadAllLoadedObjects) { if (unloadAllLoadedObjects) main.destroyed = true; destroyed = true; }
	}
}
