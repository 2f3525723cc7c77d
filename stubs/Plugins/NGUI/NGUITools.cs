// Stands in for NGUI 2.x's helpers: NGUITools, BetterList<T>, ByteReader and Localization (a `key = value` language file).
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
	// The first T on the object or up its parents, or null.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return FindUp<T>(go);
	}
	internal static T FindUp<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T[] found = t.GetComponents<T>();
			if (found.Length > 0) return found[0];
		}
		return null;
	}

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

	// Sends the message to every active object.
	public static void Broadcast(string funcName) { Broadcast(funcName, null); }
	public static void Broadcast(string funcName, object param)
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(GameObject)))
		{
			GameObject go = o as GameObject;
			if (go != null && go.activeInHierarchy) go.SendMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Widgets keep no cached panel here, so a changed parent needs no refresh.
	public static void MarkParentAsChanged(GameObject go) { }

	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
		{
			Camera cam = o as Camera;
			if (cam != null && (cam.cullingMask & mask) != 0) return cam;
		}
		return null;
	}

	// In a player, NGUI destroys at the frame's end.
	public static void DestroyImmediate(Object obj) { if (obj != null) Object.Destroy(obj); }

	public static GameObject AddChild(GameObject parent) { return Attach(parent, new GameObject()); }
	public static GameObject AddChild(GameObject parent, GameObject prefab) { return Attach(parent, Object.Instantiate(prefab) as GameObject); }
	static GameObject Attach(GameObject parent, GameObject go)
	{
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	static readonly Regex symbols = new Regex(@"\[(?:[0-9a-fA-F]{6}|-)\]");
	/// <summary>
	/// A null text gives an empty string in this stub, unlike NGUI, whose StripSymbols returns the
	/// null it was given.
	/// </summary>
	public static string StripSymbols(string text) { return text == null ? "" : symbols.Replace(text, ""); }
}

public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer;
	public int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public IEnumerator<T> GetEnumerator() { for (int i = 0; i < size; i++) yield return buffer[i]; }
	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

	void Grow() { System.Array.Resize(ref buffer, buffer == null ? 32 : System.Math.Max(buffer.Length << 1, 32)); }
	public void Clear() { size = 0; }
	public void Add(T item) { if (buffer == null || size == buffer.Length) Grow(); buffer[size++] = item; }
	public void Insert(int index, T item)
	{
		if (buffer == null || size == buffer.Length) Grow();
		if (index < 0 || index >= size) { Add(item); return; }
		System.Array.Copy(buffer, index, buffer, index + 1, size - index);
		buffer[index] = item;
		++size;
	}
	public bool Contains(T item) { return IndexOf(item) >= 0; }
	public int IndexOf(T item)
	{
		for (int i = 0; i < size; i++) if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return i;
		return -1;
	}
	public bool Remove(T item)
	{
		int i = IndexOf(item);
		if (i < 0) return false;
		RemoveAt(i);
		return true;
	}
	public void RemoveAt(int index)
	{
		if (index < 0 || index >= size) return;
		--size;
		System.Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}
}

public class ByteReader
{
	readonly byte[] mBuffer;
	int mOffset;

	public ByteReader(byte[] bytes)
	{
		mBuffer = bytes ?? new byte[0];
		if (mBuffer.Length >= 3 && mBuffer[0] == 0xEF && mBuffer[1] == 0xBB && mBuffer[2] == 0xBF) mOffset = 3;
	}
	public ByteReader(TextAsset asset) : this(asset != null ? asset.bytes : null) { }

	// The next non-empty line (leading control characters and blank lines are skipped), or null at the end.
	public string ReadLine()
	{
		while (mOffset < mBuffer.Length && mBuffer[mOffset] < 32) ++mOffset;
		if (mOffset >= mBuffer.Length) return null;
		int end = mOffset;
		while (end < mBuffer.Length && mBuffer[end] != '\n' && mBuffer[end] != '\r') ++end;
		string line = Encoding.UTF8.GetString(mBuffer, mOffset, end - mOffset);
		mOffset = end;
		return line;
	}

	// `key = value` lines; lines starting with // are comments; "\n" in a value is a line break.
	public Dictionary<string, string> ReadDictionary()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		for (string line = ReadLine(); line != null; line = ReadLine())
		{
			if (line.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq > 0) dict[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
		return dict;
	}
}

public class Localization : MonoBehaviour
{
	// Where a language named in neither `languages` nor a Resources folder is read from: the game's asset files.
	public const string LanguageFolder = "Assets/BattleSword/Resource/AssetFiles/Language/";

	static Localization mInst;

	public static Localization instance
	{
		get
		{
			if (mInst == null)
			{
				mInst = Object.FindObjectOfType(typeof(Localization)) as Localization;
				if (mInst == null)
				{
					GameObject go = new GameObject("_Localization");
					Object.DontDestroyOnLoad(go);
					mInst = go.AddComponent<Localization>();
				}
			}
			return mInst;
		}
	}

	public string startingLanguage = "English";
	public TextAsset[] languages;
	Dictionary<string, string> mDictionary;
	string mLanguage;

	public string currentLanguage
	{
		get { return mLanguage; }
		// Setting the language reloads it and broadcasts OnLocalize even when the value is the
		// current language, unlike NGUI, whose setter does nothing when the value equals the
		// current one.
		set
		{
			startingLanguage = value;
			if (!string.IsNullOrEmpty(value))
			{
				if (languages != null)
					foreach (TextAsset asset in languages)
						if (asset != null && asset.name == value) { Load(value, asset); return; }
				TextAsset txt = Resources.Load(value, typeof(TextAsset)) as TextAsset;
				if (txt == null || txt.bytes.Length == 0) txt = Resources.LoadAssetAtPath(LanguageFolder + value + ".txt", typeof(TextAsset)) as TextAsset;
				// A language found nowhere still becomes current here, with an empty dictionary,
				// and its name is saved under the Language key, unlike NGUI, which clears the
				// dictionary and deletes that key.
				Load(value, txt);
				return;
			}
			mDictionary = new Dictionary<string, string>();
			mLanguage = value;
			PlayerPrefs.DeleteKey("Language");
		}
	}

	void Awake() { if (mInst == null) mInst = this; else if (mInst != this) Destroy(gameObject); }
	void OnDestroy() { if (mInst == this) mInst = null; }

	void Load(string name, TextAsset asset)
	{
		mLanguage = name;
		PlayerPrefs.SetString("Language", name);
		mDictionary = new ByteReader(asset).ReadDictionary();
		NGUITools.Broadcast("OnLocalize", this);
	}

	// The text of the key in the current language (loaded on first use), or the key itself when it has none.
	public string Get(string key)
	{
		if (mDictionary == null) currentLanguage = PlayerPrefs.GetString("Language", startingLanguage);
		if (key == null) return null;
		string val;
		return mDictionary != null && mDictionary.TryGetValue(key, out val) ? val : key;
	}
}
