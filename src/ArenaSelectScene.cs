/*
 * Drives the arena selection screen, which switches between a mode menu, a card-hunting panel and
 * a rank-battle popup. Awake begins the loading indicator and registers two global timers that
 * feed the comment labels. Start is a coroutine: it downloads and instantiates the UI prefabs,
 * advances the indicator after each step, and only then attaches the click and network handlers.
 * Clicks send requests through NetworkSession, and the reply handlers update the panels, change
 * sceneMode or move to a battle scene. OnDestroy removes the same handlers that AttachEvent added
 * and clears the frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//==================================================================================================
/*!
	@brief	アリーナ選択シーン
*/
//==================================================================================================
public class ArenaSelectScene : NetworkSceneBehaviour, GuiCardHuntingManager, GuiRankingPopupManager
{
    /// <summary>
    /// Names which of the three panels is showing; ChangeSceneMode sets it, and OnClickBackButton
    /// and NetworkReconnected branch on it.
    /// </summary>
    public enum SceneMode
    {
        ModeScene,
        CardHuntingScene,
        RankBattleScene
    }
    /// <summary>
    /// Holds ModeScene, the enum's first value, until ChangeSceneMode first runs.
    /// </summary>
    private SceneMode sceneMode;

    /// <summary>
    /// These stay null until Start instantiates their prefabs. The handlers that use them are
    /// attached only afterwards, at the end of Start.
    /// </summary>
    private UICollection arenaModeUI;
    private GuiCardHunting cardHuntingUI;
    private GuiRankingPopup rankBattleUI;
    /// <summary>
    /// Created without the frame anchor as its parent, so this scene destroys it itself in
    /// DestoryResource; it is visible only in rank-battle mode.
    /// </summary>
    private GameObject userInfoCameraObject;


	//==============================================================================================
	/*!
		@brief	Unity および実装特有の初期化（M0110@コーディング標準）
	*/
	//==============================================================================================
	void Awake()
	{
        if (BattleSword.Initialize(BattleSword.Scene.ArenaSelectScene))
        {
            // Begins the loading indicator; Start advances it with Next after each loading step
            // and clears it at the end.
            MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Begin(GuiLoading.Types.Init, 6);
            // Registers this object under the timer names "PVP" and "RankBattleEnergy" together
            // with the method names of the two label setters. Both setters check arenaModeUI
            // first, because it is null until Start creates it.
            MonoSingleton<UIGlobalTimer>.Instant.AddObject("PVP", this.gameObject, "SetLabelHuntingComment");
            MonoSingleton<UIGlobalTimer>.Instant.AddObject("RankBattleEnergy", this.gameObject, "SetLabelRankingComment");
        }
	}

    void OnDestroy()
    {
        // Handlers are removed before the UI is cleared, so no network reply reaches panels that
        // are being torn down.
        DettachEvent();

        DestoryResource();
    }
	
