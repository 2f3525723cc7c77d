/*
 * Drives the reinforce popup for an equipment item. ShowDefaultPopup resets it to Step1 with only
 * the target's gold cost and experience, SetSlotData moves it to Step2 once a material is chosen,
 * and the amount slider picks how many copies to consume. SetSlider works out the experience per
 * copy and the starting amount. ChangeSliderExp then recomputes the projected experience, the gold
 * cost and the reinforce button state from those fields. State changes and the final amount go
 * back to the parent GuiItemInventoryUI through SendMessage.
 */
using UnityEngine;

public class GuiItemInventoryReinforcePopup : GuiPopupBehaviour
{
	private UICollection inventoryReinforceUI;

	/// <summary>
	/// ID of the item being reinforced. It is compared with the material's ID to apply the
	/// self-material double experience and free gold.
	/// </summary>
	public int TargetID { get; set; }

	#region Data
	private enum State
	{
		/// <summary>
		/// Step1 means no material has been chosen yet; Step2 means SetSlotData has set one.
		/// </summary>
		Step1,
		Step2,
	}

	private ItemEquipmentData consumeItemData;

	private State reinforceStep;

	/// <summary>
	/// The default values are saved by ShowDefaultPopup so that OnReinforceMulty can return from
	/// Step2 to Step1 with the same figures.
	/// </summary>
	private float defaultMaxExp;
	private float defaultCurrentExp;
	private long defaultGoldPay;
	private long defaultExpPay;

	private int defaultConsumeAmountMax;
	private int consumeAmount;
	#endregion
	
	private void Awake()
	{
		inventoryReinforceUI = GetComponent<UICollection>();
	}

	private void Start()
	{
		if (inventoryReinforceUI != null)
		{
			SliderControlSingle sliderObject = inventoryReinforceUI.GetSliderSingle("Slider_Amount");
			if (sliderObject != null)
			{
				// Subscribed once in Start; slider changes arrive as normalized values.
				sliderObject.eventOnValueChange += OnSliderEventAmount;
			}
		}
	}

	void OnEnable()
	{
		// Called with false while the popup is visible and with true when it is hidden.
		MonoSingleton<GuiFrame>.Instant.DisableBackButton(false);
		GuiPopupOpen();
	}

	void OnDisable()
	{
		MonoSingleton<GuiFrame>.Instant.DisableBackButton(true);
		GuiPopupClose();
	}

	void OnDestroy()
	{
	}

	protected override bool GuiPopupCancel()
	{
		OnReinforceClose();
		return true;
	}

	public void HidePopup()
	{
		// Resets the parent's reinforce state (popup flag, job tab, material ID 0, init) before
		// hiding.
		SendMessageMainUI("SetReinforcePopupState", false);
		SendMessageMainUI("SetDisableJobTab", false);
		SendMessageMainUI("SetReinforceMaterialID", 0);
		SendMessageMainUI("SetReinforceInit", null);
		gameObject.SetActive(false);
	}

	public void ShowDefaultPopup(long goldPay, long currentExp, long maxExp)
	{
		ShowDefaultPopup(goldPay, (float)currentExp, (float)maxExp);
	}

	private void ShowDefaultPopup(long goldPay, float currentExp, float maxExp)
	{
		reinforceStep = State.Step1;

		gameObject.SetActive(true);

		SendMessageMainUI("SetReinforceMaterialID", 0);

		consumeItemData = null;
		defaultExpPay = 0;

		consumeAmount = 0;
		defaultConsumeAmountMax = 0;

		defaultGoldPay = goldPay;
		defaultMaxExp = maxExp;
		defaultCurrentExp = currentExp;
		
		inventoryReinforceUI.SetActive("Object_ItemSlot", false);
		inventoryReinforceUI.SetLabel("Label_MaterialName", string.Empty);
		inventoryReinforceUI.SetLabel("Label_MaterialExp", "Exp " + GlobalUtility.Add2Comma(defaultExpPay.ToString()));
		inventoryReinforceUI.SetLabel("Button_MultiBack", "txt_Name", Localization.instance.Get("10196"));

		// A 0-of-1 amount slider with its collider off means the amount cannot be dragged until a
		// material is set.
		inventoryReinforceUI.SetSingleSlider("Slider_Amount", 0, 1);
		inventoryReinforceUI.GetSliderSingle("Slider_Amount").GetComponent<BoxCollider>().enabled = false;

		inventoryReinforceUI.SetSingleSlider("Slider_Exp", defaultCurrentExp, defaultMaxExp);
		ChangeSliderExp();
	}

