/*
 * An NGUI tweener that animates the sliderValue of the UISlider on the same object from from to
 * to. Begin gets the tweener through UITweener.Begin and starts it at the slider's current value.
 * For a duration of zero or less, it jumps straight to the target and disables itself.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Slider")]
public class TweenSlider : UITweener
{
    private UISlider mSlider;

	public float from = 1f;
    public float to = 1f;

    /// <summary>
    /// Reads 0 and ignores writes when the object has no UISlider.
    /// </summary>
    public float _value { get { if (mSlider != null) return mSlider.sliderValue; return 0; } set { if (mSlider != null) mSlider.sliderValue = value; } }

    void Awake()
    {
        mSlider = gameObject.GetComponent<UISlider>();
    }

    /// <summary>
    /// For example, with from 0.2, to 0.8 and factor 0.5, the slider is set to 0.5.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished) { _value = Mathf.Lerp(from, to, factor); }

    static public TweenSlider Begin(GameObject go, float duration, float _value)
    {
        TweenSlider comp = UITweener.Begin<TweenSlider>(go, duration);
        // Starting from the value now shown lets a new tween continue from wherever an earlier one
        // stopped.
        comp.from = comp._value;
        comp.to = _value;

        if (duration <= 0)
        {
            // Sampling at factor 1 writes the target value at once.
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
