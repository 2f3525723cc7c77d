/*
 * Resumes an interrupted battle. Start sends a spot-rejoin request, and a character-select reply
 * begins a chain of view loads in which each load-end reply requests the next. Network handlers
 * are attached in Awake only when initialization succeeds, and OnDestroy detaches them. The chain
 * ends by replaying the stored battle log, re-entering a mission or boss battle, or falling back
 * to the rejoin-error process.
 */
using UnityEngine;

public class BattleContinueScene : NormalSceneBehaviour
{
    public BattleContinueScene()
    {
    }

	void Awake()
	{
		if(BattleSword.Initialize(BattleSword.Scene.BattleContinueScene)){
            if (MonoSingleton<NetworkSession>.Verify())
            {
                // These subscriptions last only as long as this scene object, because OnDestroy
                // removes the same four handlers.
                MonoSingleton<NetworkSession>.Instant.Event.rs_spot_rejoin_event += new NetworkEvent.__rs_spot_rejoin(On_rs_spot_rejoin);
                MonoSingleton<NetworkSession>.Instant.Event.rs_char_select_event += new NetworkEvent.__rs_char_select(On_rs_char_select);
                MonoSingleton<NetworkSession>.Instant.Event.rs_view_load_end_event += new NetworkEvent.__rs_view_load_end(On_rs_view_load_end_event);
                MonoSingleton<NetworkSession>.Instant.Event.rs_spot_result_event += new NetworkEvent.__rs_spot_result(On_spot_result_event);
            }
		}
	}

    void OnDestroy()
    {
		// Unsubscribing with a newly built delegate works because delegates made from the same
		// instance method compare equal.
		if(MonoSingleton<NetworkSession>.Verify())
		{
            MonoSingleton<NetworkSession>.Instant.Event.rs_spot_rejoin_event -= new NetworkEvent.__rs_spot_rejoin(On_rs_spot_rejoin);
            MonoSingleton<NetworkSession>.Instant.Event.rs_char_select_event -= new NetworkEvent.__rs_char_select(On_rs_char_select);
            MonoSingleton<NetworkSession>.Instant.Event.rs_view_load_end_event -= new NetworkEvent.__rs_view_load_end(On_rs_view_load_end_event);
            MonoSingleton<NetworkSession>.Instant.Event.rs_spot_result_event -= new NetworkEvent.__rs_spot_result(On_spot_result_event);
		}
    }
    
    void Start()
    {
        // Start runs after Awake, so when initialization succeeded the handlers are already
        // attached before this request goes out.
        MonoSingleton<NetworkSession>.Instant.On_rq_spot_rejoin();
    }

    void On_rs_spot_rejoin(rs_spot_rejoin protocol)
    {
        // A successful result needs no action here. Any other result clears battle memory and the
        // battle log before the rejoin-error process starts.
        if (protocol.result == (int)rs_spot_rejoin_ResultTypes.enSpotRejoinResultTypes_Success)
        {
        }
        else
        {
            MonoSingleton<BattleMemory>.Instant.Reset();
            MonoSingleton<BattleLogData>.Instant.Clear(true);
            MonoSingleton<NetworkProcess>.Instant.StartSpotRejoinErrorProcess();
        }
    }

    void On_rs_char_select(rs_char_select Protocol)
    {
        // If the returned character ID cannot be selected, the current avatar's skill information
        // is cleared. In either case, the dummy-avatar load is requested for whichever AvatarData
        // is current.
        if(!MonoSingleton<NetworkSession>.Instant.Data.Account.SelectAvatarDataID(Protocol.charID))
            MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ClearSkillInformation();
        MonoSingleton<NetworkSession>.Instant.On_rq_view_load((int)AvatarCommonScene.LoadType.DummyAvatar, MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID);
    }

    void On_rs_view_load_end_event(rs_view_load_end Protocol)
    {
        // Each load-end reply names the view that finished, and the handler requests the next one:
        // DummyAvatar, then SkillIcon, then CachedData, then CheckContinueDestination. Any other
        // view is ignored.
        if(Protocol.view == (int)AvatarCommonScene.LoadType.DummyAvatar)
        {
            MonoSingleton<NetworkSession>.Instant.On_rq_view_load((int)AvatarCommonScene.LoadType.SkillIcon);
            return;
        }

        if(Protocol.view == (int)AvatarCommonScene.LoadType.SkillIcon)
        {
            MonoSingleton<NetworkSession>.Instant.On_rq_view_load((int)AvatarCommonScene.LoadType.CachedData);
            return;
        }

        if(Protocol.view == (int)AvatarCommonScene.LoadType.CachedData)
        {
            // World data is regenerated before the destination check, so CheckLatestPoint searches
            // the regenerated data.
            MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.ReGerneraterWorldData();
            MonoSingleton<NetworkSession>.Instant.On_rq_view_load((int)AvatarCommonScene.LoadType.CheckContinueDestination, MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID);
            return;
        }

        if (Protocol.view == (int)AvatarCommonScene.LoadType.CheckContinueDestination)
        {
            if (CheckLatestPoint())
            {
                // With a battle ID count of zero, the saved log is read back and a spot result is
                // sent. Otherwise, the battle is re-entered as a mission or boss scene, depending
                // on battle memory.
                if (MonoSingleton<NetworkSession>.Instant.Data.BattleData.GetBattleIDCount() == 0)
                {
                    MonoSingleton<BattleLogData>.Instant.ReadMemory();
                    MonoSingleton<BattlePacketManager>.Instant.SendSpotResult(true);
                }
                else
                {
                    if (MonoSingleton<BattleMemory>.Instant.IsMission())
                        ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.BattleMissionScene);
                    else
                        ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.BattleBossScene);
                }
            }
            else
            {
                // If the latest point no longer resolves to a spot, the handler does the same
                // cleanup as a failed rejoin.
                MonoSingleton<BattleMemory>.Instant.Reset();
                MonoSingleton<BattleLogData>.Instant.Clear(true);
                MonoSingleton<NetworkProcess>.Instant.StartSpotRejoinErrorProcess();
            }

            return;
        }
    }

    void On_spot_result_event(rs_spot_result Protocol)
    {
        // Any spot result reply ends the continue flow here, whatever its content.
        MonoSingleton<BattleMemory>.Instant.Reset();
        MonoSingleton<BattleLogData>.Instant.Clear(true);
        MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.BattleResultScene);
    }

    /// <summary>
    /// Walks the latest point down through its world, area and spot indexes. It returns false as
    /// soon as any level is not found, and true only when the spot itself exists.
    /// </summary>
    private bool CheckLatestPoint()
    {
        WorldData worldData = MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.FindWorldData(MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.worldIndex);

        if (worldData == null)
            return false;

        AreaData areaData = worldData.FindAreaData(MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.AreaIndex);

        if (areaData == null)
            return false;

        SpotData spotData = areaData.FindSpotData(MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.spotIndex);

        if (spotData == null)
            return false;

        return true;
    }

}
