/*
 * Shows a purchase confirmation for one shop item, chosen by its direct-buy type, and drives the
 * GuiNormalBuyPopup component on the same object to show prices and check whether each price
 * button can be afforded. SetBuyItemData takes one of two paths. A sex change is looked up in the
 * Item category and shown with an icon. Every other type is looked up in the DirectBuy category,
 * and inventory or soul card extensions scale the price by how far the inventory overflows. The
 * chosen item, caller object and callback name stay in fields until the OK or close handler sends
 * the result, requests the purchase and destroys the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class DirectBuyPopup : GuiPopupBehaviour, NormalBuyPopupInterface
{
	/// <summary>
	/// Fetched in Awake from the same GameObject; every display and button check goes through it.
	/// </summary>
	GuiNormalBuyPopup	normalBuyPopup;
	/// <summary>
	/// Replaced by the matching catalog entry; the later `0 &lt; index` checks decide whether a
	/// match was found.
	/// </summary>
	ShopItem			selectedShopItem	= new ShopItem();
	GameObject			targetObj;
	/// <summary>
	/// An empty name means no result is sent to the caller.
	/// </summary>
	string				callbackName		= string.Empty;
	/// <summary>
	/// Set only for inventory and soul card extension as the overflow count minus one, then
	/// forwarded into the purchase packet stored for indices 10004 and 10005.
	/// </summary>
	int					diffCount;

	/// <summary>
	/// Awake calls GuiPopupOpen and OnDestroy calls GuiPopupClose, so the pair spans the object's
	/// lifetime.
	/// </summary>
	void Awake()
	{
		normalBuyPopup = GetComponent<GuiNormalBuyPopup>();
		GuiPopupOpen();
	}

    void OnDestroy()
    {
        GuiPopupClose();
    }

    /// <summary>
    /// A cancel from the popup system takes the same path as the close button, so the caller gets
    /// MESSAGE_CANCEL.
    /// </summary>
    protected override bool GuiPopupCancel()
    {
        NormalBuyPopupClose();

        return true;
    }

	public void SetBuyItemData( GameObject obj, string callbackName, ShopDirectBuy.Types type )
	{
		if( type == ShopDirectBuy.Types.SexChange ) {
			ExposedItem(obj, callbackName, type);
		}else {
            NotExposedItem(obj, callbackName, type);
		}
	}

	void NotExposedItem( GameObject obj, string callbackName, ShopDirectBuy.Types type )
	{
		List<ShopPayment>	paymentList = null;
		selectedShopItem = GetDirectBuyData( type );
		if( 0 < selectedShopItem.index )
		{
			// Event prices are used while the global timer keyed by SaleItemPrefix plus the item
			// index is playing; otherwise normal prices are used.
			if( MonoSingleton<UIGlobalTimer>.Verify() && MonoSingleton<UIGlobalTimer>.Instant.IsPlaying(MonoSingleton<UIGlobalTimer>.Instant.SaleItemPrefix + selectedShopItem.index) ) {
				paymentList	= selectedShopItem.eventPaymentList;
			}else {
				paymentList	= selectedShopItem.normalPaymentList;
			}
			// For skill tree reset the total is the first cost times the avatar level, so a cost
			// of 10 at level 25 gives 250; a positive value overrides the count-based price below.
			int		chName = 0;
			if( type == ShopDirectBuy.Types.SkillTreeInitiailze )
			{
				chName = (int)paymentList[0].cost * MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Spec.level;
			}
			float	count	= 1f;
			string	desc	= selectedShopItem.description;
			string	     st = string.Empty;
			// The overflow is DataCount minus SlotCount, raised to at least 1: 53 items in 50
			// slots gives 3, so the description is formatted with 3, the price is tripled and
			// diffCount becomes 2.
			if(type == ShopDirectBuy.Types.InventoryExtension){
				ItemInventory item = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory;
				int extraCount = item.DataCount - item.SlotCount;
				extraCount = extraCount <= 0 ? 1 : extraCount;
				desc	= string.Format(desc, extraCount);
				count *= extraCount;
				diffCount = extraCount - 1;

				// The info text shows the slot count on one line and the held count on the next,
				// tinted white with NGUI colour markup.
				string txt  = Localization.instance.Get("10255") + " ";
				       txt += item.SlotCount.ToString();
					   txt += Localization.instance.Get("10168");
					   txt += "\n" + Localization.instance.Get("10479") + " ";
					   txt += "[ffffff]" + item.DataCount.ToString() + "[-]";
					   txt += Localization.instance.Get("10168");

				st		= txt;

			}else if(type == ShopDirectBuy.Types.SoulCardExtension) {
				MonsterInventory item = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory;
				int extraCount = item.DataCount - item.SlotCount;
				extraCount = extraCount <= 0 ? 1 : extraCount;
				desc	= string.Format(desc, extraCount);
				count *= extraCount;
				diffCount = extraCount - 1;
				
				string txt  = Localization.instance.Get("10255") + " ";
				txt += item.SlotCount.ToString();
				txt += Localization.instance.Get("10168");
				txt += "\n" + Localization.instance.Get("10479") + " ";
				txt += "[ffffff]" + item.DataCount.ToString() + "[-]";
				txt += Localization.instance.Get("10168");
				
				st		= txt;
			}
			// With one payment option there is a single price button plus cancel; its label shows
			// chName if set, else count times cost.
			if( paymentList.Count == 1 )
			{
				normalBuyPopup.OpenPopup( selectedShopItem.name, string.Empty, desc, st,
						paymentList[0].type,
						(0<chName)? (chName.ToString() + " " + Localization.instance.Get("10247")) :
							((count * paymentList[0].cost).ToString() + " " + Localization.instance.Get("10247")),
						ShopPayment.Types.None, string.Empty,
						GuiNormalBuyPopup.ContextType.WITH_NO_ICON, GuiNormalBuyPopup.ButtonType.USE_CANCEL, this );

				// The affordability check uses the same total that the label shows.
				if( type == ShopDirectBuy.Types.SkillTreeInitiailze )
				{
					normalBuyPopup.CheckCostRightButtonForDirect(paymentList[0].type, chName);
				}else{
					normalBuyPopup.CheckCostRightButtonForDirect(paymentList[0].type, count*paymentList[0].cost);
				}
			}
			else
			{
				// With two payment options, each button shows its own unscaled cost and there is
				// no cancel button; the first payment goes on the right and the second on the
				// left.
				normalBuyPopup.OpenPopup( selectedShopItem.name, string.Empty, desc, st,
						paymentList[0].type,
						paymentList[0].cost.ToString() + " " + Localization.instance.Get("10247"),
						paymentList[1].type,
						paymentList[1].cost.ToString() + " " + Localization.instance.Get("10247"),
						GuiNormalBuyPopup.ContextType.WITH_NO_ICON, GuiNormalBuyPopup.ButtonType.NOT_USE_CANCEL, this );

				normalBuyPopup.CheckCostRightButtonForDirect(paymentList[0].type, paymentList[0].cost);
				normalBuyPopup.CheckCostLeftButtonForDirect(paymentList[1].type, paymentList[1].cost);
			}

			normalBuyPopup.SetLabelInstantComment( selectedShopItem.useDescription );
			// The caller is stored only once the popup is actually shown.
			targetObj = obj;
			this.callbackName = callbackName;
		}
		else
		{
			// No catalog match was found, so the popup closes at once without sending any result.
			OnPopupClose( this.gameObject );
		}
	}

	/// <summary>
	/// Takes the first Item-category entry whose direct-buy type matches. Its icon path has "CARD"
	/// replaced by "ICON", and the description is a fixed localized string. Price checks use the
	/// non-direct CheckCost variants.
	/// </summary>
	void ExposedItem( GameObject obj, string callbackName, ShopDirectBuy.Types type )
	{
        List<ShopPayment>	paymentList		= null;
		ShopItem[]			shopItem		= ScriptSingleton<ShopCatalog>.Instant.GetShopItem( ShopCategory.Item );
		for( int i = 0; i < shopItem.Length; ++i )
		{
			if( shopItem[i].directBuy.type == type )
			{
				selectedShopItem = shopItem[i];
				break;
			}
		}

		if( 0 < selectedShopItem.index )
		{
			if( MonoSingleton<UIGlobalTimer>.Verify() && MonoSingleton<UIGlobalTimer>.Instant.IsPlaying(MonoSingleton<UIGlobalTimer>.Instant.SaleItemPrefix + selectedShopItem.index) ) {
				paymentList	= selectedShopItem.eventPaymentList;
			}else {
				paymentList	= selectedShopItem.normalPaymentList;
			}
			if( paymentList.Count == 1 )
			{
				normalBuyPopup.OpenPopup( selectedShopItem.name, selectedShopItem.iconPath.Replace( "CARD", "ICON" ), Localization.instance.Get("10250"),
						string.Empty,
						paymentList[0].type, paymentList[0].cost.ToString() + " " + Localization.instance.Get("10247"),
						ShopPayment.Types.None, string.Empty,
						GuiNormalBuyPopup.ContextType.WITH_ICON, GuiNormalBuyPopup.ButtonType.USE_CANCEL,
						this );
				normalBuyPopup.CheckCostRightButton(paymentList[0].type, paymentList[0].cost);
			}
			else
			{
				normalBuyPopup.OpenPopup( selectedShopItem.name, selectedShopItem.iconPath.Replace( "CARD", "ICON" ), Localization.instance.Get("10250"),
						string.Empty,
						paymentList[0].type, paymentList[0].cost.ToString() + " " + Localization.instance.Get("10247"),
						paymentList[1].type, paymentList[1].cost.ToString() + " " + Localization.instance.Get("10247"),
						GuiNormalBuyPopup.ContextType.WITH_ICON, GuiNormalBuyPopup.ButtonType.NOT_USE_CANCEL,
						this );
				normalBuyPopup.CheckCostRightButton(paymentList[0].type, paymentList[0].cost);
				normalBuyPopup.CheckCostLeftButton(paymentList[1].type, paymentList[1].cost);
			}
			targetObj = obj;
			this.callbackName = callbackName;
		}
		else
		{
			OnPopupClose( this.gameObject );
		}
	}

	/// <summary>
	/// Returns the first DirectBuy-category entry with the given type, or a new empty ShopItem when
	/// none matches.
	/// </summary>
	ShopItem GetDirectBuyData( ShopDirectBuy.Types type )
	{
		ShopItem					item = new ShopItem();
		ShopItem[]					shopItem = ScriptSingleton<ShopCatalog>.Instant.GetShopItem( ShopCategory.DirectBuy );
		for( int i = 0; i < shopItem.Length; ++i ) {
			if( shopItem[i].directBuy.type == type ) {
				item = shopItem[i];
				break;
			}
		}
		return item;
	}

    /// <summary>
    /// leftClick selects payment index 1 and a right click selects index 0, matching the button
    /// placement. The caller is notified with MESSAGE_OK before the purchase request is sent.
    /// </summary>
    public void NormalBuyPopupOK( bool leftClick )
    {
		if( targetObj != null && !string.IsNullOrEmpty( callbackName ) )
        {
			targetObj.SendMessage( callbackName, DLG_EVENT.MESSAGE_OK, SendMessageOptions.DontRequireReceiver );
        }

		int					buyItemType = leftClick ? 1: 0;
		// The cost is read from normalPaymentList at the chosen index and sent with a unit count
		// of 0.
		long				purchasePrice = selectedShopItem.normalPaymentList[buyItemType].cost;
        int                 unitCount = 0;

        MonoSingleton<NetworkSession>.Instant.On_rq_purchase_item(selectedShopItem.index, buyItemType, 0, unitCount, purchasePrice);

		if(selectedShopItem.index == 10004 || selectedShopItem.index == 10005)
			GlobalUtility.PurchasePacket = new PurchasePacketDataStruct( diffCount, selectedShopItem.index, buyItemType, 0, unitCount, purchasePrice );

        OnPopupClose(this.gameObject);
    }

    /// <summary>
    /// Notifies the caller with MESSAGE_CANCEL, then tears the popup down.
    /// </summary>
    public void NormalBuyPopupClose()
    {
		if( targetObj != null && !string.IsNullOrEmpty( callbackName ) )
        {
			targetObj.SendMessage( callbackName, DLG_EVENT.MESSAGE_CANCEL, SendMessageOptions.DontRequireReceiver );
        }

        OnPopupClose( this.gameObject );
    }

    private void OnPopupClose( GameObject touchObject )
    {
		// The caller fields are cleared before the object is destroyed, so no further result is
		// sent through them.
		targetObj = null;
		callbackName = string.Empty;

        MonoSingleton<JukeBox>.Instant.Play("UI_17");
		GameObject.Destroy(this.gameObject);
        // Also closes MessageDlg's notice dialog.
        MonoSingleton<MessageDlg>.Instant.CloseDlg();
    }

    /// <summary>
    /// Disables both buttons, resets their labels, then runs the direct affordability checks again
    /// with the current price list at unscaled cost.
    /// </summary>
    public void CheckButtomMoney()
    {
		List<ShopPayment>	paymentList = null;
        if( 0 < selectedShopItem.index ) {
            normalBuyPopup.DisableLeftButton(true);
            normalBuyPopup.DisableRightButton(true);
            normalBuyPopup.ReSetLabelButton();

			if( MonoSingleton<UIGlobalTimer>.Verify() && MonoSingleton<UIGlobalTimer>.Instant.IsPlaying(MonoSingleton<UIGlobalTimer>.Instant.SaleItemPrefix + selectedShopItem.index) ) {
				paymentList	= selectedShopItem.eventPaymentList;
			}else {
				paymentList	= selectedShopItem.normalPaymentList;
			}
			if( paymentList.Count == 1 ) {
				normalBuyPopup.CheckCostRightButtonForDirect(paymentList[0].type, paymentList[0].cost);
			}else {
				normalBuyPopup.CheckCostRightButtonForDirect(paymentList[0].type, paymentList[0].cost);
				normalBuyPopup.CheckCostLeftButtonForDirect(paymentList[1].type, paymentList[1].cost);
            }
        }
    }
}
