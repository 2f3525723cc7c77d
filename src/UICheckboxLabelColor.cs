/*
 * Tweens a label's color from a UICheckbox's state: unchecked gives checkedColor, and checked
 * restores the color read in Init. Init finds the target and the checkbox, subscribes to the
 * checkbox's state changes and captures the default color. Update then applies the current
 * checkbox state once, on the first frame after Start.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/CheckBox LabelColor")]
public class UICheckBoxLabelColor : MonoBehaviour
{
	public GameObject tweenTarget;
	
    public Color checkedColor = new Color(0.6f, 1.0f, 0.2f, 1f);
    public float duration = 0.2f;

    Color mColor;
    bool mStarted = false;
	
	UICheckbox checkbox;
	
	bool initCheck = true;

    public Color DefaultColor
    {
        get
        {
            if (!mStarted) Init();
            return mColor;
        }
        set
        {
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
		
		// The checkbox may be on this object or any child, and its state changes drive the tween
		// from then on.
		checkbox = gameObject.GetComponentInChildren<UICheckbox>();
		if (checkbox != null)
		{
			checkbox.onStateChange += OnCheckBoxState;
		}
		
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
	
	void Update()
	{
		// This one-time sync makes the label match the checkbox before any state change arrives.
		if (initCheck && mStarted)
		{
			initCheck = false;
			
			if (checkbox != null)
			{
				OnCheckBoxState(checkbox.isChecked);
			}
		}
	}
	
	
    public void OnCheckBoxState (bool checkState)
    {
        if (enabled)
        {
            if (!mStarted) Start();
			
			// The unchecked state (false) picks checkedColor, and checked restores the default.
			TweenColor.Begin(tweenTarget, duration, (!checkState) ? checkedColor : mColor);
        }
    }
}
