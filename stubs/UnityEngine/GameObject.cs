// Stands in for UnityEngine.GameObject: components, activation with Unity's lifecycle cascade, messages by reflection, placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal readonly HashSet<Type> removed = new HashSet<Type>();
		internal bool activeSelfFlag = true, isAsset, placeholder, real, keep;
		/// <summary>
		/// A plain field here takes any number; Unity's layer property refuses values outside 0 to
		/// 31 and logs an error instead.
		/// </summary>
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			Attach(typeof(Transform));
			if (!asset) World.objects.Add(this);
		}

		// Engine-specific: a blank stand-in for a missing asset; lookups under it make what they ask for (not under one a view marks real).
		public bool IsPlaceholder { get { return !real && (placeholder || (transform.parent != null && transform.parent.gameObject.IsPlaceholder)); } }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)comps[0]; } }
		public bool activeSelf { get { return activeSelfFlag; } internal set { activeSelfFlag = value; } }
		public bool activeInHierarchy { get { return !isAsset && !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			// On a destroyed object this quietly does nothing in the stub, while Unity throws a
			// MissingReferenceException.
			if (activeSelfFlag == value || destroyed) return;
			bool before = activeInHierarchy;
			activeSelfFlag = value;
			bool after = activeInHierarchy;
			if (!before && after) Activate();
			else if (before && !after) Deactivate();
		}
		internal void Activate()
		{
			foreach (Component c in comps.ToArray())
			{
				if (!activeInHierarchy) return;
				if (!c.destroyed) c.Wake();
			}
			foreach (Transform t in transform.children.ToArray())
				if (activeInHierarchy && t.gameObject.activeSelfFlag && !t.destroyed) t.gameObject.Activate();
		}
		internal void Deactivate()
		{
			foreach (Component c in comps.ToArray()) if (!c.destroyed) c.Sleep();
			foreach (Transform t in transform.children.ToArray()) if (t.gameObject.activeSelfFlag && !t.destroyed) t.gameObject.Deactivate();
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (activeInHierarchy) Deactivate();
			// As in Unity, the object's OnDestroy runs first, while its children are still there under it.
			foreach (Component c in comps.ToArray()) if (!(c is Transform)) c.DestroyNow();
			foreach (Transform t in transform.children.ToArray()) t.gameObject.DestroyNow();
			transform.Detach();
			transform.destroyed = true;
			destroyed = true;
			World.objects.Remove(this);
		}

		// Creates a component without running its lifecycle (the caller does).
		internal Component Attach(Type type)
		{
			GameObject prev = World.creatingFor;
			World.creatingFor = this;
			try
			{
				Component c = (Component)Activator.CreateInstance(type, true);
				c.go = this;
				comps.Add(c);
				if (c is MonoBehaviour mb && !isAsset) World.behaviours.Add(mb);
				return c;
			}
			finally { World.creatingFor = prev; }
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return transform;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			Component c = Attach(type);
			if (activeInHierarchy) c.Wake();
			return c;
		}
		public T AddComponent<T>() { return (T)(object)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return Blank(type);
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>()
		{
			List<T> r = new List<T>();
			foreach (Component c in comps) if (!c.destroyed && c is T t) r.Add(t);
			return r.ToArray();
		}
		public T GetComponentInChildren<T>() { T found = transform.FindInChildren<T>(); return found != null ? found : (T)(object)Blank(typeof(T)); }
		public T[] GetComponentsInChildren<T>() { return transform.FindAllInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return transform.FindAllInChildren<T>(includeInactive); }

		// On a placeholder a concrete component asked for and not there is added blank (unless the game destroyed one).
		Component Blank(Type type)
		{
			bool concrete = typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && type != typeof(Component);
			return concrete && IsPlaceholder && !removed.Contains(type) ? AddComponent(type) : null;
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool got = false;
			for (Transform t = transform; t != null; t = t.parent) got |= t.gameObject.Deliver(methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Broadcast(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		bool Broadcast(string methodName, object value)
		{
			if (!activeInHierarchy) return false;
			bool got = Deliver(methodName, value);
			foreach (Transform t in transform.children.ToArray()) got |= t.gameObject.Broadcast(methodName, value);
			return got;
		}

		// Calls the method of that name on every MonoBehaviour of this object, as Unity does.
		internal bool Deliver(string methodName, object value)
		{
			bool got = false;
			foreach (Component c in comps.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour mb)) continue;
				MethodInfo m = Messages.Find(c.GetType(), methodName, value);
				if (m == null) continue;
				got = true;
				ParameterInfo[] ps = m.GetParameters();
				object r = Messages.Invoke(m, c, ps.Length == 0 ? null : new[] { value });
				if (r is System.Collections.IEnumerator e) mb.StartCoroutine(e);
			}
			return got;
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in World.objects.ToArray())
				if (go.transform.parent == null && go.activeInHierarchy && go.name == parts[0])
				{
					if (parts.Length == 1) return go;
					// A search, as Unity's: nothing is made blank under a placeholder on the way.
					Transform t = go.transform;
					foreach (string part in parts[1].Split('/')) t = t == null ? null : t.children.Find(c => c.name == part && !c.destroyed);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			foreach (GameObject go in World.objects.ToArray())
				if (parts.Length == 1 && go.activeInHierarchy && go.name == name) return go;
			return null;
		}
	}
}
