/*
 * Runs an in-game shop popup that pauses the game while it is enabled and reacts to purchase
 * results from the network session. Clicking a card either sends a purchase request straight to
 * the server for in-app goods, locking the screen blind, or opens the normal buy popup. The
 * purchase, receipt-confirmation and error handlers act only while this object is active. They
 * clear the blind, refresh the money labels here and on an optional direct buy popup, and then
 * show a result dialog. Expiring sale or period timers, the ShopItemRenew dialog callback and most
 * errors rebuild the item lists through ItemReGernerater.
 */
using UnityEngine;

public class GuiInstantShopUI : GuiPopupBehaviour, UIGlobalTimerManager
{
	private NewShopSceneNormalBuyPopup normalBuyPopup;
	private DirectBuyPopup directPopup;
	
	public void OnSelectTab(int tabNo)
	{
		// Tab 0 or any tab above 4 falls back to 1; for example, 7 becomes 1 and 3 stays 3.
		if (tabNo == 0 || tabNo > 4)
			tabNo = 1;
		
		transform.FindChild("TabButtons/TabBtn_" + tabNo).GetComponentInChildren<UICheckbox>().isChecked = true;
	}

	void Awake()
	{
		// Added once here and reused for every non-in-app purchase.
		normalBuyPopup = transform.FindChild("NormalBuyPopup").gameObject.AddComponent<NewShopSceneNormalBuyPopup>();

		// Handlers are attached once in Awake and removed only in OnDestroy, so they remain
		// attached while this object is disabled. That is why each handler checks activeSelf.
		if (MonoSingleton<NetworkSession>.Verify())
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_purchase_item_event += new NetworkEvent.__rs_purchase_item(On_rs_purchase_item);
			MonoSingleton<NetworkSession>.Instant.Event.rs_confirm_inapp_result_event += new NetworkEvent.__rs_confirm_inapp_result(On_rs_confirm_inapp_result);
			MonoSingleton<NetworkSession>.Instant.Event.rs_confirm_inapp_google_event += new NetworkEvent.__rs_confirm_inapp_google(On_rs_confirm_inapp_google);
			MonoSingleton<NetworkSession>.Instant.Event.rs_error_event += new NetworkEvent.__rs_error(On_rs_error_event);
		}
	}

	void OnEnable()
	{
		// Looked up by its full path on every enable. It stays null if the object is missing, and
		// the handlers then skip it.
		GameObject go = AssetObject.FindGameObject("GuiFrame/UI Root (2D)/GuiCamera/CenterAnchor/NormalBuyPopup");
		if(go != null)
			directPopup = go.GetComponent<DirectBuyPopup>();

		// Registering as the timer manager is what routes timer expiry to UIGlobalTimerFinish.
		if (MonoSingleton<UIGlobalTimer>.Verify())
			MonoSingleton<UIGlobalTimer>.Instant.SetManager(this);

		GuiPopupOpen();
		// PauseGame is broadcast true here and false in OnDisable, so the game is paused exactly
		// while the shop is enabled.
		NGUITools.Broadcast("PauseGame", true);
	}

	void OnDisable()
	{
		// The close notice is broadcast only when the current scene is NewShopScene.
		if (ScriptSingleton<SceneGuide>.Verify() && ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(BattleSword.Scene.NewShopScene))
		{
				NGUITools.Broadcast("GuiInstantShopClose");
		}

		GuiPopupClose();
		NGUITools.Broadcast("PauseGame", false);
	}

	protected override bool GuiPopupCancel()
	{
		OnCloseButton();
		return true;
	}

	void OnDestroy()
	{
		if (MonoSingleton<NetworkSession>.Verify())
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_purchase_item_event -= new NetworkEvent.__rs_purchase_item(On_rs_purchase_item);
			MonoSingleton<NetworkSession>.Instant.Event.rs_confirm_inapp_result_event -= new NetworkEvent.__rs_confirm_inapp_result(On_rs_confirm_inapp_result);
			MonoSingleton<NetworkSession>.Instant.Event.rs_confirm_inapp_google_event -= new NetworkEvent.__rs_confirm_inapp_google(On_rs_confirm_inapp_google);
			MonoSingleton<NetworkSession>.Instant.Event.rs_error_event -= new NetworkEvent.__rs_error(On_rs_error_event);
		}
	}

	private void OnCardItemClick(GameObject target)
	{
		ShopItem data = target.GetComponent<GuiShopSellCard>().ShopItemData;
		// Only an index above 0 counts as a real item; clicks on others are ignored.
		if (data.index > 0)
		{
			JudgementOpenPopup(data);
		}
	}

	private void OnCloseButton()
	{
		MonoSingleton<JukeBox>.Instant.Play("UI_17", false);
		gameObject.SetActive(false);
	}

	private void JudgementOpenPopup(ShopItem data)
	{
		if (data.isInAppGoods == true)
		{
			// The blind stays locked until a purchase response or an error clears it while this
			// object is active.
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();

			// Only the shop index is sent; the remaining arguments are zero.
			MonoSingleton<NetworkSession>.Instant.On_rq_purchase_item(data.index, 0, 0, 0, 0L);
		}
		else
		{
			normalBuyPopup.gameObject.SetActive(true);
			normalBuyPopup.OpenBuyPopup(data);
		}
	}

	private void OnNormalPurchasePopup(ShopItem purchaseItem)
	{
		string title = Localization.instance.Get("10271");
		// Direct gacha, buff and sex-change items leave out the amount description; other items
		// get it after a space.
		string name = purchaseItem.isDirectGacha || purchaseItem.isBuffItem || purchaseItem.isSexChange ? string.Empty : " " + purchaseItem.amountDescription;

		string text = NewShopSceneNormalBuyPopup.GetTextColor(purchaseItem.category) + purchaseItem.name + "[-] " + name;

		// Diamond purchases use a different closing message from every other category.
		if (purchaseItem.category == ShopCategory.Diamond)
			text+= "\n\n" + Localization.instance.Get("50042");
		else
			text+= "\n\n" + Localization.instance.Get("50044");

		// The dialog is given ItemReGernerater, a method of this class, as its callback name.
		MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, "ItemReGernerater", title, text, MESSAGE_TYPE.TYPE_NO_BUTTON);
	}

	private void On_rs_purchase_item(rs_purchase_item Protocol)
	{
		if (this.gameObject.activeSelf == true)
		{
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();

			transform.FindChild("AssetPopup").gameObject.GetComponent<GuiAssetPopup>().SetLabelMoney();

			if (directPopup != null)
			{
				directPopup.CheckButtomMoney();
				directPopup.gameObject.GetComponentInChildren<GuiAssetPopup>().SetLabelMoney();
			}

			// The item is looked up in the catalog by the shop index from the response; an index
			// of 0 or less shows no dialog.
			ShopItem data = ScriptSingleton<ShopCatalog>.Instant.GetShopItemByIndex(Protocol.shopIndex);
			if (data.index > 0)
			{
				OnNormalPurchasePopup(data);
			}
		}
	}

	private void On_rs_error_event(rs_error Protocol)
	{
		if (this.gameObject.activeSelf == true)
		{
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
			
			// Commands 63, 64 and 65 re-request sale data and show a message with no callback; any
			// other error rebuilds the item lists at once.
			if (Protocol.cmd == 63 ||
			    Protocol.cmd == 64 ||
			    Protocol.cmd == 65)
			{
				MonoSingleton<NetworkSession>.Instant.On_rq_item_sale_data();
				
				string title = Localization.instance.Get("50118");
				string text = Localization.instance.Get("50119");
				
				MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, string.Empty, title, text, MESSAGE_TYPE.TYPE_NO_BUTTON);
			}
			else
			{
				ItemReGernerater();
			}
		}
	}

	private void On_rs_confirm_inapp_result(rs_confirm_inapp_result Protocol)
	{
		if (this.gameObject.activeSelf == true)
		{
			// Results other than 0 are ignored. This handler never clears the blind.
			if (Protocol.result == 0) // 영수증 확인 완료
			{
				transform.FindChild("AssetPopup").gameObject.GetComponent<GuiAssetPopup>().SetLabelMoney();

				if (directPopup != null)
				{
					directPopup.CheckButtomMoney();
					directPopup.gameObject.GetComponentInChildren<GuiAssetPopup>().SetLabelMoney();
				}

				ShopItem data = ScriptSingleton<ShopCatalog>.Instant.GetShopItemByIndex(System.Convert.ToInt32(Protocol.itemcode));

				if (data.index > 0)
				{
					OnNormalPurchasePopup(data);
				}
			}
		}
	}

	private void On_rs_confirm_inapp_google(rs_confirm_inapp_google Protocol)
	{
	}

	// ShopItem 비우고 다시 채워진다.
	private void ShopItemRenew(DLG_EVENT msg)
	{
		normalBuyPopup.PopupClose();
		ItemReGernerater();
	}

	private void ItemReGernerater()
	{
		// Passing true includes inactive children, so lists on hidden tabs are rebuilt too.
		NewShopSceneCreateDragItem[] dragParent = GetComponentsInChildren<NewShopSceneCreateDragItem>(true);

		foreach (NewShopSceneCreateDragItem script in dragParent)
		{
			script.ReGernerater();
		}
	}

	public void UIGlobalTimerFinish(string timerName)
	{
		// Timer names are matched by substring against the sale and period prefixes; other timers
		// do nothing here.
		if(timerName.Contains(MonoSingleton<UIGlobalTimer>.Instant.SaleItemPrefix) == true ||
		   timerName.Contains(MonoSingleton<UIGlobalTimer>.Instant.PeriodItemPrefix) == true)
		{
			string title = Localization.instance.Get("50118");
			string text = Localization.instance.Get("50119");
			
			MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, "ShopItemRenew", title, text, MESSAGE_TYPE.TYPE_NO_BUTTON);
		}
	}
}
