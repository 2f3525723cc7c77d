/*
 * Drives the premium choice-gacha purchase popup for either equipment or pets. OpenBuyEquipCard
 * and OpenBuySoulCard call SetMode, which shows the popup, switches the job tab set, resets the
 * tabs and both buy buttons, and creates fresh option objects. The attribute and job checkbox
 * handlers write the picked value into the option for the active mode, then
 * InputButtonLabelPaymentType asks ShopChoiceGacha for the matching item and refills both price
 * buttons. The active mode is never stored in a field; it is read back from whether
 * Object_PlayerJobTabs is active. The buy buttons send payment index 0 (right) or 1 (left) to
 * OnPremiumBuyOK, which checks funds and sends the purchase request.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiShopPremiumBuyPopup : GuiPopupBehaviour {
    /// <summary>
    /// UI lookup for this popup, fetched in Awake; every method here resolves widgets through it by
    /// name.
    /// </summary>
    private UICollection premiumBuyPopupUI;
    /// <summary>
    /// Current equipment selection; replaced with a new object each time SetMode runs, so picks
    /// from an earlier opening are dropped.
    /// </summary>
    private ShopEquipmentGachaOption equipOption;
    /// <summary>
    /// Current pet selection; like equipOption, it is recreated on every SetMode and filled by the
    /// job and attribute handlers.
    /// </summary>
    private ShopPetGachaOption petOption;

    /// <summary>
    /// True only when Object_PlayerJobTabs exists and is itself active, which SetMode arranges for
    /// equipment mode; with no UI collection or no such object it reports pet mode.
    /// </summary>
    private bool IsUseEquipOption {
        get {
            return premiumBuyPopupUI != null && premiumBuyPopupUI.GetUIGameObject("Object_PlayerJobTabs") != null &&
                   premiumBuyPopupUI.GetUIGameObject("Object_PlayerJobTabs").activeSelf;
        }
    }

    /// <summary>
    /// The collection is cached here before any Open call; SetMode and the handlers use it without
    /// a null check.
    /// </summary>
    void Awake() {
        premiumBuyPopupUI = this.GetComponent<UICollection>();
    }

    void OnDestroy() {
    }

    void OnEnable() {
        // Registers with the popup base whenever this object becomes active, paired with
        // GuiPopupClose in OnDisable, so showing or hiding the parent is enough to open or close
        // it.
        this.GuiPopupOpen();
    }

    void OnDisable() {
        this.GuiPopupClose();
    }

    protected override bool GuiPopupCancel() {
        // Cancel takes the same path as the close button: the parent is hidden and the close sound
        // plays.
        this.OnPremiumBuyClose();
        return true;
    }

    /// <summary>
    /// Soul cards use the pet options and Object_PetJobTabs.
    /// </summary>
    public void OpenBuySoulCard() {
        SetMode(false);
    }

    public void OpenBuyEquipCard() {
        SetMode(true);
    }

    /// <summary>
    /// Looks up the item for the option of the active mode and writes both buttons from its
    /// payments. Entry 0 feeds the right button and entry 1 the left, matching the indexes
    /// OnPremiumBuyOK_Right and OnPremiumBuyOK_Left send.
    /// </summary>
    public void InputButtonLabelPaymentType() {
        ShopGachaItem gachaItem = null;

        if (this.IsUseEquipOption) {
            gachaItem = ScriptSingleton<ShopChoiceGacha>.Instant.GetGachaItem(equipOption);
        } else {
            gachaItem = ScriptSingleton<ShopChoiceGacha>.Instant.GetGachaItem(petOption);
        }

        // Indexes 0 and 1 are read with no count check, so the item must carry at least two
        // payments. If ShopChoiceGacha finds no item for the current option, the buttons keep
        // their previous labels.
        if (gachaItem != null) {
            SetLabelButtonWithIcon(premiumBuyPopupUI.GetUIGameObject("Button_BuyOK_Right").transform, gachaItem.paymentList[0].type,
                                   gachaItem.paymentList[0].cost + Localization.instance.Get("10247"));
            SetLabelButtonWithIcon(premiumBuyPopupUI.GetUIGameObject("Button_BuyOK_Left").transform, gachaItem.paymentList[1].type,
                                   gachaItem.paymentList[1].cost + Localization.instance.Get("10247"));

            // Price checks run after the labels are written because the left check edits the text
            // just set.
            CheckCostRightButton(gachaItem.paymentList[0].type, gachaItem.paymentList[0].cost);
            CheckCostLeftButton(gachaItem.paymentList[1].type, gachaItem.paymentList[1].cost);
        }
    }

    /// <summary>
    /// Order matters: the parent is activated first so the popup is visible, the tab sets are
    /// switched before IsUseEquipOption is read, and the options are created before
    /// InputButtonLabelPaymentType passes them to ShopChoiceGacha.
    /// </summary>
    private void SetMode(bool isEquipment) {
        this.transform.parent.gameObject.SetActive(true);
        premiumBuyPopupUI.SetActive("Object_PlayerJobTabs", isEquipment);
        premiumBuyPopupUI.SetActive("Object_PetJobTabs", !isEquipment);
        SetDefaultLabel(isEquipment);
        SetDefaultTabs(isEquipment);
        SetDefaultButtons();
        equipOption = new ShopEquipmentGachaOption();
        petOption = new ShopPetGachaOption();
        InputButtonLabelPaymentType();
        MonoSingleton<JukeBox>.Instant.Play("UI_16");
    }

    private void SetDefaultLabel(bool isEquipment) {
        string key_title = (isEquipment) ? "10254" : "10253";
        string key_jobChoice = (isEquipment) ? "10007" : "10251";
        premiumBuyPopupUI.SetLabel("Label_Title", Localization.instance.Get(key_title));
        premiumBuyPopupUI.SetLabel("Label_JobChoice", Localization.instance.Get(key_jobChoice));
    }

    private void SetDefaultTabs(bool isEquipment) {
        // Tab 1 of the attribute group and of the active job group is checked; the handlers map
        // suffix 1 to None, so this is the no-filter choice.
        premiumBuyPopupUI.GetUIGameObject("Object_AttributeTabs").transform.FindChild("ckb_AttributeChoiceTab_1")
            .GetComponent<UICheckbox>().isChecked = true;
        string target_name = (isEquipment) ? "Object_PlayerJobTabs" : "Object_PetJobTabs";
        premiumBuyPopupUI.GetUIGameObject(target_name).transform.FindChild("ckb_JobChoiceTab_1")
            .GetComponent<UICheckbox>().isChecked = true;
    }

    private void SetDefaultButtons() {
        // Both buy buttons are passed true, so DisableButton enables them before the price check
        // runs.
        DisableButton(premiumBuyPopupUI.GetImageButton("Button_BuyOK_Right"), true);
        DisableButton(premiumBuyPopupUI.GetImageButton("Button_BuyOK_Left"), true);
    }

    /// <summary>
    /// Expects the button to have children named txt_Price and icon_PriceBig ( Sprite ); if
    /// FindChild returns null, the GetComponent call throws.
    /// </summary>
    private void SetLabelButtonWithIcon(Transform target, ShopPayment.Types paymentType, string text) {
        target.FindChild("txt_Price").GetComponent<UILabel>().text = text;
        target.FindChild("icon_PriceBig ( Sprite )").GetComponent<UISprite>().spriteName = this.GetAssetSpriteName(paymentType);
    }

    /// <summary>
    /// Sets isEnabled to sw and, when the button carries a UIButtonLabelColor, passes sw to
    /// OnDisableColorAll as well.
    /// </summary>
    private void DisableButton(UIImageButton button, bool sw) {
        button.isEnabled = sw;
        UIButtonLabelColor labelColor = button.GetComponent<UIButtonLabelColor>();
        if (labelColor != null) {
            labelColor.OnDisableColorAll(sw);
        }
    }

    private void CheckCostRightButton(ShopPayment.Types paymentType, float cost) {
        switch (paymentType) {
            case ShopPayment.Types.Cash:
            case ShopPayment.Types.None:
                break;
        }
    }

    /// <summary>
    /// 왼쪽 버튼에 대해서만 가격 체크
    /// </summary>
    private void CheckCostLeftButton(ShopPayment.Types paymentType, float cost) {
        // Cash and None skip the balance check; for the other currencies the balance from
        // GetCurrentMoney is compared with cost. Example: a Gold cost of 500 with 300 gold wraps
        // the label in the disabled color tag, while with 600 gold any [ff0000] tag in the text
        // becomes [000000].
        switch (paymentType) {
            case ShopPayment.Types.Cash:
            case ShopPayment.Types.None:
                break;

            default:
                float currentMoney = GetCurrentMoney(paymentType);
                if (currentMoney < cost) {
                    DisableButton(premiumBuyPopupUI.GetImageButton("Button_BuyOK_Left"), true);
                    UILabel label;
                    label = premiumBuyPopupUI.GetUIGameObject("Button_BuyOK_Left").transform.FindChild("txt_Price").GetComponent<UILabel>();
                    // The closing [-] pops the color pushed by the disabledTextColor prefix.
                    label.text = GuiNormalBuyPopup.disabledTextColor + label.text + "[-]";
                }
                else {
                    DisableButton(premiumBuyPopupUI.GetImageButton("Button_BuyOK_Left"), true);
                    UILabel label;
                    label = premiumBuyPopupUI.GetUIGameObject("Button_BuyOK_Left").transform.FindChild("txt_Price").GetComponent<UILabel>();
                    label.text = label.text.Replace("[ff0000]", "[000000]");
                }
                break;
        }
    }

    /// <summary>
    /// Returns an empty name for None or any type not listed, leaving the sprite blank.
    /// </summary>
    private string GetAssetSpriteName(ShopPayment.Types paymentType) {
        string spriteName = string.Empty;

        switch (paymentType) {
            case ShopPayment.Types.Diamond:
                spriteName = "DiaPrice_Dia_Big";
                break;
            case ShopPayment.Types.Ruby:
                spriteName = "RubyPrice_Ruby_Big";
                break;
            case ShopPayment.Types.Gold:
                spriteName = "GoldPrice_Goldicon_Big";
                break;
            case ShopPayment.Types.Friendship:
                spriteName = "Priceicon_FriendshipPoint";
                break;
            case ShopPayment.Types.Cash:
                spriteName = "MoneyPrice_Money_Big";
                break;
        }
        return spriteName;
    }

    /// <summary>
    /// Cash, None and unlisted types give 0; the other types read the matching balance from the
    /// session's account data and widen it to float.
    /// </summary>
    private float GetCurrentMoney(ShopPayment.Types paymentType) {
        float currentMoney = 0.0f;

        switch (paymentType) {
            case ShopPayment.Types.Diamond:
                currentMoney = MonoSingleton<NetworkSession>.Instant.Data.Account.Diamond;
                break;
            case ShopPayment.Types.Ruby:
                currentMoney = MonoSingleton<NetworkSession>.Instant.Data.Account.Ruby;
                break;
            case ShopPayment.Types.Gold:
                currentMoney = MonoSingleton<NetworkSession>.Instant.Data.Account.Gold;
                break;
            case ShopPayment.Types.Friendship:
                currentMoney = MonoSingleton<NetworkSession>.Instant.Data.Account.Friendship;
                break;
        }

        return currentMoney;
    }


    /// <summary>
    /// Only the checked box is handled, so the unchecking event from the previous tab in the group
    /// does nothing. The tab number is the text after the last underscore: ckb_JobChoiceTab_2 gives
    /// 2, TankerAndSupporter. Suffix 1 means None, and any other suffix, including a whole name
    /// with no underscore, falls to DealerAndHealer.
    /// </summary>
    void OnCheckBoxPetJob(UICheckbox checkbox) {
        if (checkbox != null && checkbox.isChecked) {
            ShopPetGachaOption.RoleTypes petJobType = ShopPetGachaOption.RoleTypes.None;
            string selectedNumber = checkbox.name.Remove(0, checkbox.name.LastIndexOf('_') + 1);

            if (selectedNumber.Equals("1")) {
                petJobType = ShopPetGachaOption.RoleTypes.None;
            }
            else if (selectedNumber.Equals("2")) {
                petJobType = ShopPetGachaOption.RoleTypes.TankerAndSupporter;
            }
            else {
                petJobType = ShopPetGachaOption.RoleTypes.DealerAndHealer;
            }

            petOption.roleType = petJobType;
            this.InputButtonLabelPaymentType();
        }
    }

    /// <summary>
    /// Same suffix parsing as the pet handler: 1 is None, 2 Knight, 3 Assasin, and any other text
    /// Wizard. Only the equipment option changes, and the prices are refreshed for it.
    /// </summary>
    void OnCheckBoxPcJob(UICheckbox checkbox) {
        if (checkbox != null && checkbox.isChecked) {
            ShopEquipmentGachaOption.JobTypes playerJobType = ShopEquipmentGachaOption.JobTypes.None;
            string selectedNumber = checkbox.name.Remove(0, checkbox.name.LastIndexOf('_') + 1);

            if (selectedNumber.Equals("1")) {
                playerJobType = ShopEquipmentGachaOption.JobTypes.None;
            }
            else if (selectedNumber.Equals("2")) {
                playerJobType = ShopEquipmentGachaOption.JobTypes.Knight;
            }
            else if (selectedNumber.Equals("3")) {
                playerJobType = ShopEquipmentGachaOption.JobTypes.Assasin;
            }
            else {
                playerJobType = ShopEquipmentGachaOption.JobTypes.Wizard;
            }

            equipOption.jobType = playerJobType;
            this.InputButtonLabelPaymentType();
        }
    }

    /// <summary>
    /// Suffixes 1 to 4 pick None, Water, Fire and Earth, and anything else gives Wind. One
    /// attribute group serves both modes, so the value goes to whichever option IsUseEquipOption
    /// says is active.
    /// </summary>
    void OnCheckBoxAttribute(UICheckbox checkbox) {
        if (checkbox != null && checkbox.isChecked) {
            ElementTypes elementType = ElementTypes.None;
            string selectedNumber = checkbox.name.Remove(0, checkbox.name.LastIndexOf('_') + 1);

            if (selectedNumber.Equals("1")) {
                elementType = ElementTypes.None;
            }
            else if (selectedNumber.Equals("2")) {
                elementType = ElementTypes.Water;
            }
            else if (selectedNumber.Equals("3")) {
                elementType = ElementTypes.Fire;
            }
            else if (selectedNumber.Equals("4")) {
                elementType = ElementTypes.Earth;
            }
            else {
                elementType = ElementTypes.Wind;
            }

            if (this.IsUseEquipOption) {
                equipOption.elementType = elementType;
            }
            else {
                petOption.elementType = elementType;
            }

            this.InputButtonLabelPaymentType();
        }
    }

    void OnPremiumBuyClose() {
        // When this object is itself active, hiding the parent also triggers OnDisable, which
        // closes the popup registration.
        this.transform.parent.gameObject.SetActive(false);
        MonoSingleton<JukeBox>.Instant.Play("UI_17");
    }

    /// <summary>
    /// paymentType indexes the gacha item's paymentList and is also sent with the request as the
    /// payment choice. itemType is 2 for equipment and 1 for pets. itemIndex stays 0 when no item
    /// matches; then nothing is bought and only the close sound plays.
    /// </summary>
    private void OnPremiumBuyOK(int paymentType) {
        int itemType = 0;
        int itemIndex = 0;
        long cost = 0;
        ShopGachaItem gachaItem = null;

        if (this.IsUseEquipOption) {
            gachaItem = ScriptSingleton<ShopChoiceGacha>.Instant.GetGachaItem(equipOption);
            itemType = 2;
        }
        else {
            gachaItem = ScriptSingleton<ShopChoiceGacha>.Instant.GetGachaItem(petOption);
            itemType = 1;
        }

        if (gachaItem != null) {
            itemIndex = gachaItem.index;
            // The float cost is truncated to long, so 120.7 becomes 120, and that value is both
            // checked against the balance and sent with the request.
            cost = (long)gachaItem.paymentList[paymentType].cost;
        }

        if (itemIndex > 0) {
            // During the tutorial the request goes to Tutorial with no balance check and no cost.
            if (MonoSingleton<Tutorial>.Instant.IsPlaying) {
                MonoSingleton<Tutorial>.Instant.On_rq_purchase_item(itemType, paymentType, itemIndex);
            }
            else {
                float currentMoney = GetCurrentMoney(gachaItem.paymentList[paymentType].type);
                // When funds are short, the instant shop button is shown and the method returns
                // before the UI lock and the sound.
                if (currentMoney < cost) {
                    MonoSingleton<GuiFrame>.Instant.ShowInstantShopButton(1);
                    return;
                }
                MonoSingleton<NetworkSession>.Instant.On_rq_purchase_item(itemType, paymentType, itemIndex, 0, cost);
            }

            // The UI is locked once a request has gone out by either path; nothing in this class
            // unlocks it.
            MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
        }

        MonoSingleton<JukeBox>.Instant.Play("UI_17");
    }

    void OnPremiumBuyOK_Left() {
        this.OnPremiumBuyOK(1);
    }

    void OnPremiumBuyOK_Right() {
        this.OnPremiumBuyOK(0);
    }
}
