/*
 * Runs a single boss battle. Start works through loading, UI, logic, world, characters and combo
 * setup in stages, then chains opening coroutines that warp monsters in and start combat. A
 * BattleState object decides which touches count and moves between Battle, LevelUp, DropItem,
 * GameClear, GameOver, GameWin and GameExit as the battle logic calls back through the overridden
 * BattleScene methods. When an ownerless monster dies the battle ends as a win and the kill is
 * reported. Reward handling then pops exp and gold and steps through drop-item cards until none
 * remain, and then the scene exits. While a skill camera runs, CameraStart hides the world and
 * main camera and swaps the light rotation, and CameraEnd restores them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class BattlePVEBossScene : BattlePVEScene
{
    #region Value

    /// <summary>
    /// cameraWork is assigned only in CreateWorld, so this getter gives a camera only once Start
    /// has passed that step.
    /// </summary>
    protected override Camera Camera
    {
        get { return cameraWork.Camera; }
    }

    protected override BattleScene.BattleTypes BattleType
    {
        get { return BattleScene.BattleTypes.Boss; }
    }

	/// <summary>
	/// Created in Awake, and only when BattleSword.Initialize succeeds. TouchScreen and
	/// PushedBackButton read it, and the finish, drop-item and level-up paths change it.
	/// </summary>
	private BattleState bossState = null;          

    /// <summary>
    /// Set by CreatePlayerCharacters. It is also the target of flash balls, skill effects and the
    /// continue revival.
    /// </summary>
    private PlayerCharacter playerCharacter = null;
    /// <summary>
    /// The first MonsterData built in CreateBossCharacter, created with a null owner. GameClear
    /// reports its table index, level and element when it is killed.
    /// </summary>
    private MonsterCharacter bossCharacter = null;
    /// <summary>
    /// Only the player's successfully created non-Friend pets. EnableAutomaticPattern and
    /// StartBattleContinue act on this list.
    /// </summary>
    private List<MonsterCharacter> petList = new List<MonsterCharacter>();
    /// <summary>
    /// Every monster created here except the boss: the player's pets and the boss's minions. The
    /// opening warp and MonsterAllDead walk this list.
    /// </summary>
    private List<MonsterCharacter> monsterList = new List<MonsterCharacter>();

    /// <summary>
    /// world, lighting and cameraWork are created together in CreateWorld. CameraStart and
    /// CameraEnd toggle and restore them.
    /// </summary>
    private SingleWorld world = null;         
    private Lighting lighting = null;         
    private CameraWork cameraWork = null;     
    /// <summary>
    /// Non-null from a successful CameraStart until CameraEnd destroys it. LateUpdate and
    /// BattleHitNotify use it to tell whether a skill camera is running.
    /// </summary>
    private GameObject skillCamera = null;    
    /// <summary>
    /// Created by BattleHitNotify while a skill camera runs. LateUpdate reads only its local
    /// position, as a shake offset.
    /// </summary>
    private GameObject skillShakingCamera = null;
    /// <summary>
    /// Loaded in Start and left inactive until CameraShake turns it on for a "shake1" message.
    /// </summary>
    private GameObject normalShakingCamera = null;
    /// <summary>
    /// The light's local rotation from before the current skill camera, written back by CameraEnd.
    /// </summary>
    private Quaternion quatLight;

    /// <summary>
    /// A scratch vector that LateUpdate fills each frame before assigning it to the skill camera.
    /// </summary>
    private Vector3 skillCameraPosition = new Vector3(0.0f, 0.0f, 0.0f);
    #endregion

    #region MonoBehaviour function

    /// <summary>
    /// Nothing here runs unless BattleSword.Initialize succeeds. In simulation the session's latest
    /// point is overwritten with fixed indices before anything reads it. The 5 given to the loading
    /// screen matches the five GuiLoading.Next yields in Start.
    /// </summary>
    void Awake()
    {
        if (BattleSword.Initialize(BattleSword.Scene.BattleBossScene))
        {
            if (BattleSword.IsSimulation)
            {
                MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.worldIndex = 5;
                MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.AreaIndex = 1535;
                MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.spotIndex = 9005;
            }

            bossState = new BattleState();

            MonoSingleton<GuiFrame>.Instant.Component<GuiLoading> ().Begin (GuiLoading.Types.Battle, 5);
        }
    }

    /// <summary>
    /// SceneEnd runs whenever the scene object is destroyed, whichever exit path led there.
    /// </summary>
    void OnDestroy()
    {
        SceneEnd();
    }

    /// <summary>
    /// The order here is required. The UI must be ready before characters are created, because
    /// creation writes player status and monster boards into it. Logic must exist before
    /// CreateCharacters, because every character is built with it and inserted into it. The combo
    /// is created only once characters exist.
    /// </summary>
    IEnumerator Start()
    {
        string normalShadkingCameraPath = "WORLD/CAMERA/CAMERA_ALL_SHAKE.prefab";
        // The shake camera prefab is queued here. StartLoading keeps returning true while loading
        // is in progress, so the loop yields one frame at a time until the asset is available.
        MonoSingleton<AssetLoader>.Instant.AddLoadList(normalShadkingCameraPath);
        while (MonoSingleton<AssetLoader>.Instant.StartLoading())
        {
            yield return null;
        }

		SceneStart ();

        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

        // Created only after loading has finished so the prefab can be instantiated. It stays
        // inactive until CameraShake needs it.
        normalShakingCamera = AssetObject.CreateGameObject(normalShadkingCameraPath);
        normalShakingCamera.SetActive(false);

        CreateUI(0, automaticPlay);
        // CreateUI may finish over several frames, so Start polls IsReady before it touches ui
        // again.
        while (!ui.IsReady)
        {
            yield return null;
        }

        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

        // Characters are created with this logic object, so it must exist first.
        CreateLogic();
        CreateWorld();

        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

        CreateCharacters();

        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

        // Set up after the characters exist. The combo gauge is shown while mission information is
        // hidden for the boss layout.
        CreateCombo(TouchComboCtrl.ComboTypes.Boss);
        ui.ShowComboGauge(true);
        UpdatePotion(true);
        ui.EnableMissionInformation(false);

        yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

		SceneShow ();

        InitUI();
        
        // Combat does not start in Start itself. The opening chain calls BattleBegin and
        // BattleStart later.
        StartCoroutine(StartOpenningEvent());

        // For a real battle outside the tutorial, battle memory is written with false and the
        // battle log is cleared once the scene is shown.
        if (!MonoSingleton<Tutorial>.Instant.IsPlaying && !BattleSword.IsSimulation)
        {
            MonoSingleton<BattleMemory>.Instant.Write(false);
            MonoSingleton<BattleLogData>.Instant.Clear(true);
        }
    }

    /// <summary>
    /// Each frame defers to the base scene for the timer, key input and auto-play ticks. The false
    /// argument is passed through unchanged.
    /// </summary>
    void Update()
    {
        UpdateTime();
        UpdateKey();
        UpdateAutomatic(false);
    }
    
    /// <summary>
    /// This runs after Update and animation, so the skill camera's pose for this frame is already
    /// set. The shaking camera's local position is then added to it. For example, a skill camera at
    /// (0, 1, -3) and a shake at (0.1, 0, 0) give (0.1, 1, -3).
    /// </summary>
    void LateUpdate()
    {
        if (skillCamera != null && skillShakingCamera != null)
        {
            Vector3 skillCameraPositionOffset = skillCamera.transform.localPosition;
            Vector3 skillShakingCameraPosition = skillShakingCamera.transform.localPosition;

            skillCameraPosition.x = skillCameraPositionOffset.x + skillShakingCameraPosition.x;
            skillCameraPosition.y = skillCameraPositionOffset.y + skillShakingCameraPosition.y;
            skillCameraPosition.z = skillCameraPositionOffset.z + skillShakingCameraPosition.z;

            skillCamera.transform.localPosition = skillCameraPosition;
        }
    }

    #endregion
    
    #region BattleScene interface

    /// <summary>
    /// Pet summoning from a button is never accepted in this scene. Pets are placed when characters
    /// are created.
    /// </summary>
    public override bool PushedPetSummonButton(AvatarData.MonsterSlot slot)
    {
        return false;
    }

    /// <summary>
    /// The pause menu opens, and the battle timer pauses, only when the base handler accepts the
    /// press and the state is not GameWin. The press is always reported as handled.
    /// </summary>
    public override bool PushedBackButton()
    {
        if (base.PushedBackButton() == true)
        {
            if (bossState.CurrentState != BattleState.StateTypes.GameWin)
            {
                battleTimer.Pause();
                ui.ShowPauseMenu();
            }
        }
        return true;
    }

    /// <summary>
    /// Only the player and the entries of petList switch their attack pattern. The boss and its
    /// minions are left as they are.
    /// </summary>
    public override void EnableAutomaticPattern(bool playPattern)
    {
        if (playPattern)
        {
            playerCharacter.PlayPattern();
        }
        else
        {
            playerCharacter.StopPattern();
        }

        foreach (MonsterCharacter pet in petList)
        {
            if (playPattern)
            {
                pet.PlayPattern();
            }
            else
            {
                pet.StopPattern();
            }
        }
    }

    /// <summary>
    /// Only the Standing and Battle states forward touches to the base combo handling. DropItem
    /// touches advance the card sequence, and every other state ignores input.
    /// </summary>
    public override bool TouchScreen(bool autoTouch)
    {
        switch (bossState.CurrentState)
        {
            case BattleState.StateTypes.Standing:
                base.TouchScreen(autoTouch);
                break;

            case BattleState.StateTypes.Battle:
                base.TouchScreen(autoTouch);
                break;

            case BattleState.StateTypes.GameOver:
                break;

            case BattleState.StateTypes.LevelUp:
                break;

            case BattleState.StateTypes.DropItem:
                DropItemCheck();
                break;

            case BattleState.StateTypes.DropItemDelay:
                break;

            case BattleState.StateTypes.GameClear:
                break;

            case BattleState.StateTypes.GameWin:
                break;

            case BattleState.StateTypes.GameExit:
                break;
        }

        // Whatever base.TouchScreen returned is dropped, so callers get false in every state.
        return false;
    }

    /// <summary>
    /// Both characters are ignored. The gauge counts as full whenever the combo button has been
    /// pushed.
    /// </summary>
    public override bool IsFullComboGauge(LogicCharacter attacker, LogicCharacter target)
    {
        return IsPushedComboButton();
    }

    /// <summary>
    /// In this scene every attack is treated as a combo attack.
    /// </summary>
    public override bool IsComboAttack()
    {
        return true;
    }

    /// <summary>
    /// The health gauge is hidden for the combo. ReceiveComboFinish shows it again once the combo
    /// ends.
    /// </summary>
    public override void StartComboInput(LogicCharacter target)
    {
        ui.ShowHealthGauge(false);

        string path = "Camera/camera_combo.prefab";
        StartCoroutine(StartCombo(false, true, target, path));
    }

    /// <summary>
    /// A player death ends the battle as a loss. A monster with no owner ends it as a win: a flash
    /// ball flies from it to the player, the base records the death and MonsterAllDead finishes off
    /// the living minions. Deaths of player-owned pets only go to the base handler. Deaths of
    /// monsters owned by anything else are ignored here.
    /// </summary>
    public override void CharacterDead(LogicCharacter character)
    {
        if (character.Type == LogicCharacterType.Player)
        {
            logic.BattleEnd(false);
        }
        else if (character.Type == LogicCharacterType.Monster)
        {
            if (character.Owner == null)
            {
                MonsterCharacter monster = character as MonsterCharacter;
                if (monster != null)
                {
                    FlashBall flashBall = AssetObject.CreateComponent<FlashBall>();
                    if (flashBall != null)
                    {
                        flashBall.CreateAndPlay(monster.GetPosition(), playerCharacter.GetPosition(), false);
                    }
                }

                // The win is sent to the logic before the remaining minions are killed, so their
                // forced deaths come after the battle has ended.
                logic.BattleEnd(true);
                base.CharacterDead(character);
                MonsterAllDead();
            }
            else if (character.Owner.Type == LogicCharacterType.Player)
            {
                base.CharacterDead(character);
            }
        }
    }

    /// <summary>
    /// Only the size of the damage counts. For example, -120 and 120 both give 120. When the player
    /// attacks, the points come from that damage against the defender's default health. When the
    /// player is hit, they come from the damage against the player's own default health. With zero
    /// damage the critical step is skipped, but GetHyperPoint still applies ratio and value to 0.
    /// When neither side is the player, the gauge does not change.
    /// </summary>
    public override void FillComboGauge(LogicCharacter attacker, LogicCharacter defender, int damage, float ratio, int value)
    {
        int copyAttackDamage = Mathf.Abs(damage);

        if (attacker.Type == LogicCharacterType.Player)
        {
            int attackPoint = 0;
            if (copyAttackDamage != 0)
            {
                attackPoint = touchCombo.GetCriticalPointAttack(copyAttackDamage, defender.DefaultHealth);
            }
            attackPoint = BattleCalculator.GetHyperPoint(attackPoint, ratio, value);
            ui.AddComboGauge(attackPoint);
        }
        else if (defender.Type == LogicCharacterType.Player)
        {
            // This branch keeps the point as a float, while the attack branch uses an int.
            float damagedPoint = 0;
            if (copyAttackDamage != 0)
            {
                damagedPoint = touchCombo.GetCriticalPointPlayerDamaged(copyAttackDamage, defender.DefaultHealth);
            }

            damagedPoint = BattleCalculator.GetHyperPoint(damagedPoint, ratio, value);
            ui.AddComboGauge(damagedPoint);
        }
    }

    /// <summary>
    /// A win goes to GameClear, which reports the kill. A loss sends the spot-death packet, except
    /// in simulation, and then goes to GameOver. Both change the state before starting the
    /// coroutine, so touches are ignored straight away.
    /// </summary>
    public override void BattleFinish(bool win)
    {
        if (win)
        {
			bossState.ChangeState( BattleState.StateTypes.GameClear );
            StartCoroutine( GameClear() );
        }
        else
        {
            if (!BattleSword.IsSimulation)
            {
                MonoSingleton<BattlePacketManager>.Instant.SendSpotDead();
            }

			bossState.ChangeState( BattleState.StateTypes.GameOver );
            StartCoroutine( GameOver() );
        }
    }

    /// <summary>
    /// Pets at zero or less health get the rebirth effect and the Stay motion and are inserted into
    /// the logic again. Living pets get the potion effect instead. Every pet then gets
    /// SetDamageHealth with its DefaultHealth. The player is reset and inserted again. The 2-second
    /// wait lets the rebirth effects play before combat restarts.
    /// </summary>
    public override IEnumerator StartBattleContinue()
    {
        foreach (MonsterCharacter pet in petList)
        {
            if (pet != null)
            {
                if (pet.CurrentHealth <= 0)
                {
                    pet.PlayRebirthEffect();
                    pet.PlayMotion(MotionData.MotionTypes.Stay);
                    logic.InsertLogicCharacter(pet);
                }
                else
                {
                    pet.ShowPotionEffect(true);
                }

                pet.SetDamageHealth(pet.DefaultHealth);
            }
        }

        ui.ResetMonsterStatus(true);
        ui.EnableMonsterBoard(true, true);

        playerCharacter.PlayRebirthEffect();
        playerCharacter.PlayMotion(MotionData.MotionTypes.Stay);
        playerCharacter.Reset(1f);
        ui.SetPlayerStatus(playerCharacter);

        logic.InsertLogicCharacter(playerCharacter);

        yield return new WaitForSeconds(2.0f);

        logic.BattleBegin();
        logic.BattleStart(false, true);

		// The state is reverted only after the wait and the logic restart, so touches stay ignored
		// in GameOver until combat is live again.
		bossState.RevertState ();
    }
    
    /// <summary>
    /// On a reconnect, play continues through the same kill handling that follows a normal boss
    /// kill.
    /// </summary>
    protected override void BattleReconnectContinuePlay()
    {
        ReceiveMonsterKill();
    }

    /// <summary>
    /// Auto-touch is stopped and the auto button is disabled when a combine-piece result arrives.
    /// </summary>
    public override void ReceiveCombinePiece(rs_combine_piece Protocol)
    {
        autoTouchTimer.Stop();
        ui.EnableAutoButton(false);
    }

    /// <summary>
    /// Nothing happens while the level-up coroutine runs or a tutorial is playing.
    /// StartLevelUPEvent calls this again once it clears levelup, so a kill that arrives during the
    /// level-up is handled afterwards. In simulation only the local reward runs. Real play also
    /// sends the spot result, vibrates, and resets memory and the battle log.
    /// </summary>
    public override void ReceiveMonsterKill()
    {
        if (levelup == false && MonoSingleton<Tutorial>.Instant.IsPlaying == false)
        {
            if (BattleSword.IsSimulation)
            {
                ReceiveSpotReward(false);
            }
            else
            {
                ReceiveSpotReward(false);
                MonoSingleton<BattlePacketManager>.Instant.SendSpotResult(true);
                GlobalUtility.HandHeldVibration();
                MonoSingleton<BattleMemory>.Instant.Reset();
                MonoSingleton<BattleLogData>.Instant.Clear(true);
            }
        }
    }

    /// <summary>
    /// PopExp and PopGold take the pending amounts from the session's battle data. Each is applied
    /// only when it is positive. Gold is skipped when the spot-result event has already been taken,
    /// and the total is then refreshed from the account. The drop-item sequence always starts
    /// afterwards.
    /// </summary>
    public override void ReceiveSpotReward(bool getSpotResultEvent)
    {
        long expCount = MonoSingleton<NetworkSession>.Instant.Data.BattleData.PopExp();
        if (expCount > 0)
        {
            ui.AddExp(expCount);
        }

        if (getSpotResultEvent == false)
        {
            long goldCount = MonoSingleton<NetworkSession>.Instant.Data.BattleData.PopGold();
            if (goldCount > 0)
            {
                ui.AddPlusGold(goldCount);
                ui.AddGold(MonoSingleton<NetworkSession>.Instant.Data.Account.Gold);
            }
        }

        DropItemCheck();
    }

    /// <summary>
    /// In simulation no server update arrives, so the avatar's level is raised by one and its
    /// ability is recomputed locally. The LevelUp state makes TouchScreen ignore input until the
    /// drop-item or win flow changes the state again.
    /// </summary>
    public override void ReceiveLevelUp()
    {
        base.ReceiveLevelUp();

        if (BattleSword.IsSimulation)
        {
            MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SetLevel(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Spec.level + 1);
            MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.UpdateAbility();
        }

		bossState.ChangeState( BattleState.StateTypes.LevelUp );
        StartCoroutine(StartLevelUPEvent(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData));
    }

    /// <summary>
    /// This undoes what StartComboInput hid. The player is fetched from the logic here, not taken
    /// from the field, before the logic moves to the next turn.
    /// </summary>
    public override void ReceiveComboFinish(LogicCharacterType targetType, float comboValue, int armorCount)
    {
        ComboClear(targetType);
        ui.ShowHealthGauge(true);

        PlayerCharacter playerCharacter = logic.GetPlayerCharacter();
        if (playerCharacter != null)
        {
            playerCharacter.ShowWeapon(true);
        }

        logic.BattleNext();
    }

    /// <summary>
    /// Only "shake1" is acted on. It shakes the combo camera while that camera is active, and
    /// otherwise the main camera rig.
    /// </summary>
    public override void CameraShake(string message)
    {
        if (message == "shake1")
        {
            normalShakingCamera.SetActive(true);
            CommonShakeCamera shakeCamera = normalShakingCamera.GetComponent<CommonShakeCamera>();
            if (comboCamera != null && comboCamera.gameObject.activeSelf)
            {
                shakeCamera.PlayAnimation(comboCamera.gameObject);
            }
            else
            {
                shakeCamera.PlayAnimation(cameraWork.gameObject);
            }
        }
    }

    /// <summary>
    /// Returns true when the active skill has a boss camera path and the caster is a player or
    /// monster. The caller then treats the skill as having its own camera. While it runs, the
    /// world, health gauge and main camera are hidden. The battle timer is remembered and forced to
    /// normal speed, and the speed button is disabled. The start effect lasts 2 s at a monster
    /// caster, and 4 s at the player otherwise.
    /// </summary>
    public override bool CameraStart(LogicCharacter character, SkillData skillData)
    {
        SkillActiveData activeSkillData = skillData as SkillActiveData;
        if (activeSkillData != null)
        {
            bool haveSkillCameraPath = false;
            if (activeSkillData.SkillResource.bossCameraPath != null)
            {
                if (character.Type == LogicCharacterType.Player)
                {
                    haveSkillCameraPath = true;
                }
                else if (character.Type == LogicCharacterType.Monster)
                {
                    haveSkillCameraPath = true;
                }
            }
            if (haveSkillCameraPath)
            {
                skillCamera = AssetObject.CreateGameObject(activeSkillData.SkillResource.bossCameraPath);
                if (skillCamera != null)
                {
                    // The light rotation is saved whenever the skill camera is created, so
                    // CameraEnd always restores the rotation held before the skill.
                    quatLight = lighting.lightObject.transform.localRotation;
                    SkillDirectionCamera skillDirectioncamera = skillCamera.GetComponent<SkillDirectionCamera>();
                    if (skillDirectioncamera != null)
                    {
                        if (skillDirectioncamera.changeDirectionLight)
                        {
                            // Only skill cameras that ask for it turn the light, to the Euler
                            // angles they carry. Other skill cameras keep the current light.
                            lighting.lightObject.transform.localRotation = Quaternion.Euler(skillDirectioncamera.rotateAngle);
                        }
                    }

                    ui.EnableSpeedButton(false);
                    battleTimer.Remember();
                    if (!battleTimer.IsNormal())
                    {
                        battleTimer.SetNormal();
                    }

                    if (character.Type == LogicCharacterType.Monster)
                    {
                        ui.ShowSkillNameNotice(activeSkillData);
                        StartCoroutine(ShowSpecialSkillEffect(character.GetPosition(), 2));
                    }
                    else
                    {
                        ui.ShowSkillNameNotice(activeSkillData);
                        StartCoroutine(ShowSpecialSkillEffect(playerCharacter.GetPosition(), 4));
                    }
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
    /// The world, the main camera, the gauge and the light are restored only when a skill camera
    /// was created. Destroy takes effect at the end of the frame, after which Unity's null check
    /// treats these fields as null. CheckBattleTimer runs in every case.
    /// </summary>
    public override void CameraEnd()
    {
        if (skillCamera != null)
        {
            world.gameObject.SetActive(true);

            Destroy(skillCamera);
            cameraWork.Show(true);
            ui.ShowHealthGauge(true);

            lighting.lightObject.transform.localRotation = quatLight;
        }

        if (skillShakingCamera != null)
        {
            Destroy(skillShakingCamera);
        }

        CheckBattleTimer();
    }
    #endregion

    #region BattleScene function
    /// <summary>
    /// Only the OK button leaves the scene, with the Break exit state. Other dialog results are
    /// ignored.
    /// </summary>
    private void ReceiveGameOutDLG(DLG_EVENT EVENT)
    {
        if (EVENT == DLG_EVENT.MESSAGE_OK)
        {
            ExitScene(CinemaData.StateTypes.Break);
        }
    }
   
    /// <summary>
    /// This is reached from ReceiveSpotReward and from touches in the DropItem state. A touch first
    /// hides a card whose animation has finished. BeginDropItem then either shows the next card,
    /// after the 0.6 s delay, or, when no items remain, hides the card and starts GameWin. In auto
    /// play, a running auto-touch timer is started again for each new card.
    /// </summary>
    void DropItemCheck()
    {
        if (bossState.CurrentState == BattleState.StateTypes.DropItem && ui.IsShowCard() == true && ui.IsCardDirectionEnd() == true)
        {
            ui.ShowCard(false);
        }

        // 드롭 아이템 체크
        if (BeginDropItem())
        {
            if (ui.IsShowCard() == false)
            {
                if (automaticPlay && autoTouchTimer.isPlaying)
                {
                    autoTouchTimer.Start();
                }

                ui.ShowCard(true);
                StartCoroutine(ShowItemDelay());
            }
        }
        else
        {
            ui.ShowCard(false);

            StartCoroutine(GameWin());
        }
    }

    /// <summary>
    /// TouchScreen ignores touches in DropItemDelay, so touches during the 0.6 s window neither
    /// skip nor advance the card.
    /// </summary>
    IEnumerator ShowItemDelay()
    {
		// 보물상자가 다 연다음에 버튼 활성화시키기위해 몇초 시간을 끈다..

		bossState.ChangeState( BattleState.StateTypes.DropItemDelay );
        yield return new WaitForSeconds(0.6f);

		bossState.ChangeState( BattleState.StateTypes.DropItem );
    }

    /// <summary>
    /// The world == null guard means a second call changes nothing. Music starts before the world
    /// loads. The camera and the lighting are built only if world.Create succeeds, and the camera
    /// gets the MainCamera tag only if its prefab was created. The light always comes from the
    /// fixed PvP light prefab, whatever the spot.
    /// </summary>
    void CreateWorld()
    {
        if (world == null)
        {
            SpotData spotData = GetSpotData();
            if (spotData != null)
            {
                world = AssetObject.CreateComponent<SingleWorld>("[World] Boss");
                if (world != null)
                {
                    MonoSingleton<JukeBox>.Instant.PlayBgm(spotData.Resource.soundID, true);

                    if (world.Create(spotData.Resource.worldPath, spotData.Resource.lightmapPath, spotData.Resource.skyboxPath, spotData.Resource.weatherPath))
                    {
                        cameraWork = AssetObject.CreateComponent<CameraWork>();
                        if (cameraWork != null)
                        {
                            if (cameraWork.Create(spotData.Resource.cameraPath))
                            {
                                cameraWork.SetTag("MainCamera");
                            }
                        }

                        string lightPath = "World/PvP/PVP_Light.prefab";
                        lighting = AssetObject.CreateComponent<Lighting>();
                        if (lighting != null)
                        {
                            lighting.Create(lightPath);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// One points prefab supplies every placement transform, looked up by name. If it fails to
    /// load, no characters are created.
    /// </summary>
    void CreateCharacters()
    {
        string path = "WORLD/BOSS/Common/Boss_Model_Points.prefab";
        GameObject bossPointsPrefab = AssetObject.CreateGameObject(path);
        if (bossPointsPrefab != null)
        {
            CreateEnemyCharacters(bossPointsPrefab);
            CreatePlayerCharacters(bossPointsPrefab);
        }
    }

    void CreateEnemyCharacters(GameObject location)
    {
        // The boss takes the first point. Each minion that is created takes the next one in order.
        string[] nameArray = { "Boss_Boss_Point", "Boss_Bosspet1_Point", "Boss_Bosspet2_Point" };

        SpotData spotData = GetSpotData();
        if (spotData != null)
        {
            CreateBossCharacter(LogicCharacterType.Enemy, spotData, location, nameArray);
        }
    }

    void CreatePlayerCharacters(GameObject location)
    {
        // The player takes the first point. Each pet that is created takes the next one.
        string[] nameArray = { "Boss_Pc_point", "Boss_Pcpet1_Point", "Boss_Pcpet2_Point", "Boss_Pcpet3_Point" };

        AvatarData avatarData = GetPlayerAvatarData();
        if (avatarData != null)
        {
            playerCharacter = CreateTeamCharacter(LogicCharacterType.Player, avatarData, location, nameArray);
        }
    }

    /// <summary>
    /// index moves forward only when a character is actually created, so pets fill points in
    /// creation order. Every MonsterSlot value is visited. A Friend slot, a slot with no card, or a
    /// failed component gets an empty board entry. Pets are hidden until the opening warp shows
    /// them, and they are added to both monsterList and petList.
    /// </summary>
    PlayerCharacter CreateTeamCharacter(LogicCharacterType type, AvatarData avatarData, GameObject location, string[] locationArray)
    {
        int index = 0;

        PlayerCharacter playerCharacter = AssetObject.CreateComponent<PlayerCharacter>();
        if (playerCharacter != null
			&& playerCharacter.CreateCharacter (avatarData, logic, type, logic) == true )
        {
            Transform transform = GlobalUtility.FindTransformByName(location.transform, locationArray[index++]);
            playerCharacter.transform.parent = transform;
            playerCharacter.SetTransform(transform);
            playerCharacter.SetDefaultAnimation(MotionData.MotionTypes.Stay);
            playerCharacter.ShowShadow(true);
            playerCharacter.SetFootSound(false);

            logic.InsertLogicCharacter(playerCharacter);

            ui.SetPlayerStatus(playerCharacter);
        }

        System.Array monsterSlotArray = System.Enum.GetValues(typeof(AvatarData.MonsterSlot));
        foreach (AvatarData.MonsterSlot slot in monsterSlotArray)
        {
            SoulCardData cardData = avatarData.GetSoulCardData(slot);
            if (cardData != null)
            {
                MonsterCharacter monsterCharacter = AssetObject.CreateComponent<MonsterCharacter>(cardData.Name);
                if (monsterCharacter != null)
                {
                    if (slot == AvatarData.MonsterSlot.Friend)
                    {
                        ui.SetMonsterBoard(null, null, slot);
                    }
                    else
                    {
					if ( monsterCharacter.CreateMonster(slot, ScaleTypes.Boss, cardData.Data, logic, playerCharacter, logic, cardData.Spec.petClass) == true )
                        {
                            Transform transform = GlobalUtility.FindTransformByName(location.transform, locationArray[index++]);
                            monsterCharacter.transform.parent = transform;
                            monsterCharacter.SetTransform(transform);
                            monsterCharacter.SetDefaultAnimation(MotionData.MotionTypes.Stay);
                            monsterCharacter.ShowShadow(true);
                            monsterCharacter.SetEventSound(false);
                            monsterCharacter.Show(false);

                            monsterList.Add(monsterCharacter);
                            logic.InsertLogicCharacter(monsterCharacter);

                            ui.SetMonsterBoard(monsterCharacter, cardData, slot);

                            petList.Add(monsterCharacter);
                        }
                    }
                }
                else
                {
                    ui.SetMonsterBoard(null, null, slot);
                }
            }
            else
            {
                ui.SetMonsterBoard(null, null, slot);
            }
        }

        return playerCharacter;
    }

    /// <summary>
    /// Builds the monster data list. The elite comes first, with a random element from
    /// ElementIndexList and a level in [MonsterMinLevel, MonsterMaxLevel]; the +1 is needed because
    /// Unity's int Random.Range excludes its upper bound, so min 10 and max 12 can give 10, 11 or
    /// 12. Minions follow from MonsterIndexList, skipping zero entries and data that fails Verify.
    /// The first entry becomes the boss with a null owner, and the rest become minions owned by the
    /// boss.
    /// </summary>
    void CreateBossCharacter(LogicCharacterType type, SpotData spotData, GameObject location, string[] locationArray)
    {
        List<MonsterData> monsterDataList = new List<MonsterData>();

        if (spotData != null)
        {
            int eliteIndex = spotData.EliteMonsterIndex;
            int elementIndex = spotData.ElementIndexList[Random.Range(0, spotData.ElementIndexList.Count)];
            int level = Random.Range(spotData.MonsterMinLevel, spotData.MonsterMaxLevel + 1);
            MonsterData eliteMonsterData = new MonsterData(eliteIndex, elementIndex, level);
            if (eliteMonsterData != null)
            {
                monsterDataList.Add(eliteMonsterData);
            }

            int count = spotData.MonsterIndexList.Count;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    if (spotData.MonsterIndexList[i] != 0)
                    {
                        int index = spotData.MonsterIndexList[i];
                        int element = spotData.ElementIndexList[Random.Range(0, spotData.ElementIndexList.Count)];
                        int monsterLevel = Random.Range(spotData.MonsterMinLevel, spotData.MonsterMaxLevel + 1);
                        MonsterData monsterData = new MonsterData(index, element, monsterLevel);
                        if (monsterData != null && monsterData.Verify())
                        {
                            monsterDataList.Add(monsterData);
                        }
                    }
                }
            }
        }

        int nameArrayCount = 0;
        if (monsterDataList.Count > 0)
        {
            MonsterData data = monsterDataList[0];
            bossCharacter = AssetObject.CreateComponent<MonsterCharacter>(data.Name);
            if (data != null && bossCharacter != null)
            {
			if ( bossCharacter.CreateMonster(ScaleTypes.Boss, data, logic, null, logic, 0) == true )
                {
                    Transform transform = GlobalUtility.FindTransformByName(location.transform, locationArray[nameArrayCount++]);
                    bossCharacter.transform.parent = transform;
                    bossCharacter.SetTransform(transform);
                    bossCharacter.SetDefaultAnimation(MotionData.MotionTypes.Stay);
                    bossCharacter.ShowShadow(true);
                    bossCharacter.SetEventSound(false);
                    logic.InsertLogicCharacter(bossCharacter);

                    // The boss gets the boss status slot and is removed from the list, so the loop
                    // below builds only minions from what remains.
                    ui.SetMonsterStatus(bossCharacter, false, true);
                    monsterDataList.RemoveAt(0);
                    bossCharacter.SetCoolTime();
                    MonoSingleton<BattleLogData>.Instant.SetEnemy(bossCharacter);

                    // A positive warning turn starts the boss timer shown in the UI. TurnFinish
                    // advances it after each boss turn.
                    if (data.Spec.warningTurn > 0)
                    {
                        ui.SetBossTimer(data.Spec.warningTurn);
                    }
                }
            }

            foreach (MonsterData monsterData in monsterDataList)
            {
                if (monsterData != null)
                {
                    MonsterCharacter monsterCharacter = AssetObject.CreateComponent<MonsterCharacter>(monsterData.Name);
                    if (monsterCharacter != null)
                    {
                    if ( monsterCharacter.CreateMonster(ScaleTypes.Boss, monsterData, logic, bossCharacter, logic, 0) == true )
                        {
                            Transform transform = GlobalUtility.FindTransformByName(location.transform, locationArray[nameArrayCount++]);
                            monsterCharacter.transform.parent = transform;
                            monsterCharacter.SetTransform(transform);
                            monsterCharacter.SetDefaultAnimation(MotionData.MotionTypes.Stay);
                            monsterCharacter.ShowShadow(true);
                            monsterCharacter.SetEventSound(false);
                            // Minions are hidden at creation, while the boss stays visible.
                            // StartOpenningEvent warps the minions in.
                            monsterCharacter.Show(false);

                            monsterList.Add(monsterCharacter);
                            logic.InsertLogicCharacter(monsterCharacter);
                            ui.SetMonsterStatus(monsterCharacter, true, false);
                            monsterCharacter.SetCoolTime();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Kills each living monster that has an owner other than the player, which means the boss's
    /// minions. The ownerless boss and the player's pets are left alone. Health reaches zero
    /// through SetDamageHealth(-CurrentHealth); for example, a minion at 350 gets -350.
    /// </summary>
    void MonsterAllDead()
    {
        foreach (MonsterCharacter monster in monsterList)
        {
            if (monster != null && monster.Owner != null && monster.Owner.Type != LogicCharacterType.Player && monster.CurrentHealth > 0)
            {
                monster.SetDamageHealth(-monster.CurrentHealth);
                monster.PlayMotion(MotionData.MotionTypes.Dead);
                monster.ShowShadow(false);
                ui.AddMonsterStatus(monster);
            }
        }
    }

    /// <summary>
    /// levelup blocks ReceiveMonsterKill for the whole event, about 1.75 s. The level-up panel and
    /// the avatar renewal run only when the player's current level differs from the new data. The
    /// final call to ReceiveMonsterKill picks up reward handling that was held back while the flag
    /// was set.
    /// </summary>
    IEnumerator StartLevelUPEvent(AvatarData avartarData)
    {
        levelup = true;

        yield return new WaitForSeconds(0.2f);

        MonoSingleton<JukeBox>.Instant.Play("Levelup", false);

        if (playerCharacter.AvatarData.Spec.level != avartarData.Spec.level)
        {
            ui.ShowLevelUP(playerCharacter.AvatarData, avartarData);
            playerCharacter.RenewAvatarData(avartarData);
            UpdateHealthMana(playerCharacter);
        }

        yield return new WaitForSeconds(0.1f);
        ui.SetPlayerLevelUpInformation(avartarData.Spec.level, avartarData.Ability.health, avartarData.Ability.mana, avartarData.Spec.experienceCapacity);
        playerCharacter.ShowLevelUpEffect();

        yield return new WaitForSeconds(1.45f);
        levelup = false;

        ReceiveMonsterKill();
    }

    /// <summary>
    /// The opening length grows with monsterList. After 1 s, each monster warps in 0.5 s apart, and
    /// 0.5 s more follows. For example, two pets and two minions give 1 + 4 × 0.5 + 0.5 = 3.5 s
    /// before the title message.
    /// </summary>
    IEnumerator StartOpenningEvent()
    {
        yield return new WaitForSeconds(1f);
        foreach (MonsterCharacter monster in monsterList)
        {
            if (monster != null)
            {
                monster.ShowWarpEffect();
                yield return new WaitForSeconds(0.5f);

                // 소환수 카운트 증가
                if (monster.Owner != null && monster.Owner.Type == LogicCharacterType.Player)
                {
                    ui.Summon(monster, true);
                }
            }
        }

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(OpenningEventStep1());
    }

    /// <summary>
    /// Each opening step starts the next as a new coroutine. The battle logic begins 0.5 s after
    /// the title, and the Battle state comes 1.5 s after it.
    /// </summary>
    IEnumerator OpenningEventStep1()
    {
        ui.ShowMessage(GuiBattleMessageBoard.MessageTypes.Boss, battleText.Boss.StartMainTitle, battleText.Boss.StartSubTitle);

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(OpenningEventStep2());
    }

    IEnumerator OpenningEventStep2()
    {
        logic.BattleBegin();
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(OpenningEventStep3());
    }

    /// <summary>
    /// Only here does the state become Battle and does the logic start taking turns.
    /// </summary>
    IEnumerator OpenningEventStep3()
    {
        yield return new WaitForSeconds(0.5f);
		bossState.ChangeState( BattleState.StateTypes.Battle );
        ui.ShowHealthGauge(true);
        logic.BattleStart(false, false);
    }

    #region Battle End

    /// <summary>
    /// After the loss sound, the defeat message appears 1 s later, and the continue prompt follows
    /// 2.2 s after that.
    /// </summary>
    IEnumerator GameOver()
    {
        PlayGameOverSound();

        yield return new WaitForSeconds 	( 1.0f );

        ui.ShowMessage(GuiBattleMessageBoard.MessageTypes.Boss, battleText.Boss.LoseMainTitle, battleText.Boss.LoseSubTitle);
        
        yield return new WaitForSeconds( 2.2f );

        ShowBattleContinue();
    }

    /// <summary>
    /// Runs 3 s after the win. The remembered timer speed is restored first. In simulation, a soul
    /// piece is built from fixed arguments, stored and pushed, and the kill event is raised
    /// locally. In real play the kill is written to memory and sent only when the battle ID
    /// verifies. Without a boss nothing is reported.
    /// </summary>
    IEnumerator GameClear()
    {
		yield return new WaitForSeconds ( 3.0f );

        if (battleTimer.IsRemember())
        {
            battleTimer.Restore();
        }

        if (bossCharacter != null)
        {
            if (BattleSword.IsSimulation)
            {
				SoulPieceData tempPiece = MonoSingleton<NetworkSession>.Instant.Data.Account.SoulPieceInventory.CreateSoulPieceData( -1, 11, 1, 0, 1 );
                if (tempPiece != null)
                {
                    MonoSingleton<NetworkSession>.Instant.Data.Account.SoulPieceInventory.InsertData(tempPiece);
                    MonoSingleton<NetworkSession>.Instant.Data.BattleData.PushMonsterPiece(tempPiece);
                    MonoSingleton<NetworkSession>.Instant.Event.Call_rs_monster_kill(null);
                }
            }
            else
            {
                if(MonoSingleton<NetworkSession>.Instant.Data.BattleData.VerifyBattleID())
                {
                    int index = bossCharacter.MonsterData.TableIndex;
                    int level = bossCharacter.Level;
                    ElementTypes elementType = bossCharacter.AttackElementType;

                    MonoSingleton<BattleLogData>.Instant.WriteMemory();
                    MonoSingleton<BattlePacketManager>.Instant.SendMonsterKill(index, level, elementType);
                }
            }
        }
    }

    /// <summary>
    /// GameWin stops the pause menu and ignores touches. The clear message shows 0.1 s later,
    /// GameExit follows 3.5 s after that, and the Outro exit comes 1 s later, 4.6 s in total.
    /// </summary>
    IEnumerator GameWin()
    {
        PlayGameClearSound();

		bossState.ChangeState( BattleState.StateTypes.GameWin );

		yield return new WaitForSeconds ( 0.1f );

        ui.ShowClearMessage( GuiBattleMessageBoard.MessageTypes.Boss );

		yield return new WaitForSeconds ( 3.5f );

		bossState.ChangeState( BattleState.StateTypes.GameExit );

		yield return new WaitForSeconds ( 1.0f );

		ExitScene ( CinemaData.StateTypes.Outro );
    }

    #endregion

    #region Camera Work

    /// <summary>
    /// The skill-start effect is placed at the given position and destroyed after the given number
    /// of seconds, 2 for monster skills and 4 for the player's.
    /// </summary>
    IEnumerator ShowSpecialSkillEffect(Vector3 pos, float time)
    {
        string path = "FX/PLAYER/COMMON/FX_ALL_SKILL_START.prefab";
        GameObject effect = AssetObject.CreateGameObject(path, null);
        effect.transform.localPosition = new Vector3 (pos.x, pos.y, pos.z);

        yield return new WaitForSeconds(time);

        Destroy(effect);
    }

    #endregion

    #endregion

    #region Use Camera Action

    /// <summary>
    /// With false the MainCamera tag is cleared, and with true it is set again. Nothing happens
    /// before CreateWorld has assigned cameraWork.
    /// </summary>
    public override void ActiveMainCameraTag(bool active)
    {
        if (cameraWork != null)
        {
            if (active)
            {
                cameraWork.SetTag("MainCamera");
            }
            else
            {
                cameraWork.SetTag(null);
            }
        }
    }

    /// <summary>
    /// Only while a skill camera runs, each hit creates a shaking camera prefab. Its Camera
    /// component is disabled so it renders nothing, and LateUpdate uses only its transform as the
    /// shake offset.
    /// </summary>
    public override void BattleHitNotify(LogicCharacter attacker, LogicCharacter defender, SkillActiveData activeSkill, int damage, bool miss)
    {
        base.BattleHitNotify(attacker, defender, activeSkill, damage, miss);

        if (skillCamera != null)
        {
            skillShakingCamera = AssetObject.CreateGameObject("WORLD/CAMERA/CAMERA_SHAKING.prefab");
            if (skillShakingCamera != null)
            {
                Camera shakingCamera = skillShakingCamera.GetComponent<Camera>();
                if (shakingCamera != null)
                {
                    shakingCamera.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Only turns finished by a monster whose data type is Boss advance the boss timer. Other turns
    /// leave it unchanged.
    /// </summary>
    public override void TurnFinish(LogicCharacter character)
    {
        if (character.Type == LogicCharacterType.Monster)
        {
            MonsterCharacter monster = character as MonsterCharacter;
            if (monster != null && monster.MonsterData.MonsterType == MonsterData.MonsterTypes.Boss)
            {
                ui.NextBossTimer();
            }
        }
    }
    #endregion
}
