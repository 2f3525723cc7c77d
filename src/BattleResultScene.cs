/*
 * Runs the post-battle reward screen. Awake saves the spot, area and world indices of the battle
 * just played from the session's LatestPoint and attaches a BattleJoinHelper. The Start coroutine
 * then loads and builds the reward board, fills it with cards drained from BattleData, shows it
 * and lifts the blind. Button callbacks restore or advance LatestPoint from the saved indices
 * before handing control to the join helper or changing scene. Tutorial hooks locate navigation
 * targets and finish tutorial actions as the player picks rewards.
 */
using UnityEngine;
using System.Collections;

public sealed class BattleResultScene : NormalSceneBehaviour, BattleJoinHelperManager, GuiBattleRewardBoardManager, GuiFrameEventReceiver, TutorialManager
{
    /// <summary>
    /// Created in Start from the loaded prefab. CardSetting, ShowBoard, SelectReward and the helper
    /// callbacks all use it without checking for null.
    /// </summary>
    GuiBattleRewardBoard	rewardBoard	= null;
    /// <summary>
    /// Assigned only in Awake, after initialization succeeds. PushedNextButton and
    /// PushedReplayButton do nothing while it is null.
    /// </summary>
    BattleJoinHelper		joinHelper	= null;
    
 	/// <summary>
 	/// Indices of the spot just played, captured before any button can overwrite LatestPoint, so
 	/// that Next and Replay can restore them.
 	/// </summary>
 	int spotIndex	= 0;
	int areaIndex	= 0;
	int worldIndex	= 0;
    
    void Awake()
    {
        // Everything below runs only when Initialize returns true. Otherwise joinHelper stays null
        // and the three indices stay 0.
        if (BattleSword.Initialize(BattleSword.Scene.BattleResultScene))
        {
			NetworkData sessionData = MonoSingleton<NetworkSession>.Instant.Data;
			
			spotIndex = sessionData.LatestPoint.spotIndex;
			areaIndex = sessionData.LatestPoint.AreaIndex;
			worldIndex = sessionData.LatestPoint.worldIndex;
			
            MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Begin(GuiLoading.Types.Init, 8);
            joinHelper = gameObject.AddComponent<BattleJoinHelper>();
            joinHelper.SetManager(this);
        }
    }

    void OnDestroy()
    {
        // Each singleton is touched only after its Verify call. A playing tutorial drops this
        // scene as its manager and has its pending action finished and cleared.
        if (MonoSingleton<Tutorial>.Verify())
        {
            if (MonoSingleton<Tutorial>.Instant.IsPlaying)
            {
                MonoSingleton<Tutorial>.Instant.SetManager(null);
                MonoSingleton<Tutorial>.Instant.ManagerActionFinish();
                MonoSingleton<Tutorial>.Instant.ManagerActionClear();
            }
        }
        
        if (MonoSingleton<GuiFrame>.Verify())
        {
            MonoSingleton<GuiFrame>.Instant.RemoveEventReceiver(this);
            MonoSingleton<GuiFrame>.Instant.Clear();
        }
    }
    
