/*
 * Runs the shop scene. The Start coroutine loads three prefabs, advancing the loading screen after
 * each stage, then builds the shop UI and a hidden normal-buy popup, and only then subscribes to
 * click and network events. A click on a shop item goes through JudgementOpenPopup to a gacha
 * popup, an immediate purchase request, or the buy popup. A purchase response plays gacha reveals
 * one at a time: the first starts at once and the rest wait in directionList until OnDirectionEnd
 * drains them. Sale-data replies, expiring sale or period timers and some errors rebuild the item
 * list. The class also acts as tutorial manager, finding target objects and finishing a tutorial
 * action when its target is clicked.
 */
using AssetBundles;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewShopScene : NetworkSceneBehaviour, UIGlobalTimerManager, TutorialManager
{
    /// <summary>
    /// One pending gacha reveal; isSoulCard false means the id is shown as an equipment card.
    /// </summary>
    private struct GachaDirectionStruct
    {
        public bool isSoulCard;

        public int id;

        public GachaDirectionStruct(bool isSoulCard, int id)
        {
            this.isSoulCard = isSoulCard;
            this.id = id;
        }
    }

    private UICheckbox rubyCheckBox;

    private GuiNewShopUI shopUI;

    private NewShopSceneNormalBuyPopup normalBuyPopup;

    /// <summary>
    /// True from the sale-data request in Start until its reply arrives, so that a reconnect in
    /// between repeats the requests.
    /// </summary>
    private bool isRefreshDashboard;

    private string stringGachaPrefab = "GUI/Gacha/GachaExtract.prefab";

    private GameObject tutorialTargetObject;

    /// <summary>
    /// FIFO queue of reveals still to play after the first one of a multi-item purchase.
    /// </summary>
    private List<GachaDirectionStruct> directionList = new List<GachaDirectionStruct>();

    /// <summary>
    /// During a tutorial it returns false and does nothing else. An open ruby explanation checkbox
    /// is unchecked and the press is reported as handled with true; otherwise the base behaviour
    /// decides.
    /// </summary>
    public override bool PushedAndroidBackButton()
    {
        if (MonoSingleton<Tutorial>.Instant.IsPlaying)
        {
            return false;
        }
        if (rubyCheckBox.isChecked)
        {
            rubyCheckBox.isChecked = false;
        }
        else
        {
            return base.PushedAndroidBackButton();
        }
        return true;
    }

    private void Awake()
    {
        // The loading screen is begun only when scene initialization reports true.
        if (BattleSword.Initialize(BattleSword.Scene.NewShopScene))
        {
            MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Begin(GuiLoading.Types.Init, 2);
        }
    }

    private void OnDestroy()
    {
        // Unsubscribes before clearing the GuiFrame and drops any reveals still queued, so nothing
        // fires into a destroyed scene.
        DettachEvent();
        DestoryResource();
        directionList.Clear();
    }

    private IEnumerator Start()
    {
        string normalBuyPopupPath = "GUI/Popup/NormalBuyPopup.prefab";
        string shopUIPath = "GUI/ShopUI(New).prefab";
        List<string> loadListPath = new List<string>();
        loadListPath.Add(normalBuyPopupPath);
        loadListPath.Add(shopUIPath);
        loadListPath.Add(stringGachaPrefab);
        // Queues all three prefabs, including the gacha reveal prefab used later by the Show
        // methods, so they are ready before the UI appears.
        foreach (string item in loadListPath)
        {
            MonoSingleton<AssetLoader>.Instant.AddLoadList(item);
        }
        MonoSingleton<AssetLoader>.Instant.StartLoading();
        while (MonoSingleton<AssetLoader>.Instant.IsLoading())
        {
            yield return null;
        }
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        // Loads each asset in turn and advances the loading gauge after each one, so the gauge
        // moves three times in this loop.
        int i = 0;
        while (i < loadListPath.Count)
        {
            yield return ScriptSingleton<AssetFiles>.Instant.LoadAsset(loadListPath[i]);
            yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
            i++;
        }
        shopUI = MonoSingleton<GuiFrame>.Instant.LoadComponent<GuiNewShopUI>(GuiFrame.Types.Cache, shopUIPath, true);
        if (shopUI != null)
        {
            shopUI.SetStartingTab(ScriptSingleton<ShopCatalog>.Instant.StartingShopTab);
            shopUI.gameObject.SetActive(true);
            rubyCheckBox = AssetObject.FindComponent<UICheckbox>(shopUI.gameObject, "ckb_RubyExplanation");
        }
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        // The buy popup is created under the GuiFrame anchor, offset and given its depth, then
        // hidden until OpenBuyPopup shows it.
        GameObject clone = AssetObject.CreateGameObject(normalBuyPopupPath, MonoSingleton<GuiFrame>.Instant.Anchor.transform, Vector3.zero, Quaternion.identity, Vector3.one);
        yield return clone;
        clone.transform.localPosition = new Vector3(0f, 0f, -60f);
        clone.AddComponent<UIAccumulatedDepth>().AdjustDepth(29);
        normalBuyPopup = clone.AddComponent<NewShopSceneNormalBuyPopup>();
        clone.SetActive(value: false);
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        // Subscribing only now ensures every handler finds shopUI and normalBuyPopup already
        // assigned.
        AttachEvent();
        MonoSingleton<GuiFrame>.Instant.ShowBackButton(show: true);
        MonoSingleton<GuiFrame>.Instant.ShowNavigationButton(show: true);
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
        MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Clear();
        // In a tutorial the scene hands control to the tutorial steps and skips the buff and
        // sale-data requests.
        if (MonoSingleton<Tutorial>.Instant.IsPlaying)
        {
            MonoSingleton<Tutorial>.Instant.SetManager(this);
            MonoSingleton<Tutorial>.Instant.PlayCurrentStep();
        }
        else
        {
            isRefreshDashboard = true;
            MonoSingleton<NetworkSession>.Instant.On_rq_buff_list();
            MonoSingleton<NetworkSession>.Instant.On_rq_item_sale_data();
        }
        // Registers so UIGlobalTimerFinish is called when shop timers expire.
        if (MonoSingleton<UIGlobalTimer>.Verify())
        {
            MonoSingleton<UIGlobalTimer>.Instant.SetManager(this);
        }
        MonoSingleton<JukeBox>.Instant.PlayBgm("BGM_03", loop: true);
    }

    /// <summary>
    /// Reply to the sale-data request: clears the reconnect flag and rebuilds the items. It passes
    /// MESSAGE_OK because ShopItemRenew also serves as a dialog callback.
    /// </summary>
    private void On_rs_item_sale_data(rs_item_sale_data Protocol)
    {
        isRefreshDashboard = false;
        ShopItemRenew(DLG_EVENT.MESSAGE_OK);
    }

    protected override void NetworkReconnected()
    {
        if (isRefreshDashboard)
        {
            MonoSingleton<NetworkSession>.Instant.On_rq_buff_list();
            MonoSingleton<NetworkSession>.Instant.On_rq_item_sale_data();
        }
    }

    /// <summary>
    /// Each += here has a matching -= in DettachEvent, and the Verify checks let both run safely
    /// when a singleton is absent. A handler added here without its removal there would keep firing
    /// after the scene is destroyed.
    /// </summary>
    private void AttachEvent()
    {
        if (MonoSingleton<GuiFrame>.Verify())
        {
            MonoSingleton<GuiFrame>.Instant.Camera.eventScreenClick += OnScreenClickObject;
        }
        if (MonoSingleton<NetworkSession>.Verify())
        {
            MonoSingleton<NetworkSession>.Instant.Event.rs_user_update_event += On_rs_user_update_event;
            MonoSingleton<NetworkSession>.Instant.Event.rs_purchase_item_event += On_rs_purchase_item;
            MonoSingleton<NetworkSession>.Instant.Event.rs_change_gender_event += On_rs_change_gender_event;
            MonoSingleton<NetworkSession>.Instant.Event.rs_item_sale_data_event += On_rs_item_sale_data;
            MonoSingleton<NetworkSession>.Instant.Event.rs_confirm_inapp_result_event += On_rs_confirm_inapp_result;
            MonoSingleton<NetworkSession>.Instant.Event.rs_confirm_inapp_google_event += On_rs_confirm_inapp_google;
            MonoSingleton<NetworkSession>.Instant.Event.rs_error_event += On_rs_error_event;
        }
        RegisterNetworkEvent();
    }

    private void DettachEvent()
    {
        if (MonoSingleton<GuiFrame>.Verify())
        {
            MonoSingleton<GuiFrame>.Instant.Camera.eventScreenClick -= OnScreenClickObject;
        }
        if (MonoSingleton<NetworkSession>.Verify())
        {
            MonoSingleton<NetworkSession>.Instant.Event.rs_user_update_event -= On_rs_user_update_event;
            MonoSingleton<NetworkSession>.Instant.Event.rs_purchase_item_event -= On_rs_purchase_item;
            MonoSingleton<NetworkSession>.Instant.Event.rs_change_gender_event -= On_rs_change_gender_event;
            MonoSingleton<NetworkSession>.Instant.Event.rs_item_sale_data_event -= On_rs_item_sale_data;
            MonoSingleton<NetworkSession>.Instant.Event.rs_confirm_inapp_result_event -= On_rs_confirm_inapp_result;
            MonoSingleton<NetworkSession>.Instant.Event.rs_confirm_inapp_google_event -= On_rs_confirm_inapp_google;
            MonoSingleton<NetworkSession>.Instant.Event.rs_error_event -= On_rs_error_event;
        }
        UnregisterNetworkEvent();
    }

    private void DestoryResource()
    {
        if (MonoSingleton<GuiFrame>.Verify())
        {
            MonoSingleton<GuiFrame>.Instant.Clear();
        }
    }

    /// <summary>
    /// Takes the UIGlobalTimer manager role back for this scene and rebuilds the shop item list.
    /// </summary>
    private void GuiInstantShopClose()
    {
        if (MonoSingleton<UIGlobalTimer>.Verify())
        {
            MonoSingleton<UIGlobalTimer>.Instant.SetManager(this);
        }
        if (shopUI != null)
        {
            shopUI.ReGerneraterShopItems();
        }
    }

    /// <summary>
    /// Back and Home return to the lobby. Items named "ShopDragItem_" (the name
    /// NewShopSceneCreateDragItem gives outside instant-shop mode) open a popup only when their
    /// catalog index is above 0. PushedButton runs for every click so tutorial targets are tracked.
    /// </summary>
    private void OnScreenClickObject(GameObject obj)
    {
        if (obj.name.Equals("ibtn_Dashboard_Back") || obj.name.Equals("ibtn_Dashboard_Home"))
        {
            MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.MainLobbyScene);
        }
        else if (obj.name.StartsWith("ShopDragItem_"))
        {
            ShopItem shopItemData = obj.GetComponent<GuiShopSellCard>().ShopItemData;
            if (shopItemData.index > 0)
            {
                JudgementOpenPopup(shopItemData);
            }
        }
        PushedButton(obj);
    }

    /// <summary>
    /// The order of checks decides the route. Choice gachas open their own popups by kind. In-app
    /// goods lock the blind and send the purchase request directly; On_rs_purchase_item or
    /// On_rs_error_event clears that blind. Every other item goes to the buy popup.
    /// </summary>
    private void JudgementOpenPopup(ShopItem data)
    {
        if (data.isChoiceGacha && data.isSoulCardGacha)
        {
            shopUI.OpenPremiumSoulGachaPopup();
        }
        else if (data.isChoiceGacha && data.isEquipmentGacha)
        {
            shopUI.OpenPremiumEquipGachaPopup();
        }
        else if (data.isChoiceGacha && data.isGrowthStone)
        {
            shopUI.OpenGrowthStoneGachaPopup();
        }
        else if (data.isInAppGoods)
        {
            MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
            MonoSingleton<NetworkSession>.Instant.On_rq_purchase_item(data.index, 0, 0, 0, 0L);
        }
        else
        {
            normalBuyPopup.OpenBuyPopup(data);
        }
    }

    /// <summary>
    /// If the ID is not in the inventory, nothing is created and OnDirectionEnd is not called.
    /// </summary>
    private void ShowGrowthStoneCard(int itemID)
    {
        ItemGrowthStoneData itemGrowthStoneData = (ItemGrowthStoneData)MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(itemID);
        if (itemGrowthStoneData != null)
        {
            // Instantiates the reveal with OnDirectionEnd as its completion callback and turns off
            // the GUI camera while it plays.
            GameObject gameObject = AssetObject.CreateGameObject(stringGachaPrefab, base.transform, true, Vector3.one);
            GachaExtract component = gameObject.GetComponent<GachaExtract>();
            component.AssignGrowthStone(itemGrowthStoneData, OnDirectionEnd);
            MonoSingleton<GuiFrame>.Instant.Camera.enabled = false;
        }
    }

    private void ShowSoulCardDirection(int itemID)
    {
        SoulCardData soulCardData = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(itemID);
        if (soulCardData != null)
        {
            GameObject gameObject = AssetObject.CreateGameObject(stringGachaPrefab, base.transform, true, Vector3.one);
            GachaExtract component = gameObject.GetComponent<GachaExtract>();
            component.AssignSoulCard(soulCardData, OnDirectionEnd);
            MonoSingleton<GuiFrame>.Instant.Camera.enabled = false;
        }
    }

    private void ShowEquipCardDirection(int itemID)
    {
        ItemEquipmentData itemEquipmentData = (ItemEquipmentData)MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(itemID);
        if (itemEquipmentData != null)
        {
            GameObject gameObject = AssetObject.CreateGameObject(stringGachaPrefab, base.transform, true, Vector3.one);
            GachaExtract component = gameObject.GetComponent<GachaExtract>();
            component.AssignItemCard(itemEquipmentData, OnDirectionEnd);
            MonoSingleton<GuiFrame>.Instant.Camera.enabled = false;
        }
    }

    /// <summary>
    /// Takes the oldest queued entry and starts its reveal, so a purchase of 11 cards shows them in
    /// server order. Only when the queue is empty is navigation re-enabled. The tutorial check runs
    /// after every reveal, including ones that start another.
    /// </summary>
    private void OnDirectionEnd()
    {
        if (directionList.Count > 0)
        {
            GachaDirectionStruct gachaDirectionStruct = directionList[0];
            directionList.RemoveAt(0);
            if (gachaDirectionStruct.isSoulCard)
            {
                ShowSoulCardDirection(gachaDirectionStruct.id);
            }
            else
            {
                ShowEquipCardDirection(gachaDirectionStruct.id);
            }
        }
        else
        {
            MonoSingleton<GuiFrame>.Instant.EnableNavigationButton(enabled: true);
        }
        if (MonoSingleton<Tutorial>.Instant.IsPlaying)
        {
            TutorialGachaEnd();
        }
    }

    /// <summary>
    /// The amount suffix is left out for direct gacha, buff and gender-change items. Diamond items
    /// end with a different localized line from every other category. Closing the dialog calls
    /// OnMessageBoxClear, which rebuilds the item list.
    /// </summary>
    private void OnNormalPurchasePopup(ShopItem purchaseItem)
    {
        string title = Localization.instance.Get("10271");
        // The suffix begins with a space, and the line before it already ends in one, so a name
        // "X" with amount "x10" reads "X[-]  x10".
        string amountText = (!purchaseItem.isDirectGacha && !purchaseItem.isBuffItem && !purchaseItem.isSexChange) ? (" " + purchaseItem.amountDescription) : string.Empty;
        string text = NewShopSceneNormalBuyPopup.GetTextColor(purchaseItem.category) + purchaseItem.name + "[-] " + amountText;
        text = ((purchaseItem.category != ShopCategory.Diamond) ? (text + "\n\n" + Localization.instance.Get("50044")) : (text + "\n\n" + Localization.instance.Get("50042")));
        MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(base.gameObject, "OnMessageBoxClear", title, text, MESSAGE_TYPE.TYPE_NO_BUTTON);
    }

    private void OnMessageBoxClear(DLG_EVENT eventValue)
    {
        shopUI.ReGerneraterShopItems();
    }

    private void On_rs_user_update_event(rs_user_update Protocol)
    {
        shopUI.SetLabelMoney();
        shopUI.SetAssetPopupLabel();
    }

    /// <summary>
    /// Ignored while the instant shop is open. Index 0 from the catalog lookup means the purchased
    /// shop index is unknown, and then nothing is shown.
    /// </summary>
    private void On_rs_purchase_item(rs_purchase_item Protocol)
    {
        if (!MonoSingleton<GuiFrame>.Instant.IsEnableInstantShop)
        {
            MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
            shopUI.RenewSelectPopupButtonMoney();
            ShopItem shopItemByIndex = ScriptSingleton<ShopCatalog>.Instant.GetShopItemByIndex(Protocol.shopIndex);
            if (shopItemByIndex.index > 0)
            {
                if (shopItemByIndex.isSoulCardGacha)
                {
                    MonoSingleton<JukeBox>.Instant.Play("UI_18", false);
                    // The loop starts at 1 because purchaseItemID[0] is revealed immediately
                    // below. With 11 IDs, one plays now and ten are queued, and navigation stays
                    // off until OnDirectionEnd empties the queue.
                    for (int i = 1; i < Protocol.purchaseItemID.Count; i++)
                    {
                        directionList.Add(new GachaDirectionStruct(isSoulCard: true, Protocol.purchaseItemID[i]));
                    }
                    ShowSoulCardDirection(Protocol.purchaseItemID[0]);
                    MonoSingleton<GuiFrame>.Instant.EnableNavigationButton(enabled: false);
                }
                else if (shopItemByIndex.isEquipmentGacha)
                {
                    MonoSingleton<JukeBox>.Instant.Play("UI_18", false);
                    for (int j = 1; j < Protocol.purchaseItemID.Count; j++)
                    {
                        directionList.Add(new GachaDirectionStruct(isSoulCard: false, Protocol.purchaseItemID[j]));
                    }
                    ShowEquipCardDirection(Protocol.purchaseItemID[0]);
                    MonoSingleton<GuiFrame>.Instant.EnableNavigationButton(enabled: false);
                }
                else if (shopItemByIndex.isGrowthStone)
                {
                    MonoSingleton<JukeBox>.Instant.Play("UI_18", false);
                    // Growth-stone purchases reveal only the first ID and queue nothing;
                    // navigation is not disabled for them.
                    ShowGrowthStoneCard(Protocol.purchaseItemID[0]);
                }
                else
                {
                    OnNormalPurchasePopup(shopItemByIndex);
                }
                shopUI.SetDisplayItems();
            }
        }
    }

    private void On_rs_change_gender_event(rs_change_gender Protocol)
    {
        LobbyCharacter.Release();
    }

    /// <summary>
    /// Only result 0 shows the purchase message. itemcode is parsed as the shop index, and
    /// Convert.ToInt32 throws if it is not numeric.
    /// </summary>
    private void On_rs_confirm_inapp_result(rs_confirm_inapp_result Protocol)
    {
        if (!MonoSingleton<GuiFrame>.Instant.IsEnableInstantShop)
        {
            if (Protocol.result == 0)
            {
                shopUI.RenewSelectPopupButtonMoney();
                ShopItem shopItemByIndex = ScriptSingleton<ShopCatalog>.Instant.GetShopItemByIndex(Convert.ToInt32(Protocol.itemcode));
                if (shopItemByIndex.index > 0)
                {
                    OnNormalPurchasePopup(shopItemByIndex);
                }
            }
        }
    }

    private void On_rs_confirm_inapp_google(rs_confirm_inapp_google Protocol)
    {
    }

    /// <summary>
    /// Always clears the blind that JudgementOpenPopup may have locked. Errors for commands 63, 64
    /// and 65 re-request sale data and show a notice; any other error just rebuilds the item list.
    /// </summary>
    private void On_rs_error_event(rs_error Protocol)
    {
        if (!MonoSingleton<GuiFrame>.Instant.IsEnableInstantShop)
        {
            MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
            if (Protocol.cmd == 63 || Protocol.cmd == 64 || Protocol.cmd == 65)
            {
                MonoSingleton<NetworkSession>.Instant.On_rq_item_sale_data();
                string title = Localization.instance.Get("50118");
                string text = Localization.instance.Get("50119");
                MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(base.gameObject, string.Empty, title, text, MESSAGE_TYPE.TYPE_NO_BUTTON);
            }
            else
            {
                shopUI.ReGerneraterShopItems();
            }
        }
    }

    /// <summary>
    /// Matches by substring, so any timer name containing the sale or period prefix counts. The
    /// dialog's callback name "ShopItemRenew" makes its dismissal refresh the shop.
    /// </summary>
    public void UIGlobalTimerFinish(string timerName)
    {
        if (timerName.Contains(MonoSingleton<UIGlobalTimer>.Instant.SaleItemPrefix) || timerName.Contains(MonoSingleton<UIGlobalTimer>.Instant.PeriodItemPrefix))
        {
            string title = Localization.instance.Get("50118");
            string text = Localization.instance.Get("50119");
            MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(base.gameObject, "ShopItemRenew", title, text, MESSAGE_TYPE.TYPE_NO_BUTTON);
        }
    }

    /// <summary>
    /// Closes both popups before rebuilding, so neither keeps showing an item the rebuild may have
    /// removed.
    /// </summary>
    private void ShopItemRenew(DLG_EVENT msg)
    {
        normalBuyPopup.PopupClose();
        shopUI.CloseSelectGachaPopup();
        shopUI.ReGerneraterShopItems();
    }

    private void Update()
    {
    }

    /// <summary>
    /// The buy button is searched for inside the buy popup after forcing diamonds. Any other target
    /// is searched for under the drag panel, and null is returned when nothing is found.
    /// </summary>
    public GameObject TutorialFindGameObject(string targetName)
    {
        if (targetName.Equals("ibtn_ButtonBuy_1"))
        {
            MonoSingleton<Tutorial>.Instant.ApplyForceDiamond();
            GameObject gameObject = AssetObject.FindGameObject(normalBuyPopup.gameObject, "NormalBuyPopup");
            if (gameObject != null)
            {
                gameObject = AssetObject.FindGameObject(gameObject, targetName);
                if (gameObject != null)
                {
                    return gameObject;
                }
            }
        }
        else
        {
            GameObject dragPanelRoot = AssetObject.FindGameObject(shopUI.gameObject, "ShopDragPanelRoot");
            if (dragPanelRoot != null)
            {
                GameObject targetObject = AssetObject.FindGameObject(dragPanelRoot, targetName);
                if (targetObject != null)
                {
                    TutorialBox tutorialBox = AssetObject.FindComponent<TutorialBox>(targetObject);
                    if (tutorialBox == null)
                    {
                        // The highlight box is added once per target. Its x is the sum of the
                        // local x of the target, its parent and the drag root: 120 + 0 + (-200)
                        // gives -80. Its y is half the collider height downward, so a height of
                        // 100 gives -50. It is scaled to the collider size.
                        tutorialBox = AssetObject.InsertComponent<TutorialBox>(targetObject);
                        if (tutorialBox != null)
                        {
                            BoxCollider boxCollider = AssetObject.FindComponent<BoxCollider>(targetObject);
                            if (boxCollider != null)
                            {
                                GameObject parentObject = targetObject.transform.parent.gameObject;
                                if (parentObject != null)
                                {
                                    float x = targetObject.transform.localPosition.x + parentObject.transform.localPosition.x + dragPanelRoot.transform.localPosition.x;
                                    float y = boxCollider.size.y * -0.5f;
                                    tutorialBox.position = new Vector3(x, y, 0f);
                                    tutorialBox.scale = boxCollider.size;
                                }
                            }
                        }
                    }
                    // Turning off drag forwarding on the target keeps the panel from being
                    // scrolled from the highlighted item during the step.
                    UIDragPanelContents dragContents = AssetObject.FindComponent<UIDragPanelContents>(targetObject);
                    if (dragContents != null)
                    {
                        dragContents.enabled = false;
                    }
                    return targetObject;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The "end" action clears tutorial actions and changes scene, yet a non-empty actionTarget is
    /// still looked up afterward.
    /// </summary>
    public void TutorialActionStart(string actionName, string actionTarget)
    {
        if (!string.IsNullOrEmpty(actionName) && actionName.Equals("end"))
        {
            MonoSingleton<Tutorial>.Instant.ManagerActionClear();
            MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.TutorialScene);
        }
        if (!string.IsNullOrEmpty(actionTarget))
        {
            tutorialTargetObject = TutorialFindGameObject(actionTarget);
        }
    }

    private void StopTutorialUpdate()
    {
        tutorialTargetObject = null;
    }

    /// <summary>
    /// Unlocks the UI blind before reporting the tutorial action finished.
    /// </summary>
    private void TutorialGachaEnd()
    {
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
        MonoSingleton<Tutorial>.Instant.ManagerActionFinish();
    }

    /// <summary>
    /// Reference comparison: only the exact object returned by TutorialFindGameObject completes the
    /// step, and it is forgotten afterward so a second click does nothing.
    /// </summary>
    private void PushedButton(GameObject targetObject)
    {
        if (targetObject == tutorialTargetObject)
        {
            StopTutorialUpdate();
            MonoSingleton<Tutorial>.Instant.ManagerActionFinish();
        }
    }
}
