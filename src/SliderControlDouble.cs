/*
 * Shows one ratio on two NGUI sliders. The forward slider jumps to a new value at once, while the
 * backward slider tweens to it over duration, so a trailing bar shows the change. InitSlider and
 * SetPosition snap both sliders. ChangeSlider adds a delta clamped to 0..Max to Current and passes
 * Current/Max to ChangeValue. When the backward tween finishes, eventOnFinished fires.
 */
using UnityEngine;

public class SliderControlDouble : MonoBehaviour
{
    public delegate void OnFinished(UITweener tween);
    public event OnFinished eventOnFinished = null;
	
	public float Current { get; private set; }
	public float Max { get; private set; }
	
    public UISlider forwardSlider;
    public UISlider backwardSlider;

    public float delay = 0f;
    public float duration = 0.5f;
    public UITweener.Method method = UITweener.Method.Linear;

    public UISlider.OnValueChange eventOnValueChange
    {
        get
        {
            // Exposes the backward slider's value-change delegate, or null when there is no
            // backward slider.
            if (backwardSlider != null)  return backwardSlider.onValueChange;
            return null;
        }
    }

    private void Awake()
    {
		// When not assigned in the inspector, the sliders are looked up by child name under this
		// transform.
		if (forwardSlider == null) 
            forwardSlider = GlobalUtility.FindTransformByName(transform, "sld_Forward").GetComponent<UISlider>();

        if (backwardSlider == null)
            backwardSlider = GlobalUtility.FindTransformByName(transform, "sld_Backward").GetComponent<UISlider>();
    }

    private void OnDestroy()
    {
    }

    public void InitSlider(float current, float max)
    {
        Current = current;
        Max = max;
		
		// Max of zero makes this infinite or NaN; the clamp below maps NaN to 0.
		float value = Current / Max;
        // For example, current 150 with max 100 gives 1.5, which becomes 1.
        value = (value > 1f) ? 1f : (value >= 0f) ? value : 0f;
        SetPosition(value);
    }

    public void SetPosition(float value)
    {
        // A duration of 0 makes TweenSlider set the value right away instead of animating.
        TweenSlider.Begin(forwardSlider.gameObject, 0, value);
        TweenSlider.Begin(backwardSlider.gameObject, 0, value);
    }
	
    public void ChangeValue(float value)
    {
        TweenSlider start = TweenSlider.Begin(forwardSlider.gameObject, 0, value);
        start.delay = delay;
        start.method = method;

        // Only the backward slider animates, over duration.
        TweenSlider end = TweenSlider.Begin(backwardSlider.gameObject, duration, value);
        end.delay = delay;
        end.method = method;
        end.eventReceiver= gameObject;
        // Only the backward tween reports completion, so listeners hear once per change.
        end.onFinished = SliderEnd;
    }

    public void ChangeSlider(float current)
    {
        // Trace: with Current 80, Max 100 and a delta of +50, the delta is clamped to 20 and
        // Current becomes 100.
        if (Current + current > Max)
            current = Max - Current;
        else if (Current + current < 0)
            current = -1f * Current;

        Current += current;

        // When Max is zero, the ratio is 0 rather than a division by zero.
        ChangeValue(Max > 0f ? Current / Max : 0f);
    }

    private void SliderEnd(UITweener tween)
    {
        if (eventOnFinished != null)
            eventOnFinished(tween);
    }
}
