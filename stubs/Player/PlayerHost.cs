// The Player's command runner (also used by the tests): starts a scene, runs frames, and carries out the commands
// screen, click PATH [METHOD], drag PATH TO_PATH, type PATH TEXT, back, key NAME, wait SECONDS, quit.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class PlayerHost
{
	// Frames run after a command so the UI settles.
	public static int SettleFrames = 5;
	// A drag holds the press still this long before it moves (the game starts its drags on a long press).
	public static float DragHoldSeconds = 2f;
	public static bool QuitRequested { get; private set; }

	// A fresh world with the scene loaded and its first second run.
	public static void Start(string scene)
	{
		Scenes.Register();
		EngineHost.Reset();
		QuitRequested = false;
		EngineHost.LoadLevel(string.IsNullOrEmpty(scene) ? "ApplicationStartScene" : scene);
		EngineHost.Run(1f, false);
	}

	// Runs one command line; returns what it prints (empty when nothing).
	public static string Execute(string line)
	{
		line = (line ?? "").Trim();
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		switch (cmd)
		{
			case "": return "";
			case "screen": return Screen();
			case "quit": QuitRequested = true; return "";
			case "back":
				if (!UniWebView.PressBack()) EngineHost.PressKey(KeyCode.Escape);
				break;
			case "key":
				KeyCode key;
				if (rest.Length == 0 || char.IsDigit(rest[0]) || !System.Enum.TryParse(rest, true, out key)) return "key: a key name expected (F9, Escape, Return...)";
				EngineHost.PressKey(key);
				break;
			case "wait":
				float s;
				if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out s)) return "wait: seconds expected";
				EngineHost.Run(s, true);
				return "";
			case "click":
				{
					// PATH, or PATH METHOD when the whole line names no object; no PATH is a touch on empty screen.
					string error = null, method = null, path = rest;
					GameObject go = rest.Length == 0 ? null : Find(rest, out error);
					int last = rest.LastIndexOf(' ');
					if (go == null && last > 0 && Find(rest.Substring(0, last), out _) != null)
					{
						path = rest.Substring(0, last);
						method = rest.Substring(last + 1);
						go = Find(path, out error);
					}
					if (go == null && rest.Length > 0) return error;
					if (!UICamera.Tap(go)) return "not clickable: " + path;
					if (method != null && !go.GetComponents<UIButtonMessage>().Any(b => b.enabled && b.functionName == method))
					{
						Component r = UICamera.FindReceiver(go, method);
						if (r == null) return "no " + method + " on " + path + " or above it";
						r.gameObject.SendMessage(method, go, SendMessageOptions.DontRequireReceiver);
					}
					break;
				}
			case "drag":
				{
					// The first split of the words where both parts name an object.
					GameObject from = null, to = null;
					string error = "drag: PATH TO_PATH expected";
					for (int i = rest.IndexOf(' '); i > 0 && to == null; i = rest.IndexOf(' ', i + 1))
					{
						from = Find(rest.Substring(0, i), out string e);
						to = from == null ? null : Find(rest.Substring(i + 1), out e);
						if (e != null) error = e;
					}
					if (to == null) return error;
					if (to == from) return "drag: onto the object itself";
					if (!UICamera.Press(from)) return "not draggable: " + rest;
					EngineHost.Run(DragHoldSeconds, false);
					for (int i = 0; i < 3; i++)
					{
						UICamera.Move(from, to, new Vector2(10f, 10f), i == 0);
						EngineHost.Frame();
					}
					if (!UICamera.Release(from, to)) return "not droppable: " + rest;
					break;
				}
			case "type":
				{
					// The longest leading part of the words that names an object is the path; the rest is the text.
					GameObject go = null;
					string text = "", error = "no object: " + rest;
					for (int i = rest.Length; i > 0; i = rest.LastIndexOf(' ', i - 1))
					{
						go = Find(rest.Substring(0, i), out string e);
						if (go != null) { text = rest.Substring(i).Trim(); break; }
						if (i == rest.Length || e.StartsWith("ambiguous")) error = e;
					}
					if (go == null) return error;
					UICamera.Type(go, text);
					break;
				}
			default: return "unknown command: " + cmd + " (screen, click PATH [METHOD], drag PATH TO_PATH, type PATH TEXT, back, key NAME, wait SECONDS, quit)";
		}
		for (int i = 0; i < SettleFrames; i++) EngineHost.Frame();
		return "";
	}

	// Root objects, and active objects under them that show something or can be tapped (marked *), indented.
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject root in EngineHost.Roots) if (root.activeInHierarchy) Print(root, Segment(root), 0, sb);
		return sb.ToString().TrimEnd('\n');
	}

	static bool Print(GameObject go, string segment, int depth, StringBuilder sb)
	{
		StringBuilder sub = new StringBuilder();
		bool any = false;
		foreach (GameObject child in Children(go)) any |= Print(child, Segment(child), depth + 1, sub);
		string desc = NGUIScreen.Describe(go);
		bool button = NGUIScreen.IsButton(go);
		if (!any && desc == null && !button && depth > 0) return false;
		sb.Append(' ', depth * 2).Append(segment).Append(button ? "*" : "").Append(desc != null ? " " + desc : "").Append('\n').Append(sub);
		return true;
	}

	// Active children, less those moved far out of view or shrunk to nothing (the game hides some panels so).
	static IEnumerable<GameObject> Children(GameObject go)
	{
		for (int i = 0; i < go.transform.childCount; i++)
		{
			GameObject c = go.transform.GetChild(i).gameObject;
			Vector3 p = c.transform.localPosition, s = c.transform.localScale;
			if (c.activeInHierarchy && Mathf.Abs(p.x) < 5000f && Mathf.Abs(p.y) < 5000f && Mathf.Abs(s.x * s.y) > 1e-6f) yield return c;
		}
	}

	// The object's name in a path, with #n (n from 1) when active siblings share it.
	static string Segment(GameObject go)
	{
		Transform p = go.transform.parent;
		IEnumerable<GameObject> same = (p != null ? Children(p.gameObject) : EngineHost.Roots.Where(r => r.activeInHierarchy)).Where(g => g.name == go.name);
		List<GameObject> list = same.ToList();
		return list.Count > 1 ? go.name + "#" + (list.IndexOf(go) + 1) : go.name;
	}

	static void Collect(GameObject go, string path, List<KeyValuePair<string, GameObject>> all)
	{
		all.Add(new KeyValuePair<string, GameObject>(path, go));
		foreach (GameObject c in Children(go)) Collect(c, path + "/" + Segment(c), all);
	}

	// The active object at the full path as `screen` prints it, or the only one whose path ends with it.
	public static GameObject Find(string path, out string error)
	{
		List<KeyValuePair<string, GameObject>> all = new List<KeyValuePair<string, GameObject>>();
		foreach (GameObject root in EngineHost.Roots) if (root.activeInHierarchy) Collect(root, Segment(root), all);
		error = null;
		path = path.Trim().Trim('/');
		foreach (KeyValuePair<string, GameObject> p in all) if (p.Key == path) return p.Value;
		// A name shared by siblings matches each of them (name#1, name#2...), so the answer lists them.
		List<KeyValuePair<string, GameObject>> hits = all.FindAll(p => ("/" + p.Key).EndsWith("/" + path) || Regex.IsMatch("/" + p.Key, "/" + Regex.Escape(path) + "#[0-9]+$"));
		if (hits.Count == 1) return hits[0].Value;
		error = hits.Count == 0 ? "no object: " + path : "ambiguous: " + path + " is " + string.Join(", ", hits.Take(5).Select(p => p.Key)) + (hits.Count > 5 ? ", ..." : "");
		return null;
	}
}
