/*
 * Wraps the UISlider on the same object. It keeps an absolute Current and Max and tweens the bar
 * to Current/Max when they change. InitSlider snaps the bar with a zero-length TweenSlider.
 * ChangeSlider and ChangeSliderOverCost add a delta clamped to 0..Max and start a timed tween that
 * raises eventOnFinished when it ends. ChangeSliderOverCost also records in OverCost the part of
 * the delta that the clamp cut off.
 */
using UnityEngine;

public class SliderControlSingle : MonoBehaviour
{    
	public delegate void OnFinished(UITweener tween);
    public event OnFinished eventOnFinished;
	
    private UISlider singleSlider;

    public float delay = 0f;
    public float duration = 0.5f;
    public UITweener.Method method = UITweener.Method.Linear;

    public float Current { get; private set; }
    public float Max { get; private set; }
    public float OverCost { get; private set; }
    public float SliderValue
    {
        get
        {
            if (singleSlider != null) return singleSlider.sliderValue;
            // -1 signals that no UISlider was found on this object.
            return -1;
        }
    }

    

    public UISlider.OnValueChange eventOnValueChange
    {
        get
        {
            if (singleSlider != null) return singleSlider.onValueChange;
            return null;
        }

        set
        {
            // Adds to the slider's existing delegate instead of replacing it.
            if (singleSlider != null) singleSlider.onValueChange += value;
        }
    }

    private void Awake()
    {
        singleSlider = gameObject.GetComponent<UISlider>();
    }

    private void OnDestroy()
    {
    }

    public int GetCurrentValue()
    {
        // The cast truncates toward zero; for example, 12.9 returns 12.
        return (int)Current;
    }

    public int GetTotalValue()
    {
        return (int)Max;
    }

    public void InitSlider(float current, float max)
    {
        Current = current;
        // A max of zero or less is stored as 1, so later Current / Max divisions stay finite.
        Max = (max <= 0) ? 1 : max;
        float value = Current / Max;
        value = (value > 1f) ? 1f : (value < 0f) ? 0f : value;
        SetPosition(value);
    }

    public void SetPosition(float value)
    {
        TweenSlider.Begin(gameObject, 0, value);
    }

    public void ChangeCurrentValue(float value)
    {
        // Changes the stored amount without moving the bar; the next ChangeSlider starts from this
        // value.
        Current = value;
    }

    public void ChangeSlider(float current)
    {
        if (Current + current > Max)
            current = Max - Current;
        else if (Current + current < 0)
            current = -1f * Current;

        Current += current;

        ChangeValue(Current / Max);
    }

    public void ChangeSliderOverCost(float inputValue)
    {
        OverCost = inputValue;

        if (Current + inputValue > Max)
            inputValue = Max - Current;
        else if (Current + inputValue < 0)
            inputValue = -1f * Current;

        Current += inputValue;
        // Trace: with Current 90, Max 100 and an input of 25, the applied delta is 10, Current
        // becomes 100 and OverCost is 15. With Current 5 and an input of -8, the applied delta is
        // -5 and OverCost is -3.
        OverCost -= inputValue;

        ChangeValue(Current / Max);
    }

    private void ChangeValue(float value)
    {
        // Unlike SetPosition, this animates over duration and reports its end through SliderEnd.
        TweenSlider tween = TweenSlider.Begin(gameObject, duration, value);
        tween.delay = delay;
        tween.method = method;
        tween.eventReceiver = gameObject;
        tween.onFinished = SliderEnd;
    }

    private void SliderEnd(UITweener tween)
    {
        if (eventOnFinished != null)
            eventOnFinished(tween);
    }

}
