/*
 * Shows the bottom HUD's two gauges, armor break and combo skill, and keeps the combo-skill fill
 * count. Awake finds the sliders, sprites and tweens, and Start subscribes to each slider's
 * value-change event. When the armor slider reports a value of 1 or more, the isFull flag is
 * raised, which IsFull hands out once. When the combo slider reports a value of 1 or more, count
 * rises, the slider restarts at zero and the label and center button are updated. Every combo
 * event is passed on to the manager. ReadMemory and WriteMemory carry the combo gauge through
 * BattleMemory under three keys.
 */
using UnityEngine;

public sealed class GuiHUDBottomGage : MonoBehaviour
{
	public enum Types
	{
		ArmorBreak,
		ComboSkill
	}

	/// <summary>
	/// Holds the pieces of one gauge; widget and color are looked up on the sprite's object, and
	/// text is only found for the armor gauge.
	/// </summary>
	private class GaugeControl
	{
		public SliderControlSingle slider;

		public UISprite sprite;

		public TweenColor text;

		public UIWidget widget;

		public TweenColor color;
	}

	/// <summary>
	/// Number of times the combo slider has reached full since the last Clear; it keeps rising past
	/// 6, but only the label changes after that.
	/// </summary>
	private int count;

	private bool isFull;

	private GuiHUDBottomGageManager manager;

	private readonly string comboKey = "10218";

	private readonly string maxKey = "10219";

	private UILabel gaugeLabel;

	private UIImageButton gaugeButton1;

	private UIImageButton gaugeButton2;

	private GuiHUDBottomGage.GaugeControl armorBreakGauge;

	private GuiHUDBottomGage.GaugeControl comboSkillGauge;

	public void Show(bool show)
	{
		base.gameObject.SetActive(show);
	}

	public void ReadMemory()
	{
		int max = MonoSingleton<BattleMemory>.Instant.ReadValue("ComboGaugeMax");
		int current = MonoSingleton<BattleMemory>.Instant.ReadValue("ComboGaugeCurrent");
		int savedCount = MonoSingleton<BattleMemory>.Instant.ReadValue("ComboGaugeCount");
		comboSkillGauge.slider.InitSlider((float)current, (float)max);
		// Each saved fill becomes 100 of over cost, e.g. a saved count of 2 applies 200; a count
		// of 0 skips the call.
		int overCost = savedCount * 100;
		if (overCost != 0)
		{
			comboSkillGauge.slider.ChangeSliderOverCost((float)overCost);
		}
	}

	public void WriteMemory()
	{
		MonoSingleton<BattleMemory>.Instant.WriteValue("ComboGaugeMax", (int)comboSkillGauge.slider.Max);
		MonoSingleton<BattleMemory>.Instant.WriteValue("ComboGaugeCurrent", (int)comboSkillGauge.slider.Current);
		MonoSingleton<BattleMemory>.Instant.WriteValue("ComboGaugeCount", count);
	}

	/// <summary>
	/// Read-and-clear: the first call after the armor slider fills returns true, and later calls
	/// return false until it fills again.
	/// </summary>
	public bool IsFull()
	{
		bool result = isFull;
		isFull = false;
		return result;
	}

	public int GetCount()
	{
		return count;
	}

	public void SetManager(GuiHUDBottomGageManager manager)
	{
		this.manager = manager;
	}

	/// <summary>
	/// The button is only touched while its object is active, so calling this while it is hidden
	/// leaves its enabled state unchanged.
	/// </summary>
	public void EnableButton(bool enable)
	{
		if (gaugeButton1.gameObject.activeSelf)
		{
			gaugeButton1.isEnabled = enable;
		}
	}

	/// <summary>
	/// ArmorBreak shows only the armor slider and hides the center button; ComboSkill shows the
	/// combo slider and the button, but leaves the button disabled until three fills.
	/// </summary>
	public void Reset(GuiHUDBottomGage.Types type, float current, float max)
	{
		if (type == GuiHUDBottomGage.Types.ArmorBreak)
		{
			gaugeButton1.gameObject.SetActive(false);
			armorBreakGauge.slider.gameObject.SetActive(true);
			comboSkillGauge.slider.gameObject.SetActive(false);
		}
		else
		{
			armorBreakGauge.slider.gameObject.SetActive(false);
			comboSkillGauge.slider.gameObject.SetActive(true);
			gaugeButton1.gameObject.SetActive(true);
			EnableButton(false);
		}
		SetSlider(type, current, max);
	}

	public void Clear(GuiHUDBottomGage.Types type)
	{
		// A slider max of 0 or less falls back to 100, so the cleared gauge always has a positive
		// range.
		float max = 0f;
		if (type == GuiHUDBottomGage.Types.ComboSkill)
		{
			count = 0;
			EnableButton(false);
			gaugeLabel.text = null;
			max = comboSkillGauge.slider.Max;
			SetSlider(GuiHUDBottomGage.Types.ComboSkill, 0f, (max > 0f) ? max : 100f);
		}
		else
		{
			max = armorBreakGauge.slider.Max;
			SetSlider(GuiHUDBottomGage.Types.ArmorBreak, 0f, (max > 0f) ? max : 100f);
		}
		ShowEmphasis(type, false, false);
	}

	public void SetSlider(GuiHUDBottomGage.Types type, float current, float max)
	{
		if (type == GuiHUDBottomGage.Types.ArmorBreak)
		{
			armorBreakGauge.slider.InitSlider(current, max);
		}
		else if (type == GuiHUDBottomGage.Types.ComboSkill)
		{
			comboSkillGauge.slider.InitSlider(current, max);
		}
	}

