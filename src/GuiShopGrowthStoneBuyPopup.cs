/*
 * Drives a popup for buying a growth stone from a choice gacha, where the player picks a world tab
 * and the price button shows the first payment of the matching item. OpenBuyGrowthStone activates
 * the parent object, resets the tab to world 1, creates a fresh ShopGrowthStoneGachaOption and
 * fills in the price. Each checked world box updates the worldType of that option and refreshes
 * the price. The OK handler looks up the item again from the same option and sends a purchase
 * request, through Tutorial when a tutorial is playing.
 */
using System;
using UnityEngine;

public class GuiShopGrowthStoneBuyPopup : GuiPopupBehaviour
{
	private UICollection growthStoneBuyPopupUI;

	/// <summary>
	/// Current selection passed to ShopChoiceGacha. It is created anew on each open, so the world
	/// choice does not carry over.
	/// </summary>
	private ShopGrowthStoneGachaOption growthStoneOption;

	private void Awake()
	{
		this.growthStoneBuyPopupUI = base.GetComponent<UICollection>();
	}

	private void OnDestroy()
	{
	}

	private void OnEnable()
	{
		base.GuiPopupOpen();
	}

	private void OnDisable()
	{
		base.GuiPopupClose();
	}

	protected override bool GuiPopupCancel()
	{
		this.OnGrowthStoneBuyClose();
		return true;
	}

	public void OpenBuyGrowthStone()
	{
		base.transform.parent.gameObject.SetActive(true);
		this.SetDefaultTabs();
		this.SetDefaultButtons();
		this.growthStoneOption = new ShopGrowthStoneGachaOption();
		this.InputCostButtonLabel();
		MonoSingleton<JukeBox>.Instant.Play("UI_16", false);
	}

	/// <summary>
	/// Does nothing when no gacha item matches the option, leaving the previous label. It uses only
	/// paymentList[0]: the label is the cost followed by a localized suffix, and
	/// CheckCostRightButton may then recolour it.
	/// </summary>
	public void InputCostButtonLabel()
	{
		ShopGachaItem gachaItem = ScriptSingleton<ShopChoiceGacha>.Instant.GetGachaItem(this.growthStoneOption);
		if (gachaItem != null)
		{
			Transform uIGameObject = this.growthStoneBuyPopupUI.GetUIGameObject("Button_BuyOK_Right").transform;
			ShopPayment.Types type = gachaItem.paymentList[0].type;
			ShopPayment shopPayment = gachaItem.paymentList[0];
			this.SetLabelButtonWithIcon(uIGameObject, type, shopPayment.cost.ToString() + Localization.instance.Get("10247"));
			this.CheckCostRightButton(gachaItem.paymentList[0].type, (float)gachaItem.paymentList[0].cost);
		}
	}

	private void SetDefaultTabs()
	{
		string name = "Object_WorldTabs";
		this.growthStoneBuyPopupUI.GetUIGameObject(name).transform.FindChild("ckb_WorldChoice_1").GetComponent<UICheckbox>().isChecked = true;
	}

	private void SetDefaultButtons()
	{
		this.DisableButton(this.growthStoneBuyPopupUI.GetImageButton("Button_BuyOK_Right"), true);
	}

	private void SetLabelButtonWithIcon(Transform target, ShopPayment.Types paymentType, string text)
	{
		target.FindChild("txt_Price").GetComponent<UILabel>().text = text;
		target.FindChild("icon_PriceBig ( Sprite )").GetComponent<UISprite>().spriteName = this.GetAssetSpriteName(paymentType);
	}

	private void DisableButton(UIImageButton button, bool sw)
	{
		button.isEnabled = sw;
		UIButtonLabelColor component = button.GetComponent<UIButtonLabelColor>();
		if (component != null)
		{
			component.OnDisableColorAll(sw);
		}
	}

	/// <summary>
	/// Both branches leave the button enabled. When the player is short of money, the label is
	/// wrapped in the grey tag; otherwise any [ff0000] tag becomes [000000]. Cash and None prices
	/// are left as they are.
	/// </summary>
	private void CheckCostRightButton(ShopPayment.Types paymentType, float cost)
	{
		if (paymentType != ShopPayment.Types.Cash && paymentType != ShopPayment.Types.None)
		{
			float currentMoney = this.GetCurrentMoney(paymentType);
			if (currentMoney < cost)
			{
				this.DisableButton(this.growthStoneBuyPopupUI.GetImageButton("Button_BuyOK_Right"), true);
				UILabel priceLabel = this.growthStoneBuyPopupUI.GetUIGameObject("Button_BuyOK_Right").transform.FindChild("txt_Price").GetComponent<UILabel>();
				priceLabel.text = GuiNormalBuyPopup.disabledTextColor + priceLabel.text + "[-]";
			}
			else
			{
				this.DisableButton(this.growthStoneBuyPopupUI.GetImageButton("Button_BuyOK_Right"), true);
				UILabel priceLabel = this.growthStoneBuyPopupUI.GetUIGameObject("Button_BuyOK_Right").transform.FindChild("txt_Price").GetComponent<UILabel>();
				priceLabel.text = priceLabel.text.Replace("[ff0000]", "[000000]");
			}
		}
	}

