/*
 * Drives a progress display. Initialize looks up the slider and labels under this object and hooks
 * the slider's change event. After that, InitSlider, ChangeSlider, SetText and ResetText update
 * the display, and each slider change rebuilds the percentage label from the slider's current
 * value and the total stored by InitSlider.
 */
using UnityEngine;

public sealed class GuiProgressBar : MonoBehaviour
{
	private UILabel					uiTextLabel     = null;
	private UILabel					uiSliderLabel   = null;
	private UILabel					uiDebugLabel	= null;
	private SliderControlSingle		slider          = null;
	
	// 진행도 체크용
	private int						totalCount		= 1;
	
	public void Initialize()
	{
		// Initialize must run before the other public methods, because they use these fields
		// without null checks.
		slider = AssetObject.FindComponent<SliderControlSingle>(this.gameObject);
		if ( slider != null ) {
			// From here on, every slider value change rewrites the percentage label through
			// SliderChangeLabel.
			slider.eventOnValueChange += SliderChangeLabel;
		}
		
		UILabel label = AssetObject.FindComponent<UILabel>(this.gameObject, "txt_CopyRight");
		if( label != null ) {
			label.text = MonoSingleton<PrologueData>.Instant.CopyRight;
		}
		
		uiTextLabel = AssetObject.FindComponent<UILabel>(this.gameObject, "txt_PatchFileName");
		if( uiTextLabel != null ) {
			uiTextLabel.text = MonoSingleton<PrologueData>.Instant.GetData("005");
		}
		
		uiSliderLabel = AssetObject.FindComponent<UILabel>(this.gameObject, "txt_PatchNumber");
		if( uiSliderLabel != null ) {
		}
		
		uiDebugLabel = AssetObject.FindComponent<UILabel>(this.gameObject, "txt_DebugText");
		if( uiDebugLabel != null ) {
		}
	}
	
	public void SetDebug(string text)
	{
	}
	
	public void SetText(string text)
	{
		uiTextLabel.text = text;
	}
	
	public void ResetText()
	{
		uiTextLabel.text = string.Empty;
		uiSliderLabel.text = string.Empty;
	}
	
	public void InitSlider(int current, int total)
	{
		totalCount = total;
		slider.InitSlider(current, total);
		SetSliderLabel(current, total);
	}
	
	public void ChangeSlider(float value)
	{
		slider.ChangeSlider(value);
	}
	
	private void SliderChangeLabel(float value)
	{
		SetSliderLabel(slider.Current, totalCount);
	}
	
	private void SetSliderLabel(float current, int total)
	{
		// Example: current 3 and total 8 give dPos 0.375, iPos 37 and iPosPoint 375 % 10 = 5, so
		// the label reads "(37.5%)". The tenths digit is truncated, not rounded.
		float dPos = current / total;
		int iPos = (int)(dPos * 100);
		int iPosPoint = (int)(dPos * 1000) % 10;
		string text = string.Format("({0}.{1}%)", iPos, iPosPoint);
		uiSliderLabel.text = text;
	}
	
	void OnDestroy()
	{
		uiTextLabel     = null;
		uiSliderLabel   = null;
		uiDebugLabel    = null;
		slider          = null;
	}
}