    IEnumerator Start()
    {
        string rewardPath = "GUI/Battle/ClearReward.prefab";

        // The prefab must finish loading before CreateGameObject below can build it, so the
        // coroutine yields every frame until IsLoading turns false.
        MonoSingleton<AssetLoader>.Instant.AddLoadList(rewardPath);
        MonoSingleton<AssetLoader>.Instant.StartLoading();

        while (MonoSingleton<AssetLoader>.Instant.IsLoading() == true)
        {
            yield return null;
        }

        // Each Next call advances the loading indicator that Awake began, once after loading and
        // once after the board is built.
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

        if (MonoSingleton<GuiFrame>.Verify())
        {
            MonoSingleton<GuiFrame>.Instant.InsertEventReceiver(this);
        }

        GameObject rewardObject = AssetObject.CreateGameObject(rewardPath, MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);

        if (rewardObject != null)
        {
            rewardBoard = AssetObject.InsertComponent<GuiBattleRewardBoard>(rewardObject);

            if (rewardBoard != null)
            {
                // SetManager and UpdateResult are called only after the board reports IsReady.
                while (rewardBoard.IsReady == false)
                {
                    yield return null;
                }

                rewardBoard.SetManager(this);
                rewardBoard.UpdateResult(MonoSingleton<NetworkSession>.Instant.Data.BattleData.CardCounter);
            }
        }
        
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        
        // CardSetting has to run before ShowBoard, because ShowBoard calls ShowCard on the cards
        // inserted here.
        CardSetting();
        ShowBoard();
       
        if(MonoSingleton<GuiFrame>.Verify())
        {
            // If the blind is faded out it is faded back in; otherwise it is only unlocked.
            if (MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().IsFadeOut)
            {
				MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().FadeIn();
			}
			else
			{
				MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
			}
        }
        
        MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Clear();

        if (MonoSingleton<Tutorial>.Instant.IsPlaying)
        {
            // The tutorial gets this scene as its manager only after the board is shown, so its
            // steps can reach the visible targets.
            MonoSingleton<Tutorial>.Instant.SetManager(this);
            MonoSingleton<Tutorial>.Instant.PlayCurrentStep();
        }
    }

    void CardSetting()
    {
        ItemData itemData = null;

        // Drains two queues from BattleData until each Pop call returns false, skipping null
        // entries. Items go in as clear-reward cards and soul cards through InsertCard.
        while (MonoSingleton<NetworkSession>.Instant.Data.BattleData.PopClearItemCardData(ref itemData))
        {
            if (itemData != null)
            {
                rewardBoard.CardBoard.InsertClearRewardCard(itemData);
            }
        }

        SoulCardData soulCardData = null;

        while (MonoSingleton<NetworkSession>.Instant.Data.BattleData.PopClearSoulCardData(ref soulCardData))
        {
            if (soulCardData != null)
            {
                rewardBoard.CardBoard.InsertCard(soulCardData);
            }
        }
    }

    void ShowBoard()
    {
        // One reward count drives both the displayed number and StartRewardAction. Gold comes from
        // BattleData.TotalGold.
        int rewardCount = GetRewardCount();
        long gold = MonoSingleton<NetworkSession>.Instant.Data.BattleData.TotalGold;
        rewardBoard.Show();
        rewardBoard.SetRewardNumber(rewardCount);
        rewardBoard.SetGold(gold);
        rewardBoard.CardBoard.ShowCard(true, false);
        rewardBoard.StartRewardAction(rewardCount);
    }

    //----------------------------------------------------------------------------//
    //  ButtonEvent - GuiFrame
    //----------------------------------------------------------------------------//
    public void ReceiveNavigation(bool show)
    {
        // Any navigation event from GuiFrame completes the current tutorial action. The show flag
        // is not read.
        if (MonoSingleton<Tutorial>.Instant.IsPlaying)
        {
            MonoSingleton<Tutorial>.Instant.ManagerActionFinish();
        }
    }

    //----------------------------------------------------------------------------//
    //  ButtonEvent - GuiBattleRewardBoardManager
    //----------------------------------------------------------------------------//
    public void PushedNextButton()
    {
        if (joinHelper != null)
        {
            // 현재 스팟의 보상
            MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.spotIndex = spotIndex;
            // LatestPoint is first reset to the played spot. It is then overwritten only if
            // GetNextSpotAreaWorld returns true; if it returns false, the helper acts on the
            // played spot.
            MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.AreaIndex = areaIndex;
            MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.worldIndex = worldIndex;

            // 다음 스팟으로 이동
            int s = 0;
            int a = 0;
            int w = 0;
            if (MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.GetNextSpotAreaWorld(ref s, ref a, ref w))
            {
                MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.spotIndex = s;
                MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.AreaIndex = a;
                MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.worldIndex = w;
            }

            joinHelper.PushedNextButton();
        }
    }

