/*
 * Controls the ranking battle popup: challenge energy display, own rank summary, rank lists, match
 * start and side popups. Awake and OnDestroy attach and detach network response handlers. Requests
 * lock the UIBlind, and the matching response handlers unlock it and refresh the UI. While
 * enabled, the popup takes over the shared "RankBattleEnergy" global timer from its previous owner
 * and hands it back on disable. Rank lists are cached per list type and refetched only when
 * SendPacketGetRankListData judges them stale; otherwise the drag lists are regenerated from
 * cached data.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiRankingPopup : GuiPopupBehaviour
{
    private UICollection rankBattleUI;
    /// <summary>
    /// Previous owner of the "RankBattleEnergy" timer, saved in OnEnable and restored in OnDisable.
    /// </summary>
    private GameObject backupTimerObject = null;
    private string backupTimerFunctionName = string.Empty;

    private GuiRankingPopupManager manager;
    
    /// <summary>
    /// Rank recorded at the last MyLank fetch; compared with currentRank to decide whether that
    /// list is stale.
    /// </summary>
    private int beforeRank;
    private int currentRank;
    
    void Awake()
    {
        rankBattleUI = GetComponent<UICollection>();
        if (MonoSingleton<NetworkSession>.Verify() == true && MonoSingleton<NetworkSession>.Instant.Event!=null)
        {
            MonoSingleton<NetworkSession>.Instant.Event.rs_rb_ranklist_event += On_Rs_Rankbattle_ranklist;
            MonoSingleton<NetworkSession>.Instant.Event.rs_rb_startmatch_event += On_Rs_Rankbattle_StartMatch;
            MonoSingleton<NetworkSession>.Instant.Event.rs_pvp_userinfo_event += On_Rs_PVP_UserInfo;
        }
    }
    void Start()
    {
    }
    void OnDestroy()
    {
        if (MonoSingleton<NetworkSession>.Verify() == true && MonoSingleton<NetworkSession>.Instant.Event != null)
        {
            MonoSingleton<NetworkSession>.Instant.Event.rs_rb_ranklist_event -= On_Rs_Rankbattle_ranklist;
            MonoSingleton<NetworkSession>.Instant.Event.rs_rb_startmatch_event -= On_Rs_Rankbattle_StartMatch;
            MonoSingleton<NetworkSession>.Instant.Event.rs_pvp_userinfo_event -= On_Rs_PVP_UserInfo;
        }
    }
    private void OnEnable()
    {
        // 무료 도전 횟수회복 타이머 보여주기
        if (MonoSingleton<UIGlobalTimer>.Verify() == true)
        {
            // 백업
            UIGlobalTimer.TimerStruct structBackupdata = MonoSingleton<UIGlobalTimer>.Instant.GetTimerStruct("RankBattleEnergy");
            // Only takes over the timer if it already exists; otherwise no timer updates reach
            // this popup.
            if (structBackupdata != null)
            {
                backupTimerObject = structBackupdata.target;
                backupTimerFunctionName = structBackupdata.function;

                // 타이머만 업데이트
                RankBattleEnergyTimer(MonoSingleton<UIGlobalTimer>.Instant.GetCurrentTimer("RankBattleEnergy"));

                // 본인 딜리게이트 생성으로 타이머 연동
                MonoSingleton<UIGlobalTimer>.Instant.AddObject("RankBattleEnergy", this.gameObject, "RankBattleEnergyTimer");
            }
        }

        GuiPopupOpen();
    }
    private void OnDisable()
    {
        // 무료 도전 횟수회복 타이머 안보여주기
        if (MonoSingleton<UIGlobalTimer>.Verify() == true)
        {
            // 백업 타이머 설정
            if (backupTimerObject != null)
            {
                // Hands the latest remaining time to the previous owner so its label is current
                // when it resumes.
                backupTimerObject.GetComponent<ArenaSelectScene>().SetLabelRankingComment(MonoSingleton<UIGlobalTimer>.Instant.GetCurrentTimer("RankBattleEnergy"));
            }

            // 백업 데이터 복귀
            MonoSingleton<UIGlobalTimer>.Instant.AddObject("RankBattleEnergy", backupTimerObject, backupTimerFunctionName);
            backupTimerObject = null;
            backupTimerFunctionName = string.Empty;
        }

        GuiPopupClose();
    }

    protected override bool GuiPopupCancel()
    {
        OnPopupClose(null);
        return true;
    }

    public void SetManager(GuiRankingPopupManager manager)
    {
        this.manager = manager;
    }

    public void SetTextLabelChallengeCount(int energy)
    {
        // The maximum of 5 is fixed here and matches the threshold in UpdateRankEnergyTime.
        rankBattleUI.GetLabel("Label_ChallengeNumber").text = string.Format("{0}/{1}", energy, 5);
    }
    public void SetTextLabelClallengeTimer(long remainTotalSecond)
    {
        if (remainTotalSecond > 0)
        {
            // Formats seconds as mm:ss, e.g. 125 gives "02:05". At 100 minutes or more the minutes
            // field simply grows wider.
            rankBattleUI.GetLabel("Label_ChargeTimer").text = string.Format("{0:00}:{1:00}", remainTotalSecond / 60, remainTotalSecond % 60);
        }
        else
        {
            rankBattleUI.GetLabel("Label_ChargeTimer").text = "-";
        }
    }

    // UIGlobalTimer 에서 계속 호출 됨.
    public void RankBattleEnergyTimer(System.TimeSpan time)
    {   
        // 이벤트 받는 화면이 보여지는 화면만 실행
        if (gameObject.activeSelf == false)
        {
            return;
        }

        // The energy count comes from session data; the timer only supplies the remaining seconds.
        int challengeCount = MonoSingleton<NetworkSession>.Instant.Data.RankBattleData.RankBattleChallengeCount;
        UpdateRankEnergyTime(challengeCount, (long)time.TotalSeconds);
    }

    public void UpdateRankEnergyTime(int energy, long remainsec)
    {
        // 이벤트 받는 화면이 보여지는 화면만 실행
        if (gameObject.activeSelf == false)
        {
            return;
        }

        if (this.rankBattleUI != null && this.rankBattleUI.Varify == true)
        {
            SetTextLabelChallengeCount(energy);
            SetTextLabelClallengeTimer(remainsec);

            // 횟수가 차면 타이머를 삭제한다.
            if (energy >= 5)
            {
                MonoSingleton<UIGlobalTimer>.Instant.DisableTimer("RankBattleEnergy");
            }
        }
    }
    public void UpdateMyRankInfo(int rank, int playcount, int wincount, int totalcount)
    {
        currentRank = rank;
        
		string textRank = "-";
        string textHighRank = "-";
        float rankPercent = 0;
        // Rank 0 or below is treated as unranked and keeps the "-" labels.
        if( rank > 0 && totalcount > 0 )
        {
            // Position as a percentage from the top. Example: rank 11 of 101 gives 10 / 100 * 100
            // = 10.0%.
            rankPercent = (((float)(rank-1) / (float)(totalcount-1)) * 100);
        }
        if (rank > 0)
        {
			textRank = string.Format("{0}"+Localization.instance.Get("10377"), rank);
			// 1등 또는 총인원 1명인경우 최상위등급으로 표시한다.
            if(rank == 1 || totalcount == 1)
			{
				// Evaluates to 0.1, shown as "0.1%".
				textHighRank = string.Format("{0:0.0}%", 0.0001f * 1000f);	
			}
			else
			{
				textHighRank = string.Format("{0:0.0}%", rankPercent);
			}
        }
        rankBattleUI.GetLabel("Label_Ranking").text = textRank;
        rankBattleUI.GetLabel("Label_HighRank").text = textHighRank;
        if (playcount > 0)
        {
            rankBattleUI.GetLabel("Label_Challenge").text = string.Format("{0}"+Localization.instance.Get("10378"), playcount);
            rankBattleUI.GetLabel("Label_Win").text = string.Format("{0}"+Localization.instance.Get("10379"), wincount);
			
            // Example: 3 wins in 4 plays gives 75.0%.
            float winRate = ((playcount > 0 ? (float)wincount / (float)(playcount) : 0) * 100);
            
			rankBattleUI.GetLabel("Label_WinningRate").text = string.Format("{0:0.0}%", winRate);
        }
        else
        {
            rankBattleUI.GetLabel("Label_Challenge").text = "-";
            rankBattleUI.GetLabel("Label_Win").text = "-";
            rankBattleUI.GetLabel("Label_WinningRate").text = "-";
        }
    }
    public void CheckWeekReward()
    {
        // A pending weekly result with a nonzero round id opens the reward popup. Otherwise a
        // notice is shown, at most once while the session flag stays set.
        if (MonoSingleton<NetworkSession>.Instant.Data.RankBattleData.weekresultgot && MonoSingleton<NetworkSession>.Instant.Data.RankBattleData.weekresult.roundid != 0)
        {
        	// 주간 보상 릴정 팝업
            GameObject obj = AssetObject.CreateGameObject("GUI/Ranking/WeekRankingRewardPopup.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
            if (obj != null)
			{
				obj.transform.localPosition = new Vector3(0, 0, -70);
				obj.AddComponent<UIAccumulatedDepth>().AdjustDepth(80);
                obj.GetComponent<GuiRankingWeekReward>().SetData(MonoSingleton<NetworkSession>.Instant.Data.RankBattleData.weekresult);
			}
        }
        else if (MonoSingleton<NetworkSession>.Verify() && !MonoSingleton<NetworkSession>.Instant.RankingNoticeMessageFlag)
        {
			MonoSingleton<NetworkSession>.Instant.RankingNoticeMessageFlag = true;
            MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(this.gameObject, string.Empty, Localization.instance.Get("10477"), Localization.instance.Get("10478"), MESSAGE_TYPE.TYPE_OK);
        }
    }
    private void ShowRevnegePopup()
    {
        // Prefab creation failure unlocks the blind, since the caller's request left it locked.
        GameObject obj = AssetObject.CreateGameObject("GUI/Ranking/RevengePopup.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
        if (obj != null)
        {
            obj.transform.localPosition = new Vector3(0, 0, -70);
            obj.AddComponent<UIAccumulatedDepth>().AdjustDepth(80);

			MonoSingleton<JukeBox>.Instant.Play("UI_16",false);
        }
        else
        {
            MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
        }
    }

    private void ShowInfoPopup(rs_pvp_userinfo Protocol)
    {
        GameObject obj = AssetObject.CreateGameObject("GUI/Ranking/RankingUserInfoPopup.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
        if (obj != null)
        {
            obj.transform.localPosition = new Vector3(0, 0, -305);
            obj.AddComponent<UIAccumulatedDepth>().AdjustDepth(100);
			obj.GetComponent<GuiRankingUserInfoPopup>().SetUserData(Protocol);
			
			MonoSingleton<JukeBox>.Instant.Play("UI_16",false);
        }
    }

    private void ShowRewardInfoPopup()
    {
        // The blind is released on failure here; on success it stays locked while the popup is
        // open.
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();

        GameObject obj = AssetObject.CreateGameObject("GUI/Ranking/RankingRewardInfoPopup.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
        if (obj != null)
        {
            obj.transform.localPosition = new Vector3(0, 0, -70);
            obj.AddComponent<UIAccumulatedDepth>().AdjustDepth(80);
			
			MonoSingleton<JukeBox>.Instant.Play("UI_16",false);
        }
        else
        {
            MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
        }
    }

    void OnPopupClose(GameObject target)
    {
        if (manager != null)
        {
            manager.PushRankingPopupClose();
        }
		
		MonoSingleton<JukeBox>.Instant.Play("UI_17",false);
    }
    
	void OnStartRankingBattle(GameObject target)
    {
		int challengeCount = MonoSingleton<NetworkSession>.Instant.Data.RankBattleData.RankBattleChallengeCount;
		// With no challenges left, a purchase dialog is offered instead of a match request.
		if(challengeCount <= 0 )
		{
			// 다이얼 로그 (구매 or 아니요)
            MonoSingleton<MessageDlg>.Instant.OpenDirectBuyItem(this.gameObject, string.Empty, ShopDirectBuy.Types.RankingChallengeCountInit);
		}else{
	        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
	        // The lock is released in On_Rs_Rankbattle_StartMatch.
	        MonoSingleton<NetworkSession>.Instant.On_rq_rb_startmatch();
		}
    }
    void OnShowRevengePopup(GameObject target)
    {
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
        // The blind is released in On_Rs_Rankbattle_ranklist: ShowRevnegePopup unlocks it only on
        // prefab failure, and the other list types unlock it directly.
        MonoSingleton<NetworkSession>.Instant.On_rq_revenge_list();
    }

    void OnShowRewardPopup()
    {
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();

        ShowRewardInfoPopup();
    }

    void OnClickCheckBox(UICheckbox checkBox)
    {
    }

    private List<long> GetMyFriendSerial()
    {
        // Returns null, not an empty list, when the session is unavailable or the friend list is
        // empty. Null entries and duplicate serials are skipped.
        List<long> serials = null;
        
        if (MonoSingleton<NetworkSession>.Verify())
        {
            int count = MonoSingleton<NetworkSession>.Instant.Data.Account.FriendList.Count;
            if (count > 0)
            {
                serials = new List<long>();
                
        		FriendData friend;
                for (int loop = 0; loop < count; ++loop)
                {
                    friend = MonoSingleton<NetworkSession>.Instant.Data.Account.FriendList.GetDataByIndex(loop);
                    if (friend != null && serials.Contains(friend.Serial) == false)
                    {
                        serials.Add(friend.Serial);
                    }
                }
            }
        }
        
        return serials;
    }

    public void SetActiveNoRankingComment(bool sw)
    {
        rankBattleUI.GetLabel("Label_NoRankingComment").enabled  = sw;
    }

    public void SendPacketGetRankListData(GuiRankingUserDragList.ListType listType, int listTypeIndex)
    {
		// Last refresh day and hour are stored per list type index in player settings; both
		// default to 0.
		int renewDay 	= ScriptSingleton<PlayerSetting>.Instant.GetInt("RankListRenewTimeDay" + listTypeIndex, 0);
        int renewHour 	= ScriptSingleton<PlayerSetting>.Instant.GetInt("RankListRenewTimeHour" + listTypeIndex, 0);
        int count = MonoSingleton<NetworkSession>.Instant.Data.RankBattleData.GetCount(listTypeIndex);
        // 새로고침이 지났는지 체크하고 갱신 or 재생성
		if(count == 0 || (System.DateTime.Now.Hour - renewHour >= 1 || (listType == GuiRankingUserDragList.ListType.MyLank && beforeRank != currentRank) || System.DateTime.Now.Day != renewDay))
		{
	        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
	        if (listType == GuiRankingUserDragList.ListType.Top100)
			{
	            MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Play(this);
	            // Top100 asks for entries from 0, 100 long; the reply arrives in
	            // On_Rs_Rankbattle_ranklist.
	            MonoSingleton<NetworkSession>.Instant.On_rq_rb_ranklist(0, 100);
	        }
	        else if (listType == GuiRankingUserDragList.ListType.MyLank)
			{
				// Recording the rank here stops a later call from refetching for the same rank.
				beforeRank = currentRank;
	            // A rank of 0 or below means unranked, so no request is sent and the list is
	            // rebuilt from what is cached.
	            if (beforeRank >0)
	            {
	                MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Play(this);
	                MonoSingleton<NetworkSession>.Instant.On_rq_rb_ranklist(-1, 100);
	            }
	            else
	            {
	            	MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
	                ReGenerate(GuiRankingUserDragList.ListType.MyLank);
	            }
	        }
	        else
	        {
	            MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Play(this);
	            // Any other list type asks for friend ranks; the serial list may be null.
	            MonoSingleton<NetworkSession>.Instant.On_rq_rb_friend_ranks(GetMyFriendSerial());
	        }
		}
		else
		{
			ReGenerate(listType);
		}
    }

    public void ReGenerate(GuiRankingUserDragList.ListType listType)
    {
        string dragPanelName = string.Empty;
        if (listType == GuiRankingUserDragList.ListType.Top100)
        {
            dragPanelName = "DragPanel_Top100";
        }
        else if (listType == GuiRankingUserDragList.ListType.MyLank)
        {
            dragPanelName = "DragPanel_MyLank";
        }
        else
        {
            dragPanelName = "DragPanel_FriendLank";
        }
        
        GameObject target = rankBattleUI.GetUIGameObject("Object_DragPanels");
        if (target != null)
            {
            // Includes inactive lists. A list is matched by the name of its transform's
            // grandparent, and each match is regenerated.
            GuiRankingUserDragList[] contens = target.GetComponentsInChildren<GuiRankingUserDragList>(true);
            foreach (GuiRankingUserDragList content in contens)
            {
                if (content.transform.parent.parent.name.Equals(dragPanelName))
                {
                    content.ReGernerater();
                }
            }
        }
    }

    // Event Method
    void On_Rs_Rankbattle_ranklist(rs_rb_ranklist Protocol)
    {
        MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Stop(this);
        
        // Default when listtype matches none of the cases below.
        GuiRankingUserDragList.ListType listType = GuiRankingUserDragList.ListType.Top100;
        if (Protocol.listtype == 0)
        {
            listType = GuiRankingUserDragList.ListType.Top100;
        }
        else if (Protocol.listtype == 3)
        {
            listType = GuiRankingUserDragList.ListType.MyLank;
        }
        else if (Protocol.listtype == 1)
        {
            listType = GuiRankingUserDragList.ListType.FriendLank;
        }

        // listtype 2 opens the revenge popup instead of refreshing a list and leaves the blind to
        // ShowRevnegePopup.
        if (Protocol.listtype == 2)
        {
            ShowRevnegePopup();
        }
        else
        {
            MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
            ReGenerate(listType);
        }
    }

    void On_Rs_Rankbattle_StartMatch(rs_rb_startmatch Protocol)
    {        
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();

        // 0 plays the success sound. 1 and 2 show different messages, and any other nonzero result
        // shows nothing.
        if (Protocol.result != 0)
        {
            if (Protocol.result == 1)
            {
                MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(this.gameObject, string.Empty, Localization.instance.Get("50038"), Localization.instance.Get("10400"), MESSAGE_TYPE.TYPE_OK);
            }
            else if (Protocol.result == 2)
            {
                MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(this.gameObject, string.Empty, Localization.instance.Get("50038"), Localization.instance.Get("10401"), MESSAGE_TYPE.TYPE_OK);
            }
        }
        else
        {
			MonoSingleton<JukeBox>.Instant.Play("UI_07",false);
        }
    }

    void On_Rs_PVP_UserInfo(rs_pvp_userinfo Protocol)
    {
        // The info popup is opened after the unlock, so a failed prefab load leaves no lock
        // behind.
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
        ShowInfoPopup(Protocol);        
    }
}