	private string GetAssetSpriteName(ShopPayment.Types paymentType)
	{
		string result = string.Empty;
		switch (paymentType)
		{
		case ShopPayment.Types.Diamond:
			result = "DiaPrice_Dia_Big";
			break;
		case ShopPayment.Types.Ruby:
			result = "RubyPrice_Ruby_Big";
			break;
		case ShopPayment.Types.Gold:
			result = "GoldPrice_Goldicon_Big";
			break;
		case ShopPayment.Types.Friendship:
			result = "Priceicon_FriendshipPoint";
			break;
		case ShopPayment.Types.Cash:
			result = "MoneyPrice_Money_Big";
			break;
		}
		return result;
	}

	/// <summary>
	/// Cash, None and any other type give 0.
	/// </summary>
	private float GetCurrentMoney(ShopPayment.Types paymentType)
	{
		float result = 0f;
		switch (paymentType)
		{
		case ShopPayment.Types.Diamond:
			result = (float)MonoSingleton<NetworkSession>.Instant.Data.Account.Diamond;
			break;
		case ShopPayment.Types.Ruby:
			result = (float)MonoSingleton<NetworkSession>.Instant.Data.Account.Ruby;
			break;
		case ShopPayment.Types.Gold:
			result = MonoSingleton<NetworkSession>.Instant.Data.Account.Gold;
			break;
		case ShopPayment.Types.Friendship:
			result = (float)MonoSingleton<NetworkSession>.Instant.Data.Account.Friendship;
			break;
		}
		return result;
	}

	/// <summary>
	/// Unchecking events are ignored. The world number is the text after the last underscore in the
	/// checkbox name, so ckb_WorldChoice_3 gives 3 and World_3. Numbers outside 1 to 9 keep
	/// World_1, and a suffix that is not a number makes Convert.ToInt32 throw.
	/// </summary>
	private void OnCheckBoxWorld(UICheckbox checkbox)
	{
		if (checkbox != null && checkbox.isChecked)
		{
			ShopGrowthStoneGachaOption.WorldTypes worldType = ShopGrowthStoneGachaOption.WorldTypes.World_1;
			int worldNumber = Convert.ToInt32(checkbox.name.Remove(0, checkbox.name.LastIndexOf('_') + 1));
			switch (worldNumber)
			{
			case 1:
				worldType = ShopGrowthStoneGachaOption.WorldTypes.World_1;
				break;
			case 2:
				worldType = ShopGrowthStoneGachaOption.WorldTypes.World_2;
				break;
			case 3:
				worldType = ShopGrowthStoneGachaOption.WorldTypes.World_3;
				break;
			case 4:
				worldType = ShopGrowthStoneGachaOption.WorldTypes.World_4;
				break;
			case 5:
				worldType = ShopGrowthStoneGachaOption.WorldTypes.World_5;
				break;
			case 6:
				worldType = ShopGrowthStoneGachaOption.WorldTypes.World_6;
				break;
			case 7:
				worldType = ShopGrowthStoneGachaOption.WorldTypes.World_7;
				break;
			case 8:
				worldType = ShopGrowthStoneGachaOption.WorldTypes.World_8;
				break;
			case 9:
				worldType = ShopGrowthStoneGachaOption.WorldTypes.World_9;
				break;
			}
			this.growthStoneOption.worldType = worldType;
			this.InputCostButtonLabel();
		}
	}

	/// <summary>
	/// Deactivating the parent also fires this component's OnDisable if it was active.
	/// </summary>
	private void OnGrowthStoneBuyClose()
	{
		base.transform.parent.gameObject.SetActive(false);
		MonoSingleton<JukeBox>.Instant.Play("UI_17", false);
	}

	/// <summary>
	/// paymentType 0 serves both as the index into paymentList and as the payment value sent with
	/// the request. If no item matches, choiceGachaIndex stays 0 and no request is sent, because
	/// only an index above 0 triggers one. After a request the screen is locked through UIBlind;
	/// this method does not close the popup.
	/// </summary>
	private void OnGrowthStoneBuyOK()
	{
		int paymentType = 0;
		int shopIndex = 0;
		int choiceGachaIndex = 0;
		long param = 0L;
		ShopGachaItem gachaItem = ScriptSingleton<ShopChoiceGacha>.Instant.GetGachaItem(this.growthStoneOption);
		if (gachaItem != null)
		{
			shopIndex = 4;
			choiceGachaIndex = gachaItem.index;
			param = (long)gachaItem.paymentList[paymentType].cost;
		}
		if (choiceGachaIndex > 0)
		{
			if (MonoSingleton<Tutorial>.Instant.IsPlaying)
			{
				MonoSingleton<Tutorial>.Instant.On_rq_purchase_item(shopIndex, paymentType, choiceGachaIndex);
			}
			else
			{
				MonoSingleton<NetworkSession>.Instant.On_rq_purchase_item(shopIndex, paymentType, choiceGachaIndex, 0, param);
			}
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock(0f);
		}
		MonoSingleton<JukeBox>.Instant.Play("UI_17", false);
	}
}
