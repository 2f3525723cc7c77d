/*
 * Fills one shop item card from a ShopItem and keeps its countdowns running. ApplyData first runs
 * SetDefaultState, which hides every price and sale widget, clears the labels and detaches this
 * card from the UIGlobalTimer entries of the item it showed before; only then is the new item
 * stored and drawn. Timer entries are named by a prefix from UIGlobalTimer plus the item index or
 * the first buff's type. Each is registered with a method name that the timer uses for callbacks
 * with the remaining time. When a countdown reaches zero, the card asks the enclosing GuiNewShopUI
 * to regenerate its items.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GuiShopSellCard : MonoBehaviour {
    private UICollection shopCardUI;
    /// <summary>
    /// Starts as an empty ShopItem rather than null so the first SetDefaultState can read index
    /// from it; ApplyData replaces it, and the timer setup methods read it.
    /// </summary>
    public ShopItem ShopItemData { get; private set; } = new ShopItem();
    private void Awake() {
        shopCardUI = this.GetComponent<UICollection>();
    }
    private void OnDestroy() {
    }

    /// <summary>
    /// All price layouts and sale badges are switched off so a reused card only shows what the next
    /// ApplyData turns on.
    /// </summary>
    private void SetDefaultState() {
        bool sw = false;
        shopCardUI.SetActive("Object_PriceShow_1", sw);
        shopCardUI.SetActive("Object_PriceShow_2", sw);
        shopCardUI.SetActive("Object_Sale_1", sw);
        shopCardUI.SetActive("Object_Sale_21", sw);
        shopCardUI.SetActive("Object_Sale_22", sw);
        shopCardUI.SetActive("Object_SaleItemCard", sw);
        shopCardUI.SetActive("Sprite_StarIcon", sw);
        shopCardUI.SetLabel("Label_Comment", string.Empty);
        shopCardUI.SetLabel("Label_StarComment", string.Empty);
        shopCardUI.SetLabel("Label_Amount", string.Empty);
        shopCardUI.SetLabel("Label_BuffTimer", string.Empty);
        shopCardUI.SetLabel("Label_GachaComment", string.Empty);

        // This still sees the previous item, because ApplyData replaces ShopItemData only
        // afterwards, so the detach targets the old item's timers. An index of 0 or less skips the
        // detach. Each successful detach is logged.
        if (MonoSingleton<UIGlobalTimer>.Verify()) {
            if (ShopItemData.index > 0) {
                string saleObject = MonoSingleton<UIGlobalTimer>.Instant.SaleItemPrefix;
                string buffObject = MonoSingleton<UIGlobalTimer>.Instant.BuffItemPrefix;
                string periodObject = MonoSingleton<UIGlobalTimer>.Instant.PeriodItemPrefix;

                if (MonoSingleton<UIGlobalTimer>.Instant.DisableObject(saleObject + ShopItemData.index)) {
                    Debug.LogError("Lift sale timer " + ShopItemData.index);
                }
                if (MonoSingleton<UIGlobalTimer>.Instant.DisableObject(periodObject + ShopItemData.index)) {
                    Debug.LogError("Lift period timer " + ShopItemData.index);
                }
                // The buff entry is keyed by the first buff's type, not the item index, so it is
                // only looked up when the list has an entry.
                if (ShopItemData.buffList.Count > 0) {
                    if (MonoSingleton<UIGlobalTimer>.Instant.DisableObject(buffObject + ShopItemData.buffList[0].type)) {
                        Debug.LogError("Lift buff timer " + ShopItemData.index);
                    }
                }
            }
        }
    }

	private void SetCardBackgroundImage(string file) {
		UISprite sprite = this.shopCardUI.GetSprite("Sprite_CardBackground");
		sprite.spriteName = file; 
		// MakePixelPerfect resizes the widget so the background takes the new sprite's own size.
		sprite.MakePixelPerfect();
	}

    private void SetCardIcon(string path_textureName) {
        UITexture cardIcon = shopCardUI.GetUIComponent<UITexture>("Texture_CardIcon");
        // A path that does not load as a Texture2D hides the icon instead of leaving the previous
        // item's texture on the card.
        Texture2D cardTexture = ScriptSingleton<AssetFiles>.Instant.LoadAsset(path_textureName) as Texture2D;
        if (cardIcon != null) {
            if (cardTexture != null) {
                cardIcon.enabled = true;
                cardIcon.mainTexture = cardTexture;
            }
            else {
                cardIcon.enabled = false;
            }
        }
    }

    /// <summary>
    /// Single price: the big currency icon and the price passed through GlobalUtility.Add2Comma,
    /// prefixed with the currency's color tag.
    /// </summary>
    private void SetPriceShow_1(string price, ShopPayment.Types paymentType) {
        GameObject go_target = shopCardUI.GetUIGameObject("Object_PriceShow_1");
        if (go_target != null) {
            go_target.SetActive(true);
            Transform sprite_icon = go_target.transform.FindChild("Icon_Price_Big ( Sprite )");
            sprite_icon.GetComponent<UISprite>().spriteName = GetBigPaymentIconName(paymentType);
            Transform label_price = go_target.transform.FindChild("txt_Price");
            label_price.GetComponent<UILabel>().text = GetPaymentTextColor(paymentType) + GlobalUtility.Add2Comma(price);
        }
    }

    private void SetPriceShow_2(string price_1, ShopPayment.Types paymentType_1, string price_2, ShopPayment.Types paymentType_2) {
        GameObject go_target = shopCardUI.GetUIGameObject("Object_PriceShow_2");
        if (go_target != null) {
            go_target.SetActive(true);
            // Children are found by name, inactive ones included, so the left and right parts can
            // be filled while hidden. The first pair fills the left side; ApplyData passes payment
            // entry 1 there and entry 0 on the right.
            UISprite[] sprite_icons = go_target.GetComponentsInChildren<UISprite>(true);
            foreach (UISprite obj in sprite_icons) {
                if (obj.name.Equals("Icon_Price_Big_Left ( Sprite )")) {
                    obj.spriteName = GetBigPaymentIconName(paymentType_1);
                }
                else if (obj.name.Equals("Icon_Price_Big_Right ( Sprite )")) {
                    obj.spriteName = GetBigPaymentIconName(paymentType_2);
                }
            }
            UILabel[] label_prices = go_target.GetComponentsInChildren<UILabel>(true);
            foreach (UILabel obj in label_prices) {
                if (obj.name.Equals("txt_Price_Left")) {
                    obj.text = GetPaymentTextColor(paymentType_1) + GlobalUtility.Add2Comma(price_1);
                }
                else if (obj.name.Equals("txt_Price_Right")) {
                    obj.text = GetPaymentTextColor(paymentType_2) + GlobalUtility.Add2Comma(price_2);
                }
            }
        }
    }

    /// <summary>
    /// Object_Sale_1 shows one row: the price before the sale on the left with a small icon and the
    /// sale price on the right with a big icon.
    /// </summary>
    private void SetPriceSale_1(string price_1, ShopPayment.Types paymentType_1, string price_2, ShopPayment.Types paymentType_2) {
        string targetName = "Object_Sale_1";
        shopCardUI.SetActive(targetName, true);

        SetPriceSale(price_1, paymentType_1, price_2, paymentType_2, targetName);
    }

    /// <summary>
    /// The two rows are Object_Sale_21 and Object_Sale_22, the names SetDefaultState hides. Each
    /// row uses one payment type for both its before and after prices.
    /// </summary>
    private void SetPriceSale_2(string priceBefore_1, string priceNext_1, ShopPayment.Types paymentType_1, string priceBefore_2, string priceNext_2, ShopPayment.Types paymentType_2) {
        string targetName = "Object_Sale_2";
        shopCardUI.SetActive(targetName + "1", true);
        shopCardUI.SetActive(targetName + "2", true);

        SetPriceSale(priceBefore_1, paymentType_1, priceNext_1, paymentType_1, targetName + "1");
        SetPriceSale(priceBefore_2, paymentType_2, priceNext_2, paymentType_2, targetName + "2");
    }

    /// <summary>
    /// Only the two named icons and two named labels are set; other children of the target are left
    /// as they are, and a missing target is skipped.
    /// </summary>
    private void SetPriceSale(string price_1, ShopPayment.Types paymentType_1, string price_2, ShopPayment.Types paymentType_2, string targetName) {
        GameObject go_target = shopCardUI.GetUIGameObject(targetName);
        if (go_target != null) {
            UISprite[] sprite_icons = go_target.GetComponentsInChildren<UISprite>(true);
            foreach (UISprite obj in sprite_icons) {
                if (obj.name.Equals("Icon_Small_Left ( Sprite )")) {
                    obj.spriteName = GetSmallIconName(paymentType_1);
                }
                else if (obj.name.Equals("Icon_Big_Right ( Sprite )")) {
                    obj.spriteName = GetBigPaymentIconName(paymentType_2);
                }
            }
            UILabel[] label_prices = go_target.GetComponentsInChildren<UILabel>(true);
            foreach (UILabel obj in label_prices) {
                if (obj.name.Equals("txt_SaleBefore_Left")) {
                    obj.text = GetPaymentTextColor(paymentType_1) + GlobalUtility.Add2Comma(price_1);
                }
                else if (obj.name.Equals("txt_SaleNext_Right")) {
                    obj.text = GetPaymentTextColor(paymentType_2) + GlobalUtility.Add2Comma(price_2);
                }
            }
        }
    }

    private void SetCardLabel(string cardName, string amountDesc, bool isChoiceGacha) {
        shopCardUI.SetLabel("Label_Name", cardName);
        shopCardUI.SetLabel("Label_Amount", amountDesc);
    }

    private void SetCommentLabel(string text) {
        shopCardUI.SetLabel("Label_Comment", text);
    }

    private void SetStarCommentLabel(string text) {
        shopCardUI.SetLabel("Label_StarComment", text);
    }

    private void SetBuffTimerLabel(string text) {
        shopCardUI.SetLabel("Label_BuffTimer", text);
    }

    /// <summary>
    /// Shared by the sale and period countdowns, which both write txt_SaleTime inside
    /// Object_SaleItemCard.
    /// </summary>
    private void SetSaleTimerLabel(string text) {
        GameObject target = shopCardUI.GetUIGameObject("Object_SaleItemCard");
        UILabel label = target.transform.FindChild("txt_SaleTime").GetComponent<UILabel>();
        label.text = text;
    }

    private void SetSalePercentLabel(string text) {
        GameObject target = shopCardUI.GetUIGameObject("Object_SaleItemCard");
        UILabel label = target.transform.FindChild("txt_Sale").GetComponent<UILabel>();
        label.text = text;
    }

    /// <summary>
    /// Callback for the buff countdown: while time remains it shows the localized prefix followed
    /// by GetTextTimer's text; at zero or below it asks the parent GuiNewShopUI to rebuild the
    /// items.
    /// </summary>
    private void RemainProductTimer(TimeSpan time) {
        if (time.TotalSeconds > 0) {
            string text = Localization.instance.Get("10205") + " " + GetTextTimer(time);
            SetBuffTimerLabel(text);
        }
        else {
            NGUITools.FindInParents<GuiNewShopUI>(this.gameObject).ReGerneraterShopItems();
        }
    }

    /// <summary>
    /// The sale and period callbacks differ only in name; both show the plain remaining time and
    /// trigger a rebuild when it runs out.
    /// </summary>
    private void SaleTimer(TimeSpan time) {
        if (time.TotalSeconds > 0) {
            string text = GetTextTimer(time);
            SetSaleTimerLabel(text);
        }
        else {
            NGUITools.FindInParents<GuiNewShopUI>(this.gameObject).ReGerneraterShopItems();
        }
    }

    private void PeriodTimer(TimeSpan time) {
        if (time.TotalSeconds > 0) {
            string text = GetTextTimer(time);
            SetSaleTimerLabel(text);
        }
        else {
            NGUITools.FindInParents<GuiNewShopUI>(this.gameObject).ReGerneraterShopItems();
        }
    }

    /// <summary>
    /// Returns at once for items flagged isNotBuffTimer; otherwise it reads buffList[0], which
    /// ApplyData checks for before calling.
    /// </summary>
    private void SetRemainTimer() {
        if (ShopItemData.isNotBuffTimer) {
            return;
        }

        string buffItemName = MonoSingleton<UIGlobalTimer>.Instant.BuffItemPrefix + ShopItemData.buffList[0].type;
        // The callback runs once now so the label is filled before the first tick, then the card
        // is registered under the method name the timer will call.
        RemainProductTimer(MonoSingleton<UIGlobalTimer>.Instant.GetCurrentTimer(buffItemName));
        MonoSingleton<UIGlobalTimer>.Instant.AddObject(buffItemName, this.gameObject, "RemainProductTimer");
    }

    private void SetSaleTimer() {
        string saleItemName = MonoSingleton<UIGlobalTimer>.Instant.SaleItemPrefix + ShopItemData.index;
        SaleTimer(MonoSingleton<UIGlobalTimer>.Instant.GetCurrentTimer(saleItemName));
        MonoSingleton<UIGlobalTimer>.Instant.AddObject(saleItemName, this.gameObject, "SaleTimer");
    }

    private void SetPeriodTimer() {
        string periodItemName = MonoSingleton<UIGlobalTimer>.Instant.PeriodItemPrefix + ShopItemData.index;
        PeriodTimer(MonoSingleton<UIGlobalTimer>.Instant.GetCurrentTimer(periodItemName));
        MonoSingleton<UIGlobalTimer>.Instant.AddObject(periodItemName, this.gameObject, "PeriodTimer");
    }

    /// <summary>
    /// Color tags are prefixed to price text; None or an unlisted type gives no tag, so the label's
    /// own color applies.
    /// </summary>
    private string GetPaymentTextColor(ShopPayment.Types paymentType) {
        string textColor = string.Empty;

        switch (paymentType) {
            case ShopPayment.Types.Gold:
                textColor = "[ffb502]";
                break;
            case ShopPayment.Types.Ruby:
                textColor = "[fe7676]";
                break;
            case ShopPayment.Types.Diamond:
                textColor = "[cc93fe]";
                break;
            case ShopPayment.Types.Friendship:
                textColor = "[ffffff]";
                break;
            case ShopPayment.Types.Cash:
                textColor = "[ffde00]";
                break;
        }
        return textColor;
    }

    private string GetBigPaymentIconName(ShopPayment.Types paymentTypeIcon) {
        string iconName = string.Empty;
        switch (paymentTypeIcon) {
            case ShopPayment.Types.Gold:
                iconName = "GoldPrice_Goldicon_Big";
                break;
            case ShopPayment.Types.Ruby:
                iconName = "RubyPrice_Ruby_Big";
                break;
            case ShopPayment.Types.Diamond:
                iconName = "DiaPrice_Dia_Big";
                break;
            case ShopPayment.Types.Friendship:
                iconName = "Priceicon_FriendshipPoint";
                break;
            case ShopPayment.Types.Cash:
                iconName = "MoneyPrice_Money_Big";
                break;
        }

        return iconName;
    }

    /// <summary>
    /// Small icons are used only for the before-sale price in SetPriceSale; unlisted types give an
    /// empty name.
    /// </summary>
    private string GetSmallIconName(ShopPayment.Types paymentTypeIcon) {
        string iconName = string.Empty;
        switch (paymentTypeIcon) {
            case ShopPayment.Types.Gold:
                iconName = "Price_SaleBefore_Goldicon_Small";
                break;
            case ShopPayment.Types.Ruby:
                iconName = "Price_SaleBefore_Rubyicon_Small";
                break;
            case ShopPayment.Types.Diamond:
                iconName = "Price_SaleBefore_Diaicon_Small";
                break;
            case ShopPayment.Types.Friendship:
                iconName = "Priceicon_FriendshipPoint_Small";
                break;
            case ShopPayment.Types.Cash:
                iconName = "Price_SaleBefore_Moneyicon_Small";
                break;
        }
        return iconName;
    }

    /// <summary>
    /// Shows only the two largest units, using the TimeSpan components rather than totals.
    /// Examples: 1 day 3 h 20 min gives days and hours; 2 h 5 min gives hours and minutes; 45 s
    /// gives 0 minutes and 45 seconds.
    /// </summary>
    private string GetTextTimer(TimeSpan time) {
        string day = Localization.instance.Get("10155");
        string hour = Localization.instance.Get("10156");
        string min = Localization.instance.Get("10157");
        string sec = Localization.instance.Get("10158");

        string remainTimer = string.Empty;
        if (time.Days > 0) {
            remainTimer = time.Days + day + " " + time.Hours + hour;
        }
        else if (time.Hours > 0) {
            remainTimer = time.Hours + hour + " " + time.Minutes + min;
        }
        else {
            remainTimer = time.Minutes + min + " " + time.Seconds + sec;
        }

        return remainTimer;
    }

    /// <summary>
    /// Order matters: SetDefaultState must run while ShopItemData still holds the previous item, so
    /// its timers are detached before the new item is assigned.
    /// </summary>
    public void ApplyData(ShopItem data) {
        this.SetDefaultState();

        ShopItemData = data;

        this.SetCardBackgroundImage(data.bgFileName);
        this.SetCardIcon(data.iconPath);
        this.SetCardLabel(data.name, data.amountDescription, data.isChoiceGacha);
        this.SetCommentLabel(data.description);

        // The buff countdown starts only when the item is a buff item, has at least one buff, and
        // UIGlobalTimer exists and is already running the entry for the first buff's type.
        if (data.isBuffItem) {
            if (ShopItemData.buffList.Count > 0 && MonoSingleton<UIGlobalTimer>.Verify()) {
                if (MonoSingleton<UIGlobalTimer>.Instant.IsPlaying(MonoSingleton<UIGlobalTimer>.Instant.BuffItemPrefix + ShopItemData.buffList[0].type)) {
                    SetRemainTimer();
                }
            }
        }

        // A running sale timer for this index takes over the price area: the sale badge,
        // percentage and countdown are shown, and the method returns so neither the normal prices
        // nor the period badge appear.
        if (MonoSingleton<UIGlobalTimer>.Verify()) {
            if (MonoSingleton<UIGlobalTimer>.Instant.IsPlaying(MonoSingleton<UIGlobalTimer>.Instant.SaleItemPrefix + ShopItemData.index)) {
                List<ShopPayment> currentPaymentList = null;
                List<ShopPayment> nextPaymentList = null;

                currentPaymentList = data.normalPaymentList;
                nextPaymentList = data.eventPaymentList;

                // With an empty normal list the sale branch still returns, so the card shows no
                // price. Lists that are both length 1 or both length 2 pick the one-row or two-row
                // layout; any other pair, such as 1 and 2, shows the badge and timer with no
                // prices.
                if (currentPaymentList.Count > 0) {
                    shopCardUI.SetActive("Object_SaleItemCard", true);
                    SetSalePercentLabel(data.eventPercentage + Localization.instance.Get("90018"));
                    SetSaleTimer();

                    if (currentPaymentList.Count == 1 && nextPaymentList.Count == 1) {
                        SetPriceSale_1(currentPaymentList[0].cost.ToString(), currentPaymentList[0].type, nextPaymentList[0].cost.ToString(), nextPaymentList[0].type);
                    }
                    else if (currentPaymentList.Count == 2 && nextPaymentList.Count == 2) {
                        // Row 21 gets payment entry 1 and row 22 entry 0, the same order
                        // SetPriceShow_2 uses for left and right.
                        SetPriceSale_2(currentPaymentList[1].cost.ToString(), nextPaymentList[1].cost.ToString(), nextPaymentList[1].type,
                                        currentPaymentList[0].cost.ToString(), nextPaymentList[0].cost.ToString(), nextPaymentList[0].type);
                    }
                }
                return;
            }
        }
        List<ShopPayment> normalPaymentList = data.normalPaymentList;
        // Only one or two normal payments are drawn; an empty list or more than two leaves both
        // price layouts hidden.
        if (normalPaymentList.Count == 1) {
            SetPriceShow_1(normalPaymentList[0].cost.ToString(), normalPaymentList[0].type);
        }
        else if (normalPaymentList.Count == 2) {
            SetPriceShow_2(normalPaymentList[1].cost.ToString(), normalPaymentList[1].type, normalPaymentList[0].cost.ToString(), normalPaymentList[0].type);
        }

        if (MonoSingleton<UIGlobalTimer>.Verify()) {
            // A period item keeps its normal price but reuses the sale badge, with localized text
            // in place of a percentage and the period countdown in the time label.
            if (MonoSingleton<UIGlobalTimer>.Instant.IsPlaying(MonoSingleton<UIGlobalTimer>.Instant.PeriodItemPrefix + ShopItemData.index)) {
                shopCardUI.SetActive("Object_SaleItemCard", true);
                SetSalePercentLabel(Localization.instance.Get("90017"));
                SetPeriodTimer();
            }
        }
    }
}
