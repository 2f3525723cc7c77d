/*
 * Runs a tower boss battle on top of the shared PVE battle scene. Awake sets up the battle state,
 * and the Start coroutine loads assets, UI, logic, world and characters in order, stepping the
 * loading screen between stages before it launches the opening sequence. towerState gates touch
 * and back-button handling as the battle moves through Battle, GameClear or GameOver, LevelUp,
 * DropItem and GameWin/GameExit. A win reports the boss kill (or fakes one in simulation),
 * ReceiveMonsterKill pays out exp and gold, drop cards are shown one by one, and GameWin then
 * opens the reward popup or exits. Boss skill cameras replace the world view and light rotation in
 * CameraStart, CameraEnd restores them, and LateUpdate folds the shake camera offset into the
 * skill camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Passed to the reward popup as its GuiTowerRewardManager in Start. PushedTowerRewardOK is the
/// scene's normal win exit, and GameWin also calls it directly when there is no reward to show.
/// </summary>
public sealed class BattlePVETowerScene : BattlePVEScene, GuiTowerRewardManager
{
	/// <summary>
	/// Created in Awake only when BattleSword.Initialize returns true. Every state check in this
	/// class reads it.
	/// </summary>
	private BattleState							towerState		= null;
	/// <summary>
	/// Set by CreatePlayerCharacters. It stays null when GetPlayerAvatarData returns null.
	/// </summary>
	private PlayerCharacter						playerCharacter	= null;
	/// <summary>
	/// The boss built from the first entry of the tower's monster data. GameClear reports its table
	/// index, level and attack element.
	/// </summary>
	private MonsterCharacter					towerCharacter	= null;
	/// <summary>
	/// The player's soul-card monsters only. They also appear in monsterList, and they are the ones
	/// revived by StartBattleContinue and driven by EnableAutomaticPattern.
	/// </summary>
	private List<MonsterCharacter>				petList			= new List<MonsterCharacter>();
	/// <summary>
	/// Holds enemies first and then the player's pets, because CreateEnemyCharacters runs before
	/// CreatePlayerCharacters. The opening warp-in follows this order.
	/// </summary>
	private List<MonsterCharacter>				monsterList		= new List<MonsterCharacter>();
	private GuiTowerRewardPopup					towerRewardpopup = null;
	private SingleWorld							world			= null;
	private Lighting							lighting		= null;
	private CameraWork							cameraWork		= null;
	/// <summary>
	/// Non-null while a boss skill camera from CameraStart is alive. CameraEnd destroys it.
	/// LateUpdate and BattleHitNotify both key off it.
	/// </summary>
	private GameObject							skillCamera			= null;
	/// <summary>
	/// Recreated by BattleHitNotify on every hit while a skill camera exists. Only its local
	/// position is used, as an offset added in LateUpdate.
	/// </summary>
	private GameObject							skillShakingCamera	= null;
	/// <summary>
	/// Loaded once in Start and kept inactive until CameraShake receives "shake1".
	/// </summary>
	private GameObject							normalShakingCamera	= null;
	/// <summary>
	/// Scratch vector reused by LateUpdate so no new Vector3 is built each frame.
	/// </summary>
	private Vector3								skillCameraPosition = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Light rotation captured in CameraStart before a skill camera may rotate the light. CameraEnd
	/// writes it back.
	/// </summary>
	private Quaternion quatLight;

	protected override Camera Camera
	{
		// Valid only after CreateWorld has built cameraWork.
		get { return this.cameraWork.Camera; }
	}

	protected override BattleScene.BattleTypes BattleType 
	{ 
		get { return BattleScene.BattleTypes.Tower; } 
	}

	/// <summary>
	/// The 5 passed to GuiLoading.Begin matches the five Next calls made during Start.
	/// </summary>
	void Awake()
	{
		if (BattleSword.Initialize(BattleSword.Scene.BattleTowerScene) == true)
		{
			if (BattleSword.IsSimulation == true)
			{
				// Test
				int floor = 1;

				// Simulation presets the session as a tower entry, so the rest of the scene reads
				// the same data a server would supply.
				MonoSingleton<NetworkSession>.Instant.Data.BattleData.IsTowerJoin= true;
		
				MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.worldIndex = WorldMapData.SpatiotemporalTowerIndex;
				MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.AreaIndex = WorldMapData.SpatiotemporalTowerIndex;
				
				// With floor 1 this stores spot index 20001.
				MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.spotIndex = 20000 + floor;
			}
			
			this.towerState = new BattleState();
			MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Begin(GuiLoading.Types.Battle, 5);
		}
	}

	void OnDestroy()
	{
		// Runs the base SceneEnd teardown whenever the scene object is destroyed.
		this.SceneEnd();
	}

	IEnumerator Start()
    {
		string normalShadkingCameraPath = "WORLD/CAMERA/CAMERA_ALL_SHAKE.prefab";
		// The shake camera prefab is queued and fully loaded first, because CreateGameObject on it
		// after SceneStart expects the asset to be ready.
		MonoSingleton<AssetLoader>.Instant.AddLoadList(normalShadkingCameraPath);

		// Yields one frame each time StartLoading reports loading still in progress.
		while (MonoSingleton<AssetLoader>.Instant.StartLoading() == true)
		{
			yield return null;
		}
		
		this.SceneStart();
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

		normalShakingCamera = AssetObject.CreateGameObject(normalShadkingCameraPath);
		normalShakingCamera.SetActive(false);
		
		// TowerRewardPopupをLoad
		string towerRewardPath = "GUI/Battle/BattleTowerRewardPopup.prefab";
		// Parented under the GUI frame anchor, so the popup sits in the UI hierarchy rather than
		// the world.
		GameObject obj = AssetObject.CreateGameObject( towerRewardPath,
		                                   		       MonoSingleton<GuiFrame>.Instant.Anchor.transform,
		                                               true,
		                                               Vector3.one );

		if( obj != null )
		{
			obj.transform.localPosition = new Vector3( 0.0f, 0.0f, -20.0f );
			obj.AddComponent<UIAccumulatedDepth>().AdjustDepth( 52 );
			
			this.towerRewardpopup = obj.GetComponent<GuiTowerRewardPopup>();
			if( this.towerRewardpopup != null )
			{
				this.towerRewardpopup.SetManager( this );
				// Kept hidden until GameWin finds a reward with post items.
				this.towerRewardpopup.gameObject.SetActive( false );
			}
		}
			
		// The UI must be ready before the characters are created, because CreateTeamCharacter and
		// CreateTowerCharacter push status and board data into this.ui.
		this.CreateUI(0, this.automaticPlay);
		while (this.ui.IsReady == false)
		{
			yield return null;
		}
		
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();		

		// Logic is created before characters, since every character is built against this.logic
		// and inserted into it.
		this.CreateLogic();
		this.CreateWorld();
		
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
		
		this.CreateCharacters();

		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

		this.CreateCombo(TouchComboCtrl.ComboTypes.Boss);
		this.ui.ShowComboGauge(true);
		this.UpdatePotion(true);
		this.ui.DisablePotion();
		this.ui.EnableMissionInformation(true);

		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
		
		this.SceneShow();
		this.InitUI();
		// The opening runs as its own coroutine, so Start goes on to the battle memory step
		// without waiting for it.
		this.StartCoroutine(this.StartOpenningEvent() );

		// Battle memory is written and the log is cleared only in a real, non-tutorial battle.
		if (MonoSingleton<Tutorial>.Instant.IsPlaying == false)
		{
			if (BattleSword.IsSimulation == false)
			{
				MonoSingleton<BattleMemory>.Instant.Write(false);
				MonoSingleton<BattleLogData>.Instant.Clear(true);
			}
		}
	}

	void Update()
	{
		this.UpdateKey();
		this.UpdateAutomatic(false);
	}

	// Bossカメラを撮り続けるとバトル画面がおかしくなるので、co-routineの中ではなくLateUpdate で行う
	void LateUpdate()
	{
		// LateUpdateでカメラの位置情報を更新
		if ( skillCamera != null && skillShakingCamera != null )
		{
			// Adds the shake camera's local offset to the skill camera's current local position
			// and writes the sum back. The offset therefore builds up frame after frame: a
			// constant shake offset of (0, 0.1, 0) held for three frames raises the skill camera
			// by 0.3.
			Vector3 posSkillCamera = skillCamera.transform.localPosition;
			Vector3 posSkillShakingCamera = skillShakingCamera.transform.localPosition;
			skillCameraPosition.x = posSkillCamera.x + posSkillShakingCamera.x;
			skillCameraPosition.y = posSkillCamera.y + posSkillShakingCamera.y;
			skillCameraPosition.z = posSkillCamera.z + posSkillShakingCamera.z;
			skillCamera.transform.localPosition = skillCameraPosition;
		}
	}

	
	public void PushedTowerRewardOK()
	{
		// Leaves through the outro cinema state, unlike the loss path, which uses Break.
		this.ExitScene(CinemaData.StateTypes.Outro);
	}

	public override bool PushedPetSummonButton(AvatarData.MonsterSlot slot)
	{
		// Pet summoning is not allowed in the tower. Returning false reports the press as
		// unhandled.
		return false;
	}

	public override bool PushedBackButton()
	{
		// The timer is paused and the pause menu opened only when the base class accepts the press
		// and the battle is not already won. The method always returns true.
		if (base.PushedBackButton() == true)
		{
			if (this.towerState.CurrentState != BattleState.StateTypes.GameWin)
			{
				this.battleTimer.Pause();
				this.ui.ShowPauseMenu();
			}
		}

		return true;
	}

	public override void EnableAutomaticPattern(bool playPattern)
    {
		if (playPattern == true)
        {
            // Automatic play toggles patterns for the player and each pet only. Enemies are left
            // as they are.
            this.playerCharacter.PlayPattern();
	    }
        else
        {
			this.playerCharacter.StopPattern();
	    }
		
		foreach (MonsterCharacter pet in this.petList)
		{
			if (playPattern == true)
			{
				pet.PlayPattern();
			}
			else
			{
				pet.StopPattern();
			}
		}
    }

	public override bool TouchScreen(bool autoTouch)
    {
		// Only Standing and Battle pass touches to the base class. DropItem advances the cards.
		// Every other state ignores the touch.
		if (this.towerState.CurrentState == BattleState.StateTypes.Standing)
		{
			base.TouchScreen(autoTouch);
		}
		else if (this.towerState.CurrentState == BattleState.StateTypes.Battle)
		{
			base.TouchScreen(autoTouch);
		}
		else if (this.towerState.CurrentState == BattleState.StateTypes.GameOver)
		{
		}
		else if (this.towerState.CurrentState == BattleState.StateTypes.LevelUp)
		{
		}
		else if (this.towerState.CurrentState == BattleState.StateTypes.DropItem)
		{
			// In DropItem a touch closes a finished card and shows the next drop, or moves on to
			// GameWin when none remain.
			this.DropItemCheck();
		}
		else if (this.towerState.CurrentState == BattleState.StateTypes.DropItemDelay)
		{
		}
		else if (this.towerState.CurrentState == BattleState.StateTypes.GameClear)
		{
		}
		else if (this.towerState.CurrentState == BattleState.StateTypes.GameWin)
		{
		}
		else if (this.towerState.CurrentState == BattleState.StateTypes.GameExit)
		{
		}

		// Always false, whichever branch ran.
		return false;
    }

	public override bool IsFullComboGauge(LogicCharacter attacker, LogicCharacter target)
	{
		// The gauge counts as full whenever the combo button has been pushed, whoever the attacker
		// and target are.
		return this.IsPushedComboButton();
	}

	public override bool IsComboAttack()
    {
		// Combo attacks are always enabled in this scene.
		return true;
	}
	
	public override void StartComboInput(LogicCharacter target)
	{
		// The health gauge stays hidden until ReceiveComboFinish shows it again.
		this.ui.ShowHealthGauge(false);

		string cameraPath = "Camera/camera_combo.prefab";
		this.StartCoroutine(this.StartCombo(false, true, target, cameraPath));
		// Runs alongside the combo camera coroutine and hides the other monsters one second in.
		this.StartCoroutine(this.StartComboEx(target));
	}

	/// <summary>
	/// After one second, calls ShowScale(false) on every entry of monsterList except the combo
	/// target, pets included. EndComboEx reverses this for all of them.
	/// </summary>
	IEnumerator StartComboEx(LogicCharacter target)
	{
		yield return new WaitForSeconds(1.0f);

		MonsterCharacter comboCharacter = target as MonsterCharacter;

		foreach (MonsterCharacter monster in this.monsterList)
		{
			if (monster != comboCharacter)
			{
				monster.ShowScale(false);

            }
		}
	}

	private void EndComboEx()
	{
		foreach (MonsterCharacter monster in this.monsterList)
		{
			monster.ShowScale(true);
		}
	}
	
	public override void FillComboGauge( LogicCharacter attacker, LogicCharacter defender, 
										 int damage, float ratio, int value)
	{
		// Damage may arrive signed, so its magnitude is used. Zero damage skips the critical
		// lookup and leaves critical at 0.
		int number = Mathf.Abs(damage);
		// When the player attacks, the gain is scaled against the defender's default health. When
		// the player is hit, the player's own default health is used. Hits where neither side is
		// the player, such as pet against monster, add nothing. The attacker check wins if both
		// would match.
		if(attacker.Type == LogicCharacterType.Player )
		{
			int critical = 0;
			if( number != 0 )
				critical = this.touchCombo.GetCriticalPointAttack(number, defender.DefaultHealth);

			float hyper = BattleCalculator.GetHyperPoint(critical, ratio, value);
			this.ui.AddComboGauge(hyper);
		}
		else if(defender.Type == LogicCharacterType.Player  )
		{
			float ciritical = 0;
			if( number != 0 )
				ciritical = this.touchCombo.GetCriticalPointPlayerDamaged(number, defender.DefaultHealth);

            float hyper = BattleCalculator.GetHyperPoint(ciritical, ratio, value);
			this.ui.AddComboGauge(hyper);
		}
	}
	
	public override void BattleFinish(bool win)
    {
		// A win enters GameClear and reports the kill. A loss notifies the server outside
		// simulation and then runs the GameOver exit.
		if (win == true)
        {
			this.towerState.ChangeState(BattleState.StateTypes.GameClear);
			this.StartCoroutine(this.GameClear());
        }
		else
		{
			if (BattleSword.IsSimulation == false)
			{
				MonoSingleton<BattlePacketManager>.Instant.SendSpotDead();
			}

			this.towerState.ChangeState(BattleState.StateTypes.GameOver);
			this.StartCoroutine(this.GameOver());
		}
    }

	public override IEnumerator StartBattleContinue()
	{
		// Dead pets are revived, set back to Stay and reinserted into the logic. Living pets only
		// get the potion effect. Either way each pet is healed to its default health.
		foreach (MonsterCharacter pet in this.petList)
		{
			if (pet != null)
			{
                if (pet.CurrentHealth <= 0)
                {
                    pet.PlayRebirthEffect();
                    pet.PlayMotion(MotionData.MotionTypes.Stay);

					this.logic.InsertLogicCharacter(pet);
				}
				else
				{
					pet.ShowPotionEffect(true);
				}
				
				pet.SetDamageHealth(pet.DefaultHealth);
			}
		}

		this.ui.ResetMonsterStatus(true);
		this.ui.EnableMonsterBoard(true, true);

		this.playerCharacter.PlayRebirthEffect();
		this.playerCharacter.PlayMotion(MotionData.MotionTypes.Stay);
		// The player is reset, its status is refreshed and it is reinserted into the logic. The
		// battle then restarts after a two-second pause, and towerState is reverted.
		this.playerCharacter.Reset(1.0f);
		this.ui.SetPlayerStatus(this.playerCharacter);
		this.logic.InsertLogicCharacter(this.playerCharacter);
		
		yield return new WaitForSeconds(2.0f);
		this.logic.BattleBegin();
		this.logic.BattleStart(false, true);
		this.towerState.RevertState();
	}

	protected override void BattleReconnectContinuePlay() // 타워의 경우 시네마틱에 의한 계속하기는 어쩔 수 없이 처리
	{
		this.ReceiveMonsterKill();
	}

	public override void ReceiveCombinePiece(rs_combine_piece Protocol)
	{
		// The protocol contents are not used. Only auto touch is stopped and the auto button
		// disabled.
		this.autoTouchTimer.Stop();
		this.ui.EnableAutoButton(false);
	}

	public override void ReceiveMonsterKill()
	{
		// Skipped while a level-up event is running. StartLevelUPEvent calls this method again
		// once it clears the flag, so the reward step is delayed, not dropped. Nothing happens
		// during a tutorial.
		if (this.levelup == false)
		{
			if (MonoSingleton<Tutorial>.Instant.IsPlaying == false)
			{
				if (BattleSword.IsSimulation == false)
				{
					this.ReceiveSpotReward(false);
					// Outside simulation the tower result is also sent, and battle memory and logs
					// are reset after the reward is applied.
					MonoSingleton<BattlePacketManager>.Instant.SendTowerResult(true);
					
                    GlobalUtility.HandHeldVibration();
                    MonoSingleton<BattleMemory>.Instant.Reset();
					MonoSingleton<BattleLogData>.Instant.Clear(true);
				}
				else
				{		
					this.ReceiveSpotReward(false);
				}
			}
		}
	}

	public override void ReceiveSpotReward(bool getSpotResultEvent)
	{
		// PopExp and PopGold take the pending amounts from the battle data. Zero or negative
		// amounts add nothing to the UI.
		long exp = MonoSingleton<NetworkSession>.Instant.Data.BattleData.PopExp();
		if (exp > 0)
		{
			this.ui.AddExp(exp);
		}

		// Gold is shown only when the call does not come from a spot result event.
		if (getSpotResultEvent == false)
		{
			long gold = MonoSingleton<NetworkSession>.Instant.Data.BattleData.PopGold();
			if (gold > 0)
			{
				this.ui.AddPlusGold(gold);
				this.ui.AddGold(MonoSingleton<NetworkSession>.Instant.Data.Account.Gold);
			}
		}

		// Always ends by starting or advancing the drop card sequence, which finishes in GameWin.
		this.DropItemCheck();
	}

	public override void ReceiveLevelUp()
	{
		base.ReceiveLevelUp();

		// In simulation the level is raised locally by one and abilities are recomputed, since no
		// server supplies new data.
		if (BattleSword.IsSimulation == true)
		{
			MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SetLevel(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Spec.level + 1);
			MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.UpdateAbility();
		}

		// LevelUp state makes TouchScreen ignore touches while the level-up event plays.
		this.towerState.ChangeState(BattleState.StateTypes.LevelUp);
		this.StartCoroutine(this.StartLevelUPEvent(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData));
	}

	public override void ReceiveComboFinish(LogicCharacterType targetType, float comboValue, int armorCount)
    {
		// Undoes the combo visuals before the logic moves on to the next step with BattleNext.
		this.EndComboEx();
		this.ComboClear(targetType);
		this.ui.ShowHealthGauge(true);

		PlayerCharacter player = this.logic.GetPlayerCharacter();
		if (player != null)
		{
			player.ShowWeapon(true);
		}
		
		this.logic.BattleNext();
	}

	public override void CameraShake(string message)
	{
		// 플레이어 스킬 shake1
		if (message == "shake1")
		{
			this.normalShakingCamera.SetActive(true);
			CommonShakeCamera shakeCamera = this.normalShakingCamera.GetComponent<CommonShakeCamera>();

			// 스킬 캠이 있으면 스킬 캠 기준으로 카메라 쉐이킹
			if (comboCamera != null && comboCamera.gameObject.activeSelf)
			{
				shakeCamera.PlayAnimation(comboCamera.gameObject);
			}
			else
			{
				shakeCamera.PlayAnimation(this.cameraWork.gameObject);
			}
		}
	}

	public override bool CameraStart(LogicCharacter character, SkillData skillData)
	{		
		SkillActiveData skill = skillData as SkillActiveData;
		if (skill != null)
		{
			bool bossCamera = false;
			// The boss camera is used only for active skills that carry a bossCameraPath and whose
			// caster is the player or a monster. Otherwise the method returns false.
			if (skill.SkillResource.bossCameraPath != null)
			{
				if (character.Type == LogicCharacterType.Player)
				{
					bossCamera = true;
				}
				else if (character.Type == LogicCharacterType.Monster)
				{
					bossCamera = true;
				}
			}
			
			if (bossCamera == true)
			{
				this.skillCamera = AssetObject.CreateGameObject(skill.SkillResource.bossCameraPath);
				if (this.skillCamera != null)
				{
					// The light rotation is saved whenever the skill camera is created,
					// so CameraEnd always restores the rotation held before the skill.
					quatLight = this.lighting.lightObject.transform.localRotation;
					SkillDirectionCamera cameraScript = this.skillCamera.GetComponent<SkillDirectionCamera>();
					if( cameraScript != null )
					{
						if( cameraScript.changeDirectionLight == true )
						{
							this.lighting.lightObject.transform.localRotation = Quaternion.Euler(cameraScript.rotateAngle);
						}
					}
				
					this.ui.EnableSpeedButton(false);
					// The current timer speed is remembered and the timer forced to normal during
					// the skill. CameraEnd ends by calling CheckBattleTimer.
					this.battleTimer.Remember();
					if (this.battleTimer.IsNormal() == false)
					{
						this.battleTimer.SetNormal();
					}

					if (character.Type == LogicCharacterType.Monster)
					{
						this.ui.ShowSkillNameNotice(skill);
						// A monster caster gets the start effect at its own position for 2
						// seconds. A player-side caster gets it at the player character's position
						// for 4 seconds.
						this.StartCoroutine(this.ShowSpecialSkillEffect(character.GetPosition(), 2.0f));
					}
					else
					{
						this.ui.ShowSkillNameNotice(skill);
						this.StartCoroutine(this.ShowSpecialSkillEffect(this.playerCharacter.GetPosition(), 4.0f));
					}
				}
				
				// The world, health gauge and main camera are hidden for as long as the skill
				// camera is shown.
				this.world.gameObject.SetActive(false);
				this.ui.ShowHealthGauge(false);
				this.cameraWork.Show(false);
				
				return true;
			}
		}
	
		return false;
	}
	
	public override void CameraEnd()
	{
		// Restores everything CameraStart hid and puts the light rotation saved in quatLight back.
		if (this.skillCamera != null)
		{
			this.world.gameObject.SetActive(true);
			Destroy(this.skillCamera);
			
			this.cameraWork.Show(true);
			this.ui.ShowHealthGauge(true);
			this.lighting.lightObject.transform.localRotation = quatLight;
		}
		if (this.skillShakingCamera != null)
		{
			Destroy(this.skillShakingCamera);
		}

		this.CheckBattleTimer();
	}
	
	private void ReceiveGameOutDLG(DLG_EVENT EVENT)
	{
		// Only the OK button exits, through the Break cinema state. Other dialog results keep the
		// battle going.
		if (EVENT == DLG_EVENT.MESSAGE_OK)
		{
			this.ExitScene(CinemaData.StateTypes.Break);
		}
		else
		{
		}
	}
	
	/// <summary>
	/// Works as a step in a card loop. In DropItem, a card whose direction has ended is closed
	/// first. Then, while BeginDropItem returns true, a hidden card is shown with a 0.6 s touch
	/// lockout. Once it returns false the card is hidden and GameWin starts. With two drops, the
	/// reward call shows card one, a touch closes it and shows card two, and a further touch after
	/// card two's direction ends leads to GameWin.
	/// </summary>
	private void DropItemCheck()
	{
		if (this.towerState.CurrentState == BattleState.StateTypes.DropItem)
		{
			if (this.ui.IsShowCard() == true)
			{
				if (this.ui.IsCardDirectionEnd() == true)
				{
					this.ui.ShowCard(false);
				}
			}
		}

		if (this.BeginDropItem() == true)
		{
			if (this.ui.IsShowCard() == false)
			{
				// The auto touch timer is started only when automatic play is on and the timer
				// already reports isPlaying.
				if (this.automaticPlay == true && this.autoTouchTimer.isPlaying == true)
				{
					this.autoTouchTimer.Start();
				}

				this.ui.ShowCard(true);
				this.StartCoroutine(this.ShowItemDelay());
			}
		}
		else
		{
			this.ui.ShowCard(false);
			this.StartCoroutine(this.GameWin());
		}
	}
	
	IEnumerator ShowItemDelay()
	{
		// DropItemDelay makes TouchScreen ignore touches until the card has been visible for 0.6
		// seconds.
		this.towerState.ChangeState(BattleState.StateTypes.DropItemDelay);
		yield return new WaitForSeconds(0.6f);
		
		this.towerState.ChangeState(BattleState.StateTypes.DropItem);
	}
	
	private void CreateWorld()
	{
		// Builds the world only once and only when spot data exists. The camera and lighting are
		// created only if the world resources load.
		if (this.world == null)
		{
            SpotData spotData = this.GetSpotData();
            if (spotData != null)
			{
				this.world = AssetObject.CreateComponent<SingleWorld>("[World] Boss");
				if (this.world != null)
				{
					MonoSingleton<JukeBox>.Instant.PlayBgm("BGM_TOWER_BATTLE", true);

					bool isLoad = this.world.Create(spotData.Resource.worldPath, spotData.Resource.lightmapPath, spotData.Resource.skyboxPath, spotData.Resource.weatherPath);
					if (isLoad == true)
					{
						this.cameraWork = AssetObject.CreateComponent<CameraWork>();
						if (this.cameraWork != null)
						{
							isLoad = this.cameraWork.Create(spotData.Resource.cameraPath);
							if (isLoad == true)
							{
								// The MainCamera tag makes Unity's Camera.main resolve to this
								// camera.
								this.cameraWork.SetTag("MainCamera");
							}
						}

						string path = "World/PvP/PVP_Light.prefab";
					
						this.lighting = AssetObject.CreateComponent<Lighting>();
						if (this.lighting != null)
						{
							isLoad = this.lighting.Create(path);
						}
					}
				}
			}
		}
	}
	
	private void CreateCharacters()
	{
		string path = "WORLD/BOSS/Common/Boss_Model_Points.prefab";
		GameObject location = AssetObject.CreateGameObject(path);
		
		if (location != null)
		{
			// Enemies are created before the player side, which fixes the order of monsterList.
			this.CreateEnemyCharacters(location);
            this.CreatePlayerCharacters(location);
        }
	}
	
	private void CreateEnemyCharacters(GameObject location)
	{
		// Points are filled in order: the boss first, then up to two further enemies.
		string[] locationArray = new string[3]{	"Boss_Boss_Point", "Boss_Bosspet1_Point", 
												"Boss_Bosspet2_Point" };

		SpotData spotData = this.GetSpotData();
		if (spotData != null)
		{
            this.CreateTowerCharacter(spotData, location, locationArray);
		}
	}
	
	private void CreatePlayerCharacters(GameObject location)
	{
		// The player takes the first point, and each successfully created pet takes the next one.
		string[] locationArray = new string[4]{	"Boss_Pc_point", "Boss_Pcpet1_Point", 
												"Boss_Pcpet2_Point", "Boss_Pcpet3_Point"  };
		
		AvatarData avartarData = this.GetPlayerAvatarData();
		if (avartarData != null)
		{
			this.playerCharacter = this.CreateTeamCharacter(LogicCharacterType.Player, avartarData, location, locationArray);
		}
	}

    private PlayerCharacter CreateTeamCharacter(LogicCharacterType type, AvatarData avatarData, GameObject location, string[] locationArray)
	{
		int index = 0;
		
		PlayerCharacter playerCharacter = AssetObject.CreateComponent<PlayerCharacter>();
		if (playerCharacter != null && playerCharacter.CreateCharacter(avatarData, this.logic, type, this.logic) == true )
		{
			// index is shared with the pet loop, so a pet lands on the next point only after a
			// successful CreateMonster.
			Transform parent = GlobalUtility.FindTransformByName(location.transform, locationArray[index++]);
			playerCharacter.transform.parent = parent;
			playerCharacter.SetTransform(parent);
			playerCharacter.SetDefaultAnimation(MotionData.MotionTypes.Stay);
			playerCharacter.ShowShadow(true);
			playerCharacter.SetFootSound(false);
			
			this.logic.InsertLogicCharacter(playerCharacter);
			this.ui.SetPlayerStatus(playerCharacter);
		}
		// create combine monsters
		
		foreach (AvatarData.MonsterSlot slot in Enum.GetValues(typeof(AvatarData.MonsterSlot)))
		{
			SoulCardData soulCardData = avatarData.GetSoulCardData(slot);
			if (soulCardData != null)
			{
				string name = soulCardData.Name;
				
				MonsterCharacter monsterCharacter = AssetObject.CreateComponent<MonsterCharacter>(name);
				if (monsterCharacter != null)
				{
					// The Friend slot never gets a character in the tower. Its board is only
					// cleared.
					if (slot == AvatarData.MonsterSlot.Friend)
					{
						this.ui.SetMonsterBoard(null, null, slot);
					}
					else
					{
						// Pets are owned by playerCharacter, and the opening summons them on the
						// UI because of that ownership.
						if (monsterCharacter.CreateMonster(slot, ScaleTypes.Boss, soulCardData.Data, this.logic, playerCharacter, this.logic, soulCardData.Spec.petClass) == true)
						{
							Transform parent = GlobalUtility.FindTransformByName(location.transform, locationArray[index++]);
							monsterCharacter.transform.parent = parent;
							monsterCharacter.SetTransform(parent);
							monsterCharacter.SetDefaultAnimation(MotionData.MotionTypes.Stay);
							monsterCharacter.ShowShadow(true);
							monsterCharacter.SetEventSound(false);
							monsterCharacter.Show(false);
							
							this.monsterList.Add(monsterCharacter);
							this.logic.InsertLogicCharacter(monsterCharacter);
							this.ui.SetMonsterBoard(monsterCharacter, soulCardData, slot);
							
							this.petList.Add(monsterCharacter);
						}
					}
				}
				else
				{
					this.ui.SetMonsterBoard(null, null, slot);
				}
			}
			else
			{
				this.ui.SetMonsterBoard(null, null, slot);
			}
		}
		
		return playerCharacter;
	}

	private void CreateTowerCharacter(SpotData spotData, GameObject location, string[] locationArray)
	{
		// The elite monster is always placed at the front of the list, so it becomes the boss
		// below.
		List<MonsterData> monsterDataList = new List<MonsterData>();

		if (spotData != null)
		{
			// Elite monster : 리스트의 앞에 꼭 엘리트 몬스터를 넣어준다.
			int eliteMonsterIndex = spotData.EliteMonsterIndex;
			// Assumes ElementIndexList is non-empty. Each monster draws its own random element.
			int elementType = spotData.ElementIndexList[UnityEngine.Random.Range(0, spotData.ElementIndexList.Count)];
			// The integer Random.Range excludes its upper bound, hence the +1. With min 10 and max
			// 12 this is Range(10, 13), giving 10, 11 or 12.
			int monsterLevel = UnityEngine.Random.Range(spotData.MonsterMinLevel, spotData.MonsterMaxLevel + 1);
			MonsterData eliteMonsterData = new MonsterData(eliteMonsterIndex, elementType, monsterLevel);
			if (eliteMonsterData != null)
			{
				monsterDataList.Add(eliteMonsterData);
			}
			
			// Monsters
			int monsterCount = spotData.MonsterIndexList.Count;
			if (monsterCount > 0)
			{
				for (int i = 0; i < monsterCount; i++)
				{
					// Zero entries in MonsterIndexList are skipped.
					if (spotData.MonsterIndexList[i] != 0)
					{
						int monsterIndex = spotData.MonsterIndexList[i];
						elementType = spotData.ElementIndexList[UnityEngine.Random.Range(0, spotData.ElementIndexList.Count)];
						monsterLevel = UnityEngine.Random.Range(spotData.MonsterMinLevel, spotData.MonsterMaxLevel + 1);
						MonsterData monsterData = new MonsterData(monsterIndex, elementType, monsterLevel);
						if (monsterData != null)
						{
							// Regular monsters must pass Verify. The elite entry is added without
							// this check.
							if (monsterData.Verify() == true)
							{
								monsterDataList.Add(monsterData);
							}
						}
					}
				}
			}
		}

		int index = 0;
		
		if (monsterDataList.Count > 0)
		{
			MonsterData bossMonsterData = monsterDataList[0];
			this.towerCharacter = AssetObject.CreateComponent<MonsterCharacter>(bossMonsterData.Name);
			if (bossMonsterData != null && this.towerCharacter != null && this.towerCharacter.CreateMonster(ScaleTypes.Boss, bossMonsterData, this.logic, null, this.logic, 0) == true)
			{
				Transform parent = GlobalUtility.FindTransformByName(location.transform, locationArray[index++]);
				this.towerCharacter.transform.parent = parent;
				this.towerCharacter.SetTransform(parent);
				this.towerCharacter.SetDefaultAnimation(MotionData.MotionTypes.Stay);       
				this.towerCharacter.ShowShadow(true);
				this.towerCharacter.SetEventSound(false);
				this.towerCharacter.Show(false);
				
				this.monsterList.Add(this.towerCharacter);
				this.logic.InsertLogicCharacter(this.towerCharacter);

				this.ui.SetMonsterStatus(this.towerCharacter, true, true, false, true);

				// Boss data removed
				monsterDataList.RemoveAt(0);

				// set initial cool time
				this.towerCharacter.SetCoolTime();

				// The battle log records the boss as the enemy, and GameClear later writes this
				// log out.
				MonoSingleton<BattleLogData>.Instant.SetEnemy(this.towerCharacter);
			}
			
			foreach (MonsterData normalMonsterData in monsterDataList)
			{
				if (normalMonsterData != null)
				{
					MonsterCharacter monsterCharacter = AssetObject.CreateComponent<MonsterCharacter>(normalMonsterData.Name);
					if (monsterCharacter != null && monsterCharacter.CreateMonster(ScaleTypes.Boss, normalMonsterData, this.logic, null, this.logic, 0) == true)
					{
						Transform parent = GlobalUtility.FindTransformByName(location.transform, locationArray[index++]);
						monsterCharacter.transform.parent = parent;
						monsterCharacter.SetTransform(parent);
						monsterCharacter.SetDefaultAnimation(MotionData.MotionTypes.Stay);       
						monsterCharacter.ShowShadow(true);
						monsterCharacter.SetEventSound(false);
						monsterCharacter.Show(false);    
						
						this.monsterList.Add(monsterCharacter);
						this.logic.InsertLogicCharacter(monsterCharacter);
						this.ui.SetMonsterStatus(monsterCharacter, true, true, true, false);

						// set initial cool time
						monsterCharacter.SetCoolTime();
					}
				}
			}
		}
	}

	private IEnumerator StartLevelUPEvent(AvatarData avartarData)
	{
		// While this flag is set, ReceiveMonsterKill does nothing.
		this.levelup = true;

		yield return new WaitForSeconds(0.2f);
		MonoSingleton<JukeBox>.Instant.Play("Levelup", false);
		
		// The level-up panel and avatar data change only when the player character's level differs
		// from the new data.
		if (this.playerCharacter.AvatarData.Spec.level != avartarData.Spec.level)
		{
			this.ui.ShowLevelUP(this.playerCharacter.AvatarData, avartarData);
			this.playerCharacter.RenewAvatarData(avartarData);
			this.UpdateHealthMana(this.playerCharacter);
		}
		
		yield return new WaitForSeconds(0.1f);
		this.ui.SetPlayerLevelUpInformation(avartarData.Spec.level, avartarData.Ability.health, avartarData.Ability.mana, avartarData.Spec.experienceCapacity);
		this.playerCharacter.ShowLevelUpEffect();

		// About 1.75 seconds after the start, the flag is cleared and the reward step deferred by
		// ReceiveMonsterKill runs.
		yield return new WaitForSeconds(1.45f);
		this.levelup = false;
		this.ReceiveMonsterKill();
	}

	private IEnumerator StartOpenningEvent()
	{
		// wait to load
		yield return new WaitForSeconds(1.0f);

		// warp effect
		foreach (MonsterCharacter monster in this.monsterList)
		{
			if (monster != null)
			{
				monster.ShowWarpEffect();

				yield return new WaitForSeconds(0.5f);

				if (monster.Owner != null && monster.Owner.Type == LogicCharacterType.Player)
				{
					this.ui.Summon(monster, true);
				}
			}
		}

		yield return new WaitForSeconds(0.5f);

		// The chained steps each wait 0.5 seconds. In the example above, BattleBegin runs at 5.0 s
		// and the Battle state and BattleStart come at 6.0 s.
		this.StartCoroutine(this.OpenningEventStep1());
    }
    private IEnumerator OpenningEventStep1()
    {
        this.ui.ShowMessage(GuiBattleMessageBoard.MessageTypes.Mission, this.battleText.Mission.StartMainTitle, null);
		yield return new WaitForSeconds(0.5f);
		
		this.StartCoroutine(this.OpenningEventStep2());
	}
	private IEnumerator OpenningEventStep2()
	{
		this.logic.BattleBegin();
		yield return new WaitForSeconds(0.5f);
		
		this.StartCoroutine(this.OpenningEventStep3());
	}
	
	private IEnumerator OpenningEventStep3()
	{
		yield return new WaitForSeconds(0.5f);
		
		// From here on, touches reach the base class as Battle.
		this.towerState.ChangeState(BattleState.StateTypes.Battle);
		this.ui.ShowHealthGauge(true);
        this.logic.BattleStart(false, false);
	}

	private IEnumerator GameOver()
	{
        this.PlayGameOverSound();
		yield return new WaitForSeconds(1.0f);
		
        this.ui.ShowMessage(GuiBattleMessageBoard.MessageTypes.Mission, this.battleText.Mission.LoseMainTitle, null);
		yield return new WaitForSeconds(2.2f);
        
		// A loss returns to the tower scene through the Break cinema state.
		this.ExitScene(CinemaData.StateTypes.Break, BattleSword.Scene.SpatiotemporalTowerScene);
	}

	private IEnumerator GameClear()
	{
		// Nothing is reported when towerCharacter was never created.
		yield return new WaitForSeconds(3.0f);

		if (this.towerCharacter != null)
		{
			// Simulation stores a soul piece locally and then raises the monster kill event
			// itself, in place of a server reply.
			if (BattleSword.IsSimulation == true)
			{
				SoulPieceData tempPiece = MonoSingleton<NetworkSession>.Instant.Data.Account.SoulPieceInventory.CreateSoulPieceData( -1, 11, 1, 0, 1);
				if( tempPiece != null )
				{
					MonoSingleton<NetworkSession>.Instant.Data.Account.SoulPieceInventory.InsertData(tempPiece);
					MonoSingleton<NetworkSession>.Instant.Data.BattleData.PushMonsterPiece(tempPiece);
					MonoSingleton<NetworkSession>.Instant.Event.Call_rs_monster_kill(null);
				}
			}
			else
			{
				// The kill is sent only when the battle ID verifies. The log memory is written
				// before the packet goes out.
				if (MonoSingleton<NetworkSession>.Instant.Data.BattleData.VerifyBattleID() == true)
				{
					int index = this.towerCharacter.MonsterData.TableIndex;
					int level = this.towerCharacter.Level;
					ElementTypes elementType = this.towerCharacter.AttackElementType;

					MonoSingleton<BattleLogData>.Instant.WriteMemory();
					MonoSingleton<BattlePacketManager>.Instant.SendMonsterKill(index, level, elementType);
				}
			}
		}
	}
	
	private IEnumerator GameWin()
	{
		this.PlayGameClearSound();
		// GameWin stops the back button from opening the pause menu.
		this.towerState.ChangeState(BattleState.StateTypes.GameWin);
		
		yield return new WaitForSeconds(0.1f);
		this.ui.ShowClearMessage(GuiBattleMessageBoard.MessageTypes.Boss);
		
		yield return new WaitForSeconds(3.5f);
		// GameExit comes 3.6 seconds in, and the reward check follows 1 second later.
		this.towerState.ChangeState(BattleState.StateTypes.GameExit);
		
		yield return new WaitForSeconds(1.0f);
		
		// The popup opens only when the battle data carries a tower reward that has post items.
		// Otherwise the scene exits right away.
		if(	MonoSingleton<NetworkSession>.Instant.Data.BattleData.TowerReward	!= null &&
			MonoSingleton<NetworkSession>.Instant.Data.BattleData.TowerReward.rewardItemPostIndex.Count > 0 )
		{
			this.towerRewardpopup.gameObject.SetActive( true );
			this.towerRewardpopup.SetData( MonoSingleton<NetworkSession>.Instant.Data.BattleData.TowerReward, 
			                               MonoSingleton<NetworkSession>.Instant.Data.Account.CurrentTowerEnterFloor );
		}
		else
		{
			this.PushedTowerRewardOK();
		}
	}

	/// <summary>
	/// Spawns the skill start effect at pos and destroys it after time seconds.
	/// </summary>
	private IEnumerator ShowSpecialSkillEffect(Vector3 pos, float time)
	{
		string path = "FX/PLAYER/COMMON/FX_ALL_SKILL_START.prefab";
		GameObject effect = AssetObject.CreateGameObject(path);
		effect.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
		yield return new WaitForSeconds(time);
		Destroy(effect);
	}

	public override void ActiveMainCameraTag(bool active)
	{
		if (this.cameraWork != null)
		{
			if (active == true)
			{
				// World
				this.cameraWork.SetTag("MainCamera");
			}
			else
			{
				// Passing null removes the MainCamera tag from the camera work while it is
				// inactive.
				this.cameraWork.SetTag(null);
			}
		}
	}
	public override void BattleHitNotify(LogicCharacter attacker, LogicCharacter defender, SkillActiveData activeSkill, int damage, bool miss)
	{
		// Boss
		base.BattleHitNotify(attacker, defender, activeSkill, damage, miss);

		// Each hit during a skill camera spawns a shaking camera prefab. Its own Camera is
		// disabled, so only its moving transform is used, read by LateUpdate as an offset.
		if (this.skillCamera != null)
		{
			this.skillShakingCamera = AssetObject.CreateGameObject("WORLD/CAMERA/CAMERA_SHAKING.prefab");
			if (this.skillShakingCamera != null)
			{
				Camera camera = this.skillShakingCamera.GetComponent<Camera>();
				if (camera != null)
				{
					camera.enabled = false;
				}
			}
		}
	}
	public override void TurnFinish(LogicCharacter character)
	{
		// Only turns finished by monsters of the Boss type advance the boss timer.
		if (character.Type == LogicCharacterType.Monster)
		{
			MonsterCharacter target = character as MonsterCharacter;
			if (target != null && target.MonsterData.MonsterType == MonsterData.MonsterTypes.Boss)
			{
				this.ui.NextBossTimer();
			}
		}
	}
}
