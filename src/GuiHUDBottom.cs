using UnityEngine;

/// <summary>
/// HUD under the battle screen: the player's health and mana bars, the two potion buttons with
/// their counts, and the lamps that light with the combo gauge count.
/// </summary>
public sealed class GuiHUDBottom : MonoBehaviour
{
	public enum Type
	{
		Health,
		Mana
	}

	private const int lampCount = 7;

	private SliderControlSingle healthSlider;
	private SliderControlSingle manaSlider;
	private UILabel healthPotionLabel;
	private UILabel manaPotionLabel;
	private GameObject[] lampList = new GameObject[lampCount];

	public void Show(bool show)
	{
		base.gameObject.SetActive(show);
	}

	public void ShowLamp(bool show)
	{
		foreach (GameObject lamp in lampList)
		{
			lamp.transform.parent.gameObject.SetActive(show);
		}
	}

	/// <summary>
	/// Lights the first count lamps and puts out the rest.
	/// </summary>
	public void LampOn(int count)
	{
		for (int i = 0; i < lampCount; i++)
		{
			lampList[i].SetActive(i < count);
		}
	}

	public void LampOff()
	{
		LampOn(0);
	}

	public void SetSlider(GuiHUDBottom.Type type, float current, float max)
	{
		GetSlider(type).InitSlider(current, max);
	}

	public void ChangeSlider(GuiHUDBottom.Type type, float value)
	{
		GetSlider(type).ChangeSlider(value);
	}

	public bool IsFull(GuiHUDBottom.Type type)
	{
		SliderControlSingle slider = GetSlider(type);
		return slider.Current >= slider.Max;
	}

	/// <summary>
	/// A disabled potion shows its second button, which cancels the armed potion.
	/// </summary>
	public void SetEnableHPPotion(bool enable)
	{
		EnablePotion("ibtn_CharacterHP", enable);
	}

	public void SetEnableMPPotion(bool enable)
	{
		EnablePotion("ibtn_CharacterMP", enable);
	}

	public void SetPotionText(GuiHUDBottom.Type type, int count)
	{
		UILabel label = (type == GuiHUDBottom.Type.Health) ? healthPotionLabel : manaPotionLabel;
		label.text = count.ToString();
	}

	private SliderControlSingle GetSlider(GuiHUDBottom.Type type)
	{
		return (type == GuiHUDBottom.Type.Health) ? healthSlider : manaSlider;
	}

	private void EnablePotion(string buttonName, bool enable)
	{
		base.transform.FindChild(buttonName).gameObject.SetActive(enable);
		base.transform.FindChild(buttonName + "2").gameObject.SetActive(!enable);
	}

	private void Awake()
	{
		healthSlider = AssetObject.FindComponent<SliderControlSingle>(base.gameObject, "sld_CharacterHP");
		manaSlider = AssetObject.FindComponent<SliderControlSingle>(base.gameObject, "sld_CharacterMP");
		healthPotionLabel = AssetObject.FindComponent<UILabel>(base.gameObject, "txt_HPPotion");
		manaPotionLabel = AssetObject.FindComponent<UILabel>(base.gameObject, "txt_MPPotion");
		Transform lampRoot = base.transform.FindChild("Lamp");
		for (int i = 0; i < lampCount; i++)
		{
			lampList[i] = lampRoot.FindChild("spr_Lamp" + (i + 1)).gameObject;
		}
	}
}