    /// <summary>
    /// Every subscription is guarded by Verify. DettachEvent mirrors this list, so any handler
    /// added here must also be removed there.
    /// </summary>
    private void AttachEvent()
    {
        if (MonoSingleton<GuiFrame>.Verify())
        {
            MonoSingleton<GuiFrame>.Instant.Camera.eventScreenClick += OnScreenClickObject;
        }

        if (MonoSingleton<NetworkSession>.Verify())
        {
            MonoSingleton<NetworkSession>.Instant.Event.rs_update_timer_event += this.On_rs_Update_Timer;
            MonoSingleton<NetworkSession>.Instant.Event.rs_purchase_item_event += this.On_rs_purchase_item;
            MonoSingleton<NetworkSession>.Instant.Event.rs_item_changed_event += this.On_rs_item_changed;
            MonoSingleton<NetworkSession>.Instant.Event.rs_piece_have_char_search_event += this.On_rs_Piece_Have_Char_Search;
            MonoSingleton<NetworkSession>.Instant.Event.rs_pvp_spot_join_event += this.On_rs_pvp_spot_join;
            MonoSingleton<NetworkSession>.Instant.Event.rs_rb_weekresult_event += this.On_rs_RankBattle_WeekResult;
            MonoSingleton<NetworkSession>.Instant.Event.rs_rb_mystatus_event += this.On_rs_RankBattle_MyStatus;
            MonoSingleton<NetworkSession>.Instant.Event.rs_pvp_battle_search_event += this.On_rs_pvp_battle_search;
            MonoSingleton<NetworkSession>.Instant.Event.rs_pvp_battle_matched_event += this.On_rs_pvp_battle_matched;
            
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
            MonoSingleton<NetworkSession>.Instant.Event.rs_update_timer_event -= this.On_rs_Update_Timer;
            MonoSingleton<NetworkSession>.Instant.Event.rs_purchase_item_event -= this.On_rs_purchase_item;
            MonoSingleton<NetworkSession>.Instant.Event.rs_item_changed_event -= this.On_rs_item_changed;
            MonoSingleton<NetworkSession>.Instant.Event.rs_piece_have_char_search_event -= this.On_rs_Piece_Have_Char_Search;
            MonoSingleton<NetworkSession>.Instant.Event.rs_pvp_spot_join_event -= this.On_rs_pvp_spot_join;
            MonoSingleton<NetworkSession>.Instant.Event.rs_rb_weekresult_event -= this.On_rs_RankBattle_WeekResult;
            MonoSingleton<NetworkSession>.Instant.Event.rs_rb_mystatus_event -= this.On_rs_RankBattle_MyStatus;
            MonoSingleton<NetworkSession>.Instant.Event.rs_pvp_battle_search_event -= this.On_rs_pvp_battle_search;
            MonoSingleton<NetworkSession>.Instant.Event.rs_pvp_battle_matched_event -= this.On_rs_pvp_battle_matched;
        }

        UnregisterNetworkEvent();
    }

    private void DestoryResource()
    {
        if (MonoSingleton<GuiFrame>.Verify())
        {
            // Restores the back button that card-hunting and rank-battle modes switch to false,
            // then clears the frame.
            MonoSingleton<GuiFrame>.Instant.ChangeBackButton(true);
            MonoSingleton<GuiFrame>.Instant.Clear();
        }
        if (userInfoCameraObject != null)
        {
            UnityEngine.GameObject.Destroy(userInfoCameraObject);
        }

    }

