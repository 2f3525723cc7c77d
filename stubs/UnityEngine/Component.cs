// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour: the lifecycle calls (Awake, OnEnable, Start, OnDisable, OnDestroy) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken;

		protected Component() { go = World.creatingFor; }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go != null ? go.transform : null; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }

		public Camera camera { get { return go.camera; } }
		public Renderer renderer { get { return go.renderer; } }
		public Light light { get { return go.light; } }
		public Collider collider { get { return go.collider; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { go.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { go.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { go.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { go.BroadcastMessage(methodName, value, options); }

		// The object became active in the hierarchy (or the component was added to an active one).
		internal virtual void Wake()
		{
			if (!awoken) { awoken = true; OnAwake(); }
		}
		// The object stopped being active in the hierarchy.
		internal virtual void Sleep() { }
		internal override void DestroyNow()
		{
			if (destroyed) return;
			Sleep();
			if (awoken) OnDestroyed();
			destroyed = true;
			go.comps.Remove(this);
			go.removed.Add(GetType());
			if (this is MonoBehaviour mb) World.behaviours.Remove(mb);
		}
		internal virtual void OnAwake() { }
		internal virtual void OnDestroyed() { }
		// Called each frame, after Update, on engine components that play over time (animation, sound, particles).
		internal virtual void Tick(float dt) { }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;
		[NonSerialized] internal bool live;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (value) { if (awoken && go.activeInHierarchy) Wake(); }
				else Sleep();
			}
		}
		internal override void Wake()
		{
			base.Wake();
			if (enabledFlag && !live && !destroyed && go.activeInHierarchy) { live = true; OnEnabled(); }
		}
		internal override void Sleep()
		{
			if (live) { live = false; OnDisabled(); }
		}
		internal virtual void OnEnabled() { }
		internal virtual void OnDisabled() { }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		internal override void OnAwake() { Messages.Call(this, "Awake"); }
		internal override void OnEnabled() { Messages.Call(this, "OnEnable"); }
		internal override void OnDisabled() { Messages.Call(this, "OnDisable"); }
		internal override void Sleep()
		{
			base.Sleep();
			if (!go.activeInHierarchy || destroyed) StopAllCoroutines();
		}
		internal override void OnDestroyed() { StopAllCoroutines(); Messages.Call(this, "OnDestroy"); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator e = Messages.Invoke(m, this, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
			return e == null ? null : Coroutine.Start(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { Coroutine.Stop(this, c => c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Coroutine.Stop(this, c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Coroutine.Stop(this, c => c == routine); }
		public void StopAllCoroutines() { Coroutine.Stop(this, c => true); }
	}

	// Finds message methods (any visibility, base classes included) by reflection, cached per type.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo[] All(Type type, string name)
		{
			lock (cache)
			{
				if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
							list.Add(m);
				return cache[(type, name)] = list.ToArray();
			}
		}
		public static MethodInfo Find(Type type, string name, object arg)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in All(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) none = none ?? m;
				else if (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)) one = one ?? m;
			}
			return arg == null ? none ?? one : one ?? none;
		}
		public static bool Has(Type type, string name) { return Find(type, name, null) != null; }
		public static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}
		public static void Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Find(b.GetType(), name, null);
			if (m == null || m.GetParameters().Length != 0) return;
			object r = Invoke(m, b, null);
			// This stub starts a coroutine from any message that returns an IEnumerator, including
			// Update. Unity accepts a coroutine only for some messages, such as Start.
			if (r is IEnumerator e && !b.destroyed) b.StartCoroutine(e);
		}
	}
}
