/*
 * Runs the soul card screen as a Unity scene controller. Start loads five GUI prefabs, then
 * instantiates the card book, the info, sell and choice popups and the mix-sell popup, advancing
 * the loading indicator between steps. Only after that does it subscribe to screen clicks and
 * network responses. OnScreenClickObject routes each click by GameObject name to handlers that
 * fill the info popup or send equip, upgrade and sell requests, through Tutorial when a tutorial
 * is playing and through NetworkSession otherwise. Response handlers refresh the book, unlock
 * UIBlind and show result dialogs. The three equip fields carry a swap across a tween, and
 * tutorialTargetObject links the tutorial hooks to clicks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Start passes this object to the mix-sell popup's SetManager and to Tutorial.SetManager, so it
/// serves both as the popup's manager and as the tutorial manager; PushMixSellPopupClose,
/// TutorialFindGameObject, TutorialActionStart and PushedButton are the public entry points they
/// can call.
/// </summary>
public class SoulCardScene : NetworkSceneBehaviour, GuiSoulCardMixSellPopupManager, TutorialManager
{
    /// <summary>
    /// These UI references are assigned only inside Start, and most other methods dereference them
    /// without null checks. They therefore assume Start has finished, which AttachEvent being
    /// called at its end ensures for the event handlers.
    /// </summary>
    private GuiSoulCardUI cardBookUI;
    private GuiChoicePopup cardChoiceUI;
    private GuiCardInfoPopup cardInfoUI;
    private GuiMonsterSellPopup cardSellUI;
    private GuiSoulCardMixSellPopup cardMixSellUI;

    /// <summary>
    /// newEquipID, currentEquipID and setEquipSlot carry one equip swap from OnEquipAndReplace
    /// across the shrink tween to On_rs_TweenReplace, which sends them and resets them to 0.
    /// </summary>
    private int newEquipID;
    private int currentEquipID;

    private int setEquipSlot;

    /// <summary>
    /// Instantiated anew under this scene's transform on every combine response to show the
    /// resulting card.
    /// </summary>
    private string stringComposePrefab = "GUI/Gacha/ComposeExtract.prefab";

    /// <summary>
    /// Switches Back/Home and inventory-card clicks into mix-sell mode; it checks activeSelf, so
    /// only the popup's own active flag counts, not its parents'.
    /// </summary>
    private bool IsActiveMixSellPopup
    {
        get
        {
            if(cardMixSellUI != null && cardMixSellUI.gameObject.activeSelf)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Starts the loading indicator only when BattleSword.Initialize reports true for this scene;
    /// Start later advances it with Next() and finally clears it.
    /// </summary>
    void Awake()
    {
        if(BattleSword.Initialize(BattleSword.Scene.SoulCardScene))
        {
            MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Begin(GuiLoading.Types.Init, 7);
        }
    }

    /// <summary>
    /// The coroutine builds the scene in a fixed order. It first downloads the asset list, then
    /// loads each asset, then instantiates the UI, and only after that attaches events and starts
    /// the tutorial. Each yield of Next() ticks the loading indicator.
    /// </summary>
    IEnumerator Start()
    {
        string cardInfoPopupUIPath = "GUI/CardInfoPopupUI.prefab";
        string cardChoicePopupUIPath = "GUI/CardChoicePopupUI.prefab";
        string monsterCardSellPopupUIPath = "GUI/MonsterCardSellPopupUI.prefab";
        string monsterCardBookUIPath = "GUI/MonsterCardBookUI(New).prefab";
        string itemCardUIPath = "GUI/ItemCardUI(New).prefab";
        string cardMixSellPopupPath = "GUI/MixPopup.prefab";

        // Only these five paths go through the AssetLoader download and LoadAsset pass; the
        // mix-sell popup prefab is instantiated later directly from its path.
        List<string> loadListPath = new List<string>();
        loadListPath.Add(cardInfoPopupUIPath);
        loadListPath.Add(cardChoicePopupUIPath);
        loadListPath.Add(monsterCardSellPopupUIPath);
        loadListPath.Add(monsterCardBookUIPath);
        loadListPath.Add(itemCardUIPath);

        // All paths are queued before StartLoading, and the loop polls IsLoading once per frame
        // until the whole batch is done.
        foreach (string path in loadListPath)
        {
            MonoSingleton<AssetLoader>.Instant.AddLoadList(path);
        }
        MonoSingleton<AssetLoader>.Instant.StartLoading();
        while (MonoSingleton<AssetLoader>.Instant.IsLoading())
        {
            yield return null;
        }

        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

        // Each asset is loaded and yielded one at a time, with an indicator tick after each, so
        // five ticks come from this loop alone.
        for (int i = 0; i < loadListPath.Count; ++i)
        {
            yield return ScriptSingleton<AssetFiles>.Instant.LoadAsset(loadListPath[i]);
            yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        }
        {
            // The card book is built first because later steps depend on it. DragDropRoot.root is
            // pointed at its transform, the mix-sell popup is parented under it, and
            // LiftSoulCardInSocket runs right after.
            GameObject clone = AssetObject.CreateGameObject(monsterCardBookUIPath, MonoSingleton<GuiFrame>.Instant.Anchor.transform, Vector3.zero, Quaternion.identity, Vector3.one);
            yield return clone;
            DragDropRoot.root = clone.transform;
            this.cardBookUI = clone.GetComponent<GuiSoulCardUI>();
        }
        // Empties the book's socket so the scene opens with no card inserted.
        this.cardBookUI.LiftSoulCardInSocket();
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        {
            GameObject clone = AssetObject.CreateGameObject(cardInfoPopupUIPath, MonoSingleton<GuiFrame>.Instant.Anchor.transform, Vector3.one);
            yield return clone;
            // Each popup is pushed to z = -60 in front of the book. A UIAccumulatedDepth is added
            // only when the prefab lacks one, so a prefab's own setting is kept; the added depths
            // put the sell popup (40) above the info popup (25) and the choice and mix popups
            // (20).
            clone.transform.localPosition = new Vector3(0f, 0f, -60f);
            if(clone.GetComponent<UIAccumulatedDepth>() == null)
            {
                clone.AddComponent<UIAccumulatedDepth>().AdjustDepth(25);
            }
            this.cardInfoUI = clone.GetComponent<GuiCardInfoPopup>();
        }
        // The info popup starts hidden and in monster mode; the slot click handlers later show its
        // left and right halves.
        this.cardInfoUI.SetActiveObjectAll(false);
        this.cardInfoUI.IsMonsterMode = true;
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        {
            GameObject clone = AssetObject.CreateGameObject(monsterCardSellPopupUIPath, MonoSingleton<GuiFrame>.Instant.Anchor.transform, Vector3.one);
            yield return clone;
            clone.transform.localPosition = new Vector3(0f, 0f, -60f);
            if (clone.GetComponent<UIAccumulatedDepth>() == null)
            {
                clone.AddComponent<UIAccumulatedDepth>().AdjustDepth(40);
            }
            this.cardSellUI = clone.GetComponent<GuiMonsterSellPopup>();
        }
        this.cardSellUI.gameObject.SetActive(false);
        
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        {
            GameObject clone = AssetObject.CreateGameObject(cardChoicePopupUIPath, MonoSingleton<GuiFrame>.Instant.Anchor.transform, Vector3.one);
            yield return clone;
            clone.transform.localPosition = new Vector3(0f, 0f, -60f);
            if (clone.GetComponent<UIAccumulatedDepth>() == null)
            {
                clone.AddComponent<UIAccumulatedDepth>().AdjustDepth(20);
            }
            this.cardChoiceUI = clone.GetComponent<GuiChoicePopup>();
        }
        this.cardChoiceUI.gameObject.SetActive(false);
        
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

        // The mix-sell popup is created only if the card book exists and is parented to the book
        // rather than to the GUI anchor. SetManager(this) lets it call PushMixSellPopupClose back.
        if(cardBookUI != null)
        {
            GameObject clone = AssetObject.CreateGameObject(cardMixSellPopupPath, cardBookUI.transform, Vector3.one);
            yield return clone;
            clone.transform.localPosition = new Vector3(0f, 0f, -60f);
            if(clone.GetComponent<UIAccumulatedDepth>() == null)
            {
                clone.AddComponent<UIAccumulatedDepth>().AdjustDepth(20);
            }
            this.cardMixSellUI = clone.GetComponent<GuiSoulCardMixSellPopup>();
            this.cardMixSellUI.SetManager(this);
            this.cardMixSellUI.gameObject.SetActive(false);

            yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        }

        // Event handlers are attached only now that every UI field is assigned. SetBasicState then
        // fills the deck, slot count and wallet from account data.
        AttachEvent();
        SetBasicState();

        MonoSingleton<GuiFrame>.Instant.ShowBackButton(true);
        MonoSingleton<GuiFrame>.Instant.ShowNavigationButton(true);
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();

        MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Clear();
        // The tutorial is hooked up last, because its steps call TutorialFindGameObject, which
        // searches the UI created above.
        if(MonoSingleton<Tutorial>.Instant.IsPlaying)
        {
            MonoSingleton<Tutorial>.Instant.SetManager(this);
            MonoSingleton<Tutorial>.Instant.PlayCurrentStep();
        }

        MonoSingleton<JukeBox>.Instant.PlayBgm("BGM_03", true);
    }

    /// <summary>
    /// Unsubscribes before releasing resources so no network or click callback reaches this
    /// destroyed scene.
    /// </summary>
    void OnDestroy()
    {
        DettachEvent();
        DestoryResource();
    }

    /// <summary>
    /// Each subscription is guarded by Verify so a missing singleton is skipped rather than
    /// dereferenced. RegisterNetworkEvent comes from the NetworkSceneBehaviour base.
    /// </summary>
    private void AttachEvent()
    {
        if (MonoSingleton<GuiFrame>.Verify())
        {
            MonoSingleton<GuiFrame>.Instant.Camera.eventScreenClick += OnScreenClickObject;
        }
        if(MonoSingleton<NetworkSession>.Verify())
        {
            MonoSingleton<NetworkSession>.Instant.Event.rs_equip_update_event += On_rs_equip_update_event;
            MonoSingleton<NetworkSession>.Instant.Event.rs_equip_exchange_update_event += On_rs_equip_exchange_event;
            MonoSingleton<NetworkSession>.Instant.Event.rs_item_upgrade_event += On_rs_item_upgrade_event;
            MonoSingleton<NetworkSession>.Instant.Event.rs_combine_item_event += On_rs_combine_item;
            MonoSingleton<NetworkSession>.Instant.Event.rs_item_sell_event += On_rs_item_sell_event;
            MonoSingleton<NetworkSession>.Instant.Event.rs_item_list_sell_event += On_rs_item_list_sell_event;
            MonoSingleton<NetworkSession>.Instant.Event.rs_user_update_event += On_rs_user_update;
            MonoSingleton<NetworkSession>.Instant.Event.rs_purchase_item_event += On_rs_direct_buy_event;
            MonoSingleton<NetworkSession>.Instant.Event.rs_error_event += On_rs_error_event;
        }
        this.RegisterNetworkEvent();
    }
    
    /// <summary>
    /// Mirrors AttachEvent handler for handler; a handler added there but not removed here would
    /// keep this destroyed scene referenced by the session's events.
    /// </summary>
    private void DettachEvent()
    {
        if (MonoSingleton<GuiFrame>.Verify())
        {
            MonoSingleton<GuiFrame>.Instant.Camera.eventScreenClick -= OnScreenClickObject;
        }
        if (MonoSingleton<NetworkSession>.Verify())
        {
            MonoSingleton<NetworkSession>.Instant.Event.rs_equip_update_event -= On_rs_equip_update_event;
            MonoSingleton<NetworkSession>.Instant.Event.rs_equip_exchange_update_event -= On_rs_equip_exchange_event;
            MonoSingleton<NetworkSession>.Instant.Event.rs_item_upgrade_event -= On_rs_item_upgrade_event;
            MonoSingleton<NetworkSession>.Instant.Event.rs_combine_item_event -= On_rs_combine_item;
            MonoSingleton<NetworkSession>.Instant.Event.rs_item_sell_event -= On_rs_item_sell_event;
            MonoSingleton<NetworkSession>.Instant.Event.rs_item_list_sell_event -= On_rs_item_list_sell_event;
            MonoSingleton<NetworkSession>.Instant.Event.rs_user_update_event -= On_rs_user_update;
            MonoSingleton<NetworkSession>.Instant.Event.rs_purchase_item_event -= On_rs_direct_buy_event;
            MonoSingleton<NetworkSession>.Instant.Event.rs_error_event -= On_rs_error_event;
        }
        this.UnregisterNetworkEvent();
    }

    /// <summary>
    /// Clears the GuiFrame, restores its back button and resets the account's HaveNewSoulCard flag
    /// on leaving the scene.
    /// </summary>
    private void DestoryResource()
    {
        if(MonoSingleton<GuiFrame>.Verify())
        {
            MonoSingleton<GuiFrame>.Instant.Clear();
            MonoSingleton<GuiFrame>.Instant.ChangeBackButton(true);
        }
        if (MonoSingleton<NetworkSession>.Verify())
        {
            MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.HaveNewSoulCard = false;
        }
    }

    /// <summary>
    /// Refreshes the card book from account data; it is called once at the end of Start.
    /// </summary>
    private void SetBasicState()
    {
        this.cardBookUI.UpdateCardDeck();
        this.cardBookUI.UpdateSlotCount();
        this.cardBookUI.UpdateLabelWallet();
    }

    /// <summary>
    /// Every step is null- or Verify-guarded, so this is callable from the popup, Back/Home,
    /// list-sell responses and reconnects alike. It restores the back button that the RightMix
    /// branch of OnScreenClickObject switched off.
    /// </summary>
    public void PushMixSellPopupClose()
    {
        if(cardMixSellUI != null)
        {
            this.cardMixSellUI.gameObject.SetActive(false);
        }
        if(cardBookUI != null)
        {
            cardBookUI.SetActiveMixSellExplain(false);
            cardBookUI.SendGernerateMessageForDragPanel();
        }
        if(MonoSingleton<GuiFrame>.Verify())
        {
            MonoSingleton<GuiFrame>.Instant.ChangeBackButton(true);
        }
    }

    /// <summary>
    /// Dispatches on the clicked object's name: exact names for buttons and prefixes for card
    /// slots. Only the first matching branch runs. PushedButton is called after the chain for every
    /// click, so a tutorial step completes whichever branch handled its target.
    /// </summary>
    void OnScreenClickObject(GameObject obj)
    {
        // While the mix-sell popup is open, Back and Home only close it; otherwise they leave for
        // the main lobby.
        if(obj.name.Equals("ibtn_Dashboard_Back") || obj.name.Equals("ibtn_Dashboard_Home"))
        {
            if(IsActiveMixSellPopup)
            {
                this.PushMixSellPopupClose();
            }
            else
            {
                MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.MainLobbyScene);
            }
        }
        else if(obj.name.StartsWith("PetSlotUI_"))
        {
            OnLeftItemSlotClick(obj);
        }
        else if(obj.name.StartsWith("dragItem_"))
        {
            OnRightItemSlotClick(obj);
        }
        else if(obj.name.Equals("2.ibtn_LeftLift"))
        {
            // Unequips the left card by sending 0 as the new card ID for its slot, using the same
            // argument order as On_rq_equip_update in On_rs_TweenReplace. Only EquipSlot > 1 sends
            // anything: a card in slot 1 produces no request, a card in slot 2 produces (3, 0, 2,
            // its ID). The popup closes either way.
            SoulCardData targetLeft = cardInfoUI.GetControlLeftCard().GetComponent<GuiCardDataSet>().monsterData;
            if(targetLeft != null)
            {
                if(targetLeft.EquipSlot > 1)
                {
                    if(MonoSingleton<Tutorial>.Instant.IsPlaying)
                    {
                        MonoSingleton<Tutorial>.Instant.On_rq_equip_update(3, 0 , targetLeft.EquipSlot, targetLeft.ID);
                    }
                    else
                    {
                        MonoSingleton<NetworkSession>.Instant.On_rq_equip_update(3, 0, targetLeft.EquipSlot, targetLeft.ID);
                    }
                }
            }
            cardInfoUI.SetActiveObjectAll(false);
        }
        else if(obj.name.Equals("1.ibtn_RightSell"))
        {
            // Opens the sell popup for the right-side card, priced from its Spec, only when that
            // card is on display.
            if(cardInfoUI.GetControlRightCard().gameObject.activeSelf)
            {
                SoulCardData targetRight = cardInfoUI.GetCurrentSoulCardData(cardInfoUI.RightCardID);
                cardSellUI.gameObject.SetActive(true);
                cardSellUI.SetSellSlot(targetRight);
                this.cardSellUI.SetSellLabel(targetRight.Spec.price.ToString());
            }
        }
        else if(obj.name.Equals("ibtn_SellPopup_OK"))
        {
            // Sends a sell request for one copy of the right-side card and closes the info popup;
            // the result arrives in On_rs_item_sell_event.
            if(cardInfoUI.GetControlRightCard().GetComponent<GuiCardDataSet>().gameObject.activeSelf)
            {
                SoulCardData targetRight = cardInfoUI.GetCurrentSoulCardData(cardInfoUI.RightCardID);
                MonoSingleton<NetworkSession>.Instant.On_rq_item_sell(3, targetRight.ID, 1);
                cardInfoUI.SetActiveObjectAll(false);
            }
        }
        else if(obj.name.Equals("3.ibtn_RightReplece"))
        {
            OnEquipAndReplace();
        }
        else if(obj.name.Equals("3.ibtn_LeftReinforce") || obj.name.Equals("4.ibtn_RightReinforce"))
        {
            // Takes the card ID from whichever reinforce button was pressed. A non-positive ID
            // means no card on that side and is ignored; otherwise the card goes into the book's
            // socket.
            int reinforceID = 0;
            if(obj.name.Equals("3.ibtn_LeftReinforce"))
            {
                reinforceID = cardInfoUI.LeftCardID;
            }
            else
            {
                reinforceID = cardInfoUI.RightCardID;
            }
            if(reinforceID > 0)
            {
                SoulCardData targetData = cardInfoUI.GetCurrentSoulCardData(reinforceID);
                cardBookUI.InsertSoulCardInSocket(targetData);
                cardInfoUI.SetActiveObjectAll(false);
            }
        }
        else if(obj.name.Equals("4.ibtn_Popup_Ok"))
        {
            // Requires a selected item and a positive count, then checks gold against unit cost
            // times count. Example: 500 per item × 3 = 1500, so 1400 gold opens the message dialog
            // and 1500 sends the upgrade. The blind is locked before the request and unlocked by
            // On_rs_item_upgrade_event or On_rs_error_event.
            if(cardChoiceUI.SelectItemID > 0 && cardChoiceUI.SelectItemCount > 0)
            {
                if(MonoSingleton<NetworkSession>.Instant.Data.Account.Gold >= cardChoiceUI.SelectItemNeedGold * cardChoiceUI.SelectItemCount)
                {
                    MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock(0.0f);
                    if(MonoSingleton<Tutorial>.Instant.IsPlaying)
                    {
                        MonoSingleton<Tutorial>.Instant.On_rq_item_upgrade(
                            3,
                            MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID,
                            cardBookUI.InsertedSoulCardID,
                            1,
                            cardChoiceUI.SelectItemID,
                            cardChoiceUI.SelectItemCount
                            );
                    }
                    else
                    {
                        MonoSingleton<NetworkSession>.Instant.On_rq_item_upgrade(
                            3,
                            MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID,
                            cardBookUI.InsertedSoulCardID,
                            1,
                            cardChoiceUI.SelectItemID,
                            cardChoiceUI.SelectItemCount
                            );
                    }
                }
                else
                {
                    string message = Localization.instance.Get("10046");
                    string spinner = Localization.instance.Get("50003");
                    MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(
                        gameObject,
                        "OnResetButtonCallBack",
                        message,
                        spinner,
                        MESSAGE_TYPE.TYPE_OK);
                }
            }
        }
        else if(obj.name.Equals("ibtn_Reinforce_SceenUI"))
        {
            // Opens the growth-item choice popup for whichever card is in the book's socket.
            cardInfoUI.SetActiveObjectAll(false);
            OnChoicePopup(cardBookUI.InsertedSoulCardID);
        }
        else if(obj.name.Equals("ibtn_Synthesize_SceenUI"))
        {
            cardInfoUI.SetActiveObjectAll(false);

            // A card with EquipSlot > 0 is refused with a dialog whose callback OnSynthesizeError
            // empties the socket. A card not found (null) is not refused and goes straight to the
            // synth popup.
            SoulCardData targetData = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(cardBookUI.InsertedSoulCardID);
            if(targetData != null && targetData.EquipSlot > 0)
            {
                MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, "OnSynthesizeError", Localization.instance.Get("10290"), Localization.instance.Get("10291"), MESSAGE_TYPE.TYPE_NO_BUTTON);
            }
            else
            {
                cardBookUI.SetActiveSynthPopup(true);
                cardBookUI.SetSynthPopupSlot(cardBookUI.InsertedSoulCardID);
            }
        }
        else if(obj.name.Equals("2.ibtn_RightMix") && this.cardMixSellUI != null)
        {
            // Opens mix-sell mode on the right-side card: the info popup is hidden, the socket
            // emptied and the back button switched off until PushMixSellPopupClose restores it.
            SoulCardData targetData = cardInfoUI.GetControlRightCard().GetComponent<GuiCardDataSet>().monsterData;
            if(targetData != null)
            {
                this.cardMixSellUI.OpenMixSellPopup(targetData);
                cardInfoUI.SetActiveObjectAll(false);
                cardBookUI.SetActiveMixSellExplain(true);
                cardBookUI.LiftSoulCardInSocket();
                if(MonoSingleton<GuiFrame>.Verify())
                {
                    MonoSingleton<GuiFrame>.Instant.ChangeBackButton(false);
                }
            }
        }
        this.PushedButton(obj);
    }

    /// <summary>
    /// Called by name from the MessageDlg opened in the synthesize branch, so renaming it breaks
    /// that dialog's callback.
    /// </summary>
    void OnSynthesizeError()
    {
        cardBookUI.LiftSoulCardInSocket();
    }

    /// <summary>
    /// Works in two modes. Outside mix-sell, an equipped card (EquipSlot != 0) is shown on the left
    /// via OnLeftItemSlotClick and an unequipped one fills the right panel. In mix-sell mode, the
    /// click toggles the card in or out of the selection instead.
    /// </summary>
    void OnRightItemSlotClick(GameObject target)
    {
        SoulCardData targetData = target.GetComponent<GuiCardDataSet>().monsterData;
        if(targetData != null)
        {
            if(!IsActiveMixSellPopup)
            {
                MonoSingleton<JukeBox>.Instant.Play("UI_16", false);
                if(targetData.EquipSlot != 0)
                {
                    OnLeftItemSlotClick(targetData);
                }
                else
                {
                    cardInfoUI.SetActiveRightCardInfoUI(true);
                    cardInfoUI.SetActiveRightCard(true);
                    cardInfoUI.SetActiveButtonRightMixSell(true);
                    // The card's new flag is cleared before the drag panel is regenerated, so the
                    // list redraws without its new marker.
                    targetData.NewItemForSlot = false;
                    cardBookUI.SendGernerateMessageForDragPanel();
                    cardInfoUI.SetIDRightCard(targetData);
                    cardInfoUI.GetControlRightCard().GetComponent<GuiCardDataSet>().AssignMonsterCard(targetData, true);
                    cardInfoUI.GetControlRightCard().GetComponent<GuiCardControlAux>().SetActiveNewIcon(false);

                    // Current level comes from Data.Spec and the cap from Spec. Below the cap the
                    // button shows 10244, at the cap a NonUpgrade card hides the button, and any
                    // other capped card shows 10240. Example: level 5 of 10 gives 10244.
                    if (targetData.Data.Spec.level >= targetData.Spec.maxLevel)
                    {
                        if (targetData.NonUpgrade)
                        {
                            cardInfoUI.SetActiveButtonRightReinforce(false);
                        }
                        else
                        {
                            cardInfoUI.SetActiveButtonRightReinforce(true);
                            cardInfoUI.SetLabelButtonRightReinforce(Localization.instance.Get("10240"));
                        }
                    }
                    else
                    {
                        cardInfoUI.SetActiveButtonRightReinforce(true);
                        cardInfoUI.SetLabelButtonRightReinforce(Localization.instance.Get("10244"));
                    }

                    // With three or more cards equipped, the label is 10047 and the replace flag
                    // is true only while a left card is open to swap with. With fewer, the label
                    // is 10047 or 10102 by whether a left card is open, and the flag is always
                    // true.
                    if(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSoulCardDataCount() >= 3)
                    {
                        cardInfoUI.SetLabelButtonRightReplace(Localization.instance.Get("10047"));
                        if(cardInfoUI.GetControlLeftCard().gameObject.activeSelf)
                        {
                            cardInfoUI.DisableButtonRightReplace(true);
                        }
                        else
                        {
                            cardInfoUI.DisableButtonRightReplace(false);
                        }
                    }
                    else
                    {
                        if(cardInfoUI.GetControlLeftCard().gameObject.activeSelf)
                        {
                            cardInfoUI.SetLabelButtonRightReplace(Localization.instance.Get("10047"));
                        }
                        else
                        {
                            cardInfoUI.SetLabelButtonRightReplace(Localization.instance.Get("10102"));
                        }
                        cardInfoUI.DisableButtonRightReplace(true);
                    }

                    // When both sides are open, each right-card stat label is set from the right
                    // value and the matching left value, for comparison.
                    if(cardInfoUI.GetControlLeftCard().gameObject.activeSelf)
                    {
                        SoulCardData leftSoulData = cardInfoUI.GetControlLeftCard().GetComponent<GuiCardDataSet>().monsterData;
                        SoulCardData rightSoulData = cardInfoUI.GetControlRightCard().GetComponent<GuiCardDataSet>().monsterData;
                        GuiCardControl rightCardControl = cardInfoUI.GetControlRightCard().GetComponent<GuiCardControl>();
                        rightCardControl.SetLabelSpecAtk(rightSoulData.Data.Spec.ability.attack, leftSoulData.Data.Spec.ability.attack);
                        rightCardControl.SetLabelSpecDef(rightSoulData.Data.Spec.ability.defence, leftSoulData.Data.Spec.ability.defence);
                        rightCardControl.SetLabelSpecHp(rightSoulData.Data.Spec.ability.health, leftSoulData.Data.Spec.ability.health);
                    }
                }
            }
            else
            {
                // Locked slots are ignored. A selected card is removed and an unselected one
                // added, and the drag panel redraws only when the popup reports the change. A
                // refused add shows error dialog -5.
                GuiItemSlotControl itemSlotControl = target.GetComponent<GuiItemSlotControl>();
                if(!itemSlotControl.IsLockState)
                {
                    if(cardMixSellUI.IsContainData(targetData))
                    {
                        if(cardMixSellUI.PopMixSellData(targetData))
                        {
                            cardBookUI.SendGernerateMessageForDragPanel();
                        }
                    }
                    else
                    {
                        if(cardMixSellUI.PushMixSellData(targetData))
                        {
                            cardBookUI.SendGernerateMessageForDragPanel();
                        }
                        else
                        {
                            MonoSingleton<MessageDlg>.Instant.SetErrorMessageDlg(-5);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unwraps the slot's card data and forwards to the SoulCardData overload, which handles null.
    /// </summary>
    void OnLeftItemSlotClick(GameObject target)
    {
        SoulCardData targetData = target.GetComponent<GuiCardDataSet>().monsterData;
        OnLeftItemSlotClick(targetData);
    }

    /// <summary>
    /// Fills the left panel with an equipped card; null data does nothing. It uses the same
    /// reinforce-button rules as the right side. If the right panel is already open, the replace
    /// label becomes 10047 and the right card's stats are set against this card.
    /// </summary>
    void OnLeftItemSlotClick(SoulCardData leftData)
    {
        if(leftData != null)
        {
            MonoSingleton<JukeBox>.Instant.Play("UI_16", false);

            cardInfoUI.SetIDLeftCard(leftData.ID);
            leftData.NewItemForSlot = false;
            cardBookUI.SendGernerateMessageForDragPanel();
            cardInfoUI.SetActiveLeftCardInfoUI(true);
            cardInfoUI.SetActiveLeftCard(true);
            cardInfoUI.SetActiveButtonLeftLift(false);
            cardInfoUI.GetControlLeftCard().GetComponent<GuiCardDataSet>().AssignMonsterCard(leftData, true);
            cardInfoUI.GetControlLeftCard().GetComponent<GuiCardControlAux>().SetActiveNewIcon(false);

            if (leftData.Data.Spec.level >= leftData.Spec.maxLevel)
            {
                if (leftData.NonUpgrade)
                {
                    cardInfoUI.SetActiveButtonLeftReinforce(false);
                }
                else
                {
                    cardInfoUI.SetActiveButtonLeftReinforce(true);
                    cardInfoUI.SetLabelButtonLeftReinforce(Localization.instance.Get("10240"));
                }
            }
            else
            {
                cardInfoUI.SetActiveButtonLeftReinforce(true);
                cardInfoUI.SetLabelButtonLeftReinforce(Localization.instance.Get("10244"));
            }
            if(cardInfoUI.GetControlRightCard().gameObject.activeSelf)
            {
                cardInfoUI.DisableButtonRightReplace(true);
                cardInfoUI.SetLabelButtonRightReplace(Localization.instance.Get("10047"));
                SoulCardData leftSoulData = cardInfoUI.GetControlLeftCard().GetComponent<GuiCardDataSet>().monsterData;
                SoulCardData rightSoulData = cardInfoUI.GetControlRightCard().GetComponent<GuiCardDataSet>().monsterData;
                GuiCardControl rightCardControl = cardInfoUI.GetControlRightCard().GetComponent<GuiCardControl>();
                rightCardControl.SetLabelSpecAtk(rightSoulData.Data.Spec.ability.attack, leftSoulData.Data.Spec.ability.attack);
                rightCardControl.SetLabelSpecDef(rightSoulData.Data.Spec.ability.defence, leftSoulData.Data.Spec.ability.defence);
                rightCardControl.SetLabelSpecHp(rightSoulData.Data.Spec.ability.health, leftSoulData.Data.Spec.ability.health);
            }
        }
    }

    void OnEquipAndReplace()
    {
        // The direct-equip path runs only with fewer than three cards equipped and no left card
        // shown; otherwise the swap path below runs.
        if(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSoulCardDataCount() < 3
            && !cardInfoUI.GetControlLeftCard().gameObject.activeSelf)
        {
            int targetEmptySlot = 0;
            // Scans slots 0 to 2 for the first empty one and sends its 1-based number. Example:
            // slot 0 filled and slot 1 empty gives targetEmptySlot 2. If no slot is found empty,
            // the value stays 0.
            for(int i = 0; i < 3; ++i)
            {
                if(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSoulCardData((AvatarData.MonsterSlot)i) == null)
                {
                    targetEmptySlot = i + 1;
                    break;
                }
            }

            int targetToReplace = cardInfoUI.GetControlRightCard().GetComponent<GuiCardDataSet>().monsterData.ID;
            if(MonoSingleton<Tutorial>.Instant.IsPlaying)
            {
                MonoSingleton<Tutorial>.Instant.On_rq_equip_update(3, targetToReplace, targetEmptySlot, 0);
            }
            else
            {
                MonoSingleton<NetworkSession>.Instant.On_rq_equip_update(3, targetToReplace, targetEmptySlot, 0);
            }
            cardInfoUI.SetActiveObjectAll(false);
        }
        else
        {
            SoulCardData leftSoulData = cardInfoUI.GetControlLeftCard().GetComponent<GuiCardDataSet>().monsterData;
            SoulCardData rightSoulData = cardInfoUI.GetControlRightCard().GetComponent<GuiCardDataSet>().monsterData;

            // Stores the swap for On_rs_TweenReplace: the right card goes into the left card's
            // slot, replacing the left card.
            newEquipID = rightSoulData.ID;
            setEquipSlot = leftSoulData.EquipSlot;
            currentEquipID = leftSoulData.ID;

            cardInfoUI.SetActiveLeftCardEquipSign(false);
            cardInfoUI.SetActiveLeftCardInfoUI(false);
            cardInfoUI.SetActiveRightCardInfoUI(false);

            // Both cards shrink toward near-zero scale over 0.2 s while sliding, the left one only
            // if it is shown. The request is sent only after the right card's tween ends.
            if(cardInfoUI.GetControlLeftCard().gameObject.activeSelf)
            {
                GameObject targetLeftObj = cardInfoUI.GetControlLeftCard().gameObject;
                TweenPosition.Begin(
                    targetLeftObj,
                    0.2f,
                    new Vector3(130f, 0f, 0f));

                TweenScale.Begin(
                    targetLeftObj,
                    0.2f,
                    Vector3.one * 0.0001f);
            }

            GameObject targetObj = cardInfoUI.GetControlRightCard().gameObject;
            TweenPosition.Begin(
                targetObj,
                0.2f, 
                new Vector3(-180f, 0f, 0f));

            TweenScale tweenScale = TweenScale.Begin(
                targetObj,
                0.2f, 
                Vector3.one * 0.0001f);
            // The tween calls On_rs_TweenReplace by name on this GameObject, so renaming that
            // method silently drops the equip request. The blind locks input until a response
            // arrives.
            tweenScale.callWhenFinished = "On_rs_TweenReplace";
            tweenScale.eventReceiver = gameObject;

            MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock(0.0f);
        }
    }

    /// <summary>
    /// Looks up the card by ID and hands it to the choice popup before CreateDragItem builds the
    /// popup's item list; an ID not in the inventory passes null.
    /// </summary>
    void OnChoicePopup(int reinforceID)
    {
        MonoSingleton<JukeBox>.Instant.Play("UI_16", false);
        MonsterInventory targetList = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory;

        cardInfoUI.SetActiveObjectAll(false);
        cardChoiceUI.gameObject.SetActive(true);
        cardChoiceUI.SetTargetSlot(targetList.FindDataByID(reinforceID));
        cardChoiceUI.CreateDragItem();
    }

    /// <summary>
    /// Sends the swap stored by OnEquipAndReplace, then zeroes the fields. It removes every
    /// UITweener left on both info cards, which otherwise would stay attached to them.
    /// </summary>
    void On_rs_TweenReplace()
    {
        if(MonoSingleton<Tutorial>.Instant.IsPlaying)
        {
            MonoSingleton<Tutorial>.Instant.On_rq_equip_update(
                3,
                newEquipID, 
                setEquipSlot, 
                currentEquipID);
        }
        else
        {
            MonoSingleton<NetworkSession>.Instant.On_rq_equip_update(
                3,
                newEquipID, 
                setEquipSlot, 
                currentEquipID);
        }
        newEquipID = 0;
        currentEquipID = 0;
        setEquipSlot = 0;

        if(cardInfoUI != null && cardInfoUI.GetControlLeftCard() != null && cardInfoUI.GetControlRightCard())
        {
            foreach(UITweener tweener in cardInfoUI.GetControlLeftCard().GetComponents<UITweener>())
            {
                GameObject.Destroy(tweener);
            }
            foreach(UITweener tweener in cardInfoUI.GetControlRightCard().GetComponents<UITweener>())
            {
                GameObject.Destroy(tweener);
            }
        }
    }

    /// <summary>
    /// Works through cardBookUI.AutoEquipList one entry per response. Each response sends the head
    /// entry's request and removes it, and only a response with the list empty refreshes the book
    /// and clears the blind. Example: two entries take three responses before the refresh. The
    /// response content itself is not read.
    /// </summary>
    void On_rs_equip_update_event(rs_equip_update Protocol)
    {
        if(cardBookUI.AutoEquipList.Count > 0)
        {
            if(MonoSingleton<Tutorial>.Instant.IsPlaying)
            {
                MonoSingleton<Tutorial>.Instant.On_rq_equip_update(
                    3, 
                    cardBookUI.AutoEquipList[0].ID, 
                    cardBookUI.AutoEquipList[0].EquipSlot, 
                    cardBookUI.AutoEquipList[0].LiftID);
            }
            else
            {
                MonoSingleton<NetworkSession>.Instant.On_rq_equip_update(
                    3, 
                    cardBookUI.AutoEquipList[0].ID, 
                    cardBookUI.AutoEquipList[0].EquipSlot, 
                    cardBookUI.AutoEquipList[0].LiftID);
            }
            if(cardBookUI.AutoEquipList.Count > 0)
            {
                cardBookUI.AutoEquipList.RemoveAt(0);
            }
        }
        else
        {
            cardBookUI.UpdateCardDeck();
            cardBookUI.SendGernerateMessageForDragPanel();
            cardInfoUI.SetActiveObjectAll(false);
            MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
        }
    }

    void On_rs_equip_exchange_event(rs_equip_exchange_update Protocol)
    {
        // The blind unlocks first so even a failed exchange frees input. Only result 1 goes on,
        // and during a tutorial nothing is refreshed here.
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
        if ( Protocol.result != 1 )
            return;

        if(MonoSingleton<Tutorial>.Instant.IsPlaying)
        {
            return;
        }
        else
        {
            cardBookUI.UpdateCardDeck();
            cardBookUI.SendGernerateMessageForDragPanel();
        }
    }

    /// <summary>
    /// Refreshes the deck and puts the upgraded card's updated inventory data back in the socket.
    /// The reinforce result is shown with the item card prefab loaded during Start.
    /// </summary>
    void On_rs_item_upgrade_event(rs_item_upgrade Protocol)
    {
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
        cardBookUI.UpdateCardDeck();
        cardBookUI.SendGernerateMessageForDragPanel();
        cardBookUI.RenewSoulCardInSocket(MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(Protocol.upgradeItemID));
        cardBookUI.ShowReinforceCard((GameObject)ScriptSingleton<AssetFiles>.Instant.LoadAsset("GUI/ItemCardUI(New).prefab"),
            MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(Protocol.upgradeItemID));
        MonoSingleton<JukeBox>.Instant.Play("MOB_SUCCESS_01", false);
    }

    /// <summary>
    /// Empties the socket, refreshes deck and slot count, then spawns the compose prefab showing
    /// the combined card looked up by the response's itemID.
    /// </summary>
    void On_rs_combine_item(rs_combine_item Protocol)
    {
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
        cardBookUI.LiftSoulCardInSocket();
        cardBookUI.UpdateCardDeck();
        cardBookUI.UpdateSlotCount();
        
        SoulCardData targetData = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(Protocol.itemID);
        GameObject clone = AssetObject.CreateGameObject(
            stringComposePrefab,
            transform,
            true,
            Vector3.one);
        ComposeExtract composeExtract = clone.GetComponent<ComposeExtract>();
        composeExtract.AssignSoulCard(targetData);
        MonoSingleton<JukeBox>.Instant.Play("MOB_SUCCESS_01", false);
    }

    /// <summary>
    /// Only result 1 produces any reaction; other results are ignored here. If the sold card was in
    /// the socket, it is lifted out before the panel and count refresh.
    /// </summary>
    void On_rs_item_sell_event(rs_item_sell Protocol)
    {
        string spinner = Localization.instance.Get("10044");
        string desc = Localization.instance.Get("10097");

        switch (Protocol.result)
        {
            case 1:
            {
                if(cardBookUI.InsertedSoulCardID == Protocol.sellItemID)
                {
                    cardBookUI.LiftSoulCardInSocket();
                }
                MonoSingleton<JukeBox>.Instant.Play("UI_18", false);
                cardBookUI.SendGernerateMessageForDragPanel();
                cardBookUI.UpdateSlotCount();
                MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(
                    gameObject, 
                    "OnResetButtonCallBack", 
                    spinner, 
                    desc, 
                    MESSAGE_TYPE.TYPE_OK);
            }
            break;
        }
    }

    /// <summary>
    /// Closes the popup first, then sums prices of entries with result 0 and remaining amount 0,
    /// removing each from local inventory. Example: results [0,0,2], remaining [0,1,0] and prices
    /// 100, 200, 300 give total 100. Entries that fail either test add nothing.
    /// </summary>
    void On_rs_item_list_sell_event(rs_item_list_sell Protocol)
    {
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
        this.PushMixSellPopupClose();
        long totalSellGoldAmount = 0;
        for(int i = 0; i < Protocol.result.Count; ++i)
        {
            if (Protocol.result[i] == 0)
            {
                SoulCardData targetData = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(Protocol.sellItemID[i]);
                if(Protocol.curSellItemAmount[i] == 0)
                {
                    totalSellGoldAmount += targetData.Spec.price;
                    MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.RemoveData(targetData);
                }
            }
        }
        if(totalSellGoldAmount > 0)
        {
            MonoSingleton<JukeBox>.Instant.Play("UI_18", false);
            // The shown gain is curGold minus the popup's SavedTotalGoldAmount, and 10428 formats
            // gain over summed prices. Example: saved 1000, current 1250, total 100 gives ×250 and
            // a ratio of 2.5.
            long currentPlayerGoldAmount = (long)Protocol.curGold;
            long goldDelta = (long)(currentPlayerGoldAmount-cardMixSellUI.SavedTotalGoldAmount);
            string spinner = Localization.instance.Get("10427");
            string goldDeltaStr = " x" + GlobalUtility.Add2Comma((double)goldDelta);
            string desc = "[ffb400]" + Localization.instance.Get("600003") + "[-] " + goldDeltaStr;
            desc += "\n\n" + string.Format(Localization.instance.Get("10428"), (float)goldDelta / (float)totalSellGoldAmount);
            MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(
                gameObject,
                string.Empty,
                spinner,
                desc,
                MESSAGE_TYPE.TYPE_NO_BUTTON);
        }
        else
        {
            string spinner = Localization.instance.Get("50038");
            string desc = Localization.instance.Get("10098");
            MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(
                gameObject,
                string.Empty,
                spinner,
                desc,
                MESSAGE_TYPE.TYPE_NO_BUTTON);
        }
        // The saved amount is reset after every list sale, whether it succeeded or not, so the
        // next sale starts from 0.
        cardMixSellUI.SavedTotalGoldAmount = 0;
        cardBookUI.SendGernerateMessageForDragPanel(true);
        cardBookUI.UpdateSlotCount();
    }

    /// <summary>
    /// Re-reads slot count and wallet whenever the server pushes user data.
    /// </summary>
    void On_rs_user_update(rs_user_update Protocol)
    {
        cardBookUI.UpdateSlotCount();
        cardBookUI.UpdateLabelWallet();
    }

    /// <summary>
    /// Only shop index 10005 is handled. While PurchasePacket verifies, the same purchase is resent
    /// with the blind and spinner on and the resend count lowered. Otherwise the spinner stops, the
    /// packet resets and a dialog opens. The drag panel is regenerated for every purchase response.
    /// </summary>
    void On_rs_direct_buy_event(rs_purchase_item Protocol)
    {
        if(Protocol.shopIndex == 10005)
        {
            if(GlobalUtility.PurchasePacket.IsVerify())
            {
                MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
                MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Play(this);
                MonoSingleton<NetworkSession>.Instant.On_rq_purchase_item(
                    GlobalUtility.PurchasePacket.index, 
                    GlobalUtility.PurchasePacket.paymentOrder, 
                    GlobalUtility.PurchasePacket.choiceGacha, 
                    GlobalUtility.PurchasePacket.saleIndex,
                    GlobalUtility.PurchasePacket.cost);
                GlobalUtility.PurchasePacket.DownReSendCount();
            }
            else
            {
                MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
                MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Stop(this);
                MonoSingleton<JukeBox>.Instant.Play("UI_18", false);
                GlobalUtility.PurchasePacket.Reset();
                MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(
                    gameObject,
                    string.Empty,
                    Localization.instance.Get("10271"),
                    Localization.instance.Get("50044"),
                    MESSAGE_TYPE.TYPE_NO_BUTTON);
            }
        }
        cardBookUI.SendGernerateMessageForDragPanel();
    }

    /// <summary>
    /// Any server error unlocks the blind, so requests that locked it do not leave the screen
    /// frozen.
    /// </summary>
    void On_rs_error_event(rs_error Protocol)
    {
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
    }

    /// <summary>
    /// Unlocks input and restores a neutral screen on reconnect.
    /// </summary>
    protected override void NetworkReconnected()
    {
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();

        // 다시 connect한 상황
        cardInfoUI.SetActiveObjectAll(false);
        // Every popup is closed and the socket emptied before the deck is rebuilt and resorted, so
        // nothing still shows state from before the reconnect.
        cardChoiceUI.gameObject.SetActive(false);
        cardSellUI.gameObject.SetActive(false);
        this.PushMixSellPopupClose();
        cardBookUI.SendGernerateMessageForDragPanel();
        cardBookUI.LiftSoulCardInSocket();
        cardBookUI.UpdateCardDeck();
        cardBookUI.ReSort();
    }

    /// <summary>
    /// Finds a tutorial target by substring of its name and, for most targets, attaches a
    /// TutorialBox sized to its BoxCollider. Only the fallback branch skips the box. The object is
    /// returned even without a collider, and null is returned when nothing is found.
    /// </summary>
    public GameObject TutorialFindGameObject(string targetName)
    {
        if(targetName.Contains("dragItem"))
        {
            GameObject dragPanelRoot = AssetObject.FindGameObject(cardBookUI.gameObject, "DragPanel_All_Root");
            if(dragPanelRoot != null)
            {
                GameObject targetObj = AssetObject.FindGameObject(dragPanelRoot, targetName);
                if(targetObj != null)
                {
                    TutorialBox tutorialBox = AssetObject.InsertComponent<TutorialBox>(targetObj);
                    if(tutorialBox != null)
                    {
                        BoxCollider boxCollider = AssetObject.FindComponent<BoxCollider>(targetObj);
                        if(boxCollider != null)
                        {
                            // Inventory targets get a fixed y of 210 and x shifted left by 70.
                            // Example: local x 100 places the box at (30, 210, 0).
                            tutorialBox.position = new Vector3(
                                targetObj.transform.localPosition.x - 70f,
                                210f,
                                0f);
                            tutorialBox.scale = boxCollider.size;
                        }
                    }
                    return targetObj;
                }
            }
        }
        else if(targetName.Contains("PetSlotUI_1"))
        {
            GameObject targetObj = AssetObject.FindGameObject(cardBookUI.gameObject, targetName);
            if(targetObj != null)
            {
                TutorialBox tutorialBox = AssetObject.InsertComponent<TutorialBox>(targetObj);
                if(tutorialBox != null)
                {
                    BoxCollider boxCollider = AssetObject.FindComponent<BoxCollider>(targetObj);
                    if(boxCollider != null)
                    {
                        // Box sits one collider width right and 0.7 heights up. Example: position
                        // (10, 20) with size (100, 50) gives (110, 55, 0).
                        float posX = targetObj.transform.localPosition.x + boxCollider.size.x;
                        float posY = targetObj.transform.localPosition.y + boxCollider.size.y * 0.7f;
                        tutorialBox.position = new Vector3(
                            posX,
                            posY,
                            0f);
                        tutorialBox.scale = boxCollider.size;
                    }
                }
                return targetObj;
            }   
        }
        else if(targetName.Contains("GrowthStone_1") || targetName.Contains("4.ibtn_Popup_Ok"))
        {
            GameObject targetObj = AssetObject.FindGameObject(cardChoiceUI.gameObject, targetName);
            if(targetObj != null)
            {
                TutorialBox tutorialBox = AssetObject.InsertComponent<TutorialBox>(targetObj);
                if(tutorialBox != null)
                {
                    BoxCollider boxCollider = AssetObject.FindComponent<BoxCollider>(targetObj);
                    if(boxCollider != null)
                    {
                        if(targetName.Contains("GrowthStone_1"))
                        {
                            GameObject parentObject = targetObj.transform.parent.gameObject;
                            if(parentObject != null)
                            {
                                // Growth stones are offset by their parent's position plus (50,
                                // 30). Example: local (0, 0) under a parent at (100, 40) gives
                                // (-150, -70, 0).
                                float posX = parentObject.transform.localPosition.x + 50f;
                                float posY = parentObject.transform.localPosition.y + 30f;
                                tutorialBox.position = targetObj.transform.localPosition - new Vector3(posX, posY, 0f);
                                tutorialBox.scale = boxCollider.size;
                            }
                        }
                        else
                        {
                            // The OK button's box is moved 50 left and 1.3 collider heights up.
                            tutorialBox.position = new Vector3(
                                targetObj.transform.localPosition.x - 50f,
                                targetObj.transform.localPosition.y + boxCollider.size.y * 1.3f,
                                0f);
                            tutorialBox.scale = boxCollider.size;
                        }
                    }
                }
                return targetObj;
            }
        }
        else
        {
            // Other names are looked up only inside CardInfoPopupUI under the GUI anchor, without
            // adding a box.
            GameObject targetParentObj = AssetObject.FindGameObject(MonoSingleton<GuiFrame>.Instant.Anchor, "CardInfoPopupUI");
            if(targetParentObj != null)
            {
                GameObject targetObj = AssetObject.FindGameObject(targetParentObj, targetName);
                if(targetObj != null)
                {
                    return targetObj;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// A non-empty actionName takes precedence: end1 and end2 clear the tutorial's manager actions
    /// and change to the tutorial scene, end1 passing an extra 1. Otherwise a listed actionTarget
    /// becomes the object PushedButton waits for. Any other name leaves the previous target
    /// unchanged.
    /// </summary>
    public void TutorialActionStart(string actionName, string actionTarget)
    {
        if(!string.IsNullOrEmpty(actionName))
        {
            if(actionName.Equals("end1"))
            {
                MonoSingleton<Tutorial>.Instant.ManagerActionClear();
                MonoSingleton<GuiFrame>.Instant.SceneChange(
                    BattleSword.Scene.TutorialScene, 1);
            }
            else if(actionName.Equals("end2"))
            {
                MonoSingleton<Tutorial>.Instant.ManagerActionClear();
                MonoSingleton<GuiFrame>.Instant.SceneChange(
                    BattleSword.Scene.TutorialScene);
            }
        }
        else if(!string.IsNullOrEmpty(actionTarget))
        {
            if(actionTarget.Equals("dragItem_0"))
            {
                this.tutorialTargetObject = this.TutorialFindGameObject(actionTarget);
            }
            else if(actionTarget.Equals("dragItem_1"))
            {
                this.tutorialTargetObject = this.TutorialFindGameObject(actionTarget);
            }
            else if(actionTarget.Equals("dragItem_2"))
            {
                this.tutorialTargetObject = this.TutorialFindGameObject(actionTarget);
            }
            else if(actionTarget.Equals("3.ibtn_RightReplece"))
            {
                this.tutorialTargetObject = this.TutorialFindGameObject(actionTarget);
            }
            else if(actionTarget.Equals("PetSlotUI_1"))
            {
                this.tutorialTargetObject = this.TutorialFindGameObject(actionTarget);
            }
            else if(actionTarget.Equals("3.ibtn_LeftReinforce"))
            {
                this.tutorialTargetObject = this.TutorialFindGameObject(actionTarget);
            }
            else if(actionTarget.Equals("GrowthStone_1"))
            {
                this.tutorialTargetObject = this.TutorialFindGameObject(actionTarget);
            }
            else if(actionTarget.Equals("4.ibtn_Popup_Ok"))
            {
                this.tutorialTargetObject = this.TutorialFindGameObject(actionTarget);
            }
        }
    }

    /// <summary>
    /// Set by TutorialActionStart and cleared in PushedButton when the click it waits for arrives.
    /// </summary>
    private GameObject tutorialTargetObject;

    /// <summary>
    /// Compares by reference with the clicked object. On a match it clears the target before
    /// calling ManagerActionFinish, so repeated clicks on the same object finish the step only
    /// once.
    /// </summary>
    public void PushedButton(GameObject touchObject)
    {
        if(touchObject == tutorialTargetObject)
        {
            tutorialTargetObject = null;
            MonoSingleton<Tutorial>.Instant.ManagerActionFinish();
        }
    }
}
