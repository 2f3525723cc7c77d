/*
 * Runs a PVE mission battle as a tap-driven state machine held in missionState. Start loads
 * position markers and a shake camera, then builds the UI, battle logic, looping world, player and
 * a queue of enemies (monsterList). A tap in Standing spawns the next enemy and sets the world
 * running. StoppedLoopWorld then idles the party and sets WaitingBattle, and the next tap starts
 * the fight. Results come back through BattleFinish, GameClear, the kill and reward handlers and
 * DropItemCheck, which shows reward cards or returns to Standing, ending in GameWin once the queue
 * is empty. Pet and helper summons, skill camera shots and a tutorial script use the same state.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Awake passes this object to Tutorial.SetManager and CreateWorld passes it to LoopWorld.Create,
/// so the tutorial system and the looping world both hold this scene as their manager.
/// </summary>
public sealed class BattlePVEMissionScene : BattlePVEScene, TutorialManager, LoopWorldManager
{
    /// <summary>
    /// Set only by StartBattleContinue after a lost battle is continued, and cleared when GameClear
    /// starts; the tap that leaves WaitingBattle forwards it to logic.BattleStart.
    /// </summary>
    private bool		isContinue			= false;
	/// <summary>
	/// Created in Awake only when BattleSword.Initialize succeeds. TouchScreen, Update, the
	/// tutorial checks and the event coroutines all branch on its CurrentState, and RevertState is
	/// used to leave the temporary ChangePet and ChangeHelper states.
	/// </summary>
	private BattleState	missionState		= null;
	/// <summary>
	/// True while Update has the touch-me prompt on, so Update can hide it again as soon as the
	/// state leaves Standing and WaitingBattle.
	/// </summary>
	private bool		isShowTouchMessage	= false;
	/// <summary>
	/// Starts locked so TouchScreen ignores every tap until OpenningEventStep3, or
	/// StartOpenningEvent in the tutorial, clears it.
	/// </summary>
	private bool		isLockTouch			= true;

	/// <summary>
	/// Measures idle time in a waiting state; Update shows the touch-me prompt after 3 seconds of
	/// it.
	/// </summary>
	private SimpleTimer		stateTimer			= new SimpleTimer();
    /// <summary>
    /// Timer for the tutorial delay1 and delay2 steps, polled in UpdateTutorial.
    /// </summary>
    private SimpleTimer		delayTimer			= new SimpleTimer();

	/// <summary>
	/// Slot of the pet that is out or was last requested, for every slot except Friend, which is
	/// tracked through helperCharacter. DestroyPet uses it to dismiss the current pet before a
	/// different slot is summoned.
	/// </summary>
	private AvatarData.MonsterSlot	currentSlot	= AvatarData.MonsterSlot.Leader;

	/// <summary>
	/// Marker objects loaded in Start; ApplyLocation places characters on them and parents the
	/// characters under them.
	/// </summary>
	private GameObject		petPosition			= null;
	private GameObject		playerPosition		= null;
	private GameObject		monsterPosition		= null;
	private GameObject		helperPosition		= null;

	/// <summary>
	/// Enemies still to fight. CreateMonsterList adds the random regular monsters first and the
	/// elite last, and CreateMonster takes entry 0. A count of zero right after a spawn means the
	/// enemy just spawned is the final one, which decides the final-wave camera, the victory path
	/// and memory clearing.
	/// </summary>
	private List< MonsterData > monsterList		= new List< MonsterData >();

	/// <summary>
	/// Summoned Friend-slot character; null while none is out.
	/// </summary>
	private MonsterCharacter	helperCharacter	= null;
	private	MonsterCharacter	petCharacter	= null;
	private	PlayerCharacter		playerCharacter	= null;
	/// <summary>
	/// Enemy currently in the world. CreateMonster spawns no other enemy until GameClear sets this
	/// back to null while reporting the kill.
	/// </summary>
	private	MonsterCharacter	monsterCharacter= null;
	
	/// <summary>
	/// Built once in CreateWorld. Its IsPlaying flag gates enemy spawns, pet summons between turns
	/// and PlayNextBattle, all of which need it false.
	/// </summary>
	private LoopWorld			world			= null;
	/// <summary>
	/// CameraStart may rotate this light for a skill shot, and CameraEnd writes the saved rotation
	/// back.
	/// </summary>
	private Lighting			lighting		= null;
	
	/// <summary>
	/// Reads currentCamera, which is the spot's main camera from CreateWorld until TouchScreen
	/// switches to lastCamera for the final enemy; it is null before CreateWorld.
	/// </summary>
	protected override Camera Camera
    {
        get
        {
			return currentCamera.Camera;
        }
    }
	
	private CameraWork	currentCamera		= null;
	private CameraWork	mainCamera			= null;
	/// <summary>
	/// Exists only between CameraStart and CameraEnd; LateUpdate, BattleHitNotify and CameraEnd
	/// check it to know a skill shot is running.
	/// </summary>
	private GameObject	skillCamera			= null;
	/// <summary>
	/// Created by BattleHitNotify during a skill shot with its Camera component switched off, so
	/// only its local position is used, as the offset LateUpdate adds.
	/// </summary>
	private GameObject	skillShakingCamera	= null;
	/// <summary>
	/// Inactive instance of the all-shake prefab, switched on by CameraShake.
	/// </summary>
	private GameObject	normalShakingCamera	= null;
	/// <summary>
	/// Light rotation saved by CameraStart so CameraEnd can restore it.
	/// </summary>
	private Quaternion	quatLight;

	/// <summary>
	/// Scratch vector reused by LateUpdate to build the shaken skill camera position.
	/// </summary>
	private Vector3	skillCameraPosition		= new Vector3(0.0f, 0.0f, 0.0f);

	#region TUTORIAL
	/// <summary>
	/// TutorialActionStart picks the step from the action name. Either UpdateTutorial, for steps
	/// that end on a state, or TurnFinish, for steps that end on a turn count, decides when it is
	/// done.
	/// </summary>
	private enum TutorialTypes
	{
		Delay1,
		Delay2,
		Move1,
		Battle1,
		Skill1,
		Battle2,
		Battle2_1,
		Item1,
		Move2,
		Battle3,
		Battle4,
		Item2,
		End1,
		Wait1,
		Battle5,
		Wait2,
		Battle6,
		Combo1,
		GameClear,
	}
	private TutorialTypes		tutorialType		= TutorialTypes.Delay1;
	/// <summary>
	/// Turn count from logic.GetBattleCount that TurnFinish waits for before ending a counted
	/// battle step: battle1, battle3 and move2 use 2, battle2 uses 3 and battle6 uses 6.
	/// </summary>
	private int					tutorialActionCount	= 0;
	
	/// <summary>
	/// Mission state that ends the current tutorial step. Block is the idle value: UpdateTutorial
	/// then does nothing and only TurnFinish can end the step, which is how counted battle steps
	/// take over.
	/// </summary>
	private BattleState.StateTypes	tutorialActionFinishState	= BattleState.StateTypes.Block;
	/// <summary>
	/// Button that PushedButton waits for when a tutorial action names only a target.
	/// </summary>
	private GameObject				tutorialTargetObject		= null;
	#endregion

    protected override BattleScene.BattleTypes BattleType
    {
        get
        {
            return BattleScene.BattleTypes.PVE;
        }
    }

	#region STAGE_SETUP
	/// <summary>
	/// The 8 passed to GuiLoading.Begin matches the eight GuiLoading.Next yields in Start, one per
	/// setup stage. The tutorial variant passes an extra argument and registers this scene with
	/// Tutorial first.
	/// </summary>
	private void Awake()
	{
		if( true == BattleSword.Initialize( BattleSword.Scene.BattleMissionScene ) )
		{
			if( true == BattleSword.IsSimulation )
			{
				// Simulation has no server session, so fixed world, area and spot indices are
				// written into LatestPoint before setup reads it.
				NetworkSession.Instant.Data.LatestPoint.worldIndex	= 1;
				NetworkSession.Instant.Data.LatestPoint.AreaIndex	= 1110;
				NetworkSession.Instant.Data.LatestPoint.spotIndex   = 113;
			}

			if( true == Tutorial.Instant.IsPlaying )
			{
				Tutorial.Instant.SetManager( this );

				GuiFrame.Instant.Component< GuiLoading >().Begin( GuiLoading.Types.Tutorial, 8, 1 );
			}
			else
			{
				GuiFrame.Instant.Component< GuiLoading >().Begin( GuiLoading.Types.Battle, 8 );
			}

			// Created only on successful initialization; the rest of the scene reads it without a
			// null check.
			missionState	= new BattleState();
		}
	}

	private void OnDestroy()
	{
		// The world stays in ResourceManager's cache for the next battle. One left turning stops here, since the
		// characters it turns go with this scene.
		if( null != world )
		{
			world.enabled = false;
		}
		SceneEnd();
	}

	/// <summary>
	/// Builds the scene in a fixed order, advancing the loading bar after each stage. The UI must
	/// report ready before anything writes status into it. Logic must exist before the world,
	/// player and enemies register with it, and the world must exist before WorldShowBlock. The
	/// component stays disabled, so Update and LateUpdate do not run, until the last line.
	/// </summary>
	private IEnumerator Start()
    {
        enabled				= false;
		
        string enemyPositionPath	= "WORLD/MISSION/Common/Mission_Monster_Point.prefab";
		string playerPositionPath	= "WORLD/MISSION/Common/Mission_Avatar_Point.prefab";
		string petPositionPath		= "WORLD/MISSION/Common/Mission_Pet_Point.prefab";
		string helperPositionPath	= "WORLD/MISSION/Common/Mission_Pet_Point_test.prefab";
		
		string normalShadkingCameraPath	= "WORLD/CAMERA/CAMERA_ALL_SHAKE.prefab";

        AssetLoader.Instant.AddLoadList( enemyPositionPath );
        AssetLoader.Instant.AddLoadList( playerPositionPath );
        AssetLoader.Instant.AddLoadList( petPositionPath );
        AssetLoader.Instant.AddLoadList( helperPositionPath );
		
		AssetLoader.Instant.AddLoadList( normalShadkingCameraPath );
        // Polls the loader once per frame until StartLoading returns false.
        while( true == AssetLoader.Instant.StartLoading() )
        {
            yield return null;
        }
		yield return GuiFrame.Instant.Component< GuiLoading >().Next();
		
		// Markers are instantiated only after the loader has finished with their prefabs.
		petPosition		= AssetObject.CreateGameObject( petPositionPath );
		playerPosition	= AssetObject.CreateGameObject( playerPositionPath );
		monsterPosition	= AssetObject.CreateGameObject( enemyPositionPath );
		helperPosition	= AssetObject.CreateGameObject( helperPositionPath );
		
		normalShakingCamera = AssetObject.CreateGameObject( normalShadkingCameraPath );
		// Kept inactive until CameraShake turns it on.
		normalShakingCamera.SetActive( false );
		yield return GuiFrame.Instant.Component< GuiLoading >().Next();

		SceneStart();
		yield return GuiFrame.Instant.Component< GuiLoading >().Next();

        CreateUI( GetBattleCount(), automaticPlay );
        // Waits for the UI to be built, since every later stage writes into it.
        while( false == ui.IsReady )
        {
            yield return null;
        }
		yield return GuiFrame.Instant.Component< GuiLoading >().Next();
		
		CreateLogic();
		CreateWorld();
		yield return GuiFrame.Instant.Component< GuiLoading >().Next();

		// Needs world to be non-null, so it only works if CreateWorld succeeded.
		WorldShowBlock( true );
		CreatePlayer();
		yield return GuiFrame.Instant.Component< GuiLoading >().Next();

		CreateMonsterList();
		yield return GuiFrame.Instant.Component< GuiLoading >().Next();
		
		InitPetIcon( GetPlayerAvatarData() );
		CreateCombo( TouchComboCtrl.ComboTypes.Mission );
		
		ui.ShowComboGauge( true );

		UpdatePotion( true );
		yield return GuiFrame.Instant.Component< GuiLoading >().Next();
		
		SceneShow();
		InitUI();

		if( false == Tutorial.Instant.IsPlaying )
		{
			if( false == BattleSword.IsSimulation )
			{
				// On a rejoin with saved memory, the UI battle counter is moved forward to match
				// the server. Example: GetBattleCount returns 5 and the server holds 3 battle IDs,
				// so the loop runs twice and calls ui.NextBattle twice. The saved UI and battle
				// log are then read back.
				if( true == NetworkSession.Instant.Data.BattleData.IsSpotRejoin &&
					true == BattleMemory.Instant.IsContinue() )
				{
					int battleCount		= GetBattleCount();
					int battelIDCount	= NetworkSession.Instant.Data.BattleData.GetBattleIDCount();

					while( battelIDCount < battleCount )
					{
						--battleCount;
						ui.NextBattle();
					}

					ui.ReadMemory();
					BattleLogData.Instant.ReadMemory();
				}
				else
				{
					// A fresh run writes a cleared memory record, so old progress is not read back
					// later.
					BattleMemoryReset();
				}
			}
		}

		// If a Friend-slot soul card is set, the battle log records it as the helper.
		SoulCardData soulCardData = NetworkSession.Instant.Data.Account.AvatarData.GetSoulCardData( AvatarData.MonsterSlot.Friend );
		if( null != soulCardData )
		{
			BattleLogData.Instant.SetHelper( soulCardData );
		}
		
		ui.EnableMissionInformation( true );
		
		// The opening sequence unlocks taps when it ends; see StartOpenningEvent.
		StartCoroutine( StartOpenningEvent() );

		enabled				= true;
    }
	#endregion

	#region UPDATE
	/// <summary>
	/// Standing and WaitingBattle are the two states in which the mission moves on only after a
	/// tap.
	/// </summary>
	private bool IsWaitingState()
	{
		if( true == ( BattleState.StateTypes.Standing == missionState.CurrentState ||
			BattleState.StateTypes.WaitingBattle == missionState.CurrentState ) )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Outside the tutorial, drives the touch-me prompt in three phases. Example: entering Standing
	/// starts stateTimer. If the state is still Standing or WaitingBattle 3 seconds later, the
	/// prompt is shown and the timer stopped. Once the state leaves those two, the prompt is
	/// hidden. In the tutorial, UpdateTutorial replaces all of this.
	/// </summary>
	private void Update()
	{
		if( true == Tutorial.Instant.IsPlaying )
		{
			UpdateTutorial();
		}
		else if( null != ui )
		{
			if( true == stateTimer.isPlaying )
			{
				if( true == IsWaitingState() )
				{
					if( true == stateTimer.IsExpired( 3.0f ) )
					{
						stateTimer.Stop();
						ui.SetActiveTouchMe( true );
						isShowTouchMessage	= true;
					}
				}
				else
				{
					stateTimer.Stop();
					ui.SetActiveTouchMe( false );
					isShowTouchMessage	= false;
				}
			}
			else if( true == isShowTouchMessage )
			{
				if( false == IsWaitingState() )
				{
					isShowTouchMessage	= false;
					ui.SetActiveTouchMe( false );
				}
			}
			else
			{
				if( true == IsWaitingState() )
				{
					stateTimer.Start();
					ui.SetActiveTouchMe( false );
				}
				else if( BattleState.StateTypes.ChangePet == missionState.CurrentState )
				{
					// With no prompt phase running, a pending pet or helper change is closed here
					// once the summoned character reports ready, so RevertState restores the
					// earlier state without waiting for a tap.
					if( null != petCharacter && true == petCharacter.IsReady() )
					{
						if( BattleState.StateTypes.ChangeHelper != missionState.CurrentState )
						{
							if( true == missionState.RevertState() )
							{
							}
						}
					}
				}
				else if( BattleState.StateTypes.ChangeHelper == missionState.CurrentState )
				{
					if( null != helperCharacter && true == helperCharacter.IsReady() )
					{
						if( BattleState.StateTypes.ChangePet != missionState.CurrentState )
						{
							if( true == missionState.RevertState() )
							{
							}
						}
					}
				}
			}
		}
		
		// Runs in every mode; UpdateAutomatic is told whether enemies remain in the queue.
		UpdateKey();
		UpdateAutomatic( 0 < monsterList.Count );
	}

	/// <summary>
	/// While a skill shot has a shake source, adds the shaker's local position to the skill
	/// camera's local position each frame. Before the first hit skillShakingCamera is null and the
	/// skill camera is left alone.
	/// </summary>
	private void LateUpdate()
	{
		if( null != skillCamera && null != skillShakingCamera )
		{
			Vector3 position		= skillCamera.transform.localPosition;
			Vector3 shakePosition	= skillShakingCamera.transform.localPosition;
			
			skillCameraPosition.x	= position.x + shakePosition.x;
			skillCameraPosition.y	= position.y + shakePosition.y;
			skillCameraPosition.z	= position.z + shakePosition.z;
			
			skillCamera.transform.localPosition	= skillCameraPosition;
		}

	}
	#endregion

	#region OPERATION
	/// <summary>
	/// Summons or dismisses the character for a slot between fights, and is refused during Battle,
	/// Running and GameOver. The Friend slot toggles helperCharacter and any other slot toggles
	/// petCharacter. The state is set to ChangeHelper or ChangePet first, after reverting the other
	/// change state so the two do not stack. Returns true when a summon or dismissal started;
	/// otherwise the change state is reverted and false is returned.
	/// </summary>
	public override bool PushedPetSlotButton( AvatarData.MonsterSlot slot )
    {
		if( AvatarData.MonsterSlot.Friend == slot )
		{
			if( BattleState.StateTypes.Battle == missionState.CurrentState ||
				BattleState.StateTypes.Running == missionState.CurrentState ||
				BattleState.StateTypes.GameOver == missionState.CurrentState )
			{
				return false;
			}
			
			if( BattleState.StateTypes.ChangePet == missionState.CurrentState )
			{
				missionState.RevertState();
			}
			
			missionState.ChangeState( BattleState.StateTypes.ChangeHelper );

			if( null == helperCharacter )
			{
				if( true == CreatePet( slot ) )
				{
					return true;
				}
			}
			else
			{
				if( true == DestroyPet( slot, false ) )
				{
					return true;
				}
			}
		}
		else
		{
			if( BattleState.StateTypes.Battle == missionState.CurrentState ||
				BattleState.StateTypes.Running == missionState.CurrentState ||
				BattleState.StateTypes.GameOver == missionState.CurrentState )
			{
				return false;
			}
			
			if( BattleState.StateTypes.ChangeHelper == missionState.CurrentState )
			{
				missionState.RevertState();
			}

			missionState.ChangeState( BattleState.StateTypes.ChangePet );

			if( null == petCharacter )
			{
				if( true == CreatePet( slot ) )
				{
					// When resuming a saved spot with the friend active, the automatic summon
					// state is refreshed.
					if( true == BattleMemory.Instant.IsContinue() &&
						true == ui.IsActiveFriend() )
					{
						ui.UpdateAutomaticSummon( true );
					}
					
					currentSlot	= slot;
					return true;
				}
			}
			else
			{
				// Switching pets takes two steps. The current pet is dismissed and currentSlot set
				// to the new slot. When the old pet's removal reaches CharacterRemoved,
				// petCharacter is cleared and this method runs again for the new slot, which then
				// summons it. Example: pet A is out and B is pressed; A is dismissed now and B is
				// created after that removal.
				if( true == DestroyPet( currentSlot, false ) )
				{
					currentSlot	= slot;
					return true;
				}
			}
		}
		
		// Reached when CreatePet or DestroyPet refused, for instance because a turn is in progress
		// or the world is moving.
		missionState.RevertState();
		return false;
    }

	/// <summary>
	/// Summons during a fight. Unlike PushedPetSlotButton it neither checks nor changes
	/// missionState, and CreateHelperEx does not wait for a turn boundary or a stopped world. Two
	/// seconds after a summon, a coroutine resumes the logic: BattleNext for the helper and
	/// ReStartSelectTarget for a pet.
	/// </summary>
	public override bool PushedPetSummonButton( AvatarData.MonsterSlot slot )
    {
		if( AvatarData.MonsterSlot.Friend == slot )
		{
			if( true == CreateHelper() )
			{
				return true;
			}
		}
		else
		{
			if( null == petCharacter )
			{
				currentSlot			= slot;
				petCharacter		= CreateHelperEx( slot );
				
				StartCoroutine( CreateSummonPetExEx() );
				
				return true;
			}
			else
			{
				// The current pet is dismissed at once (rightNow) and the new one created right
				// away, without waiting for CharacterRemoved. If the current pet is not ready yet,
				// nothing is summoned and target selection restarts.
				if( true == DestroyPet( currentSlot, true ) )
				{
					currentSlot			= slot;
					petCharacter		= CreateHelperEx( slot );

					StartCoroutine( CreateSummonPetExEx() );
						
					return true;
				}
				else
				{
					logic.ReStartSelectTarget();
				}
			}
		}
		
		return false;
    }

	/// <summary>
	/// Pauses and shows the menu only when the base class accepts the back press and the mission is
	/// not already winning or exiting; the press is reported as handled in every case.
	/// </summary>
	public override bool PushedBackButton()
    {
		if( true == base.PushedBackButton() &&
			BattleState.StateTypes.GameWin != missionState.CurrentState &&
			BattleState.StateTypes.GameExit != missionState.CurrentState )
		{
			battleTimer.Pause();
			ui.ShowPauseMenu();
		}
		
    	return true;
    }
	
	/// <summary>
	/// Turns automatic patterns on or off for the player and for any pet or helper that is out;
	/// playerCharacter must already exist.
	/// </summary>
	public override void EnableAutomaticPattern( bool playPattern )
	{
		if( true == playPattern )
		{
			playerCharacter.PlayPattern();
		}
		else
		{
			playerCharacter.StopPattern();
		}

		if( null != petCharacter )
		{
			if( true == playPattern )
			{
				petCharacter.PlayPattern();
			}
			else
			{
				petCharacter.StopPattern();
			}
		}
		
		if( null != helperCharacter )
		{
			if( true == playPattern )
			{
				helperCharacter.PlayPattern();
			}
			else
			{
				helperCharacter.StopPattern();
			}
		}
	}

    /// <summary>
    /// Moves the mission state machine on each tap, including the automatic taps passed with
    /// autoTouch. Main cycle: Standing spawns the next enemy and starts the run, going to Running,
    /// or to WaitingPet while a summon is not ready. StoppedLoopWorld then sets WaitingBattle, and
    /// the next tap starts the fight. Battle taps go to the base class, and DropItem taps step
    /// through reward cards. States with empty branches ignore taps. Every path returns false.
    /// </summary>
    public override bool TouchScreen( bool autoTouch )
    {
		if( true == isLockTouch )
		{
			return false;
		}

		if( BattleState.StateTypes.Standing == missionState.CurrentState )
		{
			if( true == CreateMonster() )
			{
				// monsterList is now empty, so the enemy just spawned is the last. Outside the
				// tutorial the warning plays, ChangeLastCamera is called and the main camera
				// destroyed. mainCamera and currentCamera then point at lastCamera, so Camera and
				// CameraShake keep a live object.
				if( 0 == monsterList.Count && false == Tutorial.Instant.IsPlaying )
				{
					JukeBox.Instant.Play( "UI_IMPACT", false, 0.8f );

					ui.ShowWarringMessage();
					ChangeLastCamera();

					// DELETE CAMERA
					GameObject.Destroy( mainCamera.gameObject );
					mainCamera		= lastCamera;
					currentCamera	= lastCamera;
				}
				
				// The monster board is hidden while the party runs.
				ui.EnableMonsterBoard( false, false );

				if( true == PlayNextBattle() )
				{
					missionState.ChangeState( BattleState.StateTypes.Running );
				}
				else
				{
					missionState.ChangeState( BattleState.StateTypes.WaitingPet );
				}
			}
		}
		else if( BattleState.StateTypes.WaitingPet == missionState.CurrentState )
		{
			// Retries the run once every pet and helper that is out reports ready.
			if( true == PlayNextBattle() )
			{
				missionState.ChangeState( BattleState.StateTypes.Running );
			}
		}
		else if( BattleState.StateTypes.Running == missionState.CurrentState )
		{
		}
		else if( BattleState.StateTypes.ChangePet == missionState.CurrentState )
		{
			// A tap during a pending pet or helper change closes it once the character is ready,
			// then handles the same tap again under the state RevertState restored.
			if( null != petCharacter && true == petCharacter.IsReady() )
			{
				if( BattleState.StateTypes.ChangeHelper != missionState.CurrentState )
				{
					if( true == missionState.RevertState() )
					{
						TouchScreen( autoTouch );
						return false;
					}
				}
			}
		}
		else if( BattleState.StateTypes.ChangeHelper == missionState.CurrentState )
		{
			if( null != helperCharacter && true == helperCharacter.IsReady() )
			{
				if( BattleState.StateTypes.ChangePet != missionState.CurrentState )
				{
					if( true == missionState.RevertState() )
					{
						TouchScreen( autoTouch );
						return false;
					}
				}
			}
		}
		else if( BattleState.StateTypes.WaitingBattle == missionState.CurrentState )
		{
			if( true == Tutorial.Instant.IsPlaying )
			{
				ui.EnableMonsterBoard( false );
			}

			// isContinue tells the logic whether this fight resumes after a continue.
			logic.BattleStart( true, isContinue );
			missionState.ChangeState( BattleState.StateTypes.Battle );
		}
		else if( BattleState.StateTypes.Battle == missionState.CurrentState )
		{
			base.TouchScreen( autoTouch );
		}
		else if( BattleState.StateTypes.GameOver == missionState.CurrentState )
		{
		}
		else if( BattleState.StateTypes.LevelUp == missionState.CurrentState )
		{
		}
		else if( BattleState.StateTypes.DropItem == missionState.CurrentState )
		{
			// Each tap hides a finished card and shows the next one, or returns to Standing when
			// none is left.
			DropItemCheck();
		}
		else if( BattleState.StateTypes.DropItemDelay == missionState.CurrentState )
		{
		}
		else if( BattleState.StateTypes.GameClear == missionState.CurrentState )
		{
		}
		else if( BattleState.StateTypes.GameWin == missionState.CurrentState )
		{
		}
		else if( BattleState.StateTypes.GameExit == missionState.CurrentState )
		{
		}
			
		return false;
    }

	/// <summary>
	/// The arguments are ignored: the gauge counts as full only while the combo button is pushed.
	/// </summary>
	public override bool IsFullComboGauge( LogicCharacter attacker, LogicCharacter target )
	{
		return IsPushedComboButton();
	}

    public override bool IsComboAttack()
    {
        return true;
    }

	/// <summary>
	/// In the tutorial, Tutorial keeps the combo target so the ReplyCombo action can later start or
	/// cancel the combo through GetCharacter.
	/// </summary>
	public override void StartComboInput( LogicCharacter target )
	{
		if( true == Tutorial.Instant.IsPlaying )
		{
			Tutorial.Instant.EnablePVE( true );
			Tutorial.Instant.SetCharacter( target );
		}

		string comboCameraPath = "WORLD/CAMERA/CAMERA_WR_MIS_01_COMBO.prefab";
		StartCoroutine( StartCombo( false, false, target, comboCameraPath ) );
	}

	/// <summary>
	/// Player death ends the battle as a loss. A dead monster owned by the player is a pet or the
	/// helper, and it is dismissed at once from its slot. A monster with no owner is the enemy: a
	/// flash ball flies from it to the player, and only the final enemy, with the queue empty, goes
	/// on to the base class handling.
	/// </summary>
	public override void CharacterDead( LogicCharacter character )
	{
		if( LogicCharacterType.Player == character.Type )
		{
			logic.BattleEnd( false );
		}
		else if( LogicCharacterType.Monster == character.Type )
		{
			if( null != character.Owner )
			{
				if( LogicCharacterType.Player == character.Owner.Type )
				{
					if( true == character.Verify( helperCharacter ) )
					{
						DestroyPet( AvatarData.MonsterSlot.Friend, true );
					}
					else
					{
						DestroyPet( currentSlot, true );
					}
				}
			}
			else
			{
				MonsterCharacter monsterCharacter = character as MonsterCharacter;
				if( null != monsterCharacter )
				{
					FlashBall flashBall = AssetObject.CreateComponent< FlashBall >();
					if( null != flashBall )
					{
						flashBall.CreateAndPlay( monsterCharacter.GetPosition(), playerCharacter.GetPosition(), false );
					}

					if( 0 == monsterList.Count )
					{
						base.CharacterDead( character );
					}
				}
			}
		}
    }

	/// <summary>
	/// Only player-owned monsters are removed from the logic here. When the removed one is
	/// petCharacter, the field is cleared and PushedPetSlotButton runs for currentSlot, which
	/// summons the slot chosen while the old pet was being dismissed.
	/// </summary>
	public override void CharacterRemoved( LogicCharacter character )
	{
		if( LogicCharacterType.Monster == character.Type )
		{
			if( null != character.Owner && LogicCharacterType.Player == character.Owner.Type )
			{
				// DELETE PET_CHARACTER
				logic.RemoveLogicCharacter( character );

				if( true == character.Verify( petCharacter ) )
				{
					petCharacter	= null;

					if( false == PushedPetSlotButton( currentSlot ) )
					{
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills the combo gauge outside the tutorial, where TurnFinish adds gauge directly instead.
	/// The absolute damage becomes points relative to the defender's default health, by the attack
	/// rule when the player attacks and by the damaged rule when the player is hit. Zero damage
	/// gives zero points before GetHyperPoint applies ratio and value. Hits between other
	/// characters add nothing.
	/// </summary>
	public override void FillComboGauge( LogicCharacter attacker, LogicCharacter defender, int damage, float ratio, int value )
	{
		if( true == Tutorial.Instant.IsPlaying )
		{
		}
		else
		{
			int absDamage = Mathf.Abs( damage );
			if( LogicCharacterType.Player == attacker.Type )
			{
				int amount = 0;
				if( 0 != absDamage )
				{
					amount = touchCombo.GetCriticalPointAttack( absDamage, defender.DefaultHealth ); 
				}

				amount = BattleCalculator.GetHyperPoint( amount, ratio, value );
				ui.AddComboGauge( amount );
			}
			else if( LogicCharacterType.Player == defender.Type )
			{
				float amount = 0;
				if( 0 != absDamage )
				{
					amount = touchCombo.GetCriticalPointPlayerDamaged( absDamage, defender.DefaultHealth ); 
				}

				amount = BattleCalculator.GetHyperPoint( amount, ratio, value );
				ui.AddComboGauge( amount );
			}
		}
	}
	
	/// <summary>
	/// A win enters GameClear and reports the kill. A loss reports the lost spot to the server,
	/// except in simulation, and GameOver then offers the continue.
	/// </summary>
	public override void BattleFinish( bool win )
	{
		if ( true == win )
		{
			missionState.ChangeState( BattleState.StateTypes.GameClear );
			StartCoroutine( GameClear() );
		}
		else
		{
			if( false == BattleSword.IsSimulation )
			{
				BattlePacketManager.Instant.SendSpotDead();
			}

			missionState.ChangeState( BattleState.StateTypes.GameOver );
			StartCoroutine( GameOver() );
		}
	}

	/// <summary>
	/// Restores the party after a continue: the pet is healed to full, and the player is revived
	/// and put back into the logic. After 0.2 seconds the board is shown and a new battle begins.
	/// isContinue is set and the state returns to WaitingBattle, so the next tap calls
	/// logic.BattleStart with the continue flag.
	/// </summary>
	public override IEnumerator StartBattleContinue()
	{
		// 게임 정보를 복귀합니다.
		if( null != petCharacter )
		{
			petCharacter.ShowPotionEffect( true );
			petCharacter.SetDamageHealth( petCharacter.DefaultHealth );
		}
		
		ui.ResetMonsterStatus( false );
		
		playerCharacter.PlayRebirthEffect();
		playerCharacter.PlayMotion( MotionData.MotionTypes.Stay );
		
		ui.ResetPlayerStatus();
		playerCharacter.Reset( 1.0f );

		logic.InsertLogicCharacter( playerCharacter );

        yield return new WaitForSeconds( 0.2f );

		ui.EnableMonsterBoard( true );
		logic.BattleBegin();
		
		isContinue	= true;
		ui.UpdateAutomaticSummon();

		missionState.ChangeState( BattleState.StateTypes.WaitingBattle );
	}

	/// <summary>
	/// A reconnect resumes at the same point as a kill reply from the server.
	/// </summary>
	protected override void BattleReconnectContinuePlay()
	{
		ReceiveMonsterKill();
	}

	/// <summary>
	/// Deferred while the level-up event runs; StartLevelUPEvent calls it again at its end. In
	/// normal play an empty queue means the spot is finished: rewards are applied, the spot result
	/// is sent and memory is written as cleared. Otherwise progress is saved and the wave's rewards
	/// are applied.
	/// </summary>
	public override void ReceiveMonsterKill()
	{
		if( false == levelup )
		{
		    if( true == BattleMemoryCheck() )
			{
				ReceiveSpotReward( false );
                BattlePacketManager.Instant.SendSpotResult( true );
				BattleMemoryWrite( true );
			}
			else
			{
				// 스팟 정보를 갱신합니다.
				BattleMemoryWrite( false );
				ReceiveSpotReward( false );

            }
		}
	}
	
	/// <summary>
	/// Pops experience from the battle data, and also gold unless called for the spot result event;
	/// zero or negative amounts add nothing. It always ends in DropItemCheck, which shows reward
	/// cards or moves on toward the next wave.
	/// </summary>
	public override void ReceiveSpotReward( bool getSpotResultEvent )
	{
		long battleExp = NetworkSession.Instant.Data.BattleData.PopExp();
		if( 0 < battleExp )
		{
			ui.AddExp( battleExp );
		}

		if( false == getSpotResultEvent )
		{
			long battleGold = NetworkSession.Instant.Data.BattleData.PopGold();
			if( 0 < battleGold )
			{
				ui.AddPlusGold( battleGold );
				ui.AddGold( NetworkSession.Instant.Data.Account.Gold );
			}
		}

        DropItemCheck();
	}

	/// <summary>
	/// Enters LevelUp and runs the level-up event. In simulation there is no server to raise the
	/// level, so the avatar level is raised by one locally and its ability recalculated before the
	/// event reads it.
	/// </summary>
	public override void ReceiveLevelUp()
	{
		base.ReceiveLevelUp();

		if( true == BattleSword.IsSimulation )
		{
			NetworkSession.Instant.Data.Account.AvatarData.SetLevel( NetworkSession.Instant.Data.Account.AvatarData.Spec.level + 1 );
			NetworkSession.Instant.Data.Account.AvatarData.UpdateAbility();
		}
		
		missionState.ChangeState( BattleState.StateTypes.LevelUp );
		StartCoroutine( StartLevelUPEvent( NetworkSession.Instant.Data.Account.AvatarData ) );
	}
	
	/// <summary>
	/// Outside the tutorial the combo is cleared and the next turn started. The tutorial instead
	/// shows the combo dialog, and TutorialActionStart handles the ReplyCombo answer.
	/// </summary>
	public override void ReceiveComboFinish( LogicCharacterType targetType, float comboValue, int armorCount )
	{
		if( true == Tutorial.Instant.IsPlaying )
		{
			Tutorial.Instant.ShowComboDialogBoxPVE();
		}
		else
		{
			ComboClear( targetType );
			logic.BattleNext();
		}
	}

	public override void WorldShowBlock( bool show )
    {
        world.ShowBlock( show );
    }
	
	/// <summary>
	/// Only the shake1 message shakes anything: the combo camera when it is active, otherwise
	/// mainCamera, which after the final-wave swap is lastCamera.
	/// </summary>
	public override void CameraShake( string message )
	{
		if( "shake1" == message )
		{
			normalShakingCamera.SetActive( true );
			
			CommonShakeCamera shakeCameraScript = normalShakingCamera.GetComponent< CommonShakeCamera >();
			
			if( null != comboCamera && true == comboCamera.gameObject.activeSelf )
			{
				shakeCameraScript.PlayAnimation( comboCamera.gameObject );
			}
			else
			{
				shakeCameraScript.PlayAnimation( mainCamera.gameObject );
			}
		}
	}

	/// <summary>
	/// Starts a skill shot for any caster except the helper, when the skill is active and has a PVE
	/// camera path. The light rotation is saved first. If the camera prefab asks to change the
	/// light, several things happen: the light turns, the speed button is disabled, and the battle
	/// timer is remembered and forced to normal speed. The start effect then shows at the player
	/// for 2 seconds when the caster is a monster and 4 otherwise. Returns true whenever a PVE
	/// camera path was present.
	/// </summary>
	public override bool CameraStart( LogicCharacter character, SkillData skillData )
    {
		if( false == character.Verify( helperCharacter ) )
		{
			SkillActiveData activeSkill = skillData as SkillActiveData;
			if( null != activeSkill )
			{
				if( null != activeSkill.SkillResource.pveCameraPath )
				{
					skillCamera = AssetObject.CreateGameObject( activeSkill.SkillResource.pveCameraPath );
					if( null != skillCamera )
					{
						quatLight = lighting.lightObject.transform.localRotation;
						SkillDirectionCamera skillDirectionCamera = skillCamera.GetComponent< SkillDirectionCamera >();
						if( null != skillDirectionCamera &&
							true == skillDirectionCamera.changeDirectionLight )
						{
							lighting.lightObject.transform.localRotation = Quaternion.Euler( skillDirectionCamera.rotateAngle );

							ui.EnableSpeedButton( false );

							battleTimer.Remember();
							if( false == battleTimer.IsNormal() )
							{
								battleTimer.SetNormal();
							}

							CharacterDirectionSetting( true );
							
							if( LogicCharacterType.Monster == character.Type )
							{
								ui.ShowSkillNameNotice( activeSkill );
								StartCoroutine( ShowSpecialSkillEffect( playerCharacter.GetPosition(), 2.0f ) );
							}
							else
							{
								ui.ShowSkillNameNotice( activeSkill );
								StartCoroutine( ShowSpecialSkillEffect( playerCharacter.GetPosition(), 4.0f ) );
							}
						}
					}

					// These run even when the prefab's SkillDirectionCamera does not change the
					// light, so CameraEnd's light restore then writes back the rotation saved
					// above.
					world.gameObject.SetActive( false );
					ui.ShowHealthGauge( false );
					currentCamera.Show( false );
					
					return true;
				}
			}
		}

		return false;
    }

    /// <summary>
    /// Undoes CameraStart only when a skill camera exists, restoring enemy facing, the world, the
    /// main camera, the health gauge and the light rotation. The tutorial's skill step may end
    /// here. Any shake source is destroyed either way, and CheckBattleTimer runs last.
    /// </summary>
    public override void CameraEnd()
    {
		if( null != skillCamera )
		{
			CharacterDirectionSetting( false );

			world.gameObject.SetActive( true );
			
			GameObject.Destroy( skillCamera );
			currentCamera.Show( true );
			ui.ShowHealthGauge( true );

			lighting.lightObject.transform.localRotation = quatLight;

			if( true == Tutorial.Instant.IsPlaying )
			{
				TutorialSkillFinish();
			}
		}
		
		if( null != skillShakingCamera )
		{
			GameObject.Destroy( skillShakingCamera );
		}
		
		CheckBattleTimer();
    }
	
	/// <summary>
	/// Exits the scene as a break when the dialog is confirmed; any other answer does nothing.
	/// </summary>
	private void ReceiveGameOutDLG( DLG_EVENT EVENT )
	{
		if( DLG_EVENT.MESSAGE_OK == EVENT )
		{
			ExitScene( CinemaData.StateTypes.Break );
		}
	}

	/// <summary>
	/// Ends a run: every character idles, the monster board appears outside the tutorial, and the
	/// logic begins a battle. The state becomes WaitingBattle, so the next tap starts the fight.
	/// </summary>
	public void StoppedLoopWorld()
	{
		// Pet
		if( null != petCharacter )
		{
			petCharacter.PlayMotion( MotionData.MotionTypes.Stay );
		}

		// Helper
		if( null != helperCharacter )
		{
			helperCharacter.PlayMotion( MotionData.MotionTypes.Stay );
		}

		if( null != playerCharacter )
		{
			playerCharacter.PlayMotion( MotionData.MotionTypes.Stay );
		}
		
		if( true == Tutorial.Instant.IsPlaying )
        {
            ui.EnableMonsterBoard( false );
		}
		else
		{
			ui.EnableMonsterBoard( true );
		}
		
		logic.BattleBegin();
		missionState.ChangeState( BattleState.StateTypes.WaitingBattle );
	}

	/// <summary>
	/// Destroys the given character's object; null is ignored.
	/// </summary>
	public void RemovedCharacterFromWorld( BaseCharacter character )
	{
		if( null != character )
		{
			GameObject.Destroy( character.gameObject );
		}
	}
    #endregion

	#region SUPPORT_METHOD
	/// <summary>
	/// Steps through reward cards. In DropItem, a card already showing is hidden once its animation
	/// has ended. Then, if BeginDropItem returns true and no card is showing, automatic taps are
	/// restarted and the next card shown, and ShowItemDelay blocks taps for 0.6 seconds. If
	/// BeginDropItem returns false, the state goes back to Standing. An empty queue then means the
	/// spot is won; otherwise automatic summon is refreshed when no pet is out.
	/// </summary>
	private void DropItemCheck()
	{
		if( BattleState.StateTypes.DropItem == missionState.CurrentState )
		{
			// 이미 DropItem 상태에서 카드 정보를 출력하고 있을 경우
			if( true == ui.IsShowCard() )
			{
				if( true == ui.IsCardDirectionEnd() )
				{
					// 카드정보를 지웁니다.
					ui.ShowCard( false );
				}
			}
		}

		if ( true == BeginDropItem() )
		{
			if( false == ui.IsShowCard() )
			{
				// TouchScreen 자동을 재시작합니다.
				if ( true == automaticPlay && true == autoTouchTimer.isPlaying )
				{
					autoTouchTimer.Start ();	
				}
				
				// 카드를 소지하고 있지 않는 경우 보상 카드 정보를 출력합니다.
				ui.ShowCard( true );
				StartCoroutine( ShowItemDelay() );
			}
		}
		else
		{
			missionState.ChangeState( BattleState.StateTypes.Standing );
			
			ui.ShowCard( false );
			
			if( 0 == monsterList.Count )
			{
				StartCoroutine( GameWin() );
			}
			else if( null == petCharacter )
			{
				ui.UpdateAutomaticSummon();
			}
		}
	}
	
	/// <summary>
	/// DropItemDelay has no TouchScreen action, so taps are ignored until the state returns to
	/// DropItem 0.6 seconds later.
	/// </summary>
	private IEnumerator ShowItemDelay()
	{
		missionState.ChangeState( BattleState.StateTypes.DropItemDelay );

		yield return new WaitForSeconds( 0.6f );

		missionState.ChangeState( BattleState.StateTypes.DropItem );
	}

	/// <summary>
	/// Shows the skill start effect at a copy of pos and destroys it after time seconds.
	/// </summary>
	private IEnumerator ShowSpecialSkillEffect( Vector3 pos, float time )
	{
		string path		= "FX/PLAYER/COMMON/FX_ALL_SKILL_START.prefab";
		GameObject effect = AssetObject.CreateGameObject( path, null );
		
		effect.transform.localPosition	= new Vector3( pos.x, pos.y, pos.z );
		
		yield return new WaitForSeconds( time );
		
		GameObject.Destroy( effect );
	}

	/// <summary>
	/// Starts the run to the next wave only while the world is stopped and every pet or helper that
	/// is out is ready; false leaves TouchScreen in WaitingPet. On success the characters run, the
	/// UI counts the next battle and the world plays; StoppedLoopWorld later leads into
	/// WaitingBattle.
	/// </summary>
	private bool PlayNextBattle()
	{
        if( false == world.IsPlaying )
        {
			if( null != petCharacter )
			{
				if( true == petCharacter.IsReady() )
				{
					petCharacter.PlayMotion( MotionData.MotionTypes.Run );
				}
				else
				{
					return false;
				}
			}
			
			if( null != helperCharacter )
			{
				if( true == helperCharacter.IsReady() )
				{
					helperCharacter.PlayMotion( MotionData.MotionTypes.Run );
				}
				else
				{
					return false;
				}
			}

			playerCharacter.PlayMotion( MotionData.MotionTypes.Run );
			ui.NextBattle();

            world.Play();
            return true;
        }

		return false;
	}

	/// <summary>
	/// Spawns the next enemy only when the world is stopped and no enemy is out. Outside the
	/// tutorial the last queued enemy runs in at double speed: with three queued, the first two use
	/// 1.0 and the third 2.0. The entry leaves the queue only after CreateMonster succeeds. The
	/// enemy is then placed, added to the world and the logic, shown on the status bar and logged
	/// as a new wave.
	/// </summary>
	private bool CreateMonster()
	{
		if( false == world.IsPlaying && null == monsterCharacter )
        {
			if( 0 < monsterList.Count )
			{
				float runSpeed	= 1.0f;
				
				if( 1 == monsterList.Count && false == Tutorial.Instant.IsPlaying )
				{
					runSpeed	= 2.0f;
				}

				monsterCharacter = AssetObject.CreateComponent< MonsterCharacter >( string.Format( "Monster({0})", monsterList[ 0 ].Name ) );
				if( null != monsterCharacter )
				{
					if( true == monsterCharacter.CreateMonster( ScaleTypes.PVE, monsterList[ 0 ], logic, null, logic, 0 ) )
					{
						monsterCharacter.SetCoolTime();
						monsterList.RemoveAt( 0 );

						monsterCharacter.SetDefaultAnimation( MotionData.MotionTypes.Stay );
						monsterCharacter.ShowShadow( true );
						monsterCharacter.SetEventSound( false );
						monsterCharacter.EnableArrow( false );

						ApplyLocation( monsterCharacter, monsterPosition, false );

						world.InsertCharacter( monsterCharacter, runSpeed );
						logic.InsertLogicCharacter( monsterCharacter );
						
						ui.SetMonsterStatus( monsterCharacter, false, true );
						
						BattleLogData.Instant.SetEnemy( monsterCharacter );
						BattleLogData.Instant.AddSpotWaveIndex();

						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Reuses a character that is already out; returns whether the slot's character exists
	/// afterwards.
	/// </summary>
	private bool CreatePet( AvatarData.MonsterSlot slot )
	{
		if( AvatarData.MonsterSlot.Friend == slot )
		{
			if( null == helperCharacter )
			{
				helperCharacter = CreatePetEx( slot, helperPosition );
			}
			
			return ( null != helperCharacter );
		}

		if( null == petCharacter )
		{
			petCharacter = CreatePetEx( slot, petPosition );
		}
		
		return ( null != petCharacter );
	}

	/// <summary>
	/// The follow-up BattleNext is scheduled only when a new helper is actually created.
	/// </summary>
	private bool CreateHelper()
	{
		if( null == helperCharacter )
		{
			helperCharacter	= CreateHelperEx( AvatarData.MonsterSlot.Friend );

			StartCoroutine( CreateHelperExEx() );
		}
		
		return ( null != helperCharacter );
	}
	
	/// <summary>
	/// Gives the helper's summon 2 seconds before the logic moves to the next turn.
	/// </summary>
	private IEnumerator CreateHelperExEx()
	{
		yield return new WaitForSeconds( 2.0f );
		
		logic.BattleNext();
	}

	/// <summary>
	/// The same 2 second delay, before target selection restarts for a new pet.
	/// </summary>
	private IEnumerator CreateSummonPetExEx()
	{
		yield return new WaitForSeconds( 2.0f );
		
		logic.ReStartSelectTarget();
	}

	/// <summary>
	/// Builds a summoned character mid-battle. Unlike CreatePetEx it skips the turn-boundary and
	/// world checks and reads no saved memory. It plays automatic patterns only for the Friend
	/// slot, and it inserts into the logic with the extra true argument. The character starts
	/// hidden with a warp effect, and the UI board and summon markers are set for the slot. On a
	/// failed CreateMonster the object is destroyed and null returned.
	/// </summary>
	private MonsterCharacter CreateHelperEx( AvatarData.MonsterSlot slot )
	{
		AvatarData avatarData = GetPlayerAvatarData();
		if( null != avatarData )
		{
			SoulCardData soulCardData = avatarData.GetSoulCardData( slot );
			if( null != soulCardData )
			{
				MonsterCharacter monsterCharacter = AssetObject.CreateComponent< MonsterCharacter >( string.Format( "Pet({0})", soulCardData.Name ) );
				if( null != monsterCharacter )
				{
					if( true == monsterCharacter.CreateMonster( slot, ScaleTypes.PVE, soulCardData.Data, logic, playerCharacter, logic, soulCardData.Spec.petClass ) )
					{
						if( true == automaticPlay && AvatarData.MonsterSlot.Friend == slot )
						{
							monsterCharacter.PlayPattern();
						}
						else
						{
							monsterCharacter.StopPattern();
						}
						
						monsterCharacter.SetDefaultAnimation( MotionData.MotionTypes.Stay );
						monsterCharacter.EnableArrow( false );
						monsterCharacter.ShowShadow( true );
						monsterCharacter.SetEventSound( false );
						monsterCharacter.Show( false );
						
						if( AvatarData.MonsterSlot.Friend == slot )
						{
							ApplyLocation( monsterCharacter, helperPosition, false );
						}
						else
						{
							ApplyLocation( monsterCharacter, petPosition, false );
						}

						monsterCharacter.ShowWarpEffect();
						logic.InsertLogicCharacter( monsterCharacter, true );
						
						ui.SetMonsterBoard( monsterCharacter, soulCardData, slot );
						ui.Summon( soulCardData, true );
						ui.ShowMonsterBoardArrow( soulCardData, true );
						
						return monsterCharacter;
					}
					else
					{
						GameObject.Destroy ( monsterCharacter.gameObject );
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Builds a pet or helper between turns, only while the logic is at the end or beginning of a
	/// battle and the world is stopped; otherwise it returns null. On a continued spot it reads the
	/// pet's saved memory, and for every slot it follows the automatic-play setting.
	/// </summary>
	private MonsterCharacter CreatePetEx( AvatarData.MonsterSlot slot, GameObject position )
	{
		if( true == logic.IsEndBattle() || true == logic.IsBeginBattle() )
		{
			if( false == world.IsPlaying )
			{
				AvatarData avatarData = GetPlayerAvatarData();
				if( null != avatarData )
				{
					SoulCardData soulCardData = avatarData.GetSoulCardData( slot );
					if( null != soulCardData )
					{
						MonsterCharacter monsterCharacter = AssetObject.CreateComponent< MonsterCharacter >( string.Format( "Pet({0})", soulCardData.Name ) );
						if( null != monsterCharacter )
						{
							if( true == monsterCharacter.CreateMonster( slot, ScaleTypes.PVE, soulCardData.Data, logic, playerCharacter, logic, soulCardData.Spec.petClass ) )
							{
								if( true == BattleMemory.Instant.IsContinue() )
								{
									monsterCharacter.ReadMemory();
								}

								if( true == automaticPlay )
								{
									monsterCharacter.PlayPattern();
								}
								else
								{
									monsterCharacter.StopPattern();
								}
								
								monsterCharacter.SetDefaultAnimation( MotionData.MotionTypes.Stay );
								monsterCharacter.EnableArrow( false );
								monsterCharacter.ShowShadow( true );
								monsterCharacter.SetEventSound( false );
								monsterCharacter.Show( false );
								
								ApplyLocation( monsterCharacter, position, false );

								monsterCharacter.ShowWarpEffect();
								logic.InsertLogicCharacter( monsterCharacter );

								ui.SetMonsterBoard( monsterCharacter, soulCardData, slot );
								ui.Summon( soulCardData, true );
								ui.ShowMonsterBoardArrow( soulCardData, true );

								return monsterCharacter;
							}
							else
							{
								GameObject.Destroy ( monsterCharacter.gameObject );
							}
						}
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// The Friend slot targets helperCharacter and any other slot petCharacter; returns whether a
	/// dismissal started.
	/// </summary>
	private bool DestroyPet( AvatarData.MonsterSlot slot, bool rightNow )
	{
		if( AvatarData.MonsterSlot.Friend == slot )
		{
			if( true == DestroyPetEx( slot, rightNow, helperCharacter ) )
			{
				return true;
			}
		}
		else
		{
			return DestroyPetEx( slot, rightNow, petCharacter );
		}

		return false;
	}

	/// <summary>
	/// Starts dismissing a character, at any time with rightNow and otherwise only between turns,
	/// and only once the character is ready. It clears the summon markers and plays the smoke
	/// effect but leaves the character field set; petCharacter is cleared later in
	/// CharacterRemoved.
	/// </summary>
	private bool DestroyPetEx( AvatarData.MonsterSlot slot, bool rightNow, MonsterCharacter targetCharacter )
	{
		if( true == rightNow || true == logic.IsEndBattle() || true == logic.IsBeginBattle() )
		{
			if( null != targetCharacter && true == targetCharacter.IsReady() )
			{
				AvatarData avatarData = GetPlayerAvatarData();
				if( null != avatarData )
				{
					SoulCardData soulCardData = avatarData.GetSoulCardData( slot );
					if( null != soulCardData )
					{
						ui.Summon( soulCardData, false );
						ui.ShowMonsterBoardArrow( soulCardData, false );
					}
				}
				
				targetCharacter.ShowSmokeEffect();
				
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Sets the character's local pose from the marker's world position and rotation, then parents
	/// it under the marker. Assigning transform.parent keeps the world pose, so a character with no
	/// parent ends up exactly on the marker. Scale is copied only when asked, as for the player; a
	/// null marker changes nothing.
	/// </summary>
	private void ApplyLocation( BaseCharacter character, GameObject location, bool scale )
	{
		if( null != location )
		{
			character.SetLocalPosition( location.transform.position );
			character.SetLocalRotation( location.transform.rotation.eulerAngles );

			if( true == scale )
			{
				character.SetLocalScale( location.transform.localScale );
			}

			character.transform.parent = location.transform;
		}
	}
	#endregion

	#region OBJECT_CREATOR
	/// <summary>
	/// Builds the world once from the current spot's resources: music, world, main camera and
	/// lighting. The camera gets the MainCamera tag, which Unity's Camera.main looks up. A failed
	/// spot lookup or world build is logged and stops the rest. The world block is hidden here, and
	/// Start shows it again.
	/// </summary>
	private void CreateWorld()
	{
		if( null == world )
		{
			SpotData spotData = GetSpotData();
			if( null != spotData )
			{
				world = AssetObject.CreateComponent< LoopWorld >( "[World] Battle" );
				if( null != world )
				{
					JukeBox.Instant.PlayBgm( spotData.Resource.soundID, true );
					if( true == world.Create( this, spotData.Resource.worldPath, spotData.Resource.lightmapPath, spotData.Resource.skyboxPath, spotData.Resource.weatherPath ) )
					{
						mainCamera = AssetObject.CreateComponent< CameraWork >( "CameraMain" );
						if( null != mainCamera )
						{
							if( true == mainCamera.Create( spotData.Resource.cameraPath ) )
							{
								// set tag name
								mainCamera.SetTag( "MainCamera" );
								currentCamera = mainCamera;
							}
							else
							{
								Log.Error( "cameraPath : {0}", spotData.Resource.cameraPath );
							}
						}
						
						lighting = AssetObject.CreateComponent< Lighting >();
						if( null != lighting )
						{
							if( false == lighting.Create( "WORLD/MISSION/Common/Mission_Light.prefab" ) )
							{
							}
						}

						world.ShowBlock( false );
					}
					else
					{
						Log.Error( "worldPath : {0}", spotData.Resource.worldPath );
					}
				}
				else
				{
					Log.Error( "Not found LoopWorld!" );
				}
			}
			else
			{
				Log.Error( "Not found Spot_Index : " + NetworkSession.Instant.Data.LatestPoint.spotIndex );
			}
		}
	}
	
	/// <summary>
	/// Creates the player against the logic built earlier. On a continued spot its saved memory is
	/// read and its health and mana pushed to the UI. It is the only character placed with the
	/// marker's scale.
	/// </summary>
	private void CreatePlayer()
	{
		playerCharacter = AssetObject.CreateComponent< PlayerCharacter >();
		if( null != playerCharacter )
		{
			AvatarData avatarData = GetPlayerAvatarData();
			if( null != avatarData )
			{
				if( true == playerCharacter.CreateCharacter( avatarData, logic, LogicCharacterType.Player, logic ) )
				{
					if( true == BattleMemory.Instant.IsContinue() )
					{
						playerCharacter.ReadMemory();
						UpdateHealthMana( playerCharacter );
					}
					
					playerCharacter.SetDefaultAnimation( MotionData.MotionTypes.Stay );
					playerCharacter.EnableArrow( false );
					playerCharacter.ShowShadow( true );

					ApplyLocation( playerCharacter, playerPosition, true );
					logic.InsertLogicCharacter( playerCharacter );
					
					ui.SetPlayerStatus( playerCharacter );
				}
			}
			else
			{
				Log.Error( "Not found AvatarData!" );
			}
		}
		else
		{
			Log.Error( "Not found PlayerCharacter!" );
		}
	}
	
	/// <summary>
	/// Fills the enemy queue with regular monsters, one fewer than the battle count, then the
	/// spot's elite. In normal online play the count comes from the server's battle IDs: 4 IDs give
	/// 3 random monsters plus the elite, 4 entries in all. Integer Random.Range excludes its
	/// maximum, so picks over list indices reach every entry. The +1 makes MonsterMaxLevel
	/// reachable: min 5 and max 7 give levels 5 to 7.
	/// </summary>
	private void CreateMonsterList()
	{
		SpotData spotData = GetSpotData();
		if( null != spotData )
		{
			int count = GetBattleCount() - 1;
			
			if( false == Tutorial.Instant.IsPlaying && false == BattleSword.IsSimulation )
			{
				count = NetworkSession.Instant.Data.BattleData.GetBattleIDCount() - 1;
			}

			for( int i = 0; i < count; ++i )
			{
				int monsterIndex	= spotData.MonsterIndexList[ UnityEngine.Random.Range( 0, spotData.MonsterIndexList.Count ) ];
				int elementIndex	= spotData.ElementIndexList[ UnityEngine.Random.Range( 0, spotData.ElementIndexList.Count ) ];
				int level			= UnityEngine.Random.Range( spotData.MonsterMinLevel, spotData.MonsterMaxLevel + 1 );

				MonsterData monsterData = new MonsterData( monsterIndex, elementIndex, level );
				if( null != monsterData )
				{
					monsterList.Add ( monsterData );
				}
			}

			int monsterIndex2	= spotData.EliteMonsterIndex;
			int elementIndex2	= spotData.ElementIndexList[ UnityEngine.Random.Range( 0, spotData.ElementIndexList.Count ) ];
			int level2			= UnityEngine.Random.Range( spotData.MonsterMinLevel, spotData.MonsterMaxLevel + 1 );
			
			MonsterData monsterData2 = new MonsterData( monsterIndex2, elementIndex2, level2 );
			if( null != monsterData2 )
			{
				monsterList.Add ( monsterData2 );
			}
		}
	}
	
	/// <summary>
	/// During a skill shot each hit creates a shake source with its Camera component switched off,
	/// so it renders nothing and only supplies the offset LateUpdate adds.
	/// </summary>
	public override void BattleHitNotify( LogicCharacter attacker, LogicCharacter defender, SkillActiveData activeSkill, int damage, bool miss )
	{
		base.BattleHitNotify( attacker, defender, activeSkill, damage, miss );

		if( null != skillCamera )
		{
            // 스킬 카메라가 흔들리지 않도록 하셈.........
            skillShakingCamera	= AssetObject.CreateGameObject( "WORLD/CAMERA/CAMERA_SHAKING.prefab" );
			if( null != skillShakingCamera )
			{
                Camera shakingCameraComponent = skillShakingCamera.GetComponent< Camera >();
                if ( null != shakingCameraComponent )
                {
                    shakingCameraComponent.enabled = false;
                }
			}
		}
	}
	#endregion

	#region EVENT_TYPES
	/// <summary>
	/// Runs the level-up presentation while levelup holds ReceiveMonsterKill back. The UI and
	/// player data are renewed only if the player's level differs from the new avatar data. After
	/// 0.2 + 0.1 + 1.45 = 1.75 seconds the flag is cleared and the deferred ReceiveMonsterKill
	/// runs.
	/// </summary>
	private IEnumerator StartLevelUPEvent( AvatarData avartarData )
	{
		levelup	= true;
		
		yield return new WaitForSeconds( 0.2f );
		JukeBox.Instant.Play( "Levelup" );
        
		if( playerCharacter.AvatarData.Spec.level != avartarData.Spec.level )
        {
			ui.ShowLevelUP ( playerCharacter.AvatarData, avartarData );
            playerCharacter.RenewAvatarData ( avartarData );
            UpdateHealthMana( playerCharacter );
		}

		yield return new WaitForSeconds( 0.1f );

		ui.SetPlayerLevelUpInformation (
            avartarData.Spec.level                              ,
            avartarData.Ability.health                          ,
            avartarData.Ability.mana                            ,
            avartarData.Spec.experienceCapacity
        );

		playerCharacter.ShowLevelUpEffect();
		
		yield return new WaitForSeconds( 1.45f );

		levelup	= false;
		ReceiveMonsterKill();
	}

	/// <summary>
	/// In the tutorial, taps unlock at once and the tutorial script starts. Otherwise the chain of
	/// steps unlocks taps 2.0 seconds later: 0.5 here, then 0.5 in each of three steps, with the
	/// mission title shown after the first 0.5.
	/// </summary>
	private IEnumerator StartOpenningEvent()
	{
		if( true == Tutorial.Instant.IsPlaying )
		{
			ui.UpdateAutomaticSummon();

			isLockTouch	= false;
			Tutorial.Instant.PlayCurrentStep();
		}
		else if( false == BattleSword.IsSimulation )
		{
			ui.UpdateAutomaticSummon();
		}

		yield return new WaitForSeconds( 0.5f );
		
		StartCoroutine( OpenningEventStep1() );
	}
	
	private IEnumerator OpenningEventStep1()
	{
		ui.ShowMessage( GuiBattleMessageBoard.MessageTypes.Mission, battleText.Mission.StartMainTitle, null );
		
		yield return new WaitForSeconds( 0.5f );

		StartCoroutine( OpenningEventStep2() );
	}


	private IEnumerator OpenningEventStep2()
	{
		yield return new WaitForSeconds( 0.5f );

		StartCoroutine( OpenningEventStep3() );
	}

	private IEnumerator OpenningEventStep3()
	{
		yield return new WaitForSeconds( 0.5f );

		isLockTouch			= false;
	}

	/// <summary>
	/// Plays the loss sound, shows the lose title after 1 second and offers the continue 2.2
	/// seconds after that, 3.2 seconds in all.
	/// </summary>
	private IEnumerator GameOver()
	{
        PlayGameOverSound();
        
        yield return new WaitForSeconds( 1.0f );
        
		ui.ShowMessage( GuiBattleMessageBoard.MessageTypes.Mission, battleText.Mission.LoseMainTitle, null );
		
        yield return new WaitForSeconds( 2.2f );
        
		ShowBattleContinue();
	}
	
	/// <summary>
	/// Reports the defeated enemy 1.5 seconds after the win, first restoring any battle timer speed
	/// remembered by CameraStart. Each reporting path clears monsterCharacter so CreateMonster can
	/// spawn the next enemy. The tutorial reports to Tutorial, and simulation fills local reward
	/// data and calls the kill reply itself. Online play saves the battle log and sends the kill
	/// only when the battle ID verifies.
	/// </summary>
	private IEnumerator GameClear()
	{
		isContinue = false;
		yield return new WaitForSeconds( 1.5f );

		if( true == battleTimer.IsRemember() )
		{
			battleTimer.Restore();
		}
		
		if( null != monsterCharacter )
		{
			if( true == Tutorial.Instant.IsPlaying )
			{
				ui.EnableMonsterBoard( false );
			}
			else
			{
				ui.EnableMonsterBoard( true );
			}

			if( true == Tutorial.Instant.IsPlaying )
			{
				int index	= monsterCharacter.MonsterData.TableIndex;
				int level	= monsterCharacter.Level;
				
				monsterCharacter = null;
				Tutorial.Instant.On_rq_monster_kill( index, level );
			}
			else if( true == BattleSword.IsSimulation )
			{
				// On the final wave, simulation also pushes local clear and select card data.
				if( 0 == monsterList.Count )
				{
                    ItemData itemData1 = NetworkSession.Instant.Data.CreateLocalItem( 1, 100 );
                    ItemData itemData2 = NetworkSession.Instant.Data.CreateLocalItem( 1, 200 );
                    ItemData itemData3 = NetworkSession.Instant.Data.CreateLocalItem( 1, 300 );
                    ItemData itemData4 = NetworkSession.Instant.Data.CreateLocalItem( 1, 400 );
                    ItemData itemData5 = NetworkSession.Instant.Data.CreateLocalItem( 1, 500 );

                    NetworkSession.Instant.Data.BattleData.PushClearItemCardData( itemData1 );
                    NetworkSession.Instant.Data.BattleData.PushClearItemCardData( itemData2 );
                    NetworkSession.Instant.Data.BattleData.PushClearItemCardData( itemData3 );
                    NetworkSession.Instant.Data.BattleData.PushClearItemCardData( itemData4 );
                    NetworkSession.Instant.Data.BattleData.PushClearItemCardData( itemData5 );
                    NetworkSession.Instant.Data.BattleData.PushSelectItemCardData( itemData3 );
                    NetworkSession.Instant.Data.BattleData.PushSelectItemCardData( itemData4 );
                    NetworkSession.Instant.Data.BattleData.PushSelectItemCardData( itemData5 );
                }
                
                Account account = ScriptSingleton< DummyData >.Instant.GetDummyAccount();
                if ( null != account )
                {
                    ItemData itemData1 = account.ItemInventory.GetData( 0 );
                    ItemData itemData2 = account.ItemInventory.GetData( 1 );
                    ItemData itemData3 = account.ItemInventory.GetData( 2 );
                    SoulCardData cardData = account.AvatarData.GetSoulCardData( AvatarData.MonsterSlot.Leader );

                    NetworkSession.Instant.Data.BattleData.PushItemData( itemData1 );
                    NetworkSession.Instant.Data.BattleData.PushItemData( itemData2 );
                    NetworkSession.Instant.Data.BattleData.PushItemData( itemData3 );
                    NetworkSession.Instant.Data.BattleData.PushMonsterCard( cardData );
                }

				monsterCharacter = null;
                NetworkSession.Instant.Event.Call_rs_monster_kill( null );
            }
			else if( true == NetworkSession.Instant.Data.BattleData.VerifyBattleID() )
			{
				int index						= monsterCharacter.MonsterData.TableIndex;
				int level						= monsterCharacter.Level;
				ElementTypes elementType		= monsterCharacter.AttackElementType;

				monsterCharacter				= null;

				BattleLogData.Instant.WriteMemory();
				BattlePacketManager.Instant.SendMonsterKill( index, level, elementType );
			}
		}
	}
	
	/// <summary>
	/// Walks the state through GameWin, GameExit and GameEnd: 0.1 s, the clear message, then 3.5,
	/// 0.5 and 0.5 s, 4.6 seconds in all. The tutorial steps Item2, End1 and GameClear wait for
	/// these states. Outside the tutorial the scene then exits with the outro.
	/// </summary>
	private IEnumerator GameWin()
	{
		PlayGameClearSound();

		missionState.ChangeState( BattleState.StateTypes.GameWin );
		yield return new WaitForSeconds( 0.1f );

		ui.ShowClearMessage( GuiBattleMessageBoard.MessageTypes.Mission );
		
		yield return new WaitForSeconds( 3.5f );
		
		missionState.ChangeState( BattleState.StateTypes.GameExit );
		yield return new WaitForSeconds( 0.5f );

		missionState.ChangeState( BattleState.StateTypes.GameEnd );
		yield return new WaitForSeconds( 0.5f );

		if( false == Tutorial.Instant.IsPlaying )
		{
			ExitScene( CinemaData.StateTypes.Outro );
		}
	}
	#endregion

	#region MEMORY_METHOD
	/// <summary>
	/// Only the enemy is turned; CameraStart passes true and CameraEnd false.
	/// </summary>
	private void CharacterDirectionSetting( bool direction )
	{
		if( null != monsterCharacter )
		{
			monsterCharacter.SetDirection( direction );
		}
	}

	/// <summary>
	/// Writes a cleared record, in normal play only.
	/// </summary>
	private void BattleMemoryReset()
	{
		if( false == Tutorial.Instant.IsPlaying && false == BattleSword.IsSimulation )
		{
			BattleMemoryWrite( true );
		}
	}

	/// <summary>
	/// True only in normal play when the queue is empty, meaning the spot is done; the device
	/// vibrates as a side effect.
	/// </summary>
	private bool BattleMemoryCheck()
	{
		if( false == Tutorial.Instant.IsPlaying && false == BattleSword.IsSimulation )
		{
			if( 0 == monsterList.Count )
			{
				GlobalUtility.HandHeldVibration();
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// BattleMemory is written the same way in both branches; the flag only decides whether the
	/// battle log is fully cleared. Pet, player and UI then save their own memory, which
	/// CreatePetEx, CreatePlayer and Start read back on a rejoin.
	/// </summary>
	private void BattleMemoryWrite( bool clear )
	{
		if( true == clear )
		{
			// 해당 스팟을 clear했습니다.
			BattleMemory.Instant.Write( true );
			BattleLogData.Instant.Clear( true );
		}
		else
		{
			// 해당 스팟을 clear하지 않았습니다. 정보만 저장합니다.
			BattleMemory.Instant.Write( true );
			BattleLogData.Instant.Clear( false );
		}
		
		// Pet
		if( null != petCharacter )
		{
			petCharacter.WriteMemory();
		}
		
		playerCharacter.WriteMemory();
		ui.WriteMemory();
	}
	#endregion

	#region TUTORIAL
	/// <summary>
	/// Looks up a UI object for the tutorial. For four button families it also attaches a
	/// TutorialBox once, placed from the layout; an existing box is left as it is.
	/// </summary>
	public GameObject TutorialFindGameObject( string targetName )
	{
		GameObject targetObject = ui.FindGameObject( targetName );
		if( null != targetObject )
		{
			// 튜토리얼 전용 처리
			// 스킬 버튼을 별도로 처리합니다
			if( true == targetName.Contains( "ibtn_SkillButton" ) )
			{
				TutorialBox tutorialBox = AssetObject.FindComponent< TutorialBox >( targetObject );
				if( null == tutorialBox )
				{
					tutorialBox = AssetObject.InsertComponent< TutorialBox >( targetObject );
					if( null != tutorialBox )
					{
						BoxCollider boxCollider = AssetObject.FindComponent< BoxCollider >( targetObject );
						if( null != boxCollider )
						{
							// The name suffix is the slot: ibtn_SkillButton2 gives 2 and the root
							// PlayerSkillButton2, and Convert.ToInt32 throws on a non-numeric
							// suffix. Example: root x 100 and collider width 50 give x = 100 - 80
							// = 20.
							string number		= targetName.Replace( "ibtn_SkillButton", string.Empty );
							int slot			= Convert.ToInt32( number );
							GameObject slotRoot = ui.FindGameObject( "PlayerSkillButton" + slot );
							if( null != slotRoot )
							{
								GameObject offset = AssetObject.FindGameObject( slotRoot, "offset_SkillUI" );
								if( null != offset )
								{
									float xPosition		= slotRoot.transform.localPosition.x - ( boxCollider.size.x * 1.6f );
									float yPosition		= offset.transform.localPosition.y + ( boxCollider.size.y * 0.6f );
									
									tutorialBox.position	= new Vector3( xPosition, yPosition, 0.0f );
									tutorialBox.scale		= boxCollider.size;
								}
							}
						}
					}
				}
			}
			else if( true == targetName.Contains( "ibtn_PetSummons" ) )
			{
				TutorialBox tutorialBox = AssetObject.FindComponent< TutorialBox >( targetObject );
				if( null == tutorialBox )
				{
					tutorialBox = AssetObject.InsertComponent< TutorialBox >( targetObject );
					if( null != tutorialBox )
					{
						BoxCollider boxCollider = AssetObject.FindComponent< BoxCollider >( targetObject );
						if( null != boxCollider )
						{
							// The same slot parsing for pet buttons; root x 100 and width 50 give
							// x = 100 + 110 = 210.
							string number		= targetName.Replace( "ibtn_PetSummons", string.Empty );
							int slot			= Convert.ToInt32( number );
							GameObject slotRoot = ui.FindGameObject( "MonsterSkillButton" + slot );
							if( null != slotRoot )
							{
								GameObject offset = AssetObject.FindGameObject( slotRoot, "offset_PetUI" );
								if( null != offset )
								{
									float xPosition		= slotRoot.transform.localPosition.x + ( boxCollider.size.x * 2.2f );
									float yPosition		= offset.transform.localPosition.y + ( boxCollider.size.y * 2.8f );
									
									tutorialBox.position	= new Vector3( xPosition, yPosition, 0.0f );
									tutorialBox.scale		= boxCollider.size;
								}
							}
						}
					}
				}
			}
			else if( true == targetName.Contains( "ibtn_CharacterHP" ) )
			{
				TutorialBox tutorialBox = AssetObject.FindComponent< TutorialBox >( targetObject );
				if( null == tutorialBox )
				{
					tutorialBox = AssetObject.InsertComponent< TutorialBox >( targetObject );
					if( null != tutorialBox )
					{
						BoxCollider boxCollider = AssetObject.FindComponent< BoxCollider >( targetObject );
						if( null != boxCollider )
						{
							GameObject rootHUDBottom = ui.FindGameObject( "HUDBottom(UI)" );
							if( null != rootHUDBottom )
							{
								// Example: button x 200 gives x = -44, and y adds 0.65 of the HUD
								// bottom's y.
								float xPosition		= targetObject.transform.localPosition.x * -0.22f;
								float yPosition		= targetObject.transform.localPosition.y + ( rootHUDBottom.transform.localPosition.y * 0.65f );
								
								tutorialBox.position	= new Vector3( xPosition, yPosition, 0.0f );
								tutorialBox.scale		= boxCollider.size;
							}
						}
					}
				}
			}
			else if( true == targetName.Contains( "ibtn_CenterButton" ) )
			{
				TutorialBox tutorialBox = AssetObject.FindComponent< TutorialBox >( targetObject );
				if( null == tutorialBox )
				{
					tutorialBox = AssetObject.InsertComponent< TutorialBox >( targetObject );
					if( null != tutorialBox )
					{
						BoxCollider boxCollider = AssetObject.FindComponent< BoxCollider >( targetObject );
						if( null != boxCollider )
						{
							// The box is placed from the button's own position; the two parents
							// are only checked for null.
							GameObject rootBottomUI	= targetObject.transform.parent.gameObject;
							GameObject rootHUDUI	= targetObject.transform.parent.parent.gameObject;
							
							if( null != rootBottomUI && null != rootHUDUI )
							{
								float xPosition		= targetObject.transform.localPosition.x + ( boxCollider.size.x * 1.75f );
								float yPosition		= targetObject.transform.localPosition.y + ( boxCollider.size.y * 5.2f );
								
								tutorialBox.position	= new Vector3( xPosition, yPosition, 0.0f );
								tutorialBox.scale		= boxCollider.size;
							}
						}
					}
				}
			}
			
			return targetObject;
		}
		
		return null;
	}

	/// <summary>
	/// Runs one tutorial action. With both names given, ReplyCombo "yes" starts the combo on the
	/// stored target, and any other answer cancels it and moves to the next turn. Other pairs point
	/// an arrow at the target. The action name then picks the step: tutorialType, the finishing
	/// state or turn count, and whether to tap the mission forward or resume the paused battle
	/// timer. With only a target name, that object becomes the button PushedButton waits for.
	/// </summary>
	public void TutorialActionStart( string actionName, string targetName )
	{
		bool action	= string.IsNullOrEmpty( actionName );
		bool target	= string.IsNullOrEmpty( targetName );

		if( false == action && false == target )
		{
			if( true == actionName.Equals( "ReplyCombo" ) )
			{
				if( true == targetName.Equals( "yes" ) )
				{
					StartComboInput( Tutorial.Instant.GetCharacter() );
				}
				else
				{
                    LogicCharacter character = Tutorial.Instant.GetCharacter();
                    if (null != character)
                    {
                        ComboClear(character.Type); // combo를 취소하였으니.
                        logic.BattleNext();
                    }

					TutorialComboFinish();
				}
			}
			else
			{
				GameObject targetObject = TutorialFindGameObject( targetName );
				if( null != targetObject )
				{
					TutorialArrow.EnableObject( targetObject, true );
				}
			}
		}

		// Steps that set no finishing state keep the current one, which is Block after
		// StopTutorialUpdate, so TurnFinish ends them by turn count.
		if( false == action )
		{
			if( true == actionName.Equals( "delay1" ) )
			{
				delayTimer.Start();
				tutorialType				= TutorialTypes.Delay1;
				tutorialActionFinishState	= BattleState.StateTypes.WaitingBattle;

				// The simulated tap moves the mission forward exactly as a player tap would.
				TouchScreen( false );
			}
			if( true == actionName.Equals( "delay2" ) )
			{
				delayTimer.Start();
				tutorialType				= TutorialTypes.Delay2;
				tutorialActionFinishState	= BattleState.StateTypes.WaitingBattle;

				TouchScreen( false );
			}
			else if( true == actionName.Equals( "move1" ) )
			{
				tutorialType				= TutorialTypes.Move1;
				tutorialActionFinishState	= BattleState.StateTypes.WaitingBattle;

				TouchScreen( false );
			}
			else if( true == actionName.Equals( "battle1" ) )
			{
				tutorialType		= TutorialTypes.Battle1;
				tutorialActionCount	= 2;

				TouchScreen( false );
			}
			else if( true == actionName.Equals( "skill1" ) )
			{
				tutorialType		= TutorialTypes.Skill1;
				battleTimer.Resume();
			}
			else if( true == actionName.Equals( "battle2" ) )
			{
				tutorialType		= TutorialTypes.Battle2;
				tutorialActionCount	= 3;
				tutorialActionFinishState = BattleState.StateTypes.Block;

				battleTimer.Resume();
			}
			else if( true == actionName.Equals( "battle2_1" ) )
			{
				tutorialType				= TutorialTypes.Battle2_1;
				tutorialActionFinishState	= BattleState.StateTypes.DropItem;

				battleTimer.Resume();
			}
			else if( true == actionName.Equals( "item1" ) )
			{
				// Item steps move the reward card flow forward before waiting for Standing or
				// GameExit.
				DropItemCheck();
				tutorialType				= TutorialTypes.Item1;
				tutorialActionFinishState	= BattleState.StateTypes.Standing;
			}
			else if( true == actionName.Equals( "move2" ) )
			{
				tutorialType				= TutorialTypes.Move2;
				tutorialActionFinishState	= BattleState.StateTypes.WaitingBattle;

				TouchScreen( false );
			}
			else if( true == actionName.Equals( "battle3" ) )
			{
				TutorialResetSkillButton();
				tutorialType		= TutorialTypes.Battle3;
				tutorialActionCount	= 2;

				TouchScreen( false );
			}
			else if( true == actionName.Equals( "battle4" ) )
			{
				tutorialType				= TutorialTypes.Battle4;
				tutorialActionFinishState	= BattleState.StateTypes.DropItem;

				battleTimer.Resume();
			}
			else if( true == actionName.Equals( "item2" ) )
			{
				DropItemCheck();
				tutorialType				= TutorialTypes.Item2;
				tutorialActionFinishState	= BattleState.StateTypes.GameExit;
			}
			else if( true == actionName.Equals( "end1" ) )
			{
				tutorialType				= TutorialTypes.End1;
				tutorialActionFinishState	= BattleState.StateTypes.GameEnd;

				battleTimer.Resume();
			}
			else if( true == actionName.Equals( "wait1" ) )
			{
				EnableAllSkillButton( false );

				tutorialType				= TutorialTypes.Wait1;
				
				battleTimer.Resume();
			}
			else if( true == actionName.Equals( "battle5" ) )
			{
				tutorialType				= TutorialTypes.Battle5;
				tutorialActionFinishState	= BattleState.StateTypes.DropItem;
				
				TouchScreen( false );
			}
			else if( true == actionName.Equals( "wait2" ) )
			{
				tutorialType				= TutorialTypes.Wait2;
				tutorialActionFinishState	= BattleState.StateTypes.ChangeHelper;
				
				battleTimer.Resume();
			}
			else if( true == actionName.Equals( "battle6" ) )
			{
				EnableAllSkillButton( true );

				tutorialType				= TutorialTypes.Battle6;
				tutorialActionCount			= 6;

				// The finishing state is set to Block after the tap, which leaves the end of the
				// step to TurnFinish.
				TouchScreen( false );
				tutorialActionFinishState	= BattleState.StateTypes.Block;
			}
			else if( true == actionName.Equals( "combo1" ) )
			{
				tutorialType				= TutorialTypes.Combo1;
				
				battleTimer.Resume();
			}
			else if( true == actionName.Equals( "gamewin" ) )
			{
				DropItemCheck();
				tutorialType				= TutorialTypes.GameClear;
				tutorialActionFinishState	= BattleState.StateTypes.GameEnd;
			}
		}
		else if( false == target )
		{
			if( true == targetName.Equals( "ibtn_CharacterHP" ) )
			{
				EnableSkillButton( false );
			}
			
			// Remembered so PushedButton can end the step when this button is pressed.
			tutorialTargetObject = TutorialFindGameObject( targetName );
		}
	}

	/// <summary>
	/// Returns the tutorial to idle: no count, no target and the Block finishing state.
	/// </summary>
	private void StopTutorialUpdate()
	{
		tutorialActionCount			= 0;
		tutorialTargetObject		= null;
		tutorialActionFinishState	= BattleState.StateTypes.Block;
	}
	
	/// <summary>
	/// Polled each frame while the tutorial runs. Delay steps end on their timers, after 1 and 2
	/// seconds. Other steps end when missionState reaches tutorialActionFinishState, some with
	/// extra checks such as a card on show whose animation has ended. Each finished step calls
	/// ManagerActionFinish so the tutorial moves on.
	/// </summary>
	private void UpdateTutorial()
	{
		if( BattleState.StateTypes.Block != tutorialActionFinishState )
		{
			if( TutorialTypes.Delay1 == tutorialType )
			{
				if( true == delayTimer.IsExpired( 1.0f ) )
				{
					StopTutorialUpdate();
					Tutorial.Instant.ManagerActionFinish();
				}
			}
			else if( TutorialTypes.Delay2 == tutorialType )
			{
				if( true == delayTimer.IsExpired( 2.0f ) )
				{
					StopTutorialUpdate();
					Tutorial.Instant.ManagerActionFinish();
				}
			}

			if( missionState.CurrentState == tutorialActionFinishState )
			{
				if( TutorialTypes.Move1 == tutorialType )
				{
					StopTutorialUpdate();
					Tutorial.Instant.ManagerActionFinish();
				}
				else if( TutorialTypes.Battle2_1 == tutorialType )
				{
					if( BattleState.StateTypes.DropItem == tutorialActionFinishState )
					{
						if( true == ui.IsShowCard() )
						{
							if( true == ui.IsCardDirectionEnd() )
							{
								StopTutorialUpdate();
								Tutorial.Instant.ManagerActionFinish();
							}
						}
					}
				}
				else if( TutorialTypes.Item1 == tutorialType )
				{
					if( BattleState.StateTypes.Standing == tutorialActionFinishState )
					{
						StopTutorialUpdate();
						Tutorial.Instant.ManagerActionFinish();
					}
				}
				else if( TutorialTypes.Move2 == tutorialType )
				{
					// Once the run stops, Move2 becomes a counted battle: count 2, Block, and a
					// tap that starts the fight, leaving its end to TurnFinish.
					if( BattleState.StateTypes.WaitingBattle == tutorialActionFinishState )
					{
						tutorialActionCount			= 2;
						tutorialActionFinishState	= BattleState.StateTypes.Block;
						
						TouchScreen( false );
					}
				}
				else if( TutorialTypes.Battle4 == tutorialType )
				{
					if( BattleState.StateTypes.DropItem == tutorialActionFinishState )
					{
						if( true == ui.IsShowCard() )
						{
							if( true == ui.IsCardDirectionEnd() )
							{
								StopTutorialUpdate();
								Tutorial.Instant.ManagerActionFinish();
							}
						}
					}
				}
				else if( TutorialTypes.Item2 == tutorialType )
				{
					if( BattleState.StateTypes.GameExit == tutorialActionFinishState )
					{
						battleTimer.Pause();
						StopTutorialUpdate();
						Tutorial.Instant.ManagerActionFinish();
					}
				}
				else if( TutorialTypes.End1 == tutorialType )
				{
					StopTutorialUpdate();
					Tutorial.Instant.ManagerActionFinish();
				}
				else if( TutorialTypes.Wait1 == tutorialType )
				{
					if( true == petCharacter.IsReady() )
					{
						if( BattleState.StateTypes.ChangePet == tutorialActionFinishState )
						{
							StopTutorialUpdate();
							Tutorial.Instant.ManagerActionFinish();
						}
						else if( BattleState.StateTypes.WaitingBattle == tutorialActionFinishState )
						{
							StopTutorialUpdate();
							Tutorial.Instant.ManagerActionFinish();
						}
					}
				}
				else if( TutorialTypes.Battle5 == tutorialType )
				{
					if( BattleState.StateTypes.DropItem == tutorialActionFinishState )
					{
						if( true == ui.IsShowCard() )
						{
							if( true == ui.IsCardDirectionEnd() )
							{
								StopTutorialUpdate();
								Tutorial.Instant.ManagerActionFinish();
							}
						}
					}
				}
				else if( TutorialTypes.Wait2 == tutorialType )
				{
					if( true == helperCharacter.IsReady() )
					{
						if( BattleState.StateTypes.ChangeHelper == tutorialActionFinishState )
						{
							StopTutorialUpdate();
							Tutorial.Instant.ManagerActionFinish();
						}
						else if( BattleState.StateTypes.WaitingBattle == tutorialActionFinishState )
						{
							StopTutorialUpdate();
							Tutorial.Instant.ManagerActionFinish();
						}
					}
				}
				else if( TutorialTypes.GameClear == tutorialType )
				{
					// The last step grants the forced item and growth stone, marks the tutorial
					// cleared and changes to the tutorial scene.
					Tutorial.Instant.CreateForceItem();
					Tutorial.Instant.CreateForceGrowthStone();
					
					Tutorial.Instant.ManagerActionClear();
					
					GuiFrame.Instant.SceneChange( BattleSword.Scene.TutorialScene );
				}
				else if( TutorialTypes.Combo1 == tutorialType )
				{
					if( BattleState.StateTypes.DropItem == tutorialActionFinishState )
					{
						StopTutorialUpdate();
						Tutorial.Instant.ManagerActionFinish();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Ends counted battle steps at a turn end, while the finishing state is Block, once
	/// logic.GetBattleCount reaches tutorialActionCount. Example: battle1 sets 2, so the step ends
	/// at the first turn end with a count of 2 or more. The battle timer is paused so play stops
	/// while the next step is shown. Battle6 also adds 300 gauge points and removes the skill
	/// arrows.
	/// </summary>
	public override void TurnFinish( LogicCharacter character )
	{
		if( BattleState.StateTypes.Block == tutorialActionFinishState )
		{
			if( logic.GetBattleCount() >= tutorialActionCount )
			{
				if( TutorialTypes.Battle1 == tutorialType )
				{
					battleTimer.Pause();
					StopTutorialUpdate();
					Tutorial.Instant.ManagerActionFinish();
				}
				else if( TutorialTypes.Battle2 == tutorialType )
				{
					battleTimer.Pause();
					StopTutorialUpdate();
					Tutorial.Instant.ManagerActionFinish();
				}
				else if( TutorialTypes.Move2 == tutorialType )
				{
					battleTimer.Pause();
					StopTutorialUpdate();
					Tutorial.Instant.ManagerActionFinish();
				}
				else if( TutorialTypes.Battle3 == tutorialType )
				{
					battleTimer.Pause();
					StopTutorialUpdate();
					Tutorial.Instant.ManagerActionFinish();
				}
				else if( TutorialTypes.Battle6 == tutorialType )
				{
					ui.AddComboGauge( 300.0f );
					DisableAllSkillButton();
					
					battleTimer.Pause();
					StopTutorialUpdate();
					Tutorial.Instant.ManagerActionFinish();
				}
			}
		}
	}
	
	/// <summary>
	/// Ends the step when the awaited tutorial button is pressed. For pet summon buttons the battle
	/// timer keeps running so the summon can play out.
	/// </summary>
	public override void PushedButton( GameObject targetObject )
	{
		if( targetObject == tutorialTargetObject )
		{
			if( false == targetObject.name.Contains( "ibtn_PetSummons" ) )
			{
				battleTimer.Pause();
			}
			
			StopTutorialUpdate();
			Tutorial.Instant.ManagerActionFinish();
		}
	}

	protected override void TutorialUseItemFinish()
	{
		EnableSkillButton( true );
	}
	
	/// <summary>
	/// After the combo answer, the step ends once missionState reaches DropItem.
	/// </summary>
	public void TutorialComboFinish()
	{
		Tutorial.Instant.EnablePVE( false );
		tutorialActionFinishState	= BattleState.StateTypes.DropItem;
	}

	// Skill
	private void TutorialSkillFinish()
	{
		if( TutorialTypes.Skill1 == tutorialType )
		{
			EnableSkillButton( true );
			battleTimer.Pause();
			StopTutorialUpdate();
			Tutorial.Instant.ManagerActionFinish();
		}
	}

	/// <summary>
	/// Only skill button 1 gets its arrow changed.
	/// </summary>
	private void EnableSkillButton( bool enable )
	{
		GameObject skillButton = TutorialFindGameObject( "ibtn_SkillButton1" );
		if( null != skillButton )
		{
			TutorialArrow.EnableObject( skillButton, enable );
		}
	}
	
	/// <summary>
	/// Always turns on the arrows of skill buttons 1 and 2, and those of pet summon buttons 1 to 4
	/// only when pet is true; false turns no arrow off.
	/// </summary>
	private void EnableAllSkillButton( bool pet )
	{
		for( int i = 1; i < 3; ++i )
		{
			GameObject skillButton = TutorialFindGameObject( "ibtn_SkillButton" + i );
			if( null != skillButton )
			{
				TutorialArrow.EnableObject( skillButton, true );
			}
		}
		
		if( true == pet )
		{
			for( int i = 1; i < 5; ++i )
			{
				GameObject petSummons = TutorialFindGameObject( "ibtn_PetSummons" + i );
				if( null != petSummons )
				{
					TutorialArrow.EnableObject( petSummons, true );
				}
			}
		}
	}

	/// <summary>
	/// Turns off the arrows of skill buttons 1 and 2.
	/// </summary>
	private void DisableAllSkillButton()
	{
		for( int i = 1; i < 3; ++i )
		{
			GameObject skillButton = TutorialFindGameObject( "ibtn_SkillButton" + i );
			if( null != skillButton )
			{
				TutorialArrow.EnableObject( skillButton, false );
			}
		}
	}

	private void TutorialResetSkillButton()
	{
		ui.ResetPlayerskill();
	}
	#endregion
}
