// Stands in for iTween (the tweening library): MoveTo/MoveFrom, RotateTo, ScaleTo, FadeTo with the hash keys the game
// uses. Each tween is a component on the object, runs on the engine's clock, then sends oncomplete to oncompletetarget.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeOutExpo, linear, easeInBack, easeOutBack, easeInOutBack }

	string kind;
	Hashtable args;
	bool islocal, running;
	float time, delay, elapsed;
	EaseType ease;
	Vector3 from, to;
	float fromAlpha, toAlpha;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[((string)args[i]).ToLowerInvariant()] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, "move", args, true); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args, false); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, "scale", Hash("scale", scale, "time", time), false); }
	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "fade", args, false); }

	/// <summary>
	/// Only time, delay, islocal, easetype and the oncomplete keys are read. iTween's looptype,
	/// speed, ignoretimescale, onstart and onupdate keys, among others, are ignored here.
	/// </summary>
	static void Launch(GameObject target, string kind, Hashtable args, bool reverse)
	{
		if (target == null) return;
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.time = Get(args, "time", 1f);
		t.delay = Get(args, "delay", 0f);
		t.islocal = args["islocal"] is bool b && b;
		t.ease = args["easetype"] is EaseType e ? e : EaseType.easeOutExpo;
		if (!reverse) return;
		// MoveFrom: jump to the given values now and travel back to where the object was.
		t.Begin();
		Vector3 back = t.from;
		t.Apply(t.to);
		t.from = t.to;
		t.to = back;
	}

	static float Get(Hashtable args, string key, float def) { object v = args[key]; return v == null ? def : System.Convert.ToSingle(v); }

	Vector3 Current()
	{
		Transform tr = transform;
		switch (kind)
		{
			case "move": return islocal ? tr.localPosition : tr.position;
			case "rotate": return islocal ? tr.localEulerAngles : tr.eulerAngles;
			default: return tr.localScale;
		}
	}

	void Apply(Vector3 v)
	{
		Transform tr = transform;
		if (kind == "move") { if (islocal) tr.localPosition = v; else tr.position = v; }
		else if (kind == "rotate") { if (islocal) tr.localEulerAngles = v; else tr.eulerAngles = v; }
		else if (kind == "scale") tr.localScale = v;
	}

	// Reads the start values and works out the end values from the hash.
	void Begin()
	{
		running = true;
		if (kind == "fade")
		{
			UIWidget w = GetComponentInChildren<UIWidget>();
			fromAlpha = w != null ? w.alpha : 1f;
			toAlpha = Get(args, "alpha", 0f);
			return;
		}
		from = Current();
		object whole = args[kind == "move" ? "position" : kind == "rotate" ? "rotation" : "scale"];
		to = whole is Vector3 v ? v : from;
		if (args["x"] != null) to.x = Get(args, "x", 0f);
		if (args["y"] != null) to.y = Get(args, "y", 0f);
		if (args["z"] != null) to.z = Get(args, "z", 0f);
		if (args["isamount"] is bool amount && amount) to += from;
		if (kind == "rotate")
			for (int i = 0; i < 3; i++) to[i] = from[i] + (((to[i] - from[i]) % 360f + 540f) % 360f - 180f);
	}

	void Update()
	{
		if (kind == null) return;
		// Always scaled time here, whereas iTween can run on real time through ignoretimescale.
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!running)
		{
			// A newer tween of the same kind takes over the object.
			foreach (iTween other in GetComponents<iTween>())
				if (other != this && other.kind == kind && other.running) other.Stop();
			Begin();
		}
		float p = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		float e = Ease(ease, p);
		if (kind == "fade")
		{
			float a = fromAlpha + (toAlpha - fromAlpha) * e;
			// iTween itself fades renderers' material colours and has no notion of NGUI; also
			// setting every UIWidget's alpha is this stub's own behaviour.
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.alpha = a;
			foreach (Renderer r in GetComponentsInChildren<Renderer>(true)) if (r.material != null) { Color c = r.material.color; c.a = a; r.material.color = c; }
		}
		else Apply(from + (to - from) * e);
		if (p < 1f) return;
		Stop();
		GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
		string method = args["oncomplete"] as string;
		if (!string.IsNullOrEmpty(method) && target != null) target.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}

	void Stop() { kind = null; running = false; Destroy(this); }

	static float Ease(EaseType type, float t)
	{
		const float s = 1.70158f;
		switch (type)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return -t * (t - 2f);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
			case EaseType.easeInOutBack:
				{
					float s2 = s * 1.525f;
					t *= 2f;
					if (t < 1f) return 0.5f * (t * t * ((s2 + 1f) * t - s2));
					t -= 2f;
					return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
				}
			default: return t;
		}
	}
}
