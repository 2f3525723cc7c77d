// Stands in for Unity's legacy animation: Animation, AnimationState, AnimationClip, AnimationEvent, played against the virtual clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public string functionName = "", stringParameter = "";
		public float time, floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
		public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;
		internal string scalePath, activePath; // a key of a view's clip instead: the child at that path takes this scale, or this active state
		internal float scale;
		internal bool active;
	}

	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public float length { get; set; }
		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
		internal override void AfterClone(Object source) { }
	}

	public sealed class AnimationState
	{
		internal bool playing;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; } = 1f;
		public int layer { get; set; }
		public bool enabled { get { return playing; } set { playing = value; } }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0 ? time / length : 1f; } set { time = value * length; } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;
		AnimationClip[] animations; // the clips a prefab gives it, as Unity keeps them
		public bool playAutomatically = true;
		WrapMode mode;
		// As in Unity, setting the component's mode sets every state's.
		public WrapMode wrapMode { get { return mode; } set { mode = value; foreach (AnimationState s in states) s.wrapMode = value; } }

		internal override void AfterClone(Object source)
		{
			states = new List<AnimationState>();
			foreach (AnimationState s in ((Animation)source).states) AddClip(s.clip, s.name);
		}
		internal override void OnEnabled() { if (playAutomatically && clip != null) Play(); }

		public AnimationState this[string name] { get { return State(name); } }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
		public bool isPlaying { get { return states.Exists(s => s.playing); } }
		public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && s.playing; }

		AnimationState Find(string name) { return states.Find(s => s.name == name); }
		// On a placeholder object a clip asked for by name exists, blank and of no length.
		AnimationState State(string name)
		{
			AnimationState s = Find(name);
			AnimationClip own = animations == null ? null : Array.Find(animations, c => c.name == name);
			if (s == null && (own != null || gameObject.IsPlaceholder)) { AddClip(own ?? new AnimationClip { name = name }, name); s = Find(name); }
			return s;
		}

		public void AddClip(AnimationClip c, string newName)
		{
			if (c == null) return;
			RemoveClip(newName);
			states.Add(new AnimationState { clip = c, name = newName, wrapMode = mode != WrapMode.Default ? mode : c.wrapMode });
			if (clip == null) clip = c;
		}
		public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }
		public AnimationClip GetClip(string name) { AnimationState s = State(name); return s != null ? s.clip : null; }

		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>
		/// The PlayMode argument is ignored in this stub and Play stops every other state, unlike
		/// Unity, where PlayMode.StopSameLayer stops only the states on the same layer.
		/// </summary>
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation, PlayMode mode) { return Play(animation); }
		public bool Play(string animation)
		{
			if (clip != null && Find(clip.name) == null && animation == clip.name) AddClip(clip, clip.name);
			AnimationState s = State(animation);
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			// This stub stops and rewinds the states on every layer, whatever their layer value.
			// Unity's default Play stops only the states on the same layer.
			foreach (AnimationState o in states) if (o != s) { o.playing = false; o.time = 0; }
			if (!s.playing) s.time = 0;
			s.playing = true;
			return true;
		}
		/// <summary>
		/// These CrossFade overloads ignore fadeLength and switch at once, as Play does. Unity
		/// blends the state weights over fadeLength.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
		public void Stop() { foreach (AnimationState s in states) { s.playing = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = Find(name); if (s != null) { s.playing = false; s.time = 0; } }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0; }
		public void Rewind(string name) { AnimationState s = Find(name); if (s != null) s.time = 0; }
		/// <summary>
		/// Sample does nothing in this stub, unlike Unity, which applies the current state of every
		/// enabled animation to the object.
		/// </summary>
		public void Sample() { }

		// Advances the playing clips, sending each event passed as a message to the object, and ends non-looping clips.
		// As in Unity, at timeScale 0 no clip advances, fires or ends.
		internal override void Tick(float dt)
		{
			if (dt == 0) return;
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.playing) continue;
				float from = s.time, to = from + dt * s.speed, len = s.length;
				WrapMode wm = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode;
				bool loops = wm == WrapMode.Loop || wm == WrapMode.PingPong;
				if (loops && len > 0)
				{
					for (float start = 0; start < to && !destroyed; start += len) FireEvents(s.clip, from - start, Math.Min(to - start, len), start == 0 && from == 0);
					s.time = to % len;
				}
				else
				{
					FireEvents(s.clip, from, Math.Min(to, len), from == 0);
					s.time = to;
					if (to >= len && wm != WrapMode.ClampForever) { s.playing = false; s.time = 0; }
				}
			}
		}
		void FireEvents(AnimationClip c, float from, float to, bool includeStart)
		{
			foreach (AnimationEvent e in c.events.ToArray())
			{
				if (!(e.time > from || (includeStart && e.time == from)) || e.time > to || destroyed) continue;
				if (e.scalePath != null) { Transform k = transform.Find(e.scalePath); if (k != null) k.localScale = Vector3.one * e.scale; continue; }
				if (e.activePath != null) { Transform k = transform.Find(e.activePath); if (k != null) k.gameObject.SetActive(e.active); continue; }
				bool got = false;
				foreach (Component comp in gameObject.comps.ToArray())
				{
					if (!(comp is MonoBehaviour) || comp.destroyed) continue;
					MethodInfo[] found = Messages.All(comp.GetType(), e.functionName);
					if (found.Length == 0) continue;
					MethodInfo m = found[0];
					got = true;
					ParameterInfo[] ps = m.GetParameters();
					object arg = ps.Length == 0 ? null : Arg(ps[0].ParameterType, e);
					Messages.Invoke(m, comp, ps.Length == 0 ? null : new[] { arg });
				}
				if (!got && e.messageOptions == SendMessageOptions.RequireReceiver)
					Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver!");
			}
		}
		static object Arg(Type t, AnimationEvent e)
		{
			if (t == typeof(AnimationEvent)) return e;
			if (t == typeof(string)) return e.stringParameter;
			if (t == typeof(float)) return e.floatParameter;
			if (t == typeof(int)) return e.intParameter;
			return e.objectReferenceParameter;
		}
	}
}
