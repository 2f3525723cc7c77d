/*
 * Wraps an experience slider and a label that shows how full the slider is as a whole percentage.
 * Each slider set or change is followed by a text refresh.
 */
using UnityEngine;


public sealed class GuiExpBar : MonoBehaviour
{
	SliderControlSingle			slider;
	UILabel						expLabel;
	
	public void Show(bool show)
	{
		gameObject.SetActive(show);
	}

	public void SetSlider(float current, float max)
	{
		slider.InitSlider(current, max);
		UpdateText();
	}

	public void ChangeSlider(float value)
	{
		slider.ChangeSlider(value);
		UpdateText();
	}

	public float GetSliderCurrentValue()
	{
		return slider.Current;
	}

	void Awake()
	{
        slider = AssetObject.FindComponent<SliderControlSingle>(gameObject, "sld_Exp");
		expLabel = AssetObject.FindComponent<UILabel>(gameObject, "txt_RemainExp");
	}

	void OnDestroy()
	{
	}
	
	void UpdateText()
	{
		if(slider != null && expLabel != null)
		{
			// The percentage is truncated: current 45 of max 120 gives 37.5, which is shown as
			// EXP(37%).
			int value = (int)((slider.Current / slider.Max) * 100f);
			expLabel.text = "EXP(" + value.ToString() + "%)";
		}
	}
}