	public void SetSlotData(ItemData data)
	{
		reinforceStep = State.Step2;

		// Works on a new ItemEquipmentData built from the data, and its Count may be lowered
		// below.
		consumeItemData = new ItemEquipmentData(data as ItemEquipmentData);

		inventoryReinforceUI.SetActive("Object_ItemSlot", true);
		inventoryReinforceUI.GetUIComponent<GuiCardDataSet>("Object_ItemSlot").AssignItemSlot(data).SetActiveEquipComment(false);

		// One copy is held back when the material is equipped and more than one copy exists, or
		// when it is the target itself; for example, an equipped stack of 3 offers 2.
		if ((consumeItemData.IsEquip == true && consumeItemData.Count > 1) ||
			TargetID == consumeItemData.ID)
			consumeItemData.Count--;

		SetSlider(consumeItemData);
	}

	private void SetSlider(ItemEquipmentData materialData)
	{
		string multiplerText = string.Empty;

		defaultExpPay = materialData.Spec.enchantExpValue;

		// The same item as the target doubles the experience, for example 100 to 200. A different
		// UserType scales it by 0.7 and rounds up, for example 15 to Ceil(10.5) = 11.
		if (TargetID > 0 && materialData != null && TargetID == materialData.ID)
		{
			defaultExpPay*= 2;
			multiplerText = " [ff5b02](X2.0)[-]";
		}
		else if (TargetID > 0 &&
				 materialData != null && 
		    	 MonoSingleton<NetworkSession>.Verify() && 
		    	 MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(TargetID) != null && 
		    	 MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(TargetID).UserType != materialData.UserType)
		{
			defaultExpPay = (long)Mathf.Ceil(defaultExpPay * 0.7f);
			multiplerText = " [ff5b02](X0.7)[-]";
		}
		else
		{
			multiplerText = string.Empty;
		}

		inventoryReinforceUI.SetLabel("Label_MaterialName", materialData.Name);
		inventoryReinforceUI.SetLabel("Label_MaterialExp", "Exp " + GlobalUtility.Add2Comma(defaultExpPay.ToString()) + multiplerText);
		inventoryReinforceUI.SetLabel("Button_MultiBack", "txt_Name", Localization.instance.Get("10197"));

		// The amount is the number of copies needed to fill the remaining experience, clamped to
		// the range 1 to Count. For example, max 1000, current 400 and 200 per copy give 3; with
		// Count 2 this becomes 2.
		consumeAmount = Mathf.CeilToInt((defaultMaxExp - defaultCurrentExp) / defaultExpPay);

		if (consumeAmount > materialData.Count)
		{
			consumeAmount = materialData.Count;
		}
		else if (consumeAmount < 1)
		{
			consumeAmount = 1;
		}

		// This starting amount also becomes the slider's maximum, so the user cannot pick more
		// than fills the bar.
		defaultConsumeAmountMax = consumeAmount;

		inventoryReinforceUI.SetSingleSlider("Slider_Amount", consumeAmount, defaultConsumeAmountMax);
		inventoryReinforceUI.GetSliderSingle("Slider_Amount").GetComponent<BoxCollider>().enabled = true;

		ChangeSliderExp();
	}

	private void ChangeSliderExp()
	{
		inventoryReinforceUI.SetLabel("Label_Amount", consumeAmount.ToString());
		
		// With current 400, 200 per copy and an amount of 3, the result is 1000. The experience
		// slider is moved by the difference from its present value.
		float setResultExpValue = defaultCurrentExp + (defaultExpPay * consumeAmount);
		float setCurrentExpValue = inventoryReinforceUI.GetSliderSingle("Slider_Exp").Current;
		float setExpValue = setResultExpValue - setCurrentExpValue;
		
		inventoryReinforceUI.ChangeSingleSlider("Slider_Exp", setExpValue);
		inventoryReinforceUI.SetLabel("Label_ExpPayResult", "Exp " + setResultExpValue.ToString() + "/" + defaultMaxExp.ToString());
		
		long resultGoldValue = 0;
		// Using the target itself as material costs no gold; otherwise the cost is amount × gold
		// per copy.
		if (TargetID > 0 && consumeItemData != null && TargetID == consumeItemData.ID)
		{
			resultGoldValue = 0;
		}
		else
		{
			resultGoldValue = consumeAmount * defaultGoldPay;
		}

		long currentGold = MonoSingleton<NetworkSession>.Instant.Data.Account.Gold;

		inventoryReinforceUI.SetLabel("Label_GoldPayResult", ConvertGoldResultMessage(resultGoldValue, currentGold));

		// With no experience per copy, as in Step1, the reinforce button is disabled.
		if (defaultExpPay <= 0)
		{
			DisableButton(inventoryReinforceUI.GetImageButton("Button_Reinforce"), false);
		}
		else
		{
			DisableButton(inventoryReinforceUI.GetImageButton("Button_Reinforce"), true);
		}
	}

