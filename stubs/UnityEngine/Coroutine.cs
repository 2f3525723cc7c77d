// Stands in for Unity's coroutines and yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// This stub reports progress only as 0 or 1, unlike Unity, which reports the load as it
		/// goes.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public int priority { get; set; }
		/// <summary>
		/// allowSceneActivation is stored but a level load completes regardless. In Unity, false
		/// holds the load before activation.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Phase { Fixed, Update, EndOfFrame }

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal float resumeAt;
		internal int frame;
		internal bool done;
		internal Coroutine waiter;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			World.coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in World.coroutines.ToArray())
				if (c.owner == (object)owner && !c.done && which(c)) { c.done = true; World.coroutines.Remove(c); }
		}

		void Step()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (done) return;
			if (!more) { Finish(); return; }
			object y = routine.Current;
			if (y is IEnumerator nested) y = Start(owner, nested, null);
			if (y is Coroutine child && !child.done) child.waiter = this;
			if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
			wait = y;
			frame = Time.frameCount;
		}

		void Finish()
		{
			done = true;
			World.coroutines.Remove(this);
			if (waiter != null && !waiter.done && waiter.wait == this) waiter.Step();
		}

		bool Ready(Phase p)
		{
			if (wait is WaitForEndOfFrame) return p == Phase.EndOfFrame;
			if (p == Phase.Fixed) return wait is WaitForFixedUpdate && Time.frameCount > frame;
			if (p != Phase.Update || wait is WaitForFixedUpdate) return false;
			if (wait is Coroutine child) return child.done;
			if (wait is WaitForSeconds) return Time.frameCount > frame && Time.time >= resumeAt;
			if (wait is WWW www) return www.isDone;
			if (wait is AsyncOperation op) return op.isDone;
			return Time.frameCount > frame;
		}

		internal static void Run(Phase p)
		{
			foreach (Coroutine c in World.coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; World.coroutines.Remove(c); continue; }
				if (c.Ready(p)) c.Step();
			}
		}
	}
}
