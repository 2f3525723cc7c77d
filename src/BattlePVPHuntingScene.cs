/*
 * Runs the hunting PvP battle scene: Awake initializes the scene type and starts the shared PvP
 * flow, Start loads the arena assets, and Update drives the base update. The opening coroutine
 * plays music and raises updateCamera, after which Update lowers the camera each frame until it
 * reaches ground level and then starts BattleReady. On a finish, a win either adds a soul piece
 * locally in simulation or reports the result. A loss shows a message and returns to arena
 * selection.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class BattlePVPHuntingScene : BattlePVPScene
{
	protected override PVPTypes PVPType { get { return PVPTypes.Hunting; } }

	/// <summary>
	/// Set by BattleOpenning and cleared by Update once the camera lands, so the landing branch and
	/// BattleReady run only once per raise.
	/// </summary>
	private bool updateCamera = false;

	void Awake() 
	{
		// If initialization fails, the shared scene start is skipped.
		if(BattleSword.Initialize(BattleSword.Scene.BattleHuntingScene) == false) return;

		// Start
		PVPSceneStart(); // <-- Awake -> Start 보다 먼저 실행되므로 직접 호출해줌
	}

	void OnDestroy() 
	{
		PVPSceneDestroy();
	}
	
	void Start()
	{
		BattlePVPData data = new BattlePVPData();
		data.WorldPath 		= "World/PvP/pf_pvp_a01.prefab";
		data.LightmapPath	= "World/PvP/pvp_a01/LightmapFar-0.exr";
		data.SkyboxPath 	= null;
		data.WeatherPath 	= "WORLD/PvP/PvP_WET.prefab";
		data.CameraPath 	= "World/PvP/PvP_Camera.prefab";
		data.LightPath 		= "World/PvP/PVP_Light.prefab";
		data.SoundPath 		= null;
		PVPSceneLoad( data);
	}

	void Update() 
	{
		PVPUpdate();

		if( updateCamera)
		{
			if( cameraWork.transform.position.y <= 0.1f)
			{
				cameraWork.transform.position = Vector3.zero;
				updateCamera = false;
				// 전투 준비 얼른 시작
				StartCoroutine( BattleReady());
			}
			else
			{
				// Moves the camera down and forward by equal amounts along its local axes, about
				// 10 units per second; at 60 fps each frame moves it roughly 0.17 units.
				float position = Time.smoothDeltaTime * 10f;
				cameraWork.transform.Translate(0f, -position, position);
			}
		}
	}

    protected override System.Collections.IEnumerator BattleOpenning()
    {
        yield return new WaitForSeconds(0.1f);

        // 오프닝 음악 시작
        MonoSingleton<JukeBox>.Instant.PlayBgm("BGM_10", true);

        yield return new WaitForSeconds(0.1f);

        // 시작 카메라 이동
        updateCamera = true;

        yield return new WaitForSeconds(1f);
    }

    protected override void BattleStarted()
    {
    }

	protected override System.Collections.IEnumerator BattleFinished( bool isWin)
	{
		if( isWin)
		{
            yield return new WaitForSeconds(2f);

            // In simulation no result is sent and the state is not changed; a soul piece is added
            // locally and a combine-piece event is raised with item ID -1.
            if (BattleSword.IsSimulation)
            {
                SoulPieceData tempPiece = MonoSingleton<NetworkSession>.Instant.Data.Account.SoulPieceInventory.CreateSoulPieceData(-1, 11, 1, 0, 1);

                if (tempPiece != null)
                {
                    MonoSingleton<NetworkSession>.Instant.Data.Account.SoulPieceInventory.InsertData(tempPiece);

                    rs_combine_piece temp = new rs_combine_piece();

                    temp.getPieceItemID = -1;

                    MonoSingleton<NetworkSession>.Instant.Event.Call_rs_combine_piece(temp);
                }
            }
            else
            {
                battleState.ChangeState(BattleState.StateTypes.GameClear);

                if (MonoSingleton<Tutorial>.Instant.IsPlaying)
                    MonoSingleton<Tutorial>.Instant.On_rq_pvp_result(1, 0);
                else
                    MonoSingleton<BattlePacketManager>.Instant.SendPvpResult(true);
            }
		}
		else
		{
			PlayGameOverSound();

			yield return new WaitForSeconds(2f);

			ui.ShowMessage( GuiBattleMessageBoard.MessageTypes.Hunting, battleText.Arena.LoseMainTitle, battleText.Arena.LoseSubTitle);

			yield return new WaitForSeconds(1f);

			// The flag is set before ExitScene; BattleVictory sets it the same way before its
			// outro.
			MonoSingleton<NetworkSession>.Instant.Data.BattleData.HuntingSceneToArena = true;

			ExitScene( CinemaData.StateTypes.Break, BattleSword.Scene.ArenaSelectScene);
		}
	}

	protected override System.Collections.IEnumerator BattleVictory()
	{
		PlayGameClearSound();

		battleState.ChangeState( BattleState.StateTypes.GameWin);

		yield return new WaitForSeconds(0.1f);

		ui.ShowClearMessage( GuiBattleMessageBoard.MessageTypes.Hunting);

		yield return new WaitForSeconds(3.5f);

		battleState.ChangeState( BattleState.StateTypes.GameExit);

		yield return new WaitForSeconds(0.5f);

		battleState.ChangeState( BattleState.StateTypes.GameEnd);

		yield return new WaitForSeconds(0.5f);

		MonoSingleton<NetworkSession>.Instant.Data.BattleData.HuntingSceneToArena = true;

        // During the tutorial the outro leads to the director scene instead of arena selection.
        if (MonoSingleton<Tutorial>.Instant.IsPlaying)
            ExitScene(CinemaData.StateTypes.Outro, BattleSword.Scene.DirectorScene);
        else
		    ExitScene( CinemaData.StateTypes.Outro, BattleSword.Scene.ArenaSelectScene);
	}
}
