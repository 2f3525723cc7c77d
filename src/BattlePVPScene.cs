/*
 * Runs a two-sided PvP battle on top of BattleScene. It loads assets step by step behind the
 * battle loading screen, then builds the world, camera, lighting and both teams with their pets at
 * named location points, and hands control to subclass coroutines for opening, start, finish and
 * victory. During the fight it routes combo-gauge gains by attacker and defender side and runs
 * skill cameras. It also runs an armor-break sequence that hides non-target renderers, swaps
 * cameras and keeps the GUI locked for a computed time before advancing the logic. As
 * TutorialManager, it takes tutorial actions that set a step kind, a battle-count target or a
 * finish state, and reports completion from PVPUpdate, TurnFinish, PushedButton and
 * ChangeSelectedEnemey.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public abstract class BattlePVPScene : BattleScene, TutorialManager
{
    /// <summary>
    /// Subclasses report one of these through PVPType; Hunting shifts the camera in CreateWorld,
    /// and BattleReady picks the start message texts by type.
    /// </summary>
    public enum PVPTypes
    {
        Hunting,
        Ranking,
        Revenge,
    }

    /// <summary>
    /// Step kinds set by TutorialActionStart from the action names "start1", "battle1", "combo1"
    /// and "end1"; they decide which completion check in UpdateTutorial or TurnFinish applies.
    /// </summary>
    private enum TutorialTypes
    {
        Start1,
        Battle1,
        Combo1,
        End1,
    }

    /// <summary>
    /// Slot of the main character inside each four-entry location array; slots 1 to 3 hold pets,
    /// and the RenderingOff methods skip this slot when asked to keep the character shown.
    /// </summary>
    private const int locationPlayerIndex = 0;
    /// <summary>
    /// Size of the location, point and renderer arrays: one character plus three pet slots per
    /// side.
    /// </summary>
    private const int locationCount = 4;

    /// <summary>
    /// Seconds per broken armor piece; StartArmorBreak multiplies it by the count, and DestroyArmor
    /// and PlayArmorBreak wait the same amount when the long direction is shown.
    /// </summary>
    private const float delayArmorBreakTime = 0.8f;
    /// <summary>
    /// Wait after a partial break; for example a shown break of 2 pieces keeps the GUI locked 0.8 ×
    /// 2 + 4 = 5.6 seconds.
    /// </summary>
    private const float delayArmorBreakAfterTime = 4f;
    /// <summary>
    /// Wait after a shown full break; 3 of 3 pieces gives 0.8 × 3 + 10 = 12.4 seconds.
    /// </summary>
    private const float delayFullArmorBreakAfterTime = 10f;
    /// <summary>
    /// Wait when no piece breaks and the character only taunts.
    /// </summary>
    private const float delayFailArmorBreakAfterTime = 3.5f;

	/// <summary>
	/// Child names under the location prefab, character first and then pets; CreateTeamCharacter
	/// consumes them in this order, and CreateEnemyCharacters looks up each one with FindChild.
	/// </summary>
	private string[]	locationEnemyArray;
	private string[]	locationPlayerArray;
	
	/// <summary>
	/// Point objects found by name in CreateEnemyCharacters and CreatePlayerCharacters;
	/// FillRendererObject reads them for each of the four slots.
	/// </summary>
	private GameObject[]	enemyPoint;
	private GameObject[]	playerPoint;

    #region Battle Members

    /// <summary>
    /// Created in PVPSceneStart, so that call must come before any touch, drop or tutorial check,
    /// because all of them read CurrentState.
    /// </summary>
    protected BattleState battleState;

	/// <summary>
	/// Set by CreatePlayerCharacters; CameraStart spawns the skill start effect at this character's
	/// position.
	/// </summary>
	protected PlayerCharacter playerCharacter;
	protected PlayerCharacter enemyCharacter;

	private SingleWorld world;
	private Lighting lighting;
	protected CameraWork cameraWork;

	private GameObject locationPoint;

	/// <summary>
	/// Pets of both teams, filled by CreateTeamCharacter; the owner's type decides which pets
	/// EnableAutomaticPattern toggles and which ones BattleReady shows in the summon UI.
	/// </summary>
	protected List<MonsterCharacter> monsterList;
    #endregion

    /// <summary>
    /// Renderers per location slot, rebuilt by FillRendererObject before each armor break so that
    /// hiding covers whatever is attached at that moment.
    /// </summary>
    private List<Renderer>[] listEnemyRenderer;
    private List<Renderer>[] listPlayerRenderer;
    private List<Renderer> listComboUIRenderer;
    /// <summary>
    /// The armor-break camera and time-scale objects are created inactive in CreateEtc and switched
    /// on only between ActiveArmorBreak and the end of PlayArmorBreak.
    /// </summary>
    private CameraBattleArmorBreak compArmorBreak;
    private TimerBattleArmorBreak compTimeScaleArmorBreak;
    /// <summary>
    /// Camera objects for after the break, one for a partial break and one for a full break; both
    /// stay inactive until PlayArmorBreakAfter and are turned off again by DeActiveArmorBreak.
    /// </summary>
    private GameObject objArmorBreakAfter;
    private Animator aniArmorBreakAfter;
    private GameObject objFullArmorBreakAfter;
    private CameraBattleArmorBreakFull compFullArmorBreakAfter;

    /// <summary>
    /// Exists only between CameraStart and CameraEnd; LateUpdate and BattleHitNotify check it to
    /// know whether a skill camera is running.
    /// </summary>
    private GameObject skillCamera;
    private GameObject skillShakingCamera;
    private GameObject normalShakingCamera;
    /// <summary>
    /// Light rotation captured right after the lighting is created; CameraEnd and DestroyArmor put
    /// it back after skill and armor-break cameras have turned the light.
    /// </summary>
    private Quaternion quatLight;
    /// <summary>
    /// Reused by LateUpdate to avoid building a new vector every frame.
    /// </summary>
    private Vector3 skillCameraPosition;
    private GuiBattleHuntingDirectionUI compDirectionUI;
    /// <summary>
    /// Total defence lost in the current break. PlayArmorBreak resets and adds to it, and
    /// DestroyArmor reads it after its wait.
    /// </summary>
    private int sumDecDefence;
    /// <summary>
    /// Renderers switched off by the RenderingOff methods; RestoreRenderingOn switches exactly
    /// these back on and empties the list.
    /// </summary>
    private List<Renderer> restoreRenderer;

    #region Tutorial Members
    private TutorialTypes tutorialType;
    /// <summary>
    /// Battle count at which TurnFinish completes the start1 or battle1 step; StopTutorialUpdate
    /// sets it back to 0.
    /// </summary>
    private int tutorialActionCount;
    /// <summary>
    /// Fixed at 6 in the constructor and used as the battle1 target count.
    /// </summary>
    private int tutorialComboCount;
    /// <summary>
    /// PushedButton compares the pressed object with this one, and ChangeSelectedEnemey acts only
    /// while it is non-null.
    /// </summary>
    private GameObject tutorialTargetObject;
    /// <summary>
    /// Block means no state check is pending in UpdateTutorial. During a tutorial, FillComboGauge
    /// fills gauges only while this is GameExit, which TutorialComboFinish sets.
    /// </summary>
    private BattleState.StateTypes tutorialActionFinishState;
    #endregion
        
	/// <summary>
	/// Chosen by each subclass; the camera offset and the start message depend on it.
	/// </summary>
	protected abstract PVPTypes PVPType { get; }

	/// <summary>
	/// Started as the last step of PVPSceneLoadEx, after the scene has been shown and the UI set
	/// up.
	/// </summary>
	protected abstract IEnumerator BattleOpenning();
	protected abstract void BattleStarted();
    /// <summary>
    /// Started by BattleFinish right after the state changes to GameClear or GameOver.
    /// </summary>
    protected abstract IEnumerator BattleFinished(bool isWin);
	/// <summary>
	/// Started by DropItemCheck once BeginDropItem reports no more drops.
	/// </summary>
	protected abstract IEnumerator BattleVictory();
	
    #region Unity Function

    /// <summary>
    /// Allocates every per-slot list and array up front, so later code can index all four slots
    /// without checks for missing lists.
    /// </summary>
    protected BattlePVPScene()
    {
        listEnemyRenderer = new List<Renderer>[4]; 
        listEnemyRenderer[0] = new List<Renderer>();
        listEnemyRenderer[1] = new List<Renderer>();
        listEnemyRenderer[2] = new List<Renderer>();
        listEnemyRenderer[3] = new List<Renderer>();

        listPlayerRenderer = new List<Renderer>[4];
        listPlayerRenderer[0] = new List<Renderer>();
        listPlayerRenderer[1] = new List<Renderer>();
        listPlayerRenderer[2] = new List<Renderer>();
        listPlayerRenderer[3] = new List<Renderer>();

        listComboUIRenderer = new List<Renderer>();

        skillCameraPosition = new Vector3(0, 0, 0);

        restoreRenderer = new List<Renderer>();

        #region Tutorial Members
        // Tutorial defaults: battle1 waits for 6 battles, and Block leaves UpdateTutorial idle
        // until a step sets another finish state.
        tutorialComboCount = 6;
        tutorialActionFinishState = BattleState.StateTypes.Block;
        #endregion

	    // Index 0 must be the character point and 1 to 3 the pet points, matching
	    // locationPlayerIndex and the packing order in CreateTeamCharacter.
	    locationEnemyArray = new string[]
	    {
		    "PvP_Pc2_Point",
	   		"PvP_Pc2_Pet1_Point",
            "PvP_Pc2_Pet2_Point",
            "PvP_Pc2_Pet3_Point",
	    };
		
	    locationPlayerArray = new string[]
	    {
		    "PvP_Pc1_point",
		    "PvP_Pc1_Pet1_Point",
            "PvP_Pc1_Pet2_Point",
            "PvP_Pc1_Pet3_Point",
	    };
	
	    enemyPoint = new GameObject[locationCount];
	    playerPoint = new GameObject[locationCount];

		monsterList = new List<MonsterCharacter>();
	}

	/// <summary>
	/// Reads cameraWork, which stays null until CreateWorld manages to create the world and the
	/// camera.
	/// </summary>
	protected override Camera Camera
	{
		get { return this.cameraWork.Camera; }
	}
	
    protected override BattleTypes BattleType
    {
		get { return BattleTypes.PVP; }
    }
    #endregion

    #region Scene Function
    protected void PVPSceneStart()
    {
        // Starts the battle loading screen; each yield on GuiLoading.Next() in PVPSceneLoadEx
        // steps it forward.
        MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Begin(GuiLoading.Types.Battle, 3);
        battleState = new BattleState();
    }

    protected void PVPSceneDestroy()
    {
        // Unsubscribes from the network event before the base teardown, so no PvP command reaches
        // a scene that is ending.
        DettachEvent();

        SceneEnd();
    }

    protected void PVPSceneLoad(BattlePVPData pvpData)
    {
        // Loading runs as a coroutine so each step can yield frames to the loading screen.
        StartCoroutine(PVPSceneLoadEx(pvpData));
    }

    IEnumerator PVPSceneLoadEx(BattlePVPData pvpData)
    {
        // Subscribes the network handler; PVPSceneDestroy removes the same handler.
        AttachEvent();

        string directionUIPath = "GUI/Battle/BattleHuntingDirectionUI.prefab";
        string normalShadkingCameraPath = "WORLD/CAMERA/CAMERA_ALL_SHAKE.prefab";

        // Both prefabs are queued, then StartLoading is polled once per frame until it returns
        // false, before either prefab is instantiated.
        MonoSingleton<AssetLoader>.Instant.AddLoadList(directionUIPath);
        MonoSingleton<AssetLoader>.Instant.AddLoadList(normalShadkingCameraPath);

        while (MonoSingleton<AssetLoader>.Instant.StartLoading() == true)
        {
            yield return null;
        }
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        
        // The shaking camera stays inactive until CameraShake receives "shake1".
        normalShakingCamera = AssetObject.CreateGameObject( normalShadkingCameraPath );
        normalShakingCamera.SetActive(false);

       GameObject directionUI = MonoSingleton<GuiFrame>.Instant.LoadGameObject(directionUIPath, true);

        compDirectionUI = directionUI.GetComponent<GuiBattleHuntingDirectionUI>();
        compDirectionUI.gameObject.SetActive(false);

        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        SceneStart();
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        
        // Builds the UI for location index 0, the player's side, and waits for IsReady, because
        // every later step calls into ui.
        CreateUI(locationPlayerIndex, this.automaticPlay);
        while (ui.IsReady == false)
        {
            yield return null;
        }
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        // The logic must exist before CreateCharacters, which passes it into every character and
        // pet it creates.
        CreateLogic();

        // 그 동안 맵도 로딩
        CreateWorld(pvpData);
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

        // 캐릭터 로딩
        CreateCharacters();
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        // 기준정보 로딩
        CreateEtc();
        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
        // Created after the characters, and before the potion and UI setup.
        CreateCombo(TouchComboCtrl.ComboTypes.Hunting);

        // Potion state is refreshed and the potion control is then disabled for this scene.
        UpdatePotion(true);
        ui.DisablePotion();


        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

        // Shows the scene and sets up the UI, then hides mission information before the subclass
        // opening starts.
        SceneShow();

        InitUI();
        ui.EnableMissionInformation(false);
        
		StartCoroutine(BattleOpenning());
    }
    
	protected void PVPUpdate()
    {
        UpdateTutorial();

		UpdateTime();
    	UpdateKey();
        UpdateAutomatic(false);
    }

    /// <summary>
    /// While both a skill camera and a shaking camera exist, adds the shaking camera's local offset
    /// to the skill camera's local position each frame. For example, (0, 1, 2) plus (0.1, 0, 0)
    /// becomes (0.1, 1, 2). Both references compare null after Destroy, so CameraEnd stops this.
    /// </summary>
    void LateUpdate()
    {
        if (skillCamera != null && skillShakingCamera != null)
        {
            Vector3 sc = skillCamera.transform.localPosition;
            Vector3 ssc = skillShakingCamera.transform.localPosition;

            skillCameraPosition.x = sc.x + ssc.x;
            skillCameraPosition.y = sc.y + ssc.y;
            skillCameraPosition.z = sc.z + ssc.z;

            skillCamera.transform.localPosition = skillCameraPosition;
        }
    }
    #endregion

    #region Event Function
	/// <summary>
	/// Pets cannot be summoned by button here; the press is always refused.
	/// </summary>
	public override bool PushedPetSummonButton(AvatarData.MonsterSlot slot)
	{
		return false;
	}

    /// <summary>
    /// Pauses the timer and opens the pause menu only when the base class accepts the press and the
    /// game is not won; the press is always reported as handled.
    /// </summary>
    public override bool PushedBackButton()
    {
        if (base.PushedBackButton() == true &&
			this.battleState.CurrentState != BattleState.StateTypes.GameWin)
		{
			battleTimer.Pause();
			ui.ShowPauseMenu();
		}
        return true;
    }

    /// <summary>
    /// Toggles automatic patterns for the player character and only for the pets owned by the
    /// player; enemy pets already got PlayPattern when CreateTeamCharacter made them.
    /// </summary>
    public override void EnableAutomaticPattern(bool playPattern)
    {
        if (playPattern)
            playerCharacter.PlayPattern();
        else
            playerCharacter.StopPattern();

        foreach (MonsterCharacter monsterCharacter in monsterList)
        {
            if (monsterCharacter.Owner == null || monsterCharacter.Owner.Type != LogicCharacterType.Player)
                continue;

            if (playPattern)
                monsterCharacter.PlayPattern();
            else
                monsterCharacter.StopPattern();
        }
    }

    /// <summary>
    /// Passes touches to the base only in Standing and Battle, and moves the drop flow forward in
    /// DropItem; every other state ignores the touch. The result is always false.
    /// </summary>
    public override bool TouchScreen(bool autoTouch)
    {
        if (this.battleState.CurrentState == BattleState.StateTypes.Standing)
        {
            base.TouchScreen(autoTouch);
        }
        else if (battleState.CurrentState == BattleState.StateTypes.Battle)
        {
            base.TouchScreen(autoTouch);
        }
        else if (battleState.CurrentState == BattleState.StateTypes.GameOver)
        {
        }
        else if (battleState.CurrentState == BattleState.StateTypes.LevelUp)
        {
        }
        else if (battleState.CurrentState == BattleState.StateTypes.DropItem)
        {
            DropItemCheck();
        }
        else if (battleState.CurrentState == BattleState.StateTypes.DropItemDelay)
        {
        }
        else if (battleState.CurrentState == BattleState.StateTypes.GameClear)
        {
        }
        else if (battleState.CurrentState == BattleState.StateTypes.GameWin)
        {
        }
        else if (battleState.CurrentState == BattleState.StateTypes.GameExit)
        {
        }
		else if( battleState.CurrentState == BattleState.StateTypes.Block )
		{
		}
        
        return false;
    }
    #endregion

    #region Battle Touch Function
    /// <summary>
    /// Gauges are checked only when the target is in a combo. A Player attacker reads the player's
    /// gauge and an Enemy attacker reads the enemy's gauge; any other case is false.
    /// </summary>
    public override bool IsFullComboGauge(LogicCharacter attacker, LogicCharacter target)
    {
		if(attacker.Type == LogicCharacterType.Player)
		{
			if( target.IsCombo() == true )
				return this.ui.IsFullComboGauge();
		}
		else if(attacker.Type == LogicCharacterType.Enemy)
		{
			if( target.IsCombo() == true )
				return this.ui.IsFullComboGaugeEnemy();
		}

		return false;
    }

    /// <summary>
    /// Clears any combo result and reports no combo attack.
    /// </summary>
    public override bool IsComboAttack()
    {
        comboResult.Clear();
        return false;
    }

    /// <summary>
    /// The light turns one second later through ChangeComboLight. Either side hides the health
    /// gauge, drops the MainCamera tag and starts the combo with that side's camera prefab. A
    /// tutorial also stores an Enemy target so that the "ReplyCombo" action can use it later.
    /// </summary>
    public override void StartComboInput(LogicCharacter target)
    {
        StartCoroutine( ChangeComboLight(target) );

		if( target.Type == LogicCharacterType.Player)
		{
	        ui.ShowHealthGauge(false);
			cameraWork.SetTag(null);

	        var source = "Camera/camera_hunting(Player).prefab";
	        
			StartCoroutine(StartCombo(true, false, target, source));
		}
		else if (target.Type == LogicCharacterType.Enemy)
		{
			if (MonoSingleton<Tutorial>.Instant.IsPlaying)
			{
				MonoSingleton<Tutorial>.Instant.SetCharacter(target); 
			}
			
			ui.ShowHealthGauge(false);
			cameraWork.SetTag(null);
			var source = "Camera/camera_hunting(Enemy).prefab";

			StartCoroutine(StartCombo(true, false, target, source));
		}
    }

    /// <summary>
    /// Gauge routing, applied after taking the absolute damage. A Player attacker adds
    /// GetABPointAttack to the player gauge. Any other attacker hitting the Player adds
    /// GetABPointPlayerDamaged to the player gauge. An Enemy attacker adds GetABPointAttack to the
    /// enemy gauge. Any non-Enemy attacker hitting the Enemy adds the damaged points to the enemy
    /// gauge. So a player hit on the enemy fills both gauges. Zero damage gives 0 base points,
    /// which still pass through GetHyperPoint.
    /// </summary>
    public override void FillComboGauge(LogicCharacter attacker, LogicCharacter defender, int damage, float ratio, int value)
    {
		if(MonoSingleton<Tutorial>.Instant.IsPlaying)
		{
			// During a tutorial, gauges move only after TutorialComboFinish has set GameExit;
			// before that every hit leaves them unchanged.
			if(this.tutorialActionFinishState == BattleState.StateTypes.GameExit)
			{
				int absDamage = Mathf.Abs(damage);
		        if (attacker.Type == LogicCharacterType.Player)
		        {
		            // player가 공격할때 게이지
		            int abPoint = 0;
					if(absDamage != 0)
		            	abPoint = this.touchCombo.GetABPointAttack(absDamage, defender.DefaultHealth);
		            else
		                abPoint = 0;
					abPoint = BattleCalculator.GetHyperPoint(abPoint, ratio, value);
		            ui.AddComboGauge(abPoint);
		        }
		        else
		        {
					if(defender.Type == LogicCharacterType.Player)
					{
						// player가 당할때 게이지
			            float abPoint = 0;
						if(absDamage != 0)
			            	abPoint = this.touchCombo.GetABPointPlayerDamaged(absDamage, defender.DefaultHealth);
			            else
			                abPoint = 0;

						abPoint = BattleCalculator.GetHyperPoint(abPoint, ratio, value);
			            ui.AddComboGauge(abPoint);
					}
		        }
				
		        if (attacker.Type == LogicCharacterType.Enemy)
		        {
		            // enemy가 공격할때 게이지
		            int abPoint = 0;
					if(absDamage != 0)
		            	abPoint = this.touchCombo.GetABPointAttack(absDamage, defender.DefaultHealth);
		            else
		                abPoint = 0;

					abPoint = BattleCalculator.GetHyperPoint(abPoint, ratio, value);
		            ui.AddComboGaugeEnemy(abPoint);
		        }
		        else
		        {
					if(defender.Type == LogicCharacterType.Enemy)
					{
						// enemy가 당할때 게이지
			            float abPoint = 0;
						if(absDamage != 0)
			            	abPoint = this.touchCombo.GetABPointPlayerDamaged(absDamage, defender.DefaultHealth);
			            else
			                abPoint = 0;
						
						abPoint = BattleCalculator.GetHyperPoint(abPoint, ratio, value);
			            ui.AddComboGaugeEnemy(abPoint);
					}
		        }
			}
		}
		else
		{
			// Outside the tutorial the same routing always runs.
			int absDamage = Mathf.Abs(damage);
	        if (attacker.Type == LogicCharacterType.Player)
	        {
	            // player가 공격할때 게이지
	            int abPoint = 0;
				if(absDamage != 0)
	            	abPoint = this.touchCombo.GetABPointAttack(absDamage, defender.DefaultHealth);
	            else
	                abPoint = 0;
				abPoint = BattleCalculator.GetHyperPoint(abPoint, ratio, value);
	            ui.AddComboGauge(abPoint);
	        }
	        else
	        {
				if(defender.Type == LogicCharacterType.Player)
				{
					// player가 당할때 게이지
		            float abPoint = 0;
					if(absDamage != 0)
		            	abPoint = this.touchCombo.GetABPointPlayerDamaged(absDamage, defender.DefaultHealth);
		            else
		                abPoint = 0;

					abPoint = BattleCalculator.GetHyperPoint(abPoint, ratio, value);
		            ui.AddComboGauge(abPoint);
				}
	        }
			
	        if (attacker.Type == LogicCharacterType.Enemy)
	        {
	            // enemy가 공격할때 게이지
	            int abPoint = 0;
				if(absDamage != 0)
	            	abPoint = this.touchCombo.GetABPointAttack(absDamage, defender.DefaultHealth);
	            else
	                abPoint = 0;

				abPoint = BattleCalculator.GetHyperPoint(abPoint, ratio, value);
	            ui.AddComboGaugeEnemy(abPoint);
	        }
	        else
	        {
				if(defender.Type == LogicCharacterType.Enemy)
				{
					// enemy가 당할때 게이지
		            float abPoint = 0;
					if(absDamage != 0)
		            	abPoint = this.touchCombo.GetABPointPlayerDamaged(absDamage, defender.DefaultHealth);
		            else
		                abPoint = 0;
					
					abPoint = BattleCalculator.GetHyperPoint(abPoint, ratio, value);
		            ui.AddComboGaugeEnemy(abPoint);
				}
	        }
		}
    }
    #endregion

    #region Battle Continue
    /// <summary>
    /// Continuing a battle is not supported here; the coroutine ends after one frame.
    /// </summary>
    public override IEnumerator StartBattleContinue()
    {
        yield return null;
    }

    protected override void BattleReconnectContinuePlay()
    {

    }
    #endregion

	#region Battle Touch Notify
	/// <summary>
	/// Looks up the received piece in the account's soul-piece inventory by ID and queues it into
	/// the battle data only if it is found. Auto touch is then stopped and the auto button disabled
	/// before the drop flow moves on.
	/// </summary>
	public override void ReceiveCombinePiece(rs_combine_piece Protocol)
    {
        SoulPieceData soulPieceData = MonoSingleton<NetworkSession>.Instant.Data.Account.SoulPieceInventory.FindDataByID(Protocol.getPieceItemID);
        if (soulPieceData != null)
        {
            MonoSingleton<NetworkSession>.Instant.Data.BattleData.PushMonsterPiece(soulPieceData);
        }

        autoTouchTimer.Stop();
		ui.EnableAutoButton(false);

        DropItemCheck();
    }

    /// <summary>
    /// In a tutorial, a combo on the Enemy shows the combo dialog and stores armorCount instead of
    /// breaking armor; the break runs later from the "ReplyCombo" action. Otherwise the armor break
    /// starts after 0.65 seconds.
    /// </summary>
    public override void ReceiveComboFinish(LogicCharacterType targetType, float comboValue, int armorCount)
    {
		if(MonoSingleton<Tutorial>.Instant.IsPlaying)
		{
			// 콤보피쳐에서 튜토리얼시 처리 
			if (targetType == LogicCharacterType.Enemy)
			{
				MonoSingleton<Tutorial>.Instant.ShowComboDialogBoxPVP();  // 콤보로 갑옷부수는 다이얼로그박스 출력
				MonoSingleton<Tutorial>.Instant.SetComboCount(armorCount);
				return;
			}
		}
		
        StartCoroutine(StartArmorBreak(targetType, armorCount, 0.65f));
    }
    #endregion

    #region CUT SCENE NOTIFY
    /// <summary>
    /// Only the "shake1" message is handled. It shakes the combo camera while that camera is
    /// active, and the main camera otherwise.
    /// </summary>
    public override void CameraShake(string message)
    {
        if (message == "shake1")
        {
            normalShakingCamera.SetActive(true);
            CommonShakeCamera compCommonShake = normalShakingCamera.GetComponent<CommonShakeCamera>(); 

            if (comboCamera != null && comboCamera.gameObject.activeSelf == true)
            {
                compCommonShake.PlayAnimation(comboCamera.gameObject);
            }
            else
            {
                compCommonShake.PlayAnimation(cameraWork.gameObject);
            }
        }
    }

    /// <summary>
    /// Returns true only for active skills whose resource has a pvpCameraPath. It then picks the
    /// skill camera prefab by caster side, can rotate the light, remembers the timer speed and
    /// forces normal speed, and spawns the start effect for 4 seconds. It also hides the world, the
    /// health gauge and the main camera. Other skills return false and change nothing.
    /// </summary>
    public override bool CameraStart(LogicCharacter character, SkillData skillData)
    {
        SkillActiveData activeSkill = skillData as SkillActiveData;
        if (activeSkill != null)
        {
            bool existCameraInfo = false;

            if (activeSkill.SkillResource.pvpCameraPath != null)
            {
                existCameraInfo = true;
            }

            if (existCameraInfo == true)
            {
                if (character.Type == LogicCharacterType.Player)
                    skillCamera = AssetObject.CreateGameObject("WORLD/CAMERA/CAMERA_PVP_CHA_SKILL.prefab");
                else
                    skillCamera = AssetObject.CreateGameObject("WORLD/CAMERA/CAMERA_PVP_CHA_SKILL01.prefab");

                if (skillCamera != null)
                {
                    SkillDirectionCamera compLightDirection = skillCamera.GetComponent<SkillDirectionCamera>();
                    if (compLightDirection != null && compLightDirection.changeDirectionLight == true)
                    {
                        lighting.lightObject.transform.localRotation = Quaternion.Euler(compLightDirection.rotateAngle);
                    }

                    ui.EnableSpeedButton(false);
                    battleTimer.Remember();
                    if (battleTimer.IsNormal() == false)
                    {
                        battleTimer.SetNormal();
                    }
                    ui.ShowSkillNameNotice(activeSkill);
                    StartCoroutine(ShowSpecialSkillEffect(playerCharacter.GetPosition(), 4f)); // 2 크리티컬, 특수스킬 발동시 이펙트
                }
                world.gameObject.SetActive(false);
                ui.ShowHealthGauge(false);
                cameraWork.Show(false);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// World, camera, health gauge and light come back only if a skill camera was created; the
    /// shaking camera is destroyed whenever it exists. CheckBattleTimer runs in every case.
    /// </summary>
    public override void CameraEnd()
    {
        if (skillCamera != null)
        {
            world.gameObject.SetActive(true);

            GameObject.Destroy(skillCamera);

            cameraWork.Show(true);
            ui.ShowHealthGauge(true);
            lighting.lightObject.transform.localRotation = quatLight;
        }
        if (skillShakingCamera != null)
        {
            GameObject.Destroy(skillShakingCamera);
        }

        CheckBattleTimer();
    }
    #endregion

    #region Battle Message
    /// <summary>
    /// Dialog callback: only OK marks the return to the arena and leaves for the arena select
    /// scene.
    /// </summary>
    private void ReceiveGameOutDLG(DLG_EVENT EVENT)
    {
        if (EVENT == DLG_EVENT.MESSAGE_OK)
        {  
            MonoSingleton<NetworkSession>.Instant.Data.BattleData.HuntingSceneToArena = true;
            ExitScene(CinemaData.StateTypes.Break, BattleSword.Scene.ArenaSelectScene);
        }
    }
    #endregion
        
    #region Battle Function
    /// <summary>
    /// In DropItem, a card whose direction has finished is hidden first. If BeginDropItem reports
    /// another drop and no card is showing, the auto-touch timer is started again during automatic
    /// play, and the card is shown behind a 0.6-second DropItemDelay. When no drop remains, the
    /// card is hidden and the subclass victory starts.
    /// </summary>
    private void DropItemCheck()
    {
        if (battleState.CurrentState == BattleState.StateTypes.DropItem)
        {
            if (ui.IsShowCard() == true && ui.IsCardDirectionEnd() == true)
                ui.ShowCard(false);
        }

        if (BeginDropItem() == true)
        {
			if(ui.IsShowCard() == false)
			{
				if(this.automaticPlay && this.autoTouchTimer.isPlaying)
            		autoTouchTimer.Start();
				
	            ui.ShowCard(true);

                StartCoroutine(ShowItemDelay());
			}
        }
        else
        {
            ui.ShowCard(false);
			StartCoroutine( BattleVictory() );
        }
    }

    /// <summary>
    /// Turns the light at once to one of two fixed Euler rotations by target side; ChangeComboLight
    /// uses the same two rotations after a delay.
    /// </summary>
    protected void ChangeRankingLight(LogicCharacter target)
    {
		if( target.Type == LogicCharacterType.Player)
		{
            lighting.lightObject.transform.localRotation = Quaternion.Euler(new Vector3(-5f, 255f, 360f));
		}
		else
		{
            lighting.lightObject.transform.localRotation = Quaternion.Euler(new Vector3(-9f, 434f, 360f));
        }
    }

    protected IEnumerator ChangeComboLight(LogicCharacter target)
    {
		yield return new WaitForSeconds(1.0f);

        if (target.Type == LogicCharacterType.Player)
        {
			lighting.lightObject.transform.localRotation = Quaternion.Euler(new Vector3(-5f, 255f, 360f));
        }
        else
        {
            lighting.lightObject.transform.localRotation = Quaternion.Euler(new Vector3(-9f, 434f, 360f));
        }
    }

    /// <summary>
    /// TouchScreen ignores DropItemDelay, so touches are dropped for 0.6 seconds before the state
    /// goes back to DropItem.
    /// </summary>
    IEnumerator ShowItemDelay()
    {
		battleState.ChangeState(BattleState.StateTypes.DropItemDelay);

        yield return new WaitForSeconds(0.6f);

        battleState.ChangeState(BattleState.StateTypes.DropItem);
	}

    /// <summary>
    /// Runs beside DestroyArmor and holds the GUI lock for the time that coroutine takes.
    /// </summary>
    IEnumerator StartArmorBreak(LogicCharacterType targetType, int count, float startDelay)
    {
        bool isShowArmorBreak = MonoSingleton<OptionData>.Instant.AmorBreakDirectionShort;

        yield return new WaitForSeconds(startDelay);

        PlayerCharacter character;
        if (targetType == LogicCharacterType.Player)
            character = logic.GetPlayerCharacter();
        else
            character = logic.GetEnemyCharacter();

        bool fullArmorBreak = false;
        // Limits the count to the armor left. Asking for 5 with 3 left breaks 3 and marks a full
        // break. With 0 left, count becomes 0 and the fail branch wins, because count == 0 is
        // checked first.
        int remainCount = character.GetArmorCount();
        if (remainCount <= count)
        {
            count = remainCount;
            fullArmorBreak = true;
        }

        if (character != null)
        {
            MonoSingleton<GuiFrame>.Instant.Lock();

            StartCoroutine( DestroyArmor(isShowArmorBreak, targetType, character, count) );

            float totalDelay = delayArmorBreakTime * count;
            // With the short direction, pieces break without waits, so only one after-delay is
            // used: 2 pieces gives 4 seconds, and 0 pieces gives 3.5 seconds.
            if (isShowArmorBreak == true)
            {
                if (count == 0)
                    totalDelay += delayFailArmorBreakAfterTime;
                else if (fullArmorBreak == true)
                    totalDelay += delayFullArmorBreakAfterTime;
                else
                    totalDelay += delayArmorBreakAfterTime;
            }
            else
            {
                if (count == 0)
                    totalDelay = delayFailArmorBreakAfterTime;
                else
                    totalDelay = delayArmorBreakAfterTime;
            }

            yield return new WaitForSeconds(totalDelay);
        
            MonoSingleton<GuiFrame>.Instant.Unlock();
        }

        // After the lock ends, the combo is cleared, the main camera tag and health gauge are
        // restored, and the logic moves to the next turn.
        ComboClear(targetType);

        cameraWork.SetTag("MainCamera");
        ui.ShowHealthGauge(true);
        character.ShowWeapon(true);

        logic.BattleNext();
    }
    #endregion

    #region Battle Create
    /// <summary>
    /// Runs only while no world exists. The camera and lighting are created only after the world's
    /// Create succeeds, and a failure leaves them unset without any message.
    /// </summary>
    private void CreateWorld(BattlePVPData pvpData)
    {
        if (this.world == null)
		{
	        this.world = AssetObject.CreateComponent<SingleWorld>("[World] PVP");
			if( this.world != null )
			{
				if( this.world.Create(pvpData.WorldPath, pvpData.LightmapPath, pvpData.SkyboxPath, pvpData.WeatherPath) == true )
				{
					this.cameraWork = AssetObject.CreateComponent<CameraWork>();
					if (this.cameraWork != null && this.cameraWork.Create(pvpData.CameraPath) == true)
					{
						this.cameraWork.SetTag("MainCamera");

						// 실시간 PvP UI 변경에 따른 카메라 위치 변경
						if( this.PVPType == PVPTypes.Hunting )
						{
							// The Hunting camera moves up and back by (0, 35, -35) from its
							// created position.
							this.cameraWork.transform.Translate(new Vector3(0, 35, -35));
						}
					}
					else
					{
					}

					this.lighting = AssetObject.CreateComponent<Lighting>();
					if (this.lighting != null)
					{
						if (this.lighting.Create(pvpData.LightPath) == false)
						{
						}

						// Captured even when the light's Create returns false, so later restores
						// use whatever rotation the object has.
						quatLight = lighting.lightObject.transform.localRotation;
					}
				}
				else
				{
				}
			}
			else
			{
			}
		}
    }

	/// <summary>
	/// Builds both teams under one location prefab. When BattleType equals 5 and PvpSlot is not 0,
	/// the player team is built first. This order decides the order in which characters reach the
	/// logic and monsterList, and so the warp order in BattleReady.
	/// </summary>
	private void CreateCharacters()
	{
	    const string path_location = "World/PvP/PvP_All_Point.prefab";
		this.locationPoint = AssetObject.CreateGameObject(path_location);
        
		if (locationPoint != null)
		{
			if( MonoSingleton<NetworkSession>.Instant.Data.BattleData.BattleType == 5 )
			{
				if( MonoSingleton<NetworkSession>.Instant.Data.BattleData.PvpSlot == 0)
				{
			        CreateEnemyCharacters(this.locationPoint);
			        CreatePlayerCharacters(this.locationPoint);
				}
				else
				{
			        CreatePlayerCharacters(this.locationPoint);
			        CreateEnemyCharacters(this.locationPoint);
				}
			}
			else
			{
		        CreateEnemyCharacters(this.locationPoint);
		        CreatePlayerCharacters(this.locationPoint);
			}
			
		}
	}
	
	/// <summary>
	/// The enemy character is created only if avatar data exists, but all four enemy points are
	/// looked up by name in every case.
	/// </summary>
	private void CreateEnemyCharacters(GameObject location)
	{
		var avatarData = GetEnemyAvatarData();
        if (avatarData != null)
        {
            enemyCharacter = CreateTeamCharacter(LogicCharacterType.Enemy, avatarData, location, this.locationEnemyArray);
        }

		int arrayIndex = 0;
		foreach(string tempLocation in this.locationEnemyArray)
		{
	        this.enemyPoint[arrayIndex] = location.transform.FindChild(tempLocation).gameObject;
			arrayIndex++;
		}
	}

    private void CreatePlayerCharacters(GameObject location)
    {
        var avatarData = GetPlayerAvatarData();
        if (avatarData != null)
        {
            playerCharacter = CreateTeamCharacter(LogicCharacterType.Player, avatarData, location, this.locationPlayerArray);
            if (playerCharacter != null)
            {
                ui.SetPlayerStatus(playerCharacter);
            }
        }

		int arrayIndex = 0;
		foreach(string tempLocation in this.locationPlayerArray)
		{
	        this.playerPoint[arrayIndex] = location.transform.FindChild(tempLocation).gameObject;
			arrayIndex++;
		}
    }

    /// <summary>
    /// Character creation and pet placement share one running index into the location array. The
    /// character takes index 0, and each pet that is created takes the next point in enum value
    /// order. For example, cards in the first and third pet slots end up at points 1 and 2. Enemy
    /// characters and pets start their patterns and cooldowns immediately. Pets stay hidden until
    /// BattleReady.
    /// </summary>
    PlayerCharacter CreateTeamCharacter(LogicCharacterType type, AvatarData avatarData, GameObject location, string[] locationArray)
    {
        int index = 0;

        PlayerCharacter character = AssetObject.CreateComponent<PlayerCharacter>();
        if (character != null && character.CreateCharacter(avatarData, logic, type, logic) == true)
        {
            if (type == LogicCharacterType.Enemy)
            {
                character.PlayPattern();
                character.SetCoolTime();
                MonoSingleton<BattleLogData>.Instant.SetEnemy(character);
            }

            Transform characterTransform        = GlobalUtility.FindTransformByName(location.transform, locationArray[index++]);
            character.transform.parent          = characterTransform;
			character.SetTransform(characterTransform);
            character.SetDefaultAnimation(MotionData.MotionTypes.Stay);
            character.ShowShadow(true);
            character.SetFootSound(false);

            logic.InsertLogicCharacter(character);
            ui.SetPlayerStatus(character);
        }

		foreach(AvatarData.MonsterSlot slot in System.Enum.GetValues(typeof(AvatarData.MonsterSlot)))
        {
            // The Friend slot always shows an empty board in PvP.
            if( slot == AvatarData.MonsterSlot.Friend )
			{
                ui.SetMonsterBoard(null, null, slot);
			}
			else
			{
                SoulCardData soulCardData = avatarData.GetSoulCardData(slot);
                if (soulCardData != null)
                {
                    MonsterCharacter monsterCharacter = AssetObject.CreateComponent<MonsterCharacter>(soulCardData.Name);

                    if (monsterCharacter != null)
                    {
                        if (monsterCharacter.CreateMonster(slot, ScaleTypes.PVP, soulCardData.Data, logic, character, logic, soulCardData.Spec.petClass) == true)
                        {
                            if (type == LogicCharacterType.Enemy)
                            {
                                monsterCharacter.PlayPattern();
                                monsterCharacter.SetCoolTime();
                            }

                            Transform monsterTransform = GlobalUtility.FindTransformByName(location.transform, locationArray[index++]);
                            
                            monsterCharacter.transform.parent = monsterTransform;
                            monsterCharacter.SetTransform(monsterTransform);
                            monsterCharacter.SetDefaultAnimation(MotionData.MotionTypes.Stay);
                            monsterCharacter.ShowShadow(true);
                            monsterCharacter.SetEventSound(false);
                            monsterCharacter.Show(false);

                            monsterList.Add(monsterCharacter);
                            logic.InsertLogicCharacter(monsterCharacter);

							ui.SetMonsterBoard(monsterCharacter, soulCardData, slot);
                        }
                    }
                    else
                    {
                        // Only the player's side clears a board for a slot without a pet; the
                        // enemy's boards are left untouched.
                        if (type == LogicCharacterType.Player)
                        {
                            ui.SetMonsterBoard(null, null, slot);
                        }
                    }
                }
                else
                {
                    if (type == LogicCharacterType.Player)
                    {
                        ui.SetMonsterBoard(null, null, slot);
                    }
                }
			}
		}

        return character;
    }

    /// <summary>
    /// Instantiates the armor-break cameras and the timer once and leaves them inactive, caching
    /// the components that DestroyArmor, PlayArmorBreak and PlayArmorBreakAfter use.
    /// </summary>
    void CreateEtc()
    {
        string cameraPath = "WORLD/CAMERA/CAMERA_ARMOR_BREAK.prefab";
        string cameraAfterPath = "WORLD/CAMERA/CAMERA_ARMOR_BREAK_AFTER.prefab";
        string cameraAfterFullPath = "WORLD/CAMERA/CAMERA_ARMOR_BREAK_AFTER_FULL.prefab";
		string cameraTimerPath = "WORLD/CAMERA/TIMER_ARMOR_BREAK.prefab";

        GameObject obj = AssetObject.CreateGameObject(cameraPath);
        if (obj != null)
        {
            compArmorBreak = obj.GetComponent<CameraBattleArmorBreak>();
            obj.SetActive(false);
        }

        objArmorBreakAfter = AssetObject.CreateGameObject(cameraAfterPath);
        if (objArmorBreakAfter != null)
        {
            aniArmorBreakAfter = objArmorBreakAfter.GetComponent<Animator>();
            objArmorBreakAfter.SetActive(false);
        }

        objFullArmorBreakAfter = AssetObject.CreateGameObject(cameraAfterFullPath);
        if (objFullArmorBreakAfter != null)
        {
            compFullArmorBreakAfter = objFullArmorBreakAfter.GetComponent<CameraBattleArmorBreakFull>();
            objFullArmorBreakAfter.SetActive(false);
        }

		GameObject timeObj = AssetObject.CreateGameObject(cameraTimerPath);
        if (timeObj != null)
        {
            compTimeScaleArmorBreak = timeObj.GetComponent<TimerBattleArmorBreak>();
            timeObj.SetActive(false);
        }
    }
    #endregion

    #region Logic Notify Function
    /// <summary>
    /// While a skill camera runs, each hit creates a shaking camera with its Camera component
    /// disabled, so only its moving transform is used, through LateUpdate.
    /// </summary>
    public override void BattleHitNotify(LogicCharacter attacker, LogicCharacter defender, SkillActiveData activeSkill, int damage, bool miss)
    {
        base.BattleHitNotify(attacker, defender, activeSkill, damage, miss);
        if (skillCamera != null )
        {
            skillShakingCamera = AssetObject.CreateGameObject("WORLD/CAMERA/CAMERA_SHAKING.prefab");
            if (skillShakingCamera != null)
            {
                Camera camera = skillShakingCamera.GetComponent<Camera>();
                if (camera != null)
                {
                    camera.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Sets GameClear or GameOver before the subclass finish coroutine starts. On iPhone, when the
    /// memory check fails, animation event receivers are cleared and unused assets unloaded.
    /// </summary>
    public override void BattleFinish(bool win)
    {
        if (win == true)
        {
            battleState.ChangeState(BattleState.StateTypes.GameClear);

			StartCoroutine( BattleFinished(true) );
        }
        else
        {
            battleState.ChangeState(BattleState.StateTypes.GameOver);

			StartCoroutine( BattleFinished(false) );
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (MonoSingleton<ResourceManager>.Instant.CheckMemory() == false)
            {
                AnimationEventReceiver.Clear();
                Resources.UnloadUnusedAssets();
            }
        }
    }
    #endregion

	#region Battle Showas

    /// <summary>
    /// Warps each pet in 0.5-second steps and adds the player's pets to the summon UI, then shows
    /// the start message. With 3 pets, BattleStarted runs 1.5 + 0.5 + 0.5 + 3 = 5.5 seconds later.
    /// A tutorial then takes control with this scene as its manager; otherwise the battle starts
    /// directly.
    /// </summary>
    protected IEnumerator BattleReady()
    {
		foreach(MonsterCharacter monster in this.monsterList)
		{
			monster.ShowWarpEffect();
			yield return new WaitForSeconds(0.5f);
			if(monster.Owner != null && monster.Owner.Type == LogicCharacterType.Player)
			{
				this.ui.Summon( monster, true );
			}
		}
        
        yield return new WaitForSeconds(0.5f);

		switch( this.PVPType )
		{
		case PVPTypes.Hunting:
	        ui.ShowMessage(GuiBattleMessageBoard.MessageTypes.Hunting, battleText.Arena.StartMainTitle, battleText.Arena.StartSubTitle);
			break;
		case PVPTypes.Ranking:
	        ui.ShowMessage(GuiBattleMessageBoard.MessageTypes.Hunting, battleText.Ranking.StartMainTitle, battleText.Ranking.StartSubTitle);
			break;
		case PVPTypes.Revenge:
	        ui.ShowMessage(GuiBattleMessageBoard.MessageTypes.Hunting, battleText.Revenge.StartMainTitle, battleText.Revenge.StartSubTitle);
			break;
		}

		yield return new WaitForSeconds(0.5f);

		logic.BattleBegin();
        
        yield return new WaitForSeconds(3.0f);

		this.BattleStarted();
		
		if (MonoSingleton<Tutorial>.Instant.IsPlaying)
    	{
			MonoSingleton<Tutorial>.Instant.SetManager(this);

			MonoSingleton<Tutorial>.Instant.PlayCurrentStep();
		}
		else
		{
	        BattleStart();
    	}
	}

    /// <summary>
    /// Also called by the "start1" tutorial action. The state must be Battle before
    /// logic.BattleStart, because touches are forwarded only in Standing and Battle.
    /// </summary>
    void BattleStart()
    {
    	if (MonoSingleton<Tutorial>.Instant.IsPlaying)
		{
			MonoSingleton<Tutorial>.Instant.EnablePVP(true);  // 캐릭터 버튼 터치불가 !!!!
		}

 		this.battleState.ChangeState( BattleState.StateTypes.Battle );

        ui.ShowHealthGauge(true);
		
		// 전투 시작
        logic.BattleStart(false, false);
    }

	/// <summary>
	/// Spawns the skill start effect at the given position and destroys it after the given number
	/// of seconds.
	/// </summary>
	IEnumerator ShowSpecialSkillEffect(Vector3 pos, float time)
    {
		string fxpath = "FX/PLAYER/COMMON/FX_ALL_SKILL_START.prefab";
		GameObject fxObj = (GameObject) AssetObject.CreateGameObject(fxpath, null);
		fxObj.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
        yield return new WaitForSeconds(time);
		GameObject.Destroy( fxObj );
    }
	#endregion

    #region Camera
    /// <summary>
    /// Hides every renderer under the combo ring. These renderers are not added to restoreRenderer,
    /// so RestoreRenderingOn does not switch them back on.
    /// </summary>
    private void RenderingOffComboUI()
    {
        listComboUIRenderer.Clear();
        GlobalUtility.FindAllRendererTransform(this.touchCombo.ringUI.comboGroup.transform, listComboUIRenderer);
        foreach (Renderer renderer in listComboUIRenderer)
        {
            renderer.enabled = false;
        }
        listComboUIRenderer.Clear();
    }

    /// <summary>
    /// Rebuilds each slot's renderer list from the point objects and empties the restore list, so
    /// it needs CreateCharacters to have filled enemyPoint and playerPoint.
    /// </summary>
    private void FillRendererObject()
    {
        for (byte i = 0; i < locationCount; ++i)
        {
            listEnemyRenderer[i].Clear();

            GlobalUtility.FindAllRendererTransform(enemyPoint[i].transform, listEnemyRenderer[i]);
        }

        for (byte i = 0; i < locationCount; ++i)
        {
            listPlayerRenderer[i].Clear();

            GlobalUtility.FindAllRendererTransform(playerPoint[i].transform, listPlayerRenderer[i]);
        }

        restoreRenderer.Clear();
    }

    /// <summary>
    /// Hides the enemy side's renderers that are currently visible and records them for restore;
    /// with playerShow, slot 0 is skipped so the character stays visible.
    /// </summary>
    private void RenderingOffEnemyTeamAll(bool playerShow)
    {
        for (byte i = 0; i < locationCount; ++i)
        {
            if (enemyPoint[i] == null)
                continue;

            if ((playerShow == true) && (i == locationPlayerIndex))
                continue;

            foreach (Renderer renderer in listEnemyRenderer[i])
            {
                if (renderer.isVisible == true)
                {
                    restoreRenderer.Add(renderer);
                    renderer.enabled = false;
                }
            }
        }
    }
    private void RenderingOffPlayerTeamAll(bool playerShow)
    {
        for (byte i = 0; i < locationCount; ++i)
        {
            if (playerPoint[i] == null)
                continue;

            if ((playerShow == true) && (i == locationPlayerIndex))
                continue;

            foreach (Renderer renderer in listPlayerRenderer[i])
            {
                if (renderer.isVisible == true)
                {
                    restoreRenderer.Add(renderer);
                    renderer.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Switches back on only the renderers recorded while hiding, then empties the list so a later
    /// restore does nothing.
    /// </summary>
    private void RestoreRenderingOn()
    {
        foreach (Renderer renderer in restoreRenderer)
        {
            renderer.enabled = true;
        }
        restoreRenderer.Clear();
    }

    /// <summary>
    /// Swaps to the armor-break cameras and disables the GUI camera, the main camera and the combo
    /// camera. The timer's speed is remembered here and given back by DeActiveArmorBreak, so the
    /// two must be called in pairs.
    /// </summary>
    private void ActiveArmorBreak()
    {
        compArmorBreak.gameObject.SetActive(true);
        compTimeScaleArmorBreak.gameObject.SetActive(true);

        Camera camera = MonoSingleton<GuiFrame>.Instant.Camera.gameObject.GetComponent<Camera>();
        camera.enabled = false;
        cameraWork.gameObject.SetActive(false);
        if (comboCamera != null)
        {
            comboCamera.gameObject.SetActive(false);
        }

        battleTimer.Remember();
    }
    /// <summary>
    /// Undoes ActiveArmorBreak and also turns off both after-break camera objects and the direction
    /// UI.
    /// </summary>
    private void DeActiveArmorBreak()
    {
        RestoreRenderingOn();

        objArmorBreakAfter.SetActive(false);
        objFullArmorBreakAfter.SetActive(false);
        compDirectionUI.gameObject.SetActive(false);

        Camera camera = MonoSingleton<GuiFrame>.Instant.Camera.gameObject.GetComponent<Camera>();
        camera.enabled = true;
        cameraWork.gameObject.SetActive(true);
        if (comboCamera != null)
        {
            comboCamera.gameObject.SetActive(true);
        }

        battleTimer.Restore();
	}

    /// <summary>
    /// The target side keeps only its main character visible, and the other side is hidden
    /// completely, pets included.
    /// </summary>
    private void HideArmorBreakNotTarget(LogicCharacterType targetType)
    {
        if (targetType == LogicCharacterType.Player)
        {
            RenderingOffPlayerTeamAll(true);
            RenderingOffEnemyTeamAll(false);
        }
        else
        {
            RenderingOffPlayerTeamAll(false);
            RenderingOffEnemyTeamAll(true);
        }
    }

    void FaceChange(PlayerCharacter character)
    {
        character.FaceChange();
    }

    void FaceRestore(PlayerCharacter character)
    {
        character.FaceRestore();
    }
    #endregion

    #region Armor Break
    /// <summary>
    /// Breaks up to count pieces while armor remains, playing a hit motion for each one and adding
    /// up the defence lost. With the short direction nothing yields, so all pieces break within the
    /// StartCoroutine call, and sumDecDefence is complete before DestroyArmor reads it.
    /// </summary>
    IEnumerator PlayArmorBreak(bool isShowArmorBreak, LogicCharacterType targetType, PlayerCharacter character, int count)
    {
        sumDecDefence = 0;
        for (int i = 0; i < count; ++i)
        {
            if (character.GetArmorCount() > 0)
            {
                ItemEquipmentData.PartsTypes breakPartsType = ItemEquipmentData.PartsTypes.Costume;
                int decDefence = 0;

                character.StopMotion();
                character.PlayMotion(MotionData.MotionTypes.HyperDamage1);
                character.BreakPartsPVP(isShowArmorBreak, out breakPartsType, out decDefence);
                sumDecDefence += decDefence;

                // The long direction turns the light to the camera's side angle, plays the self or
                // enemy camera and the time-scale effect, and spends 0.8 seconds per piece.
                if (isShowArmorBreak == true)
                {
                    SkillDirectionCamera compLightDirection = compArmorBreak.gameObject.GetComponent<SkillDirectionCamera>();
                    if (compLightDirection != null && compLightDirection.changeDirectionLight == true)
                    {
                        if (targetType == LogicCharacterType.Player)
                        {
                            lighting.lightObject.transform.localRotation = Quaternion.Euler(compLightDirection.rotateAngle);
                        }
                        else
                        {
                            lighting.lightObject.transform.localRotation = Quaternion.Euler(compLightDirection.rotateAngle2);
                        }
                    }

                    if (targetType == LogicCharacterType.Player)
                    {
                        compArmorBreak.PlayCameraSelf(breakPartsType);
                    }
                    else
                    {
                        compArmorBreak.PlayCameraEnemy(breakPartsType);
                    }
                    compTimeScaleArmorBreak.PlayTimeScale();
                    yield return new WaitForSeconds(delayArmorBreakTime);
                }
            }
        }

        compArmorBreak.gameObject.SetActive(false);
        compTimeScaleArmorBreak.gameObject.SetActive(false);
	}

    /// <summary>
    /// Does nothing without the partial after-camera. A shown full break plays the full camera on
    /// the target's position with HyperDamage3. Any other case plays the partial camera by side,
    /// shows the defence change as a negative number (30 lost shows -30) and plays HyperDamage2.
    /// </summary>
    private void PlayArmorBreakAfter(bool isShowArmorBreak, LogicCharacterType targetType, PlayerCharacter character, int decDefence, bool fullArmorBreak)
    {
        if (objArmorBreakAfter == null)
        {
            return;
        }

        if (fullArmorBreak == true && isShowArmorBreak == true)
        {
            if (objFullArmorBreakAfter != null)
            {
                objFullArmorBreakAfter.SetActive(true);

                if (targetType == LogicCharacterType.Player)
                {
                    compFullArmorBreakAfter.PlayMe(lighting, character.GetPosition());
                }
                else
                {
                    compFullArmorBreakAfter.PlayOther(lighting, character.GetPosition());
                }
            
                SkillDirectionCamera compLightDirection = objArmorBreakAfter.GetComponent<SkillDirectionCamera>();
                if (compLightDirection != null && compLightDirection.changeDirectionLight == true)
                {
                    if (targetType == LogicCharacterType.Player)
                    {
                        lighting.lightObject.transform.localRotation = Quaternion.Euler(compLightDirection.rotateAngle);
                    }
                    else
                    {
                        lighting.lightObject.transform.localRotation = Quaternion.Euler(compLightDirection.rotateAngle2);
                    }
                }

                character.PlayMotion(MotionData.MotionTypes.HyperDamage3);
            }
        }
        else
        {
            objArmorBreakAfter.SetActive(true);
            if (aniArmorBreakAfter != null)
            {
                if (targetType == LogicCharacterType.Player)
                {
                    aniArmorBreakAfter.Play("CAMERA_ARMOR_BREAK_AFTER_PC01");
                }
                else
                {
                    aniArmorBreakAfter.Play("CAMERA_ARMOR_BREAK_AFTER_PC02");
                }

                SkillDirectionCamera compLightDirection = objArmorBreakAfter.GetComponent<SkillDirectionCamera>();
                if (compLightDirection != null && compLightDirection.changeDirectionLight == true)
                {
                    if (targetType == LogicCharacterType.Player)
                    {
                        lighting.lightObject.transform.localRotation = Quaternion.Euler(compLightDirection.rotateAngle);
                    }
                    else
                    {
                        lighting.lightObject.transform.localRotation = Quaternion.Euler(compLightDirection.rotateAngle2);
                    }
                }
            
                compDirectionUI.gameObject.SetActive(true);
                compDirectionUI.PlayaArmorBreakAfter(-decDefence);
                character.PlayMotion(MotionData.MotionTypes.HyperDamage2);
            }
        }
    }

    /// <summary>
    /// Runs the visible break sequence only when the armor-break camera exists and count is above
    /// 0; it is a full break when the remaining armor is not above count. Otherwise the character
    /// taunts for 3.5 seconds. In both cases the original light rotation is restored at the end.
    /// </summary>
    IEnumerator DestroyArmor(bool isShowArmorBreak, LogicCharacterType targetType, PlayerCharacter character, int count)
    {
        bool activeArmorBreak = false;
        bool fullArmorBreak = false;
        if (compArmorBreak != null && count > 0)
        {
            activeArmorBreak = true;
            if (character.GetArmorCount() <= count)
            {
                fullArmorBreak = true;
            }
        }

        if (activeArmorBreak == true)
        {
            RenderingOffComboUI();
            FillRendererObject();

            ActiveArmorBreak();
            HideArmorBreakNotTarget(targetType);
            FaceChange(character);

            // PlayArmorBreak runs beside this coroutine; the wait of count × 0.8 seconds matches
            // its loop when the direction is shown.
            StartCoroutine(PlayArmorBreak(isShowArmorBreak, targetType, character, count));
            if (isShowArmorBreak == true)
            {
                yield return new WaitForSeconds(count * delayArmorBreakTime);
            }

            FaceRestore(character);

            PlayArmorBreakAfter(isShowArmorBreak, targetType, character, sumDecDefence, fullArmorBreak);

            // Same after-delays as StartArmorBreak's total, so the cameras are restored just as
            // the GUI lock ends.
            float delayAfterTime = delayArmorBreakAfterTime;
            if (fullArmorBreak == true && isShowArmorBreak == true)
            {
                delayAfterTime = delayFullArmorBreakAfterTime;
            }
            yield return new WaitForSeconds(delayAfterTime);

            DeActiveArmorBreak();
        }
        else
        {
            character.PlayMotion(MotionData.MotionTypes.HyperTaunt);
            yield return new WaitForSeconds(delayFailArmorBreakAfterTime);
        }

        lighting.lightObject.transform.localRotation = quatLight;
    }
        
    #endregion

    #region Tutorial

    /// <summary>
    /// For the "PvP_Pc2_Pet1_Point" target, an existing "TutorialTarget" object is reused.
    /// Otherwise one is created with a TutorialBox placed at the point's screen position shifted by
    /// (-210, +270). Any other name is looked up in the UI. The result is null when nothing is
    /// found.
    /// </summary>
    public GameObject TutorialFindGameObject(string targetName)
    {
        if (targetName.Equals("PvP_Pc2_Pet1_Point") == true)
        {
            // 튜토리얼용 오브젝트 찾기
            GameObject targetComponent = AssetObject.FindGameObject("TutorialTarget");
            if (targetComponent != null)
            {
                return targetComponent;
            }

            // 환경 오브젝트 찾기
            targetComponent = AssetObject.FindGameObject("PvP_All_Point");
            if (targetComponent != null)
            {
                targetComponent = AssetObject.FindGameObject(targetComponent, targetName);
                if (targetComponent != null)
                {
                    // 튜토리얼용 오브젝트 생성
                    GameObject newTargetComponent = AssetObject.NewGameObject("TutorialTarget");
                    if (newTargetComponent != null)
                    {
                        TutorialBox component = AssetObject.InsertComponent<TutorialBox>(newTargetComponent);
                        if (component != null)
                        {
                            // 환경 오브젝트 영역 계산
                            Vector3 p = MonoSingleton<GuiFrame>.Instant.GetWorldToScreenPoint(targetComponent.transform.position);
                            p = new Vector3(p.x - 210f, p.y + 270f, 0);
                            component.position = p;
                            component.scale = Vector3.one;

                            return newTargetComponent;
                        }
                    }
                }
            }
            else
            {

            }
        }
        else
        {
            // UI 오브젝트 찾기
            GameObject targetComponent = ui.FindGameObject(targetName);
            if (targetComponent != null)
            {
                return targetComponent;
            }
        }

        return null;
    }

    #region TutorialManager
    public void TutorialActionStart(string actionName, string targetName)
    {
		// Each flag is true when its name is missing, so "== false" below means the name is
		// present.
		bool isActionName = string.IsNullOrEmpty(actionName);
		bool isTargetName = string.IsNullOrEmpty(targetName);

		if( isActionName == false && isTargetName == false)
		{
			// With both names present, "ReplyCombo" answers the combo question; any other action
			// points the tutorial arrow at the target.
			if (actionName.Equals("ReplyCombo") == true)
	        {
	            if (targetName.Equals("yes") == true)
	            {
	                // 콤보 버튼 발생시키기 (콤보가 진행된 뒤 갑옷부수기는 진행되지 않아야 한다.)
					this.StartComboInput(MonoSingleton<Tutorial>.Instant.GetCharacter());
	            }
	            else
	            {
	            	// "No" marks the combo as finished and breaks armor at once, using the count
	            	// stored by ReceiveComboFinish.
	            	LogicCharacter character = MonoSingleton<Tutorial>.Instant.GetCharacter();
	        		if(character != null)
		            {
						this.TutorialComboFinish();
		                StartCoroutine(StartArmorBreak(character.Type, MonoSingleton<Tutorial>.Instant.GetComboCount(), 0.0f));
		            }
	            }
	        }
	        else
	        {
	            GameObject target = TutorialFindGameObject(targetName);
	            if (target != null)
	            {
	                TutorialArrow.EnableObject(target, true);
	            }
	        }
		}
        
        // The action name sets the step. start1 waits 4 battles and starts the fight, and battle1
        // waits tutorialComboCount battles. combo1 resumes the timer. end1 turns tutorial PvP off,
        // waits for GameEnd and resumes the timer.
        if (isActionName == false)
        {
            if (actionName.Equals("start1") == true) 
            {
                tutorialType = TutorialTypes.Start1;

                tutorialActionCount = 4;

                // 튜토리얼중 바로 시작
                this.BattleStart();

                
            }
            else if (actionName.Equals("battle1") == true) 
            {
                tutorialType = TutorialTypes.Battle1;

                tutorialActionCount = this.tutorialComboCount;
            }
            else if (actionName.Equals("combo1") == true) 
            {
                tutorialType = TutorialTypes.Combo1;

                battleTimer.Resume();
            }
            else if (actionName.Equals("end1") == true) 
            {
                MonoSingleton<Tutorial>.Instant.EnablePVP(false);

                tutorialType = TutorialTypes.End1;
                tutorialActionFinishState = BattleState.StateTypes.GameEnd;

                battleTimer.Resume();
            }
        }
        else if (isTargetName == false)
        {
            if (targetName.Equals("PvP_Pc2_Pet1_Point") == true)
            {
                // 환경 오브젝트 찾기
                GameObject targetComponent = AssetObject.FindGameObject("PvP_All_Point");
                if (targetComponent != null)
                {
                    targetComponent = AssetObject.FindGameObject(targetComponent, targetName);
                    if (targetComponent != null)
                    {
                        tutorialTargetObject = targetComponent;
                    }
                }
            }
            else
            {
                tutorialTargetObject = TutorialFindGameObject(targetName);
            }
        }
    }
        
    /// <summary>
    /// Puts every tutorial check back to idle: no battle target, no button target and no pending
    /// state.
    /// </summary>
    private void StopTutorialUpdate()
    {
        tutorialActionCount = 0;
        tutorialTargetObject = null;
        tutorialActionFinishState = BattleState.StateTypes.Block;
    }

    /// <summary>
    /// Runs every PVPUpdate, but acts only when a finish state is pending and the battle has
    /// reached it. Combo1 completes only on GameExit, and End1 on whatever state end1 set.
    /// </summary>
    private void UpdateTutorial()
    {
        if (tutorialActionFinishState != BattleState.StateTypes.Block &&
            battleState.CurrentState == tutorialActionFinishState)
        {
            if (tutorialType == TutorialTypes.Combo1)
            {
                if (this.tutorialActionFinishState == BattleState.StateTypes.GameExit)  // 콤보 끝났을 때
                {  
                	battleTimer.Pause();

                    StopTutorialUpdate();

                    MonoSingleton<Tutorial>.Instant.ManagerActionFinish();
                }
            }
            else if (tutorialType == TutorialTypes.End1)
            {
                StopTutorialUpdate();

                MonoSingleton<Tutorial>.Instant.ManagerActionFinish();
            }
        }
    }

    /// <summary>
    /// Gives the main camera the MainCamera tag or clears it; does nothing before cameraWork
    /// exists.
    /// </summary>
    public  override void ActiveMainCameraTag(bool active)
    {
        if (cameraWork != null)
        {
            if (active == true)
            {
                cameraWork.SetTag("MainCamera");
            }
            else
            {
                cameraWork.SetTag(null);
            }
        }
    }
    #endregion
    #region BattleLogicNotify
    /// <summary>
    /// Completes start1 or battle1 when the logic's battle count reaches the target. battle1 also
    /// adds 200 to the player's combo gauge before pausing.
    /// </summary>
    public override void TurnFinish(LogicCharacter character)
    {
        if (logic.GetBattleCount() == tutorialActionCount)
        {
            if (tutorialType == TutorialTypes.Start1)
            {
            battleTimer.Pause();
                StopTutorialUpdate();
                MonoSingleton<Tutorial>.Instant.ManagerActionFinish();
            }
            else if (tutorialType == TutorialTypes.Battle1)
            {
                ui.AddComboGauge(200);

                battleTimer.Pause();
                StopTutorialUpdate();
                MonoSingleton<Tutorial>.Instant.ManagerActionFinish();
            }
        }
    }
    #endregion
    #region ControllerNotify
    /// <summary>
    /// A press on the remembered tutorial target pauses the timer and completes the step.
    /// </summary>
    public override void PushedButton(GameObject targetObject)
    {
        if (targetObject == tutorialTargetObject)
        {
            battleTimer.Pause();
            StopTutorialUpdate();
            MonoSingleton<Tutorial>.Instant.ManagerActionFinish();
        }
    }
    /// <summary>
    /// GameExit allows tutorial gauge filling and is the state UpdateTutorial waits for in Combo1.
    /// </summary>
    public void TutorialComboFinish()
    {
        this.tutorialActionFinishState = BattleState.StateTypes.GameExit;
    }

    /// <summary>
    /// While a tutorial target is set, selecting the pet placed under "PvP_Pc2_Pet1_Point" resumes
    /// the timer and completes the step.
    /// </summary>
    public override void ChangeSelectedEnemey(LogicCharacter character)
    {
        if (tutorialTargetObject != null)
        {
            MonsterCharacter monsterCharacter = character as MonsterCharacter;
            if (monsterCharacter != null && monsterCharacter.gameObject.transform.parent.name.Equals("PvP_Pc2_Pet1_Point") == true)
            {
                battleTimer.Resume();
                StopTutorialUpdate();
                MonoSingleton<Tutorial>.Instant.ManagerActionFinish();
            }
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// Subscribes only when the network session singleton exists.
    /// </summary>
    void AttachEvent()
    {
        if (MonoSingleton<NetworkSession>.Verify() == true)
        {
            MonoSingleton<NetworkSession>.Instant.Event.rs_pvp_spot_cmd_event += new NetworkEvent.__rs_pvp_spot_cmd(On_rs_pvp_spot_cmd);
        }
    }

    /// <summary>
    /// Removes a new delegate built from the same method, which matches the one AttachEvent added.
    /// </summary>
    void DettachEvent()
    {
        if (MonoSingleton<NetworkSession>.Verify() == true)
        {
            MonoSingleton<NetworkSession>.Instant.Event.rs_pvp_spot_cmd_event -= new NetworkEvent.__rs_pvp_spot_cmd(On_rs_pvp_spot_cmd);
        }
    }

    public void On_rs_pvp_spot_cmd(rs_pvp_spot_cmd Protocol)
    {
    }

	
}