    public void PushedReplayButton()
    {
        if (joinHelper != null)
        {
            // 현재 스팟으로 이동
            MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.spotIndex = spotIndex;
            MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.AreaIndex = areaIndex;
            MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.worldIndex = worldIndex;

            joinHelper.PushedReplayButton();
        }
    }

    public void PushedWorldMapButton()
    {
        // The BattleData flag is set before the scene change is requested.
        MonoSingleton<NetworkSession>.Instant.Data.BattleData.BattleSceneToWorldMap = true;
        MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.WorldMapScene);
    }

    //----------------------------------------------------------------------------//
    //  ButtonEvent - BattleJoinHelperManager
    //----------------------------------------------------------------------------//
    public void PushedHelperCancelButton()
    {
		// The board is hidden when the helper list arrives in PushedHelperNetworkEvent and shown
		// again when the helper is cancelled.
		rewardBoard.gameObject.SetActive(true);
    }

    public void PushedHelperNetworkEvent(rs_helper_list_end Protocol)
    {
		rewardBoard.gameObject.SetActive(false);
    }

    public void BattleJoinChangeScene(BattleSword.Scene scene)
    {
        MonoSingleton<GuiFrame>.Instant.SceneChange(scene);
    }

    //----------------------------------------------------------------------------//
    //  ChestClick - GuiBattleRewardBoardManager
    //----------------------------------------------------------------------------//
    public void SelectReward(int itemID, int tableIndex, int count, int remainCount)
    {
        // The remaining count is shown after each pick. When it reaches 0 during a tutorial,
        // tutorial input is re-enabled and the action finishes after the one-second delay in
        // TutorialManagerActionFinish.
        rewardBoard.SetRewardNumber(remainCount);

        SelectSpotClearItem(itemID, tableIndex, count);

        if (MonoSingleton<Tutorial>.Instant.IsPlaying && remainCount == 0)
        {
            MonoSingleton<Tutorial>.Instant.EnableAll(true);
            StartCoroutine(TutorialManagerActionFinish());
        }
    }

    //----------------------------------------------------------------------------//
    //  method
    //----------------------------------------------------------------------------//
    void SelectSpotClearItem(int itemID, int tableIndex, int count)
    {
        ItemData itemData = null;

        // Gold and potion rewards take their data from the board's selected card; any other reward
        // is looked up in the inventory by itemID.
        if (MonoSingleton<NetworkSession>.Instant.Data.IsGoldItem(tableIndex) || MonoSingleton<NetworkSession>.Instant.Data.IsPotionItem(tableIndex))
        {
            itemData = rewardBoard.CardBoard.GetSelectedCard();
        }
        else
        {
            itemData = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(itemID);
        }

        if (itemData != null)
        {
            ItemCardUpgrade itemCardUpgrade = null;
            // A pending upgrade for this item ID marks the card as upgraded. Otherwise an item
            // whose Count is exactly 1 is marked new, while an item with Count 3 is only changed.
            MonoSingleton<NetworkSession>.Instant.Data.BattleData.PopItemCardUpgrade(itemData.ID, ref itemCardUpgrade);

            if (itemCardUpgrade != null)
            {
                rewardBoard.CardBoard.ChangeCard(itemData);
                rewardBoard.CardBoard.SetUpgrade(itemData);
            }
            else
            {
                rewardBoard.CardBoard.ChangeCard(itemData);

                if (itemData.Count == 1)
                {
                    rewardBoard.CardBoard.SetNewCard(itemData);
                }
            }
        }
    }
    
    SpotData GetSpotData()
    {
        // Walks world, area, then spot from the current LatestPoint and returns null if any level
        // is missing. ShowBoard calls it before any button changes LatestPoint, so the lookup
        // still uses the played spot.
        LatestPoint point = MonoSingleton<NetworkSession>.Instant.Data.LatestPoint;

        WorldData worldData = MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.FindWorldData(point.worldIndex);

        if (worldData != null)
        {
            AreaData areaData = worldData.FindAreaData(point.AreaIndex);

            if (areaData != null)
            {
                return areaData.FindSpotData(point.spotIndex);
            }
        }

        return null;
    }

    int GetRewardCount()
    {
        // A tutorial always yields 2 rewards. Outside a tutorial the spot's RewardCount is used,
        // and 1 if the spot is not found.
        if (MonoSingleton<Tutorial>.Instant.IsPlaying)
        {
            return 2;
        }
        else
        {
            SpotData spotData = GetSpotData();

            if (spotData != null)
            {
                return spotData.RewardCount;
            }
            else
            {
                return 1;
            }
        }
    }

    //----------------------------------------------------------------------------//
    //  Tutorial
    //----------------------------------------------------------------------------//
    public GameObject TutorialFindGameObject(string targetName)
    {
        // Searches only inside the NavigationPopup panel. Returns null only when the panel or the
        // target is missing. The target is still returned when no TutorialBox or BoxCollider is
        // found, with the box left unpositioned.
        GameObject panel = MonoSingleton<GuiFrame>.Instant.FindGameObject("NavigationPopup");

        if (panel != null)
        {
            GameObject target = AssetObject.FindGameObject(panel, targetName);

            if (target != null)
            {
                TutorialBox box = AssetObject.InsertComponent<TutorialBox>(target);

                if (box != null)
                {
                    BoxCollider bc = AssetObject.FindComponent<BoxCollider>(target);

                    if (bc != null)
                    {
                        // For ibtn_Menu the offset is the parent position shifted left 2.3 and up
                        // 2.8 collider sizes. For example, a collider of size (100, 40) under a
                        // parent at (0, 0) gives x = -230 and y = 112, which is added to the
                        // target's local position.
                        if (targetName.Equals("ibtn_Menu"))
                        {
                            GameObject bgObj = target.transform.parent.gameObject;

                            if (bgObj != null)
                            {
                                float x = bgObj.transform.localPosition.x - (bc.size.x * 2.3f);
                                float y = bgObj.transform.localPosition.y + (bc.size.y * 2.8f);
                                box.position = target.transform.localPosition + new Vector3(x, y, 0);
                                box.scale = bc.size;
                            }
                        }
                        else
                        {
                            GameObject bgObj = target.transform.parent.gameObject;

                            if (bgObj != null)
                            {
                                // Every other target is offset by the parent position plus one
                                // collider height upward.
                                float x = bgObj.transform.localPosition.x;
                                float y = bgObj.transform.localPosition.y + bc.size.y;
                                box.position = target.transform.localPosition + new Vector3(x, y, 0);
                                box.scale = bc.size;
                            }
                        }
                    }
                }

                return target;
            }
        }

        return null;
    }

    public void TutorialActionStart(string actionName, string actionTarget)
    {
        // A non-empty actionName takes precedence, and actionTarget is checked only when
        // actionName is empty. "wait1" disables tutorial input until SelectReward re-enables it
        // once all rewards are picked.
        if (string.IsNullOrEmpty(actionName) == false)
        {
            if (actionName.Equals("wait1"))
            {
                MonoSingleton<Tutorial>.Instant.EnableAll(false);
            }
            else if (actionName.Equals("end"))
            {
                MonoSingleton<Tutorial>.Instant.ManagerActionClear();
            }
        }
        else if (string.IsNullOrEmpty(actionTarget) == false)
        {
            if (actionTarget.Equals("ibtn_NaviButton_MonsterCard"))
            {
                GameObject target = TutorialFindGameObject(actionTarget);

                if (target != null)
                {
                    // Passes the button's local position and -77 to Vector.Z and assigns the
                    // result back to the local position.
                    target.transform.localPosition = Vector.Z(target.transform.localPosition, -77.0f);
                }
            }
        }
    }

    IEnumerator TutorialManagerActionFinish()
    {
        // Waits one second after the last reward pick before completing the tutorial action.
        yield return new WaitForSeconds(1.0f);

        MonoSingleton<Tutorial>.Instant.ManagerActionFinish();
    }
}