	private void OnSliderEventAmount(float value)
	{
		// The value arrives normalized, so the bounds are 1/Max and amountMax/Max. For example,
		// with Max 5 the lower bound is 0.2, and a value of 0.6 rounds to an amount of 3.
		float defaultMin = 1 / inventoryReinforceUI.GetSliderSingle("Slider_Amount").Max;
		float defaultMax = defaultConsumeAmountMax / inventoryReinforceUI.GetSliderSingle("Slider_Amount").Max;

		if (value > defaultMax)
		{
			consumeAmount = defaultConsumeAmountMax;
			inventoryReinforceUI.SetSingleSlider("Slider_Amount", defaultConsumeAmountMax, defaultConsumeAmountMax);
			ChangeSliderExp();
		}
		else if (value >= defaultMin && value <= defaultMax)
		{
			consumeAmount = Mathf.RoundToInt(inventoryReinforceUI.GetSliderSingle("Slider_Amount").Max * value);
			inventoryReinforceUI.GetSliderSingle("Slider_Amount").ChangeCurrentValue(consumeAmount);
			ChangeSliderExp();
		}
		else
		{
			// Below the lower bound the amount snaps to 1, but only when a material is set; in
			// Step1 nothing changes.
			if (consumeItemData != null)
			{
				consumeAmount = 1;
				inventoryReinforceUI.SetSingleSlider("Slider_Amount", 1, defaultConsumeAmountMax);
				ChangeSliderExp();
			}
		}
	}
	
	private void OnReinforceClose()
	{
		MonoSingleton<JukeBox>.Instant.Play("UI_17", false);
		HidePopup();
	}

	private void OnAmountClick(int count)
	{
		if (reinforceStep == State.Step2)
		{
			// Plus and minus clicks move the slider by a relative step, and only in Step2.
			inventoryReinforceUI.ChangeSingleSlider("Slider_Amount", count);
		}
	}

	private void OnAmountUp()
	{
		SliderControlSingle expSigleSlider = inventoryReinforceUI.GetSliderSingle("Slider_Exp");
		
		// Increasing is allowed only while the experience bar is not already full.
		if (expSigleSlider.Current < expSigleSlider.Max)
		{
			OnAmountClick(1);
		}
	}

	private void OnAmountDown()
	{
		if (consumeAmount > 1)
		{
			OnAmountClick(-1);
		}
	}

	private void OnReinforceMulty()
	{
		// In Step1 this button closes the popup; in Step2 it clears the material and returns to
		// Step1.
		if (reinforceStep == State.Step1)
		{
			MonoSingleton<JukeBox>.Instant.Play("UI_17", false);
			HidePopup();
		}
		else if (reinforceStep == State.Step2)
		{
			ShowDefaultPopup(defaultGoldPay, defaultCurrentExp, defaultMaxExp);
		}
	}

	private void OnReinforceStart()
	{
		SendMessageMainUI("SendUpgradePacket", consumeAmount);
	}

	private void SendMessageMainUI(string callbackName, object arg)
	{
		// DontRequireReceiver means no error is raised if the parent lacks the named method.
		NGUITools.FindInParents<GuiItemInventoryUI>(gameObject).SendMessage(callbackName, arg, SendMessageOptions.DontRequireReceiver);
	}

	private void DisableButton(UIImageButton button, bool sw)
	{
		button.isEnabled = sw;
		UIButtonLabelColor buttonLabel = button.GetComponent<UIButtonLabelColor>();
		if (buttonLabel != null)
		{
			buttonLabel.OnDisableColorAll(sw);
		}
	}

	private string ConvertGoldResultMessage(long goldResult, long currentGold)
	{
		// The amount is shown in red when the player's gold is below the cost.
		if (currentGold < goldResult)
		{
			return "[f10909]" + GlobalUtility.Add2Comma(goldResult.ToString()) + "[-]";
		}
		else
		{
			return GlobalUtility.Add2Comma(goldResult.ToString());
        }
	}
}
