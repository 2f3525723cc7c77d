// Stands in for NGUI 2.x's tweens: UITweener and TweenPosition, TweenScale, TweenAlpha, TweenColor. They run on the
// engine's clock (real time unless ignoreTimeScale is off) and, when done, call onFinished and callWhenFinished.
using UnityEngine;

/// <summary>
/// Unlike NGUI's UITweener, there are no Play, Toggle or Reset methods, so a tween can't be sent
/// backward or restarted on demand; it runs only from Begin or when enabled.
/// </summary>
public abstract class UITweener : IgnoreTimeScale
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }
	public delegate void OnFinished(UITweener tween);

	public static UITweener current;
	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;
	bool mStarted;
	float mTime, mStartTime, mAmountPerDelta = 1000f, mDuration, mFactor;

	public float amountPerDelta
	{
		get
		{
			if (mDuration != duration) { mDuration = duration; mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta); }
			return mAmountPerDelta;
		}
	}

	void Start() { Update(); }

	void Update()
	{
		float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		mTime += delta;
		if (!mStarted) { mStarted = true; mStartTime = mTime + delay; }
		if (mTime < mStartTime) return;
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop) { if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor); }
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
		}
		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			current = this;
			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			current = null;
			if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f)) enabled = false;
		}
		else Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
			case Method.EaseOut: val = Mathf.Sin(0.5f * Mathf.PI * val); break;
			case Method.EaseInOut: val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI); break;
			case Method.BounceIn: val = Bounce(val); break;
			case Method.BounceOut: val = 1f - Bounce(1f - val); break;
		}
		OnUpdate(val, isFinished);
	}

	static float Bounce(float val)
	{
		if (val < 0.363636f) return 7.5685f * val * val;
		if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
		if (val < 0.909090f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T[] found = go.GetComponents<T>();
		T comp = found.Length > 0 ? found[0] : go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}

	// Applies the end value at once when there is no time to run.
	protected static T Finish<T>(T comp, float duration) where T : UITweener
	{
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}

	// The widget the colour and alpha tweens act on: this object's, else the first under it.
	protected UIWidget Widget()
	{
		UIWidget[] w = GetComponents<UIWidget>();
		return w.Length > 0 ? w[0] : GetComponentInChildren<UIWidget>();
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void OnUpdate(float factor, bool isFinished) { position = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		return Finish(comp, duration);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float factor, bool isFinished) { scale = from * (1f - factor) + to * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;
		return Finish(comp, duration);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	public float alpha
	{
		get { UIWidget w = Widget(); return w != null ? w.alpha : 0f; }
		set { UIWidget w = Widget(); if (w != null) w.alpha = value; }
	}
	protected override void OnUpdate(float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		return Finish(comp, duration);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	public Color color
	{
		// Only a widget's colour is read and set here. NGUI's TweenColor also drives a renderer's
		// material colour or a light when there is no widget.
		get { UIWidget w = Widget(); return w != null ? w.color : Color.black; }
		set { UIWidget w = Widget(); if (w != null) w.color = value; }
	}
	protected override void OnUpdate(float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		return Finish(comp, duration);
	}
}
