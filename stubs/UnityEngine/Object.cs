// Stands in for UnityEngine.Object: names, ids, Unity's null rules, Destroy at the frame's end, Instantiate as a deep clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		[NonSerialized] internal int id = ++lastId;
		[NonSerialized] internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return id; }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (Dead(obj)) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed: destroy the GameObject instead."); return; }
			World.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored here and any live object is destroyed, unlike Unity,
		/// which refuses to destroy an asset unless that argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (!Dead(obj)) obj.DestroyNow(); }
		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in World.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.comps) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return result as Object[] ?? found.ToArray();
		}

		public static Object Instantiate(Object original)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Object copy;
			if (original is GameObject || original is Component)
			{
				GameObject src = original as GameObject ?? ((Component)original).gameObject;
				Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
				GameObject clone = CopyTree(src, null, map);
				foreach (KeyValuePair<Object, Object> p in map) if (p.Key is Component c && !(c is Transform)) CopyFields(c, (Component)p.Value, map);
				clone.name = src.name + "(Clone)";
				if (clone.activeInHierarchy) clone.Activate();
				copy = map[original];
			}
			else
			{
				copy = (Object)original.MemberwiseClone();
				copy.id = ++lastId;
				copy.AfterClone(original);
				copy.name = original.name + "(Clone)";
			}
			return copy;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return copy;
		}

		internal virtual void AfterClone(Object source) { }

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name, false);
			g.activeSelf = src.activeSelf; g.layer = src.layer; g.tag = src.tag; g.placeholder = src.IsPlaceholder; g.real = src.real;
			g.removed.UnionWith(src.removed);
			Transform st = src.transform, t = g.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (parent != null) t.Attach(parent);
			map[src] = g; map[st] = t;
			foreach (Component c in src.comps.ToArray())
				if (!(c is Transform) && !c.destroyed) map[c] = g.Attach(c.GetType());
			foreach (Transform child in st.children.ToArray()) if (!child.destroyed) CopyTree(child.gameObject, t, map);
			return g;
		}

		// Like Unity's serialization: fields are copied except [NonSerialized] ones, delegates and collections other than
		// arrays and lists (the copy keeps the ones its constructor made); references into the copied hierarchy are re-pointed.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object v = f.GetValue(src);
					if (v is Array a) v = Remap(a.Clone(), map);
					else if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
						v = Remap(Activator.CreateInstance(v.GetType(), v), map);
					else if (v is Object o) { if (map.TryGetValue(o, out Object mapped)) v = mapped; }
					else if (v is IEnumerable && !(v is string)) continue;
					f.SetValue(dst, v);
				}
			dst.AfterClone(src);
		}
		// Elements that are [Serializable] plain classes are copied too, with their references re-pointed.
		static object Remap(object list, Dictionary<Object, Object> map)
		{
			IList l = (IList)list;
			for (int i = 0; i < l.Count; i++)
				if (l[i] is Object o) { if (map.TryGetValue(o, out Object m)) l[i] = m; }
				else if (l[i] != null && l[i].GetType().IsClass && l[i].GetType().IsSerializable && !(l[i] is string))
				{
					object e = Activator.CreateInstance(l[i].GetType(), true);
					foreach (FieldInfo f in e.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						object v = f.GetValue(l[i]);
						f.SetValue(e, v is Object fo && map.TryGetValue(fo, out Object fm) ? fm : v);
					}
					l[i] = e;
				}
			return list;
		}
	}

	public class ScriptableObject : Object { }

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException() { }
		public MissingReferenceException(string message) : base(message) { }
	}
}