    /// <summary>
    /// Phases run in a fixed order: queue every prefab, wait for the download, load each asset,
    /// then instantiate them. cardHuntingUI and rankBattleUI are used right after they are created,
    /// and AttachEvent comes last.
    /// </summary>
    IEnumerator Start()
    {
        List<string> loadListPath = new List<string>();

        loadListPath.Add("GUI/ArenaSelectModeBack.prefab");
        loadListPath.Add("GUI/ArenaSelectModeUI.prefab");
        loadListPath.Add("GUI/ArenaCardHuntingUI.prefab");
        loadListPath.Add("GUI/Ranking/RankingMainUIPopup.prefab");
        loadListPath.Add("GUI/Ranking/WeekRankingRewardPopup.prefab");
        loadListPath.Add("GUI/Ranking/RevengePopup.prefab");
        loadListPath.Add("GUI/Ranking/RankingUserInfoPopup.prefab");
        loadListPath.Add("GUI/Ranking/RankingRewardInfoPopup.prefab");

        foreach (string path in loadListPath)
        {
            MonoSingleton<AssetLoader>.Instant.AddLoadList(path);
        }
        {
            MonoSingleton<AssetLoader>.Instant.StartLoading();

            // Polls once per frame until the loader reports that it is done.
            while (MonoSingleton<AssetLoader>.Instant.IsLoading())
            {
                yield return null;
            }
        }
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

        for (int i = 0; i < loadListPath.Count; i++)
        {
            yield return ScriptSingleton<AssetFiles>.Instant.LoadAsset(loadListPath[i]);
            yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        }

        {
            // The backdrop is instantiated under the anchor, but no reference to it is kept.
            yield return AssetObject.CreateGameObject("GUI/ArenaSelectModeBack.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
        }
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

        {
            GameObject clone = AssetObject.CreateGameObject("GUI/ArenaSelectModeUI.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
            yield return clone;

            arenaModeUI = clone.GetComponent<UICollection>();
        }
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

        {
            GameObject clone = AssetObject.CreateGameObject("GUI/ArenaCardHuntingUI.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
            yield return clone;

            cardHuntingUI = clone.GetComponent<GuiCardHunting>();
        }
        // The piece panel is built from the account's soul-piece inventory while the object is
        // still active; On_rs_item_changed rebuilds it later.
        cardHuntingUI.CreatePiecePanel(MonoSingleton<NetworkSession>.Instant.Data.Account.SoulPieceInventory);
        cardHuntingUI.SetManager(this);
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        
        // Both popups are created active and hidden only after their setup, then shown again by
        // ChangeSceneMode.
        cardHuntingUI.gameObject.SetActive(false);

        {
            GameObject clone = AssetObject.CreateGameObject("GUI/Ranking/RankingMainUIPopup.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
            yield return clone;

            clone.transform.localPosition = new Vector3(0, 0, 0);
            // Placed at the anchor origin and raised by depth 10 above the other arena UI.
            clone.AddComponent<UIAccumulatedDepth>().AdjustDepth(10);

            rankBattleUI = clone.GetComponent<GuiRankingPopup>();
        }
        rankBattleUI.SetManager(this);
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        
        rankBattleUI.gameObject.SetActive(false);

        // The camera has no parent in the frame, which is why DestoryResource destroys it by hand.
        userInfoCameraObject = AssetObject.CreateGameObject("GUI/Ranking/RankingUserInfoCamera.prefab", true, Vector3.one);
        yield return userInfoCameraObject;

        userInfoCameraObject.SetActive(false);

        MonoSingleton<JukeBox>.Instant.PlayBgm("BGM_TOWER_ENTER", true);

        // Returning from a battle in the hunting scene consumes the flag once. Card hunting
        // reopens its panel directly, while PvP and revenge battles request ranking data, and the
        // rank popup opens when the status reply arrives.
        if (MonoSingleton<NetworkSession>.Instant.Data.BattleData.HuntingSceneToArena)
        {
            MonoSingleton<NetworkSession>.Instant.Data.BattleData.HuntingSceneToArena = false;

            if (MonoSingleton<NetworkSession>.Instant.Data.BattleData.BattleType == (int)BattleType.CardHunting)
            {
                ChangeSceneMode(SceneMode.CardHuntingScene);
            }
            else if (MonoSingleton<NetworkSession>.Instant.Data.BattleData.BattleType == (int)BattleType.Pvp ||
                MonoSingleton<NetworkSession>.Instant.Data.BattleData.BattleType == (int)BattleType.PvpRevenge)
            {
                SendRankingPacket();
            }
        }

        // Handlers attach only after every UI field is set, since the handlers dereference those
        // fields.
        this.AttachEvent();

        MonoSingleton<GuiFrame>.Instant.ShowBackButton(true);
        MonoSingleton<GuiFrame>.Instant.ShowNavigationButton(true);
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
        // The blind is unlocked and the indicator cleared only after all loading is done, so input
        // stays locked during the whole of Start.
        MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Clear();
    }


    public void PushRankingPopupClose()
    {
        // Closing either popup behaves exactly like the back button.
        OnClickBackButton();
    }

    public void PushHuntingPopupClose()
    {
        OnClickBackButton();
    }

    /// <summary>
    /// While time remains, shows the localized prefix followed by MM:SS; for example 125 s gives
    /// 02:05. Minutes is the TimeSpan component, so 1 h 5 min shows as 05:00. Zero or negative time
    /// clears the label.
    /// </summary>
    public void SetLabelHuntingComment(System.TimeSpan time)
    {
        if (arenaModeUI != null && arenaModeUI.Varify)
        {
            UILabel cacheText = arenaModeUI.GetLabel("Label_HuntingComment");

            if (cacheText == null)
            {
                return;
            }

            if (time.TotalSeconds > 0)
            {
                cacheText.text = Localization.instance.Get("10121") + " " + string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
            }
            else
            {
                cacheText.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Energy is measured against a cap of 5. Below 5 with time left, the label reads like "prefix
    /// 03/05 (04:10)". At 5 or more the timer is disabled and the label cleared, and below 5 with
    /// no time left the label is also cleared. The energy reads as 0 when the session or its data
    /// is unavailable.
    /// </summary>
    public void SetLabelRankingComment(System.TimeSpan time)
    {
        if (arenaModeUI != null && arenaModeUI.Varify)
        {
            UILabel cacheText = arenaModeUI.GetLabel("Label_RankingComment");

            if (cacheText == null)
            {
                return;
            }

            int rankingEnergy = 0;

            if (MonoSingleton<NetworkSession>.Verify() && MonoSingleton<NetworkSession>.Instant.Data != null)
            {
                rankingEnergy = MonoSingleton<NetworkSession>.Instant.Data.RankBattleData.RankBattleChallengeCount;
            }

            if (rankingEnergy < 5 && time.TotalSeconds > 0)
            {
                cacheText.text = string.Format(Localization.instance.Get("10376") + " {0:00}/{1:00} ", rankingEnergy, 5) + string.Format("({0:00}:{1:00})", time.Minutes, time.Seconds);
            }
            else if (rankingEnergy >= 5)
            {
                MonoSingleton<UIGlobalTimer>.Instant.DisableTimer("RankBattleEnergy");
                cacheText.text = string.Empty;
            }
            else
            {
                cacheText.text = string.Empty;
            }
        }
    }

    private void SetLabelRevengeComment(string text)
    {
        // Requires Start to have finished, because arenaModeUI is used without a null check.
        arenaModeUI.GetLabel("Label_RevengeComment").text = text;
    }

    private void ChangeSceneMode(SceneMode mode)
    {
        // Every branch dereferences the UI fields, so this may run only after Start has created
        // them.
        this.sceneMode = mode;

        if (mode == SceneMode.ModeScene)
        {
            MonoSingleton<GuiFrame>.Instant.ChangeBackButton(true);

            arenaModeUI.gameObject.SetActive(true);
            rankBattleUI.gameObject.SetActive(false);
            cardHuntingUI.gameObject.SetActive(false);

            // Piece-panel saving is switched off in the menu and switched on again when the
            // card-hunting panel opens.
            cardHuntingUI.SelectPiecePanelSaveSwitch(false);
            userInfoCameraObject.SetActive(false);
        }
        else if (mode == SceneMode.CardHuntingScene)
        {
            MonoSingleton<GuiFrame>.Instant.ChangeBackButton(false);

            arenaModeUI.gameObject.SetActive(false);

            cardHuntingUI.gameObject.SetActive(true);


            cardHuntingUI.MovingPiecePanel();
            cardHuntingUI.SelectPiecePanelSaveSwitch(true);
            userInfoCameraObject.SetActive(false);

            // The notice appears once per session object; the flag is set before the dialog opens,
            // so it is not shown again.
            if (MonoSingleton<NetworkSession>.Verify() && !MonoSingleton<NetworkSession>.Instant.CardHuntingNoticeMessageFlag)
            {
                MonoSingleton<NetworkSession>.Instant.CardHuntingNoticeMessageFlag = true;
                MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(this.gameObject, string.Empty, Localization.instance.Get("10475"), Localization.instance.Get("10476"), MESSAGE_TYPE.TYPE_OK);
            }
        }
        else if (mode == SceneMode.RankBattleScene)
        {
            MonoSingleton<GuiFrame>.Instant.ChangeBackButton(false);

            arenaModeUI.gameObject.SetActive(false);
            cardHuntingUI.gameObject.SetActive(false);

            rankBattleUI.gameObject.SetActive(true);
            // The weekly reward check runs each time the rank popup opens.
            rankBattleUI.CheckWeekReward();

            userInfoCameraObject.SetActive(true);
        }
    }

    private void OnScreenClickObject(GameObject obj)
    {
        // Dispatches on the clicked object's name; the Back and Home buttons both act as back.
        if (obj.name.Equals("ibtn_Dashboard_Back") || obj.name.Equals("ibtn_Dashboard_Home"))
        {
            OnClickBackButton();
        }
        else if (obj.name.Equals("ibtn_PvpCardHunting"))
        {
            this.ChangeSceneMode(SceneMode.CardHuntingScene);
        }
        else if (obj.name.Equals("ibtn_PvpRanking"))
        {
            SendRankingPacket();
        }
        else if (obj.name.Equals("ibtn_PvPMenuRevenge"))
        {
            // The replies to this search arrive in On_rs_pvp_battle_search and
            // On_rs_pvp_battle_matched.
            MonoSingleton<NetworkSession>.Instant.On_rq_pvp_battle_search();
        }
    }

    /// <summary>
    /// Locks the blind, then requests the week result if it has not been fetched yet; otherwise it
    /// requests the player's status directly. Both branches end in On_rs_RankBattle_MyStatus, which
    /// clears the blind and opens the rank popup.
    /// </summary>
    private void SendRankingPacket()
    {
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();

        if (!MonoSingleton<NetworkSession>.Instant.Data.RankBattleData.weekresultgot)
        {
            MonoSingleton<NetworkSession>.Instant.On_rq_rb_weekresult();
        }
        else
        {
            MonoSingleton<NetworkSession>.Instant.On_rq_rankbattle_mystatus();
        }
    }

    /// <summary>
    /// In the menu, back leaves for the lobby. In either other mode it saves the selected piece's
    /// panel index before returning to the menu, so SelectTargetPiece and its parent must exist, in
    /// rank-battle mode as well.
    /// </summary>
    private void OnClickBackButton()
    {
        if (this.sceneMode == SceneMode.ModeScene)
        {
            MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.MainLobbyScene);
        }
        else
        {
            string panelName = cardHuntingUI.SelectTargetPiece.transform.parent.name;
            // Keeps the text after the last underscore, so "Panel_3" gives "3", which is saved as
            // 2. A name with no underscore is kept whole, and Convert.ToInt32 throws if the kept
            // text is not a number.
            string panelIndex = panelName.Remove(0, panelName.LastIndexOf('_') + 1);

            System.Int32 index = System.Convert.ToInt32(panelIndex);

            ScriptSingleton<PlayerSetting>.Instant.SetInt("CardHuntingPanleNumber", index - 1);

            ChangeSceneMode(SceneMode.ModeScene);
        }
    }

    private void On_rs_Update_Timer(rs_update_timer Protocol)
    {
        // Type 1 with time 0 resets the standby label to zero, and type 4 forwards the value and
        // time to the rank popup; any other type is ignored.
        if (Protocol.type == 1)
        {
            if (Protocol.time == 0)
            {
                cardHuntingUI.SetLabelStandByTime(new System.TimeSpan(0, 0, 0));
            }
        }
        else if (Protocol.type == 4)
        {
            if (rankBattleUI != null)
            {
                rankBattleUI.UpdateRankEnergyTime(Protocol.typeValue, Protocol.time);
            }
        }
    }

    private void On_rs_purchase_item(rs_purchase_item Protocol)
    {
        // Each purchase reply clears the blind first, whichever shop index it carries.
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();

        // Shop index 10003 with a selected character joins that spot and clears the selection, so
        // a repeated reply does not join twice; 10008 starts rank matching.
        if (Protocol.shopIndex == 10003 && cardHuntingUI.SelectTargetCharacter > 0)
        {
            MonoSingleton<NetworkSession>.Instant.On_rq_pvp_spot_join(cardHuntingUI.SelectTargetCharacter);
            cardHuntingUI.SelectTargetCharacter = 0;
        }
        else if (Protocol.shopIndex == 10008)
        {
            MonoSingleton<NetworkSession>.Instant.On_rq_rb_startmatch();
        }
    }

    private void On_rs_item_changed(rs_item_changed Protocol)
    {
        // The panel is rebuilt only when the changed item is found in the soul-piece inventory.
        SoulPieceData data = MonoSingleton<NetworkSession>.Instant.Data.Account.SoulPieceInventory.FindDataByID(Protocol.itemID);

        if (data != null)
        {
            cardHuntingUI.RenewPiecePanel(MonoSingleton<NetworkSession>.Instant.Data.Account.SoulPieceInventory);
        }
    }

    private void On_rs_Piece_Have_Char_Search(rs_piece_have_char_search Protocol)
    {
        // Runs as a coroutine on this scene, so it stops if the scene is destroyed.
        StartCoroutine(cardHuntingUI.CreateVSUser());
    }

    private void On_rs_pvp_spot_join(rs_pvp_spot_join Protocol)
    {
        string timerName = MonoSingleton<UIGlobalTimer>.Instant.BuffItemPrefix + ShopBuff.Types.SpeedUp.ToString();
        System.TimeSpan time = MonoSingleton<UIGlobalTimer>.Instant.GetCurrentTimer(timerName);

        // Records whether the speed-up buff timer still has time left, then picks the battle scene
        // by battle type; any other type stays in this scene.
        MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.speedUp = (time.TotalSeconds > 0);

        if (MonoSingleton<NetworkSession>.Instant.Data.BattleData.BattleType == (int)BattleType.CardHunting)
        {
            MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.BattleHuntingScene);
        }
        else if (MonoSingleton<NetworkSession>.Instant.Data.BattleData.BattleType == (int)BattleType.Pvp)
        {
            MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.BattleRankingScene);
        }
        else if (MonoSingleton<NetworkSession>.Instant.Data.BattleData.BattleType == (int)BattleType.PvpRevenge)
        {
            MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.BattleRevengeScene);
        }
    }

    private void On_rs_pvp_battle_search(rs_pvp_battle_search Protocol)
    {
        // Result 1 and result 2 each show their own error message; any other result shows nothing.
        if (Protocol.result == 1)
        {
            MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, string.Empty, "Error", "No match partner: try again",  MESSAGE_TYPE.TYPE_OK);
        }
        else if (Protocol.result == 2)
        {
            MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, string.Empty, "Error", "You're not allowed to play real-time match",  MESSAGE_TYPE.TYPE_OK);
        }
    }

    private void On_rs_pvp_battle_matched(rs_pvp_battle_matched Protocol)
    {
        MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(this.gameObject, string.Empty, "Notice", "Matched!", MESSAGE_TYPE.TYPE_NO_BUTTON);
    }

    private void On_rs_RankBattle_WeekResult(rs_rb_weekresult Protocol)
    {
        // The week result reply only leads on to the status request; SendRankingPacket relies on
        // this chain.
        MonoSingleton<NetworkSession>.Instant.On_rq_rankbattle_mystatus();
    }

    private void On_rs_RankBattle_MyStatus(rs_rb_mystatus Protocol)
    {
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();

        // The rank info is filled in before the popup is activated, so the popup opens with
        // current data.
        rankBattleUI.UpdateMyRankInfo(Protocol.rank, Protocol.playcount, Protocol.wincount, Protocol.totalcount);

        ChangeSceneMode(SceneMode.RankBattleScene);
    }
    protected override void NetworkReconnected()
    {
        // After a reconnect the blind is unlocked and the selected card piece is clicked again if
        // the hunting panel is open. Rank-battle mode falls back to the menu.
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();

        if (cardHuntingUI.SelectTargetPiece != null &&
            cardHuntingUI.gameObject.activeSelf)
        {
            cardHuntingUI.OnClickCardPiece(cardHuntingUI.SelectTargetPiece);
        }

        if (sceneMode == SceneMode.RankBattleScene)
        {
            ChangeSceneMode(SceneMode.ModeScene);
        }
    }
}