	public void ChangeSlider(GuiHUDBottomGage.Types type, float value)
	{
		if (type == GuiHUDBottomGage.Types.ArmorBreak)
		{
			armorBreakGauge.slider.ChangeSlider(value);
		}
		else if (type == GuiHUDBottomGage.Types.ComboSkill)
		{
			comboSkillGauge.slider.ChangeSliderOverCost(value);
		}
	}

	/// <summary>
	/// On show, the objects are activated before their tweens are enabled; on hide, the tweens are
	/// disabled before the objects are deactivated. The combo gauge has no text tween, so only its
	/// sprite and color change.
	/// </summary>
	public void ShowEmphasis(GuiHUDBottomGage.Types type, bool show, bool isRemain)
	{
		if (type == GuiHUDBottomGage.Types.ArmorBreak)
		{
			if (show)
			{
				armorBreakGauge.sprite.gameObject.SetActive(true);
				armorBreakGauge.text.gameObject.SetActive(true);
			}
			armorBreakGauge.color.enabled = show;
			armorBreakGauge.text.enabled = show;
			if (!show)
			{
				armorBreakGauge.sprite.gameObject.SetActive(false);
				armorBreakGauge.text.gameObject.SetActive(false);
			}
		}
		else if (type == GuiHUDBottomGage.Types.ComboSkill)
		{
			if (show)
			{
				comboSkillGauge.sprite.gameObject.SetActive(true);
			}
			comboSkillGauge.color.enabled = show;
			if (!show)
			{
				comboSkillGauge.sprite.gameObject.SetActive(false);
			}
		}
	}

	private void Awake()
	{
		gaugeLabel = AssetObject.FindComponent<UILabel>(base.gameObject, "txt_Attack");
		gaugeButton1 = AssetObject.FindComponent<UIImageButton>(base.gameObject, "ibtn_CenterButton");
		gaugeButton2 = AssetObject.FindComponent<UIImageButton>(base.gameObject, "ibtn_CenterButton2");
		armorBreakGauge = new GuiHUDBottomGage.GaugeControl();
		armorBreakGauge.slider = AssetObject.FindComponent<SliderControlSingle>(base.gameObject, "sld_ArmourDestruction");
		armorBreakGauge.sprite = AssetObject.FindComponent<UISprite>(base.gameObject, "Armor Emphasis ( Sprite )");
		armorBreakGauge.text = AssetObject.FindComponent<TweenColor>(base.gameObject, "ImgFont_ArmourBreak( Sprite )");
		// widget and color stay null when the emphasis sprite is not found.
		if (armorBreakGauge.sprite != null)
		{
			armorBreakGauge.widget = AssetObject.FindComponent<UIWidget>(armorBreakGauge.sprite.gameObject);
			armorBreakGauge.color = AssetObject.FindComponent<TweenColor>(armorBreakGauge.sprite.gameObject);
		}
		comboSkillGauge = new GuiHUDBottomGage.GaugeControl();
		comboSkillGauge.slider = AssetObject.FindComponent<SliderControlSingle>(base.gameObject, "sld_InevitableSkill");
		comboSkillGauge.sprite = AssetObject.FindComponent<UISprite>(base.gameObject, "Skill Emphasis ( Sprite )");
		if (comboSkillGauge.sprite != null)
		{
			comboSkillGauge.widget = AssetObject.FindComponent<UIWidget>(comboSkillGauge.sprite.gameObject);
			comboSkillGauge.color = AssetObject.FindComponent<TweenColor>(comboSkillGauge.sprite.gameObject);
		}
	}

	private void OnDestroy()
	{
		if (armorBreakGauge.slider != null)
		{
			armorBreakGauge.slider.eventOnValueChange -= EventChangedArmorSlider;
		}
		if (comboSkillGauge.slider != null)
		{
			comboSkillGauge.slider.eventOnValueChange -= EventChangedSkillSlider;
		}
	}

	/// <summary>
	/// Subscribes here and unsubscribes in OnDestroy, with the same null checks, so the sliders
	/// never keep a handler on a destroyed gauge.
	/// </summary>
	private void Start()
	{
		if (armorBreakGauge.slider != null)
		{
			armorBreakGauge.slider.eventOnValueChange += EventChangedArmorSlider;
		}
		if (comboSkillGauge.slider != null)
		{
			comboSkillGauge.slider.eventOnValueChange += EventChangedSkillSlider;
		}
	}

	private void EventChangedArmorSlider(float value)
	{
		if (value >= 1f)
		{
			isFull = true;
			ShowEmphasis(GuiHUDBottomGage.Types.ArmorBreak, true, false);
		}
	}

	private void EventChangedSkillSlider(float value)
	{
		if (value >= 1f)
		{
			// Example: at count 2 a fill makes it 3, restarts the slider at 0, enables the button
			// and starts the emphasis. Any over cost left on the slider is then reapplied to the
			// fresh gauge.
			if (count < 6)
			{
				count++;
				float max = comboSkillGauge.slider.Max;
				SetSlider(GuiHUDBottomGage.Types.ComboSkill, 0f, (max > 0f) ? max : 100f);
				gaugeLabel.text = count + Localization.instance.Get(comboKey);
				if (count == 3)
				{
					EnableButton(true);
					ShowEmphasis(GuiHUDBottomGage.Types.ComboSkill, true, false);
				}
				float overCost = comboSkillGauge.slider.OverCost;
				if (overCost > 0f)
				{
					ChangeSlider(GuiHUDBottomGage.Types.ComboSkill, overCost);
				}
			}
			else
			{
				count++;
				gaugeLabel.text = Localization.instance.Get(maxKey);
			}
		}
		// The manager hears about every value change, not only fills, and always gets the current
		// count.
		if (manager != null)
		{
			manager.GaugeChanged(count);
		}
	}
}
