/*
 * Shifts the depth of every UIWidget under this object, inactive ones included, by
 * accumulatedDepthValue. This happens once in Awake and again on each AdjustDepth call.
 */
using UnityEngine;

public class UIAccumulatedDepth : MonoBehaviour
{
	public int accumulatedDepthValue;

    
    void Awake()
    {
		foreach(UIWidget widget in gameObject.GetComponentsInChildren<UIWidget>(true))
		{
            if (widget != null)
			    widget.depth += accumulatedDepthValue;
		}
    }

    public void AdjustDepth(int value)
    {
        // The value is added to the current depths rather than set; for example, 2 in Awake
        // followed by AdjustDepth(3) raises a depth of 10 to 15.
        accumulatedDepthValue = value;

        foreach (UIWidget widget in gameObject.GetComponentsInChildren<UIWidget>(true))
        {
            if (widget != null)
                widget.depth += accumulatedDepthValue;
        }
    }
}
