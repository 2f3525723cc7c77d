/*
 * Tweens a target's color when its button is pressed or disabled, and remembers the target's
 * starting color as the default to return to. Init picks the target, using the first child UILabel
 * when none is set. It reads the color from a UIWidget, then a renderer's material, then a Light,
 * and disables the script if none is found. OnPress and OnDisableColor run Start lazily so the
 * default is captured before the first tween.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button LabelColor")]
public class UIButtonLabelColor : MonoBehaviour
{
	public GameObject tweenTarget;
	
    public Color pressed = new Color(0.6f, 1.0f, 0.2f, 1f);
	public Color disabled = new Color(0.6f, 1.0f, 0.2f, 1f);
    public float duration = 0.2f;

    Color mColor;
    bool mStarted = false;

    public Color DefaultColor
    {
        get
        {
            // The getter runs Init without setting mStarted, so Start still runs Init once more
            // later.
            if (!mStarted) Init();
            return mColor;
        }
        set
        {
            // Running Start first keeps a later Start from overwriting the assigned color.
            if (!mStarted) Start();
            mColor = value;
        }
    }

    void Start ()
    {
        if (!mStarted)
        {
            Init();
            mStarted = true;
        }
    }
 
    void Init()
    {
		if (tweenTarget == null)
			tweenTarget = gameObject.GetComponentInChildren<UILabel>().transform.gameObject;
		
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
        if (widget != null)
        {
            mColor = widget.color;
        }
        else
        {
            Renderer ren = tweenTarget.renderer;
            if (ren != null)
            {
                mColor = ren.material.color;
            }
            else
            {
                Light lt = tweenTarget.light;
 
                if (lt != null)
                {
                    mColor = lt.color;
                }
                else // No valid target found on this object -- disable this script
                {
                    enabled = false;
                    return;
                }
            }
        }
    }
	
    public void OnPress (bool isPressed)
    {
        if (enabled)
        {
            if (!mStarted) Start();
			
			// Releasing the button tweens back to the remembered default.
			TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : mColor);
        }
    }
	
	public void OnDisableColor(bool disableOn)
    {
        if (enabled)
        {
            if (!mStarted) Start();

            // true restores the default color and false tweens to disabled, matching a button's
            // isEnabled flag.
            TweenColor.Begin(tweenTarget, duration, disableOn ? mColor : disabled);
        }
    }

    public void OnDisableColorAll(bool disableOn)
    {
        // GetComponentsInChildren includes this object's own component but skips inactive
        // children.
        foreach (var temp in GetComponentsInChildren<UIButtonLabelColor>())
        {
            temp.OnDisableColor(disableOn);
        }
    }
}
