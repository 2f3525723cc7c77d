// Engine-specific: the host's side of the stand-in (the frame loop, scenes, the clock) as the host contract describes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static string projectRoot, persistentPath;

		public static string ProjectRoot
		{
			get { return projectRoot ?? (projectRoot = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory) ?? FindRoot(SourceDir()) ?? Directory.GetCurrentDirectory()); }
			set { projectRoot = value; }
		}
		// Last resort for builds outside the repository: where this file was compiled from.
		static string SourceDir([System.Runtime.CompilerServices.CallerFilePath] string path = "") { return Path.GetDirectoryName(path) ?? ""; }
		static string FindRoot(string dir)
		{
			for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "BattleSword.csproj"))) return d.FullName;
			return null;
		}
		public static string PersistentDataPath
		{
			get { return persistentPath ?? Environment.GetEnvironmentVariable("PLAYER_DATA") ?? Path.Combine(ProjectRoot, "Run", "persistent"); }
			set { persistentPath = value; PlayerPrefs.Load(); }
		}
		public static readonly Dictionary<string, Type> SceneScripts = new Dictionary<string, Type>();
		public static float FixedStep { get; set; } = 1f / 30f;
		public static bool QuitRequested { get; internal set; }
		public static readonly List<string> OpenedUrls = new List<string>();
		public static IEnumerable<GameObject> Roots { get { return World.objects.Where(g => g.transform.parent == null && !g.destroyed).ToArray(); } }

		// As Unity's runtime does, an exception on another thread (a socket callback) is logged and the game goes on.
		static EngineHost()
		{
			System.Runtime.ExceptionServices.ExceptionHandling.SetUnhandledExceptionHandler(e => { Debug.LogException(e); return true; });
		}

		public static void Reset()
		{
			foreach (GameObject g in Roots) g.DestroyNow();
			World.objects.Clear(); World.behaviours.Clear(); World.coroutines.Clear(); World.destroyQueue.Clear();
			World.pendingLevel = null; World.pendingLevelOp = null;
			lock (World.messages) World.messages.Clear();
			Time.Reset();
			Input.Reset();
			Random.seed = 0;
			Resources.cache.Clear();
			Caching.cached.Clear();
			Application.loadedLevelName = "";
			QuitRequested = false;
			OpenedUrls.Clear();
			PlayerPrefs.Load();
		}

		public static void LoadLevel(string name) { LoadLevel(name, null); }
		internal static void LoadLevel(string name, AsyncOperation op)
		{
			if (World.inFrame) { World.pendingLevel = name; World.pendingLevelOp = op; }
			else World.DoLoadLevel(name, op);
		}

		public static void PressKey(KeyCode key) { Input.Press(key); }

		public static void SendMessageToObject(string objectName, string method, string arg)
		{
			lock (World.messages) World.messages.Add(new[] { objectName, method, arg });
		}

		public static void Run(float seconds, bool realTime)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / FixedStep - 1e-4));
			for (int i = 0; i < frames; i++)
			{
				Frame();
				if (realTime) System.Threading.Thread.Sleep((int)(FixedStep * 1000));
			}
		}

		public static void Frame()
		{
			World.inFrame = true;
			try
			{
				// The clock advances by the same FixedStep every frame, and each frame is also the
				// single fixed step.
				Time.Advance(FixedStep);
				Input.NextFrame();
				string[][] msgs;
				lock (World.messages) { msgs = World.messages.ToArray(); World.messages.Clear(); }
				foreach (string[] m in msgs)
				{
					GameObject target = GameObject.Find(m[0]);
					if (target == null) Debug.LogWarning("SendMessage: object " + m[0] + " not found");
					else target.SendMessage(m[1], m[2], SendMessageOptions.DontRequireReceiver);
				}
				Coroutine.Run(Coroutine.Phase.Fixed);
				World.RunStarts();
				// Unlike Unity's player loop, this frame sends no FixedUpdate or OnGUI message. It
				// sends only Start, Update and LateUpdate, besides the fixed-phase coroutines.
				World.CallAll("Update");
				foreach (GameObject g in World.objects.ToArray())
					if (g.activeInHierarchy)
						foreach (Component c in g.comps.ToArray())
							if (!c.destroyed && (!(c is Behaviour b) || b.enabled)) c.Tick(Time.deltaTime);
				Coroutine.Run(Coroutine.Phase.Update);
				World.CallAll("LateUpdate");
				Coroutine.Run(Coroutine.Phase.EndOfFrame);
				World.DestroyDue();
				if (World.pendingLevel != null)
				{
					string level = World.pendingLevel; AsyncOperation op = World.pendingLevelOp;
					World.pendingLevel = null; World.pendingLevelOp = null;
					World.DoLoadLevel(level, op);
				}
			}
			finally { World.inFrame = false; }
		}
	}

	// The live scene: objects, behaviours, coroutines and what waits for the frame's end.
	internal static class World
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<string[]> messages = new List<string[]>();
		[ThreadStatic] internal static GameObject creatingFor;
		internal static bool inFrame;
		internal static string pendingLevel;
		internal static AsyncOperation pendingLevelOp;

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		internal static void RunStarts()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (!b.started && b.awoken && Runs(b)) { b.started = true; any = true; Messages.Call(b, "Start"); }
			}
		}

		internal static void CallAll(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Runs(b)) Messages.Call(b, message);
		}

		internal static void DestroyDue()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (KeyValuePair<Object, float> p in destroyQueue.ToArray())
					if (p.Value <= Time.time) { destroyQueue.Remove(p); p.Key.DestroyNow(); any = true; }
			}
		}

		internal static void DoLoadLevel(string name, AsyncOperation op)
		{
			foreach (GameObject g in EngineHost.Roots) if (!g.keep) g.DestroyNow();
			Application.loadedLevelName = name;
			Type script;
			if (!EngineHost.SceneScripts.TryGetValue(name, out script))
				script = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name, false)).FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t));
			GameObject root = new GameObject(name);
			if (script != null) root.AddComponent(script);
			else Debug.LogError("Level '" + name + "' has no scene script.");
			if (op != null) op.done = true;
		}
	}
}
