/*
 * Tweens a label's local position from a UICheckbox's state: unchecked moves it to
 * checkedPosition, and checked returns it to the position recorded in Init. Init finds the target
 * and the checkbox and subscribes to state changes. Update applies the checkbox's current state
 * once, on the first frame after Start.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/CheckBox LabelPosition")]
public class UICheckBoxLabelPosition : MonoBehaviour
{
	public GameObject tweenTarget;
	
    public Vector3 checkedPosition = Vector3.zero;
    public float duration = 0.2f;

    Vector3 mPosition;
    bool mStarted = false;
	
	UICheckbox checkbox;
	
	bool initCheck = true;

    public Vector3 DefaultPosition
    {
        get
        {
            if (!mStarted) Init();
            return mPosition;
        }
        set
        {
            mPosition = value;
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
		
		checkbox = gameObject.GetComponentInChildren<UICheckbox>();
		if (checkbox != null)
		{
			checkbox.onStateChange += OnCheckBoxState;
		}
		
        if (tweenTarget != null)
        {
            // The starting local position becomes the resting spot for the checked state.
            mPosition = tweenTarget.transform.localPosition;
        }
        else
        {
            enabled = false;
            return;
        }
    }
	
	void Update()
	{
		if (initCheck && mStarted)
		{
			initCheck = false;
			
			if (checkbox != null)
			{
				// This first-frame sync places the label before any state change is reported.
				OnCheckBoxState(checkbox.isChecked);
			}
		}
	}
	
    public void OnCheckBoxState (bool checkState)
    {
        if (enabled)
        {
            if (!mStarted) Start();
			
			// The unchecked state picks checkedPosition, and checked restores the recorded
			// position.
			TweenPosition.Begin(tweenTarget, duration, (!checkState) ? checkedPosition : mPosition);
        }
    }
}
