using UnityEngine;

/// <summary>
/// Shop screen: a tab per category with its item list, the money labels, and the choice-gacha
/// popups (soul card, equipment, growth stone) opened over it.
/// </summary>
public class GuiNewShopUI : MonoBehaviour
{
	private ShopCategory startingTab = ShopCategory.Gacha;
	private GameObject selectGachaPopup;
	private GuiShopPremiumBuyPopup premiumBuyPopup;
	private GuiShopGrowthStoneBuyPopup growthStoneBuyPopup;

	void Awake()
	{
		selectGachaPopup = transform.FindChild("SelectGachaPopup").gameObject;
		premiumBuyPopup = AssetObject.InsertComponent<GuiShopPremiumBuyPopup>(selectGachaPopup.transform.FindChild("PremiumBuyPopup").gameObject);
		growthStoneBuyPopup = AssetObject.InsertComponent<GuiShopGrowthStoneBuyPopup>(selectGachaPopup.transform.FindChild("GrowthStoneBuyPopup").gameObject);
		selectGachaPopup.SetActive(false);
	}

	void OnEnable()
	{
		SetDisplayItems();
		SetLabelMoney();
	}

	/// <summary>
	/// Tabs are numbered from the category, TabBtn_1 for DirectBuy.
	/// </summary>
	public void SetStartingTab(ShopCategory category)
	{
		startingTab = category;
		UICheckbox checkbox = transform.FindChild("TabButtons/TabBtn_" + ((int)category + 1)).GetComponentInChildren<UICheckbox>();
		if (checkbox != null)
		{
			checkbox.isChecked = true;
		}
	}

	public ShopCategory GetStartingTab()
	{
		return startingTab;
	}

	/// <summary>
	/// Rebuilds every list, hidden tabs included.
	/// </summary>
	public void ReGerneraterShopItems()
	{
		foreach (NewShopSceneCreateDragItem list in GetComponentsInChildren<NewShopSceneCreateDragItem>(true))
		{
			list.ReGernerater();
		}
		SetLabelMoney();
	}

	/// <summary>
	/// After a purchase the money changes, and so may the items on sale.
	/// </summary>
	public void SetDisplayItems()
	{
		ReGerneraterShopItems();
		SetAssetPopupLabel();
	}

	public void SetLabelMoney()
	{
		if (MonoSingleton<NetworkSession>.Verify() && MonoSingleton<NetworkSession>.Instant.Data != null)
		{
			Account account = MonoSingleton<NetworkSession>.Instant.Data.Account;
			SetText("txt_Dia", GlobalUtility.Add2Comma((double)account.Diamond));
			SetText("txt_Gold", GlobalUtility.Add2Comma((double)account.Gold));
			SetText("txt_Ruby", GlobalUtility.Add2Comma((double)account.Ruby));
		}
	}

	public void SetAssetPopupLabel()
	{
		foreach (GuiAssetPopup assetPopup in GetComponentsInChildren<GuiAssetPopup>(true))
		{
			assetPopup.SetLabelMoney();
		}
	}

	public void OpenPremiumSoulGachaPopup()
	{
		OpenSelectGachaPopup(premiumBuyPopup.gameObject);
		premiumBuyPopup.OpenBuySoulCard();
	}

	public void OpenPremiumEquipGachaPopup()
	{
		OpenSelectGachaPopup(premiumBuyPopup.gameObject);
		premiumBuyPopup.OpenBuyEquipCard();
	}

	public void OpenGrowthStoneGachaPopup()
	{
		OpenSelectGachaPopup(growthStoneBuyPopup.gameObject);
		growthStoneBuyPopup.OpenBuyGrowthStone();
	}

	public void CloseSelectGachaPopup()
	{
		selectGachaPopup.SetActive(false);
	}

	/// <summary>
	/// The price buttons follow the money left after a purchase.
	/// </summary>
	public void RenewSelectPopupButtonMoney()
	{
		SetLabelMoney();
		SetAssetPopupLabel();
		if (premiumBuyPopup.gameObject.activeInHierarchy)
		{
			premiumBuyPopup.InputButtonLabelPaymentType();
		}
		if (growthStoneBuyPopup.gameObject.activeInHierarchy)
		{
			growthStoneBuyPopup.InputCostButtonLabel();
		}
	}

	private void OpenSelectGachaPopup(GameObject popup)
	{
		selectGachaPopup.SetActive(true);
		premiumBuyPopup.gameObject.SetActive(popup == premiumBuyPopup.gameObject);
		growthStoneBuyPopup.gameObject.SetActive(popup == growthStoneBuyPopup.gameObject);
		MonoSingleton<JukeBox>.Instant.Play("UI_16");
	}

	private void SetText(string labelName, string text)
	{
		UILabel label = AssetObject.FindComponent<UILabel>(gameObject, labelName);
		if (label != null)
		{
			label.text = text;
		}
	}
}
