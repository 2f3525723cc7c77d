/*
 * In Awake, replaces the UIAnchor's relativeOffset with Offset when the device's screen ratio, as
 * reported by ScreenDevice.RatioType, matches the chosen Rate. The check runs once, and only while
 * this component is enabled, so later ratio changes are not followed.
 */
using UnityEngine;


public class UIAnchorRelativeByScreenRate : MonoBehaviour
{
	
	public enum Rate
	{
		_4To3,      // 4:3
		_3To2,      // 3:2
		_16To9,     // 16:9
		_16To10     // 16:10
	}
	
	public Rate ScreenRate = Rate._3To2;
	public Vector2 Offset = Vector2.zero;
	
	
	
	void Awake ()
	{
		if (enabled == true && CheckScreenRatio())
		{
			// resize relative offset
            UIAnchor uianchor = GetComponent<UIAnchor>();
            if (uianchor != null)
            {
                uianchor.relativeOffset = new Vector2(Offset.x, Offset.y);
            }
		}
	}


    private bool CheckScreenRatio()
    {
        // Each Rate value is compared with its matching ScreenDevice ratio type.
        var ratioType = ScreenDevice.RatioType;

        if (ScreenRate == Rate._4To3 && ratioType == ScreenDevice.RatioTypes.r4x3)
        {
            return true;
        }
        else if (ScreenRate == Rate._3To2)
        {
            // A 3:2 setting also matches 4:3 screens, so a single 3:2 component covers both.
            if (ratioType == ScreenDevice.RatioTypes.r3x2 || ratioType == ScreenDevice.RatioTypes.r4x3)
            {
                return true;
            }
        }
        else if (ScreenRate == Rate._16To9 && ratioType == ScreenDevice.RatioTypes.r16x9)
        {
            return true;
        }
        else if (ScreenRate == Rate._16To10 && ratioType == ScreenDevice.RatioTypes.r16x10)
        {
            return true;
        }

        return false;
    }
}
