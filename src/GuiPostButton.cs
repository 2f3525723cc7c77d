/*
 * Runs the mailbox flow: it loads the popup, subscribes to post responses, and shows reward
 * presentations after posts are claimed. OnPost locks the blind and attaches the four
 * NetworkSession handlers. It then either requests the post list or, while reNewTimerPost is set,
 * passes a fresh rs_post_list_end to Call_rs_post_list_end instead of asking again. The list-end
 * handler clears the blind and shows the popup. A single-read response opens a dialog whose
 * callback plays an equipment or growth-stone card, or it goes straight to the gacha extraction
 * scene. A read-all response is resent while posts remain, and closing the popup detaches every
 * handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Callbacks the popup uses to reach its owner; GuiPostButton implements both.
/// </summary>
public interface GuiPostPopupManager
{
    /// <summary>
    /// Called from GuiPostPopup.OnClose, which runs on the close button and on popup cancel.
    /// </summary>
    void PushedPostCloseButton();
    void NetworkReconnected();
}

public class GuiPostButton : MonoBehaviour, GuiPostPopupManager
{
    /// <summary>
    /// True while the four NetworkSession handlers are subscribed. Attach and Dettach check it, so
    /// handlers are added at most once and removed only when they were added.
    /// </summary>
    private bool isActivePostEvent = false;
    /// <summary>
    /// Set when a post-list request goes out. While it is true, OnPost reuses the cached list
    /// instead of sending another request. StopPostTimer clears it, either after the 10 second
    /// expiry or on disable or reconnect.
    /// </summary>
    private bool reNewTimerPost = false;
    private GuiPostPopup postPopup = null;
    /// <summary>
    /// Started together with each post-list request; UpdateTimer measures the 10 second window from
    /// it.
    /// </summary>
    private SimpleTimer simpleTimerPost = new SimpleTimer();
    /// <summary>
    /// Item claimed by the last single read, remembered so the dialog callback can show its card.
    /// At most one of this and growthStoneItem is non-null.
    /// </summary>
    private ItemEquipmentData autoReinforceItem = null;
    private ItemGrowthStoneData growthStoneItem = null;
    /// <summary>
    /// First positive result code seen across read-all batches, where 0 means none yet. It is
    /// reported once the last batch returns and then reset to 0.
    /// </summary>
    private int postAllReadErrorCode = 0;

    void Start()
    {
        // Preloads the popup inactive, so a later ShowPostPopup usually only has to reactivate it.
        StartCoroutine(CreatePostPopup(false));
    }
    void OnDestroy()
    {
        // Removes the handlers so NetworkSession does not keep calling into a destroyed component.
        DettachPostEvent();
    }
    void OnDisable()
    {
        // Clears the fresh-list flag, so the first OnPost after re-enabling sends a new request.
        StopPostTimer();
    }
    public void PushedPostCloseButton()
    {
        // Handlers are detached before hiding; any post response after this is ignored until the
        // next OnPost. Assumes postPopup has finished loading.
        DettachPostEvent();
        postPopup.gameObject.SetActive(false);
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
        MonoSingleton<JukeBox>.Instant.Play("UI_17");
    }
    public void NetworkReconnected()
    {
        // Acts only while subscribed, i.e. while the mail flow is open. Stopping the timer forces
        // the next OnPost to refetch the list.
        if (isActivePostEvent)
        {
            StopPostTimer();
            PushedPostCloseButton();
        }
    }
    public void ShowPostPopup()
    {
        // Loads the popup already active if it does not exist yet; otherwise reactivates it and
        // refreshes the no-mail label.
        if (postPopup == null)
            StartCoroutine(CreatePostPopup(true));
        else
        {
            postPopup.gameObject.SetActive(true);
            postPopup.SetNomail();
        }
    }
    public IEnumerator CreatePostPopup(bool setActive)
    {
        string PostPopupPath = "GUI/MailPopup.prefab";
        // Queues the prefab and yields one frame at a time until AssetLoader reports loading
        // finished; only then can the component be taken from the cache.
        MonoSingleton<AssetLoader>.Instant.AddLoadList(PostPopupPath);
        MonoSingleton<AssetLoader>.Instant.StartLoading();
        while (MonoSingleton<AssetLoader>.Instant.IsLoading())
            yield return null;
        postPopup = MonoSingleton<GuiFrame>.Instant.LoadComponent<GuiPostPopup>(GuiFrame.Types.Cache, PostPopupPath, false);
        // z -370 and depth 185 place the popup; the card presentation later uses z -430 and depths
        // 209/210, which sit in front of it.
        postPopup.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -370.0f);
        postPopup.gameObject.AddComponent<UIAccumulatedDepth>().AdjustDepth(185);
        postPopup.gameObject.SetActive(setActive);
        // Lets the popup's close and cancel actions route back to PushedPostCloseButton.
        postPopup.SetManager(this);
    }
    public void OnPost(GameObject buttonObject)
    {
        postPopup.SetManager(this);
        // The blind stays locked until the list-end handler clears it.
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
        AttachPostEvent();
        // Example: a first press sends the request, sets the flag and starts the timer. A second
        // press before UpdateTimer sees 10 seconds elapsed takes the else branch and reuses the
        // list already held in the account data.
        if (!reNewTimerPost)
        {
            MonoSingleton<NetworkSession>.Instant.On_rq_post_list();
            reNewTimerPost = true;
            simpleTimerPost.Start();
        }
        else
            MonoSingleton<NetworkSession>.Instant.Event.Call_rs_post_list_end(new rs_post_list_end());

        // Marks new mail as seen before the broadcast, so listeners refreshing on OnUpdatePost
        // read the cleared flag.
        MonoSingleton<NetworkSession>.Instant.Data.Account.HasNewMail = false;
        UpdateParentStatus();
    }
    private void AttachPostEvent()
    {
        // If NetworkSession fails Verify, nothing is subscribed and the flag stays false, so
        // Dettach will also do nothing.
        if (MonoSingleton<NetworkSession>.Verify() && isActivePostEvent == false)
        {
            // Removal below uses new delegates of the same method and instance; C# delegate
            // equality compares target and method, so -= still finds these.
            MonoSingleton<NetworkSession>.Instant.Event.rs_post_list_end_event += new NetworkEvent.__rs_post_list_end(On_rs_post_list_end_event);
            MonoSingleton<NetworkSession>.Instant.Event.rs_read_post_event += new NetworkEvent.__rs_read_post(On_rs_read_post_event);
            MonoSingleton<NetworkSession>.Instant.Event.rs_read_post_all_event += new NetworkEvent.__rs_read_post_all(On_rs_read_post_event_all_event);
            MonoSingleton<NetworkSession>.Instant.Event.rs_error_event += new NetworkEvent.__rs_error(On_rs_error_event);
            isActivePostEvent = true;
        }
    }
    public void DettachPostEvent()
    {
        if (MonoSingleton<NetworkSession>.Verify() && isActivePostEvent == true)
        {
            MonoSingleton<NetworkSession>.Instant.Event.rs_post_list_end_event -= new NetworkEvent.__rs_post_list_end(On_rs_post_list_end_event);
            MonoSingleton<NetworkSession>.Instant.Event.rs_read_post_event -= new NetworkEvent.__rs_read_post(On_rs_read_post_event);
            MonoSingleton<NetworkSession>.Instant.Event.rs_read_post_all_event -= new NetworkEvent.__rs_read_post_all(On_rs_read_post_event_all_event);
            MonoSingleton<NetworkSession>.Instant.Event.rs_error_event -= new NetworkEvent.__rs_error(On_rs_error_event);
            isActivePostEvent = false;
        }
    }
    public void UpdateTimer()
    {
        // 우편정보 유효기간 타이머. 
        if (simpleTimerPost.IsExpired(10.0f))
            StopPostTimer();
    }
    public void StopPostTimer()
    {
        simpleTimerPost.Stop();
        reNewTimerPost = false;
    }
    private void UpdateParentStatus()
    {
        // NGUITools.Broadcast sends the OnUpdatePost message to every active game object, so any
        // listener with that method refreshes its post state.
        NGUITools.Broadcast("OnUpdatePost");
    }
    //protocol
    private void On_rs_post_list_end_event(rs_post_list_end Protocol)
    {
        // Ends the lock taken in OnPost, then shows, or creates, the popup.
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
        UpdateParentStatus();
        ShowPostPopup();
    }
    private void On_rs_read_post_event(rs_read_post Protocol)
    {
        // Looks up the post table row by the response's postType; if no row is found, only the
        // refresh and blind clear at the end run.
        BS_POST_INFO postInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_POST_INFO>(Protocol.postType);
        if (postInfo != null)
        {
            // Gacha posts skip the dialog and go straight to the extraction scene. Both stored
            // items are cleared so the dialog callback cannot replay an older card.
            if (postInfo.CheckAttribute(BS_POST_INFO.AttributeValues.PostGacha))
            {
                autoReinforceItem = null;
                growthStoneItem = null;
                ShowGachaDirection(Protocol);
            }
            else
            {
                // The claimed item is fetched from the inventory by its ID and kept by type; any
                // other type, or a missing item, clears both.
                ItemData itemData = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(Protocol.itemID);
                if (itemData != null && itemData.ItemType == ItemData.ItemTypes.Equipment)
                {
                    autoReinforceItem = (ItemEquipmentData)itemData;
                    growthStoneItem = null;
                }
                else if (itemData != null && itemData.ItemType == ItemData.ItemTypes.GrowthStone)
                {
                    autoReinforceItem = null;
                    growthStoneItem = (ItemGrowthStoneData)itemData;
                }
                else
                {
                    autoReinforceItem = null;
                    growthStoneItem = null;
                }
                string message = string.Empty;
                // With postDescLoc 0 a generic localized text is shown. Otherwise the description
                // template is filled with amount and item name and wrapped in angle brackets, then
                // a suffix follows. Example: template "{0} {1}", amount 3 and item name Sword give
                // "<3 Sword> " plus the suffix text.
                if (postInfo.postDescLoc == 0)
                    message = Localization.instance.Get("90011");
                else
                {
                    BS_ITEM_INFO itemInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(Protocol.itemIndex);
                    // Returns after the broadcast, so the dialog, the popup refresh and the blind
                    // clear below are skipped.
                    if (itemInfo == null)
                    {
                        UpdateParentStatus();
                        return;
                    }
                    message = "<";
                    message += string.Format(Localization.instance.Get(postInfo.postDescLoc.ToString()), Protocol.itemAmount, itemInfo.GetName(itemInfo.itemNameLoc));
                    message += "> ";
                    message += Localization.instance.Get("90001");
                }
                // The callback is passed by method name with this gameObject, so renaming
                // On_rs_read_post_callback would break the link.
                MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, "On_rs_read_post_callback", string.Empty, message, MESSAGE_TYPE.TYPE_NO_BUTTON);
            }
        }

        UpdateParentStatus();
        // Refreshes the list so the claimed post disappears; this also runs for gacha posts and
        // for unknown post types.
        if (postPopup != null) postPopup.ReGenerate();
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear(); // callback-reaction 방식으로 변화가 와서 GuiMessageDlg.OpenMessageDlg() 위치에서 munMessage 체크를 하지 못하고 null check를 수행함. 블라인드가 계속 남는 증상발생하여 OpenMessageDlg()에서 처리한 블라인드 클리어 부분 이동.
    }
    private void On_rs_read_post_callback()
    {
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
        UpdateParentStatus();
        // Equipment takes priority. The ItemType rechecks mirror how the fields were assigned, so
        // at most one presentation plays.
        if (autoReinforceItem != null && autoReinforceItem.ItemType == ItemData.ItemTypes.Equipment)
            ShowEquipmentDirection();
        else if (growthStoneItem != null && growthStoneItem.ItemType == ItemData.ItemTypes.GrowthStone)
            ShowGrowthStoneDirection();
    }
    private GameObject ShowDirectionCommon()
    {
        // Builds a dimming overlay from a copy of the blind prefab, with its UIBlind component
        // removed, alpha 0.6 and depth 209. The card is parented under it, so destroying the
        // overlay also removes the card.
        GameObject objResource = AssetObject.CreateGameObject("GUI/BlindResource.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform);
        Object.Destroy(objResource.GetComponent<UIBlind>());
        objResource.SetActive(true);
        objResource.transform.localPosition = new Vector3(0.0f, 0.0f, -430.0f);
        objResource.GetComponentInChildren<UISprite>().alpha = 0.6f;
        objResource.GetComponentInChildren<UISprite>().depth = 209;
        objResource.AddComponent<GuiPopupBehaviorComponent>(); // 이 컴포넌트가 부착되어 있는 경우, Anchor에서 PopupControlManager 가 꺼준다.;
        
        GameObject card = AssetObject.CreateGameObject(ScriptSingleton<AssetFiles>.Instant.LoadAsset("GUI/ItemCardUI(New).prefab"), objResource.transform);
        card.transform.localPosition = Vector3.zero;
        card.transform.localScale = Vector3.one * 0.8f;
        card.AddComponent<UIAccumulatedDepth>().AdjustDepth(210);
        // The 400x500 collider makes the whole card clickable. UIButtonMessage then sends
        // On_rs_card_direction_end to this object, and that handler destroys the overlay.
        card.AddComponent<BoxCollider>().size = new Vector3(400, 500, 0);
        card.GetComponent<BoxCollider>().center = new Vector3(0, 0, -10);
        card.AddComponent<UIButtonMessage>().functionName = "On_rs_card_direction_end";
        card.GetComponent<UIButtonMessage>().target = gameObject;
        return card;
    }
    private void ShowEquipmentDirection()
    {
        MonoSingleton<JukeBox>.Instant.Play("INVEN_SUCCESS_01");
        GameObject card = ShowDirectionCommon();
        // Upgrade playback is wanted only when the item is not flagged isSyncPrevSpec.
        bool isEnchanceDir = autoReinforceItem.isSyncPrevSpec ? false : true;
        card.GetComponent<GuiCardDataSet>().AssignItemCard(autoReinforceItem, true);
        // The reinforce title and upgrade animation play only for an item that is not
        // NewItemInstant, wants upgrade playback and is not NotAutoReinforce. The static PlayStart
        // runs before the instance animation.
        if (!autoReinforceItem.NewItemInstant && isEnchanceDir && !autoReinforceItem.NotAutoReinforce)
        {
            card.GetComponent<GuiCardControlAux>().SetActiveAutoReinforceTitle(true);
            GuiCardDirection direction = card.GetComponent<GuiCardDirection>();
            GuiCardDirection.PlayStart();
            direction.PlayCardUpgraeDirection();
        }
        // refresh inventory HaveNew
        GuiLobbyMain lobbyMain = AssetObject.FindComponent<GuiLobbyMain>(MonoSingleton<GuiFrame>.Instant.Anchor);
        // Recomputes the lobby inventory button's new-item marker from the inventory after the
        // claim.
        if (lobbyMain != null) lobbyMain.DisableNew("Button_Inventory", MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.HaveNewItem);
    }
    private void ShowGrowthStoneDirection()
    {
        MonoSingleton<JukeBox>.Instant.Play("INVEN_SUCCESS_01");
        GameObject card = ShowDirectionCommon();
        card.GetComponent<GuiCardDataSet>().AssignItemCard(growthStoneItem, true);
        // refresh inventory HaveNew
        GuiLobbyMain lobbyMain = AssetObject.FindComponent<GuiLobbyMain>(MonoSingleton<GuiFrame>.Instant.Anchor);
        if (lobbyMain != null) lobbyMain.DisableNew("Button_Inventory", MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.HaveNewItem);
    }
    private void ShowGachaDirection(rs_read_post Protocol)
    {
        // Clears the blind itself, since the message dialog that normally leads to its clear is
        // skipped. The GUI camera is disabled only when an equipment, growth stone or monster card
        // is found; otherwise nothing is shown.
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
        string gachaPath = "GUI/Gacha/GachaExtract.prefab";
        ItemData itemData = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(Protocol.itemID);
        if (itemData != null)
        {
            if (itemData.ItemType == ItemData.ItemTypes.Equipment)
            {
                MonoSingleton<JukeBox>.Instant.Play("UI_18");
                MonoSingleton<GuiFrame>.Instant.Camera.enabled = false;
                GameObject objGachaExtract = AssetObject.CreateGameObject(gachaPath, null);
                GachaExtract gachaExtract = objGachaExtract.GetComponent<GachaExtract>();
                gachaExtract.AssignItemCard((ItemEquipmentData)itemData, null);
            }
            else if (itemData.ItemType == ItemData.ItemTypes.GrowthStone)
            {
                MonoSingleton<JukeBox>.Instant.Play("UI_18");
                MonoSingleton<GuiFrame>.Instant.Camera.enabled = false;
                GameObject objGachaExtract = AssetObject.CreateGameObject(gachaPath, null);
                GachaExtract gachaExtract = objGachaExtract.GetComponent<GachaExtract>();
                gachaExtract.AssignGrowthStone((ItemGrowthStoneData)itemData, null);
            }
        }
        else
        {
            // The ID is looked up in the monster inventory only when it is not found among the
            // items.
            SoulCardData monsterCard = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(Protocol.itemID);
            if (monsterCard != null)
            {
                MonoSingleton<JukeBox>.Instant.Play("UI_18");
                MonoSingleton<GuiFrame>.Instant.Camera.enabled = false;
                GameObject objGachaExtract = AssetObject.CreateGameObject(gachaPath, null);
                GachaExtract gachaExtract = objGachaExtract.GetComponent<GachaExtract>();
                gachaExtract.AssignSoulCard(monsterCard, null);
            }
        }
    }
    private void On_rs_card_direction_end(GameObject target)
    {
        // target is the clicked card; its parent is the overlay built in ShowDirectionCommon.
        Object.Destroy(target.transform.parent.gameObject);
    }
    private void On_rs_read_post_event_all_event(rs_read_post_all Protocol)
    {
        PostList postList = MonoSingleton<NetworkSession>.Instant.Data.Account.MyPostList;
        // A count of 0 means this was the last batch. A nonzero count means more posts remain to
        // be requested, and the popup refresh and dialogs wait until then.
        if (postList.ReadAllListCount == 0)
        {
            if (postPopup != null)
            {
                postPopup.RePosition();
                postPopup.ReGenerate();
            }
            MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
            // Stops the rotation started by GuiPostPopup.OnOpenAll.
            MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Stop(this);
            // 로컬체크 : 비정상적인 상황으로 네트워크 요청을 보낼 수 없고, 프로토콜이 에러일 경우.
            if (postAllReadErrorCode > 0)
            {
                // Code 500 is cleared without showing a dialog.
                if (postAllReadErrorCode != 500)
                {
                    MonoSingleton<MessageDlg>.Instant.SetErrorMessageDlg(postAllReadErrorCode);
                }
                postAllReadErrorCode = 0;
            }
            else
            {
                // Picks the first positive result of the final batch; if none is positive, the
                // success dialog is shown.
                int errorCode = 0;
                for (int i = 0; i < Protocol.result.Count; ++i)
                {
                    if (Protocol.result[i] > 0)
                    {
                        errorCode = Protocol.result[i];
                        break;
                    }
                }
                if (errorCode == 0)
                {
                    // 정상 수령 완료
                    MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, string.Empty, Localization.instance.Get("50038"), Localization.instance.Get("52009"), MESSAGE_TYPE.TYPE_NO_BUTTON);
                }
                else if (postAllReadErrorCode != 500)
                    MonoSingleton<MessageDlg>.Instant.SetErrorMessageDlg(errorCode);
            }
        }
        else
        {
            // Keeps only the first failure. Example: batch results [0,7,3] store 7, and a later
            // batch [5] leaves it at 7, so the last batch reports 7.
            if (postAllReadErrorCode == 0) // 첫 수령이 실패할 경우의 번호로 메세지 박스를 띄운다.
            {
                for (int i = 0; i < Protocol.result.Count; ++i)
                {
                    if (Protocol.result[i] > 0)
                    {
                        postAllReadErrorCode = Protocol.result[i];
                        break;
                    }
                }
            }
            // Requests the next batch with the posts still marked for reading; the reply returns
            // to this handler.
            MonoSingleton<NetworkSession>.Instant.On_rq_read_post_all(postList.GetReadPostList());
        }
        UpdateParentStatus();
    }
    private void On_rs_error_event(rs_error Protocol)
    {
        // The blind is cleared for any error. Only ReadPost errors trigger a list refetch, which
        // restarts the freshness window just as the first branch of OnPost does.
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
        if (Protocol.cmd == Command.ReadPost)
        {
            StopPostTimer();
            MonoSingleton<NetworkSession>.Instant.On_rq_post_list();
            reNewTimerPost = true;
            simpleTimerPost.Start();
            string titleText = Localization.instance.Get("50120"); // 메일
            string msgText = Localization.instance.Get("50121"); // 유효기간 연장 메세지
            MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, "On_rs_error_callback_by_post", titleText, msgText, MESSAGE_TYPE.TYPE_OK);
        }
    }
    private void On_rs_error_callback_by_post(DLG_EVENT msg)
    {
        // Runs when the error dialog is confirmed, so the popup shows the refetched list scrolled
        // back to its start.
        if (postPopup != null)
        {
            postPopup.RePosition();
            postPopup.ReGenerate();
        }
    }
}
