/*
 * Shared base for the ranking and revenge PvP scenes. Start loads the ranking arena, builds the
 * win-message popup hidden under the GUI anchor and adds a BattleRanking component. BattleOpenning
 * then shows both account boards under an intro camera before handing over to BattleReady.
 * Subclasses end a battle by calling BattleFinishStep1, 2 and 3 in that order, then either
 * ShowWinMessagePopup or PushWinMessagePopupClose, which starts BattleVictory and leaves for arena
 * selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class BattlePVPRaReScene : BattlePVPScene, GuiRankingWinMessageManager
{
	private GuiRankingWinMessagePopup	winMessagePopup			= null;
	/// <summary>
	/// Created in BattleOpenning and destroyed in BattleStarted, so the intro camera lives only
	/// until the battle begins.
	/// </summary>
	private GameObject 					introCameraObject		= null;
	
	/// <summary>
	/// Added in Start and read by BattleOpenning and BattleFinishStep3, which therefore need Start
	/// to have run first.
	/// </summary>
	protected BattleRanking			battleRanking;
	
	protected BattlePVPRaReScene() {}
	
	void Start()
	{
		BattlePVPData data = new BattlePVPData();
		data.WorldPath 		= "World/PvP/Ranking/Rank_a01.prefab";
		data.LightmapPath	= "World/PvP/Ranking/RK_A01_LTMAP.exr"; 
		data.SkyboxPath 	= null;
		data.WeatherPath 	= "WORLD/PvP/PvP_WET.prefab";
		data.CameraPath 	= "World/PvP/PvP_Camera.prefab"; 
		data.LightPath 		= "World/PvP/PVP_Light.prefab";
		data.SoundPath 		= null;

		PVPSceneLoad( data);
		
		// ================================================================================
		// ============================ Win Meesage Prefab Load ===========================
		// ================================================================================
		string messageWindowPath = "GUI/Ranking/WinMessageSendPopup.prefab";
		
		GameObject windowObject = AssetObject.CreateGameObject(messageWindowPath,
		                                                       MonoSingleton<GuiFrame>.Instant.Anchor.transform,
		                                                       true,
		                                                       Vector3.one);
		
		if( windowObject != null)
		{
			windowObject.transform.localPosition = new Vector3( 0f, 0f, -20f);
			windowObject.AddComponent<UIAccumulatedDepth>().AdjustDepth( 52);
			
			winMessagePopup = windowObject.GetComponent<GuiRankingWinMessagePopup>();
			if( winMessagePopup != null)
			{
				winMessagePopup.SetManager( this);
				
				// Kept inactive until ShowWinMessagePopup activates it after a win.
				winMessagePopup.gameObject.SetActive( false);
			}
		}
		// ================================================================================
		// ============ Ranking Texture (이름, attack/Defence/HP, 이전, 승/패)  ==============
		// ================================================================================
		battleRanking = AssetObject.InsertComponent<BattleRanking>( gameObject);
	}
	
	void Update() 
	{
		PVPUpdate();
	}
	
	protected override System.Collections.IEnumerator BattleOpenning()
	{
		ui.Show( false);
		
		MonoSingleton<GuiFrame>.Instant.ShowChattingMini( false);
		
		battleRanking.PlayerBoard.Setting(GetPlayerAccount());
		battleRanking.EnemyBoard.Setting(GetEnemeyAccount());
		
		battleRanking.PlayerBoard.Show( true);
		battleRanking.EnemyBoard.Show( true);
		
		string introCameraPath = "WORLD/PvP/PvP_Camera_intro.prefab";
		
		introCameraObject = AssetObject.CreateGameObject( introCameraPath);
		
		if( introCameraObject != null)
		{
			GlobalUtility.ScreenRateFor4to3( introCameraObject.camera);

			Animator animator = AssetObject.FindComponent<Animator>( introCameraObject);

			if( animator != null)
			{
				// Evaluating the animator at time zero and then disabling it holds the intro
				// camera on its first pose while the BGM starts; the animation resumes after about
				// 1.5 seconds.
				animator.Update( 0f);
				animator.enabled = false;

				yield return new WaitForSeconds( 0.1f);

				int BGMIndex = 10;
				MonoSingleton<JukeBox>.Instant.PlayBgm( "BGM_" + BGMIndex.ToString(), true);

				yield return new WaitForSeconds( 1.4f);

				animator.enabled = true;
			}

			// BattleReady runs alongside this coroutine; the boards stay shown and the battle UI
			// hidden for three more seconds.
			StartCoroutine( BattleReady());

			yield return new WaitForSeconds( 1f);
			
			yield return new WaitForSeconds( 2f);
			
			// These restores happen only when the intro camera loaded; without an animator the
			// waits before BattleReady are skipped.
			MonoSingleton<GuiFrame>.Instant.ShowChattingMini( true);
			
			ui.Show( true);
			
			battleRanking.PlayerBoard.Show( false);
			battleRanking.EnemyBoard.Show( false);
		}
	}

	protected override void BattleStarted()
	{
		if( introCameraObject != null)
		{
			Object.Destroy( introCameraObject);
			
			introCameraObject = null;
		}
	}

	protected override System.Collections.IEnumerator BattleVictory()
	{
		// Plays no sound itself; it steps the state through GameExit and GameEnd 0.25 seconds
		// apart before the outro.
		battleState.ChangeState( BattleState.StateTypes.GameExit);
		
		yield return new WaitForSeconds(0.25f);
		
		battleState.ChangeState( BattleState.StateTypes.GameEnd);
		
		yield return new WaitForSeconds(0.25f);
		
		MonoSingleton<NetworkSession>.Instant.Data.BattleData.HuntingSceneToArena = true;
		
		ExitScene( CinemaData.StateTypes.Outro, BattleSword.Scene.ArenaSelectScene);
	}
	
	protected void BattleFinishStep1( bool isWin)
	{
		// A win uses the Pc1 camera and a loss the Pc2 camera; the character posed is the winner,
		// the player on a win and the enemy otherwise, and the other one is hidden.
		string cameraPath = isWin ? "WORLD/PvP/PvP_Camera_Pc1_win.prefab" : "WORLD/PvP/PvP_Camera_Pc2_win.prefab";	
		
		GameObject cameraObject = AssetObject.CreateGameObject( cameraPath);
		
		if( cameraObject != null)
		{
			GlobalUtility.ScreenRateFor4to3( cameraObject.camera);

			PlayerCharacter character = isWin ? playerCharacter : enemyCharacter;
			PlayerCharacter anotherCharacter = isWin ? enemyCharacter : playerCharacter;

			bool isMale = (character.AvatarData.Sex == AvatarData.SexType.Man);
			bool isKnight = (character.AvatarData.Job == AvatarData.JobType.Knight);
			// Male knights keep Stay as the default motion, every other sex and job combination
			// uses RankingIdle; both then play RankingPose.
			if( isMale && isKnight == true)
			{
				character.SetDefaultAnimation( MotionData.MotionTypes.Stay);
			}
			else
			{
				character.SetDefaultAnimation( MotionData.MotionTypes.RankingIdle);
			}
			character.PlayMotion( MotionData.MotionTypes.RankingPose);
			
			anotherCharacter.Show(false);
			
			ChangeRankingLight(character);
		}
		
		// Monsters and the battle UI are hidden even when the win camera failed to load.
		foreach( var monster in monsterList)
		{
			monster.Show( false);
		}
		
		ui.Show( false);
		ui.ShowHealthGauge( false);
	}
	
	protected void BattleFinishStep2( bool isWin)
	{
		string labelPath = "GUI/Dubbng_Label.prefab";
		
		GameObject labelObject = MonoSingleton<GuiFrame>.Instant.LoadGameObject( labelPath, false);

		if( labelObject != null)
		{
			labelObject.transform.localPosition = new Vector3( 0f, -300f, 0f);
			UILabel label = AssetObject.FindComponent<UILabel>( labelObject);
			
			if( label != null)
			{
				label.effectStyle = UILabel.Effect.Shadow;
				label.effectDistance = new Vector2( 2f, 2f);
				
				// The caption is chosen by the winner's sex and job, so a loss shows the enemy's
				// line and sound.
				PlayerCharacter character = isWin ? playerCharacter : enemyCharacter;

				CaptionMessage message = ScriptSingleton<CaptionData>.Instant.GetCaptionMessage( CaptionData.CaptionTypes.PVP, character.AvatarData.Sex, character.AvatarData.Job);
				
				label.text = message.text;
				
				MonoSingleton<JukeBox>.Instant.Play( message.sound, false, 0.7f);
			}
		}
	}
	
	protected void BattleFinishStep3( bool isWin)
	{
		battleRanking.ShowResult( isWin);
	}
	
	protected void ShowWinMessagePopup()
	{
		if( winMessagePopup != null)
		{
			winMessagePopup.gameObject.SetActive( true);
		}
	}
	
	/// <summary>
	/// Public entry that starts BattleVictory; the subclasses call it directly on a loss instead of
	/// showing the popup.
	/// </summary>
	public void PushWinMessagePopupClose()
	{
		StartCoroutine( BattleVictory());
	}
	
	protected void SendRevnegeResultPacket( bool isWin)
	{
		// Reports the outcome for the revenge match whose ID is kept in the session's rank battle
		// data.
		MonoSingleton<NetworkSession>.Instant.On_rq_rb_revgenge_result( MonoSingleton<NetworkSession>.Instant.Data.RankBattleData.RankBattleRevengeID, isWin);
	}
}
