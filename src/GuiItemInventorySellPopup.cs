/*
 * Shows a popup for selling some or all of a stack of one inventory item. SetSlotData must run
 * first: it stores the item, fills the slot view and starts the slider at the full stack count.
 * Moving the slider updates the chosen amount and the total gold, which is the unit price times
 * the amount. Confirming sends a sell request with that amount, and both confirm and cancel hide
 * the popup, which runs GuiPopupClose through OnDisable.
 */
using UnityEngine;

public class GuiItemInventorySellPopup : GuiPopupBehaviour
{
    #region member variables
    UICollection inventorySellUI;
    private ItemData sellItemData;
    private long defaultGoldPay;
    private int sellAmount;
    #endregion

    #region Unity interface
    void Awake()
    {
        inventorySellUI = GetComponent<UICollection>();
    }

    void Start()
    {
        if (inventorySellUI != null && inventorySellUI.Varify == true)
        {
            // The handler is attached only when the collection verifies, so otherwise slider moves
            // leave sellAmount at the full count.
            inventorySellUI.GetSliderSingle("Slider_Amount").eventOnValueChange += OnSliderEvent;
        }
    }

    void OnDestroy()
    {
    }

    void OnEnable()
    {
        GuiPopupOpen();
    }

    void OnDisable()
    {
        GuiPopupClose();
    }
    #endregion

    #region public interface
    protected override bool GuiPopupCancel()
    {
        OnSellCancel();
        return true;
    }

    public void SetSlotData(ItemData data)
    {
        sellItemData = data;
        inventorySellUI.GetUIComponent<GuiCardDataSet>("Object_ItemSlot").AssignItemSlot(data);
        // The stack count is both the starting amount and the slider maximum.
        SetSlider(data.SellGoldValue, data.Count, data.Count);
    }
    #endregion

    #region private method
    void SetSlider(long goldPay, int currentAmount, int maxAmount)
    {
        this.defaultGoldPay = goldPay;
        this.sellAmount = currentAmount;

        inventorySellUI.SetLabel("Label_ItemName", sellItemData.Name);
        inventorySellUI.SetLabel("Label_GoldPay", GlobalUtility.Add2Comma(goldPay.ToString()));

        inventorySellUI.SetLabel("Label_Amount", Localization.instance.Get("10051") + " : " + currentAmount.ToString());
        // For example, a price of 50 with a count of 3 shows 150.
        inventorySellUI.SetLabel("Label_GoldPayResult", GlobalUtility.Add2Comma((goldPay * sellAmount).ToString()));
        inventorySellUI.SetSingleSlider("Slider_Amount", currentAmount, maxAmount);
    }

    // Event Process
    void OnSliderEvent(float value)
    {
        // The value is treated as a fraction of Max, so Max 3 and value 0.5 give 1.5, which rounds
        // to 2.
        int sliderValue = (int)Mathf.RoundToInt(inventorySellUI.GetSliderSingle("Slider_Amount").Max * value);
        inventorySellUI.SetLabel("Label_Amount", Localization.instance.Get("10051") + " : " + sliderValue.ToString());

        sellAmount = sliderValue;
        inventorySellUI.SetLabel("Label_GoldPayResult", GlobalUtility.Add2Comma((defaultGoldPay * sliderValue).ToString()));
    }

    void OnSellCancel()
    {
        gameObject.SetActive(false);
    }

    void OnSellOk()
    {
        // An amount of zero closes the popup without sending a request.
        if (0 < sellAmount)
        {
            MonoSingleton<NetworkSession>.Instant.On_rq_item_sell(1, sellItemData.ID, sellAmount);
        }
        gameObject.SetActive(false);
    }
    #endregion
}
