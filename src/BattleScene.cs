/*
 * Runs one battle scene as an abstract base: it holds the battle UI, logic, join helper and
 * touch-combo controller and answers their callbacks, while subclasses supply the battle type,
 * camera, combo resolution, battle end and continuation. SceneStart subscribes to network result,
 * kick and error events and puts a friend's soul card in the Friend slot; SceneShow starts the
 * shared battleTimer and restores the saved auto-play settings; SceneEnd undoes both. During play,
 * logic callbacks for hits, turns, deaths, skills and items are forwarded to the UI and to the
 * battle log. Around combos and ownerless-monster deaths, the timer speed is remembered and
 * changed, and CheckBattleTimer restores it. Leaving goes through ExitScene, which may first send
 * a result packet; if the send fails, the target scene is kept and the reconnect path later moves
 * there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Subclasses must provide BattleType, Camera, the combo and gauge callbacks, BattleFinish, camera
/// shake and start/end, ReceiveComboFinish, StartBattleContinue and BattleReconnectContinuePlay;
/// the rest is shared behaviour they can override where virtual.
/// </summary>
public abstract class BattleScene : NetworkSceneBehaviour, BattleGUIManager, BattleJoinHelperManager, 
    BattleLogicManager, GuiDialogBoxNotifyManager, GuiDialogBoxConfirmManager, TouchComboManager, CardPieceExtractManager
{
    #region TimerManager_impl

    /// <summary>
    /// One clock shared by the whole scene: CharacterDead and StartCombo call Remember before
    /// changing its speed, CheckBattleTimer calls Restore, and the pause, dialog and revival paths
    /// Pause and Resume it.
    /// </summary>
    protected BattleTimer battleTimer = new BattleTimer();

    #endregion TimerManager_impl

    /// <summary>
    /// Created by CreateUI; most callbacks below use it without a null check, so it must exist
    /// before the logic starts calling back.
    /// </summary>
    protected BattleGUI ui = null;                      // UI.
    protected BattleLogic logic = null;                 // 로직.
    protected BattleJoinHelper joinHelper = null;       // 헬퍼 이벤트을 처리.

    protected BattleText battleText = new BattleText(); // 전투 텍스트.

    /// <summary>
    /// Destination chosen by PushedMainLobby, PushedWorldMap or the death buttons; DialogButton
    /// leaves for it once the player confirms. It starts as DirectorScene.
    /// </summary>
    BattleSword.Scene scene = BattleSword.Scene.DirectorScene;             // 이동 씬.
    /// <summary>
    /// Set only when ExitScene could not send its result packet. NetworkReconnectedEx moves here
    /// after a resent non-clear spot result is accepted.
    /// </summary>
    BattleSword.Scene exitScene;                        // 종료 후 이동 씬.

    protected TouchComboCtrl touchCombo = null;         // 터치 콤보.

    protected bool levelup = false;                     // 레벨업 체크.

    /// <summary>
    /// Read by UpdateAutomatic and ComboClear each time; kept in step with the saved player setting
    /// by PushedAutomaticPlayButton.
    /// </summary>
    protected bool automaticPlay = false;               // 자동 플레이.
    protected bool automaticSkill = false;              // 자동 스킬.

    /// <summary>
    /// Cached wave count. Zero means it has not been chosen yet in tutorial or simulation;
    /// GetBattleCount fills it, and InitUI and the reconnect check read it.
    /// </summary>
    int battleCount = 0;                                // 배틀 카운트.

    /// <summary>
    /// Camera built by ChangeLastCamera from a fixed prefab path and tagged as the main camera.
    /// </summary>
    protected CameraWork lastCamera = null;             // 마지막 카메라.
    /// <summary>
    /// World camera switched off while a non-PvP combo camera is showing; TurnEnd (PVE) or
    /// ComboClear (other types) switches it back on.
    /// </summary>
    protected Camera backupCamera = null;               // 백업 카메라.
    /// <summary>
    /// Camera for the touch combo. StartCombo creates it or reuses it; TurnEnd destroys it in PVE
    /// and ComboClear destroys it otherwise.
    /// </summary>
    protected CameraWork comboCamera = null;            // 콤보 카메라.

    /// <summary>
    /// Result of the last combo, from the player's touches or the enemy's automatic combo; TurnEnd
    /// clears it so it only lasts for one turn.
    /// </summary>
    [SerializeField] protected ComboResult comboResult = new ComboResult(); // 콤보 결과.

    // 씬 이동시 false가 된다.
    bool gamePlaying = true;                            // 게임 플레이 상태.

    /// <summary>
    /// Paces automatic touches. It is started when auto play is switched on or a combo clears, and
    /// stopped while a combo is being set up or auto play is switched off.
    /// </summary>
    protected SimpleTimer autoTouchTimer = new SimpleTimer();     // 자동 터치 타이머.

    /// <summary>
    /// Callback from the CardPieceExtract object that BeginDropItem registers this scene with.
    /// </summary>
    public void CardPieceExtractComplete()
    {
        StartCoroutine(CardPieceExtractCompleteEx());
    }

    IEnumerator CardPieceExtractCompleteEx()
    {
        // After a one-second pause, a manual touch goes through TouchScreen, so an active combo
        // gets a ray check or a touched character becomes the selected enemy.
        yield return new WaitForSeconds(1.0f);
        TouchScreen(false);
    }


    // 힘을 내자. 스킬 구현을 위해서.
    bool powerUp = false;
    bool powerDown = false;

    /// <summary>
    /// 전투 타입.
    /// </summary>
    public enum BattleTypes
    {
        /// <summary>
        /// Menu exits map PVE and Boss to the world map, PVP to arena select and Tower to the tower
        /// scene; the death buttons send Tower to the world map instead.
        /// </summary>
        PVE,                                            // 일반 전투.
        PVP,                                            // 아레나 전투.
        Boss,                                           // 보스 전투.
        Tower,                                          // 타워 전투.
    };

    /// <summary>
    /// 콤보 결과.
    /// </summary>
    protected class ComboResult
    {
        /// <summary>
        /// Count of successful touches; zero after Clear.
        /// </summary>
        public int comboCount;
        /// <summary>
        /// Float value from ComboData for the count and full-combo flag; GetComboValue hands it to
        /// callers.
        /// </summary>
        public float comboValue;
        /// <summary>
        /// True only when at least one touch succeeded and the count reached the gauge count; zero
        /// successes are never a full combo, even against a zero gauge.
        /// </summary>
        public bool isFullCombo;

        /// <summary>
        /// Clear in the constructor gives a new result the same zero state as one cleared at turn
        /// end.
        /// </summary>
        public ComboResult()
        {
            Clear();
        }

        public void Clear()
        {
            comboCount = 0;
            comboValue = 0f;
            isFullCombo = false;
        }
    }

    /// <summary>
    /// 전투 타입.
    /// </summary>
    protected abstract BattleScene.BattleTypes BattleType
    {
        // Chooses between PVE, PVP, Boss and Tower behaviour in exits, cameras, timer slow-down
        // and the HP warning.
        get;
    }

    /// <summary>
    /// 전투 카메라.
    /// </summary>
    protected abstract Camera Camera
    {
        // Used by TouchScreen to cast combo rays when no combo camera with a live Camera exists.
        get;
    }

    #region GAME_FRAME

    protected void UpdateTime()
    {
    }

    protected void UpdateKey()
    {
    }

    /// <summary>
    /// Needs the UI. When auto play is on and the timer runs, a touch fires once the interval has
    /// passed: 0.1 seconds normally, or 3.3 seconds while a drop card shows, so cards stay up long
    /// enough. At 2 seconds with a card shown nothing fires; at 3.3 one fires and the timer
    /// restarts.
    /// </summary>
    protected void UpdateAutomatic(bool summon)
    {
        if (automaticPlay)
        {
            if (autoTouchTimer.isPlaying)
            {
                float autoTouchTime = 0.1f;
                if (ui.IsShowCard())
                {
                    autoTouchTime = 3.3f;
                }
                // Restarting before touching means the next interval counts from this touch.
                if (autoTouchTimer.IsExpired(autoTouchTime))
                {
                    autoTouchTimer.Start();
                    TouchScreen(true);
                }
            }
            // The caller decides per frame whether the UI may also try an automatic summon.
            if (summon)
            {
                ui.UpdateAutomaticSummon();
            }
        }
    }

    #endregion GAME_FRAME

    #region NetworkSceneBehaviour_impl

    /// <summary>
    /// Called when the scene becomes visible. It clears the loading fade, starts the timer at the
    /// speed saved in LatestPoint and re-applies the saved auto settings.
    /// </summary>
    protected void SceneShow()
    {
        if (GuiFrame.Verify())
        {
            // 월드로 이동할 경우.
            // 페이드 아웃 중일 경우 페이드 아웃을 빠르게 한 뒤 페이드 인이 됨.
            if (GuiFrame.Instant.Component<UIBlind>().IsFadeOut)
            {
                // If a fade-out is still running, FadeIn is used so the screen comes back from it;
                // otherwise the blind is only unlocked.
                GuiFrame.Instant.Component<UIBlind>().FadeIn();
            }
            else
            {
                GuiFrame.Instant.Component<UIBlind>().Unlock();
            }
            GuiFrame.Instant.Component<GuiLoading>().Clear();
        }

        // Start comes before SetFast or SetNormal so the speed is applied to a running timer.
        battleTimer.Start();
        bool speedUp = NetworkSession.Instant.Data.LatestPoint.speedUp;
        if (speedUp)
        {
            battleTimer.SetFast();
        }
        else
        {
            battleTimer.SetNormal();
        }

        // Settings are stored per nickname and job. Play is restored before skill because turning
        // skill on would also force play on.
        automaticPlay = ScriptSingleton<PlayerSetting>.Instant.GetBool(GetAutomaticPlayKey(), false);
        // The button handler also starts or stops autoTouchTimer and writes the value back; it
        // checks ui for null, so it is safe before CreateUI.
        PushedAutomaticPlayButton(automaticPlay);

        automaticSkill = ScriptSingleton<PlayerSetting>.Instant.GetBool(GetAutomaticSkillKey(), false);
        // This also calls EnableAutomaticPattern, so the subclass must be ready for it by the time
        // the scene shows.
        PushedAutomaticSkillButton(automaticSkill);
    }

    /// <summary>
    /// Called when the scene starts. The subscriptions made here are mirrored one for one in
    /// SceneEnd; any handler added here must also be removed there or it stays attached to the
    /// session after the scene ends.
    /// </summary>
    protected void SceneStart()
    {
        // register network event
        RegisterNetworkEvent();

        if (NetworkSession.Verify())
        {
            // Skill and soul-card skill memory is cleared so nothing from an earlier battle
            // carries over.
            NetworkSession.Instant.Data.Account.AvatarData.SkillInventory.ClearMemory();
            NetworkSession.Instant.Data.Account.AvatarData.ClearSoulCardSkillMemory();

            // Battle result events.
            NetworkSession.Instant.Event.rs_spot_result_event += Handlers_spot_result_event;
            // Monster kill, level up, item use, purchase and piece-combine responses each go to
            // the matching handler in the network region below.
            NetworkSession.Instant.Event.rs_monster_kill_event += HandleSessionEventrs_monster_kill_event;
            NetworkSession.Instant.Event.rs_char_level_up_event += HandleSessionEventrs_char_level_up_event;
            NetworkSession.Instant.Event.rs_item_use_event += HandleSessionEventrs_item_use_event;
            NetworkSession.Instant.Event.rs_purchase_item_event += HandleSessionEventrs_direct_buy_event;
            NetworkSession.Instant.Event.rs_combine_piece_event += HandleSessionEventrs_combine_piece_event;

            // Kick event.
            NetworkSession.Instant.Event.rs_force_disconnect_event += Handlers_force_disconnect_event;
            NetworkSession.Instant.Event.rs_logout_event += Handlers_logout_event;

            // Error event.
            NetworkSession.Instant.Event.rs_error_event += Handlers_error_event;
        }

        if (NetworkSession.Verify())
        {
            // A friend helper is only built when the friend list exists and holds the serial
            // stored in LatestPoint.
            if (NetworkSession.Instant.Data.Account.FriendList.Exist == true)
            {
                var friendData = NetworkSession.Instant.Data.Account.FriendList.GetData(NetworkSession.Instant.Data.LatestPoint.friendSerial);
                if (friendData != null)
                {
                    // A local soul card is built from the friend's monster index, element and
                    // level; SceneEnd takes it out of the Friend slot again.
                    var newSoulCardData = NetworkSession.Instant.Data.CreateLocalSoulCard(friendData.MonsterIndex, friendData.MonsterElementType, friendData.MonsterLevel, 3);
                    NetworkSession.Instant.Data.Account.AvatarData.SetSoulCardData(AvatarData.MonsterSlot.Friend, newSoulCardData);
                }
            }
        }

        battleText.Initialize();

        // The helper is added as a component on this object and reports back through the
        // BattleJoinHelperManager methods, such as the death exits and helper cancel.
        joinHelper = this.gameObject.AddComponent<BattleJoinHelper>();
        joinHelper.SetManager(this);

        // The frame's back button is hidden for the whole battle; the Android back key goes
        // through PushedAndroidBackButton instead.
        GuiFrame.Instant.ShowBackButton(false);
    }

    /// <summary>
    /// Called when the scene ends, in reverse of SceneStart: events off, friend card removed, GUI
    /// destroyed, frame cleared, timer ended.
    /// </summary>
    protected void SceneEnd()
    {
        // unregister network event
        UnregisterNetworkEvent();

        if (NetworkSession.Verify())
        {
            NetworkSession.Instant.Event.rs_spot_result_event -= Handlers_spot_result_event;
            NetworkSession.Instant.Event.rs_monster_kill_event -= HandleSessionEventrs_monster_kill_event;
            NetworkSession.Instant.Event.rs_char_level_up_event -= HandleSessionEventrs_char_level_up_event;
            NetworkSession.Instant.Event.rs_item_use_event -= HandleSessionEventrs_item_use_event;
            NetworkSession.Instant.Event.rs_purchase_item_event -= HandleSessionEventrs_direct_buy_event;
            NetworkSession.Instant.Event.rs_combine_piece_event -= HandleSessionEventrs_combine_piece_event;
            NetworkSession.Instant.Event.rs_force_disconnect_event -= Handlers_force_disconnect_event;
            NetworkSession.Instant.Event.rs_logout_event -= Handlers_logout_event;
            NetworkSession.Instant.Event.rs_error_event -= Handlers_error_event;
        }

        if (NetworkSession.Verify())
        {
            // Only the Friend slot is cleared, which SceneStart may have filled; the player's own
            // slots are left as they are.
            var soulCardData = NetworkSession.Instant.Data.Account.AvatarData.GetSoulCardData(AvatarData.MonsterSlot.Friend);

            if (soulCardData != null)
            {
                NetworkSession.Instant.Data.Account.AvatarData.SetSoulCardData(AvatarData.MonsterSlot.Friend, null);
            }
        }

        // Destroy is given the BattleGUI component, so Unity removes that component rather than
        // its GameObject.
        DestroyGUI();

        if (GuiFrame.Verify())
        {
            GuiFrame.Instant.Clear();
        }

        // Ended last so the timer runs until every other teardown step has been done.
        battleTimer.End();
    }

    public virtual void ActiveMainCameraTag(bool active)
    {

    }
    #endregion NetworkSceneBehaviour_impl

    /// <summary>
    /// Unity calls this with pause false when the app comes back. The base PushedBackButton only
    /// acts while the pause menu is open, which this check rules out, so any effect here comes from
    /// an override.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause && gamePlaying &&
            !Tutorial.Instant.IsPlaying && ui != null && !ui.IsPauseMenu())
        {
            PushedBackButton();
        }
    }

    /// <summary>
    /// 뒤로가기 누름.
    /// </summary>
    /// <returns>true using default.</returns>
    public virtual bool PushedBackButton()
    {
        // With the pause menu open, Back acts as Play: it resumes, or opens the continue offer
        // after a defeat. The menu is only hidden when the game is still playing, and false tells
        // the caller the press was used.
        if (ui.IsPauseMenu())
        {
            PushedPlay();
            if (gamePlaying == true)
            {
                ui.HidePauseMenu();
            }
            return false;
        }

        // True lets an override carry on with its own handling.
        return true;
    }

    /// <summary>
    /// 콤보 버튼을 누른 상태를 구한다.
    /// </summary>
    /// <returns>상태.</returns>
    protected bool IsPushedComboButton()
    {
        // A full gauge counts the same as a pressed combo button.
        return (ui.IsFullComboGauge() ||
            ui.IsPushedComboButton());
    }


    #region BattleGUI_impl

    /// <summary>
    /// 타겟 버튼을 누름.
    /// </summary>
    /// <param name="targetObject">타겟 오브젝트.</param>
    public virtual void PushedButton(GameObject targetObject)
    {

    }

    /// <summary>
    /// 소환 버튼을 누름.
    /// </summary>
    /// <param name="slot">슬롯.</param>
    /// <returns>true 성공.</returns>
    public virtual bool PushedPetSlotButton(AvatarData.MonsterSlot slot)
    {
        return false;
    }

    /// <summary>
    /// 자동 패턴 활성화.
    /// </summary>
    public abstract void EnableAutomaticPattern(bool playPattern);

    /// <summary>
    /// 콤보 게이지가 가득 찼는지 체크.
    /// </summary>
    /// <param name="attacker">공격 캐릭터.</param>
    /// <param name="target">대상.</param>
    /// <returns>true 가득 참.</returns>
    public abstract bool IsFullComboGauge(LogicCharacter attacker, LogicCharacter target);

    /// <summary>
    /// 콤보 공격 여부.
    /// </summary>
    /// <returns>true 콤보 공격.</returns>
    public abstract bool IsComboAttack();

    /// <summary>
    /// 펫 소환 버튼을 누름.
    /// </summary>
    /// <param name="slot">슬롯.</param>
    /// <returns>true 성공.</returns>
    public abstract bool PushedPetSummonButton(AvatarData.MonsterSlot slot);

    /// <summary>
    /// 콤보 입력 시작.
    /// </summary>
    /// <param name="target">대상.</param>
    public abstract void StartComboInput(LogicCharacter target);

    /// <summary>
    /// 콤보 게이지 채우기.
    /// </summary>
    /// <param name="attacker">공격 캐릭터.</param>
    /// <param name="defender">방어 캐릭터.</param>
    /// <param name="damage">데미지.</param>
    /// <param name="ratio">비율.</param>
    /// <param name="value">값.</param>
    public abstract void FillComboGauge(LogicCharacter attacker, LogicCharacter defender, int damage, float ratio, int value);

    /// <summary>
    /// 자동 플레이 버튼을 누름.
    /// </summary>
    public void PushedAutomaticPlayButton(bool automaticPlay)
    {
        // Turning auto play off also turns auto skill off, both in the UI and through the skill
        // handler, because skill requires play; PushedAutomaticSkillButton does the reverse. Each
        // side only calls the other when the UI shows the opposite state, so the two calls stop
        // after one round.
        if (automaticPlay)
        {
            autoTouchTimer.Start();
            if (this.ui != null)
            {
                // Switching on also asks the UI to try an automatic summon straight away, not only
                // on the next frame.
                ui.UpdateAutomaticSummon();
            }
        }
        else
        {
            if (this.ui != null)
            {
                if (ui.IsAutomaticSkill())
                {
                    ui.SetAutomaticSkill(false);
                    PushedAutomaticSkillButton(false);
                }
            }
            autoTouchTimer.Stop();
        }
        this.automaticPlay = automaticPlay;

        // Saved under the per-nickname, per-job key that SceneShow reads back.
        ScriptSingleton<PlayerSetting>.Instant.SetBool(GetAutomaticPlayKey(), automaticPlay);
    }

    /// <summary>
    /// 자동 스킬 버튼을 누름.
    /// </summary>
    public void PushedAutomaticSkillButton(bool automaticSkill)
    {
        // Turning skill on also turns play on when the UI shows play off; turning skill off leaves
        // play as it is.
        if (automaticSkill)
        {
            if (this.ui != null)
            {
                if (!ui.IsAutomaticPlay())
                {
                    ui.SetAutomaticPlay(true);
                    PushedAutomaticPlayButton(true);
                }
            }
        }
        this.automaticSkill = automaticSkill;

        ScriptSingleton<PlayerSetting>.Instant.SetBool(GetAutomaticSkillKey(), automaticSkill);

        // Called on every press, even when the value did not change, so the subclass must accept
        // being told the same state twice.
        EnableAutomaticPattern(automaticSkill);
    }

    /// <summary>
    /// 가속 버튼을 누름.
    /// </summary>
    public void PushedSpeedUpButton(bool speedUp)
    {
        // Only the timer speed changes here; the saved LatestPoint flag is not written.
        if (speedUp)
        {
            battleTimer.SetFast();
        }
        else
        {
            battleTimer.SetNormal();
        }
    }

    public virtual void ChangeSelectedEnemey(LogicCharacter character)
    {

    }

    /// <summary>
    /// 스크린을 누름.
    /// </summary>
    /// <param name="autoTouch">자동 터치 체크.</param>
    /// <returns>true using default.</returns>
    public virtual bool TouchScreen(bool autoTouch)
    {
        // While a combo runs, every touch, manual or automatic, goes to the combo as a ray check
        // and returns false. The combo camera is used when it has a camera, otherwise the scene
        // camera.
        if (touchCombo != null && touchCombo.IsPlaying())
        {
            if (comboCamera != null && comboCamera.Camera != null)
            {
                touchCombo.ScreenRayComboCheck(comboCamera.Camera);
            }
            else
            {
                touchCombo.ScreenRayComboCheck(this.Camera);
            }
            return false;
        }
        // Automatic touches never pick a target. A manual touch selects the first character, in
        // logic index order, whose Touch reports a hit, in both the logic and the subclass hook.
        if (!autoTouch)
        {
            if (logic != null)
            {
                int count = logic.GetCharacterCount();
                for (int i = 0; i < count; ++i)
                {
                    LogicCharacter character = logic.GetCharacter(i);
                    if (character != null)
                    {
                        if (character.Touch())
                        {
                            logic.ChangeSelectedEnemy(character);
                            ChangeSelectedEnemey(character);
                            return true;
                        }
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// 메인 로비 버튼을 누름.
    /// </summary>
    public void PushedMainLobby()
    {
        // Only sets the destination and opens the confirm dialog; DialogButton leaves when OK is
        // pressed.
        scene = BattleSword.Scene.MainLobbyScene;
        ui.ShowDialogBox();
    }

    /// <summary>
    /// 월드맵 버튼을 누름.
    /// </summary>
    public void PushedWorldMap()
    {
        // An unmatched type keeps the previous destination.
        if (BattleType == BattleTypes.PVE)
        {
            scene = BattleSword.Scene.WorldMapScene;
        }
        else if (BattleType == BattleTypes.PVP)
        {
            scene = BattleSword.Scene.ArenaSelectScene;
        }
        else if (BattleType == BattleTypes.Boss)
        {
            scene = BattleSword.Scene.WorldMapScene;
        }
        else if (BattleType == BattleTypes.Tower)
        {
            scene = BattleSword.Scene.SpatiotemporalTowerScene;
        }
        ui.ShowDialogBox();
    }

    /// <summary>
    /// Play 버튼을 누름.
    /// </summary>
    public void PushedPlay()
    {
        // When the game is over, Play offers the continue purchase instead of resuming.
        if (gamePlaying == true)
        {
            battleTimer.Resume();
        }
        else
        {
            ShowBattleContinue();
        }
    }

    /// <summary>
    /// 재도전 버튼을 누름.
    /// </summary>
    public void PushedRePlay()
    {
        // Replay is left to the join helper; nothing happens if it was never added.
        if (joinHelper != null)
        {
            joinHelper.PushedReplayButton();
        }
    }

    #endregion BattleGUI_impl

    #region BattleJoinHelperManager_impl

    /// <summary>
    /// 메인 로비 버튼을 누름.
    /// </summary>
    public void PushedMainLobbyByDeath()
    {
        // The death menu leaves straight away with no confirm dialog. The timer is resumed first
        // so it is not left paused after the pause-on-death.
        scene = BattleSword.Scene.MainLobbyScene;
        battleTimer.Resume();
        ExitScene(CinemaData.StateTypes.Break, scene);
    }

    /// <summary>
    /// 월드맵 버튼을 누름.
    /// </summary>
    public void PushedWorldMapByDeath()
    {
        // PVP has no branch here, so a PVP death keeps whatever destination was chosen earlier.
        if (BattleType == BattleTypes.PVE)
        {
            scene = BattleSword.Scene.WorldMapScene;
        }
        else if (BattleType == BattleTypes.Boss)
        {
            scene = BattleSword.Scene.WorldMapScene;
        }
        else if (BattleType == BattleTypes.Tower)
        {
            scene = BattleSword.Scene.WorldMapScene;
        }
        battleTimer.Resume();
        ExitScene(CinemaData.StateTypes.Break, scene);
    }

    /// <summary>
    /// 헬퍼 취소 버튼을 누름.
    /// </summary>
    public void PushedHelperCancelButton()
    {
        // Cancelling the helper returns the player to the death pause menu.
        ui.ShowPauseMenuByDeath();
    }

    /// <summary>
    /// 헬퍼에게 온 프로토콜.
    /// </summary>
    /// <param name="Protocol">프로토콜.</param>
    public void PushedHelperNetworkEvent(rs_helper_list_end Protocol)
    {

    }
    #endregion BattleJoinHelperManager_impl

    #region TimerManager_impl

    // 씬 변경 요청.
    public void BattleJoinChangeScene(BattleSword.Scene scene)
    {
        // Moves straight to the scene with no result packet, unlike ExitScene.
        GuiFrame.Instant.SceneChange(scene);
    }

    #endregion TimerManager_impl

    #region GuiDialogBoxNotifyManager_impl

    /// <summary>
    /// Cancel does nothing; OK leaves for the destination picked earlier as a broken-off battle.
    /// </summary>
    public void DialogButton(bool ok)
    {
        if (ok == true)
        {
            // Leaving a PVP battle for arena select marks the return to the arena; in a rank
            // battle a revenge result with false is sent first.
            if (BattleType == BattleTypes.PVP && this.scene == BattleSword.Scene.ArenaSelectScene)
            {
                NetworkSession.Instant.Data.BattleData.HuntingSceneToArena = true;
                if (NetworkSession.Instant.Data.BattleData.BattleType == (int)BattleData.Types.RankBattle)
                {
                    NetworkSession.Instant.On_rq_rb_revgenge_result(NetworkSession.Instant.Data.RankBattleData.RankBattleRevengeID, false);
                }
            }
            // Resumed before exiting so the timer is not left paused by the menu.
            battleTimer.Resume();
            ExitScene(CinemaData.StateTypes.Break, this.scene);
        }
    }

    #endregion GuiDialogBoxNotifyManager_impl

    public bool IsNoneBattle()
    {
        // True in the opening or closing phase of the battle, when no fighting is going on; it
        // needs logic to exist.
        if (logic.IsEndBattle() || logic.IsBeginBattle())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 콤보 결과 값.
    /// </summary>
    /// <returns>값.</returns>
    public float GetComboValue()
    {
        return comboResult.comboValue;
    }

    /// <summary>
    /// 타워 싸움 여부를 구한다.
    /// </summary>
    /// <returns>true 타워 싸움.</returns>
    public bool IsTower()
    {
        return BattleType == BattleTypes.Tower;
    }

    /// <summary>
    /// 헬퍼 버튼을 선택한지 체크.
    /// </summary>
    /// <returns>true 매니저 텀에 누른 상태를 초기화.</returns>
    public bool IsHelper()
    {
        // The doc comment says the UI resets the pressed state when asked, so each press should be
        // seen only once.
        return ui.IsPushedHelperButton();
    }

    /// <summary>
    /// 펫 버튼을 선택한지 체크.
    /// </summary>
    /// <returns>true 매니저 텀에 누른 상태를 초기화.</returns>
    public bool IsPushedPet()
    {
        return ui.IsPushedPetButton();
    }

    /// <summary>
    /// 아이템 버튼을 선택한지 체크.
    /// </summary>
    /// <returns>true 매니저 텀에 누른 상태를 초기화.</returns>
    public bool IsItemUse()
    {
        return ui.IsPushedItemButton();
    }

    /// <summary>
    /// 풀 콤보 여부를 체크.
    /// </summary>
    /// <returns>true 추가 데미지 적용.</returns>
    public bool IsFullCombo()
    {
        // Set by ComboFinish or by the enemy auto combo in StartCombo, and cleared at TurnEnd.
        return (comboResult.isFullCombo);
    }

    #region BattleLogicManager_impl

    /// <summary>
    /// 아이템 사용.
    /// </summary>
    /// <param name="character">캐릭터.</param>
    public void StartItemUse(LogicCharacter character)
    {
        // Only the player can use items. Tutorial uses only plus potions through the tutorial
        // request; simulation fakes a server response with a random potion; live play takes the
        // first stocked normal potion, then the plus one. Tutorial and live apply the potion
        // locally right after the request, without waiting for the reply.
        if (character.Type == LogicCharacterType.Player)
        {
            if (Tutorial.Instant.IsPlaying)
            {
                if (ui.IsPushedManaButton())
                {
                    // A one-entry list keeps the same first-in-stock loop as the live branch.
                    int[] itemIndexs = { (int)ItemTableData.PresetIndexes.PLUS_MANA_POTION };
                    foreach (var itemIndex in itemIndexs)
                    {
                        var itemData = GetPlayerAccount().ItemInventory.FindDataByTableIndex(itemIndex);
                        if (itemData != null && itemData.Count > 0)
                        {
                            // The request goes to the tutorial driver instead of the session, so
                            // nothing is sent to the server during the tutorial.
                            Tutorial.Instant.On_rq_item_use(1, itemData.ID);
                            ReceiveItemUse(itemData);
                            break;
                        }
                    }
                }
                else if (ui.IsPushedHealthButton())
                {
                    int[] itemIndexs = { (int)ItemTableData.PresetIndexes.PLUS_HEALTH_POTION };
                    foreach (var itemIndex in itemIndexs)
                    {
                        var itemData = GetPlayerAccount().ItemInventory.FindDataByTableIndex(itemIndex);
                        if (itemData != null && itemData.Count > 0)
                        {
                            Tutorial.Instant.On_rq_item_use(1, itemData.ID);
                            ReceiveItemUse(itemData);
                            break;
                        }
                    }
                }
            }
            else if (BattleSword.IsSimulation)
            {
                if (ui.IsPushedManaButton())
                {
                    int[] itemIndexs = { (int)ItemTableData.PresetIndexes.MANA_POTION, (int)ItemTableData.PresetIndexes.PLUS_MANA_POTION };
                    var rs = new rs_item_use();
                    // Unity's integer Random.Range excludes the maximum, so the index is 0 or 1
                    // and both potions can be picked.
                    rs.itemIndex = itemIndexs[Random.Range(0, itemIndexs.Length)];
                    // The faked response goes through the same handler as a real one, which in
                    // simulation builds the item and applies it.
                    HandleSessionEventrs_item_use_event(rs);
                }
                else if (ui.IsPushedHealthButton())
                {
                    int[] itemIndexs = { (int)ItemTableData.PresetIndexes.HEALTH_POTION, (int)ItemTableData.PresetIndexes.PLUS_HEALTH_POTION };
                    var rs = new rs_item_use();
                    rs.itemIndex = itemIndexs[Random.Range(0, itemIndexs.Length)];
                    HandleSessionEventrs_item_use_event(rs);
                }
            }
            else
            {
                if (ui.IsPushedManaButton())
                {
                    // Normal before plus: with 2 normal and 5 plus mana potions, the normal one is
                    // used.
                    int[] itemIndexs = { (int)ItemTableData.PresetIndexes.MANA_POTION, (int)ItemTableData.PresetIndexes.PLUS_MANA_POTION };
                    foreach (var itemIndex in itemIndexs)
                    {
                        var itemData = GetPlayerAccount().ItemInventory.FindDataByTableIndex(itemIndex);
                        if (itemData != null && itemData.Count > 0)
                        {
                            // The item handler ignores live responses, so the potion takes effect
                            // only through the ReceiveItemUse call that follows.
                            NetworkSession.Instant.On_rq_item_use(1, itemData.ID);
                            ReceiveItemUse(itemData);
                            break;
                        }
                    }
                }
                else if (ui.IsPushedHealthButton())
                {
                    int[] itemIndexs = { (int)ItemTableData.PresetIndexes.HEALTH_POTION, (int)ItemTableData.PresetIndexes.PLUS_HEALTH_POTION };
                    foreach (var itemIndex in itemIndexs)
                    {
                        var itemData = GetPlayerAccount().ItemInventory.FindDataByTableIndex(itemIndex);
                        if (itemData != null && itemData.Count > 0)
                        {
                            NetworkSession.Instant.On_rq_item_use(1, itemData.ID);
                            ReceiveItemUse(itemData);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 헬퍼 소환 - 단계1.
    /// </summary>
    public void StartHelper()
    {
        // The friend helper always uses the Friend slot.
        this.PushedPetSummonButton(AvatarData.MonsterSlot.Friend);
    }

    /// <summary>
    /// 펫 소환 - 단계1.
    /// </summary>
    public void StartPetSummon()
    {
        // The UI picks which slot is free to summon from.
        this.PushedPetSummonButton(ui.GetSummonAvailableSlot());
    }

    /// <summary>
    /// 캐릭터 리버스.
    /// </summary>
    /// <param name="character">캐릭터.</param>
    /// <param name="healthRatio">회복 비율.</param>
    /// <returns>true 성공.</returns>
    public bool CharacterRebirth(LogicCharacter character, float healthRatio)
    {
        // Brings a character back at the given health ratio. Player and enemy avatars are both
        // cast to PlayerCharacter; a cast that fails returns false with no effect.
        if (character.Type == LogicCharacterType.Player)
        {
            PlayerCharacter playerCharacter = character as PlayerCharacter;
            if (playerCharacter != null)
            {
                playerCharacter.PlayRebirthEffect();
                playerCharacter.PlayMotion(MotionData.MotionTypes.Stay);

                // The player's status UI is reset before Reset so the UI redraws from the revived
                // values.
                ui.ResetPlayerStatus();

                playerCharacter.Reset(healthRatio);
                return true;
            }
        }
        else if (character.Type == LogicCharacterType.Enemy)
        {
            // Enemy avatars share the PlayerCharacter type, so the same revive steps apply with
            // the enemy status panel.
            PlayerCharacter playerCharacter = character as PlayerCharacter;
            if (playerCharacter != null)
            {
                playerCharacter.PlayRebirthEffect();
                playerCharacter.PlayMotion(MotionData.MotionTypes.Stay);

                ui.ResetEnemyStatus(playerCharacter, healthRatio, true);

                playerCharacter.Reset(healthRatio);
                return true;
            }
        }
        else if (character.Type == LogicCharacterType.Monster)
        {
            MonsterCharacter monsterCharacter = character as MonsterCharacter;
            if (monsterCharacter != null)
            {
                // A monster is only revived once its status panel has been reset.
                bool ready = false;
                if (monsterCharacter.Owner != null)
                {
                    // Pets owned by the player get no panel reset, so ready stays false and they
                    // are not revived here.
                    if (monsterCharacter.Owner.Type == LogicCharacterType.Player)
                    {
                    }
                    else if (monsterCharacter.Owner.Type == LogicCharacterType.Enemy)
                    {
                        ui.ResetEnemyStatus(monsterCharacter, healthRatio, true);
                        ready = true;
                    }
                    else if (monsterCharacter.Owner.Type == LogicCharacterType.Monster)
                    {
                        // The false flag marks a monster owned by another monster, unlike
                        // ownerless or enemy-owned monsters, which pass true.
                        ui.ResetEnemyStatus(monsterCharacter, healthRatio, false);
                        ready = true;
                    }
                }
                else
                {
                    ui.ResetEnemyStatus(monsterCharacter, healthRatio, true);
                    ready = true;
                }
                if (ready)
                {
                    monsterCharacter.PlayRebirthEffect();
                    monsterCharacter.PlayMotion(MotionData.MotionTypes.Stay);

                    monsterCharacter.Reset(healthRatio);
                    return true;
                }
            }
        }
        // Also reached for character types with no branch above.
        return false;
    }

    /// <summary>
    /// 전투 캐릭터가 죽음.
    /// </summary>
    /// <param name="character">사망 캐릭터.</param>
    public virtual void CharacterDead(LogicCharacter character)
    {
        // Death of an ownerless monster outside a Tower battle locks the speed button and slows
        // the timer; CheckBattleTimer later restores the remembered speed and enables the button.
        MonsterCharacter monsterCharacter = character as MonsterCharacter;
        if (monsterCharacter != null)
        {
            if (monsterCharacter.Owner == null)
            {
                if (BattleType != BattleTypes.Tower)
                {
                    ui.EnableSpeedButton(false);

                    // Remember must run before SetSlow so Restore can bring back normal or fast
                    // speed.
                    battleTimer.Remember();
                    if (!battleTimer.IsSlow())
                    {
                        battleTimer.SetSlow();
                    }
                }
            }
            else
            {
                if (monsterCharacter.Owner.Type == LogicCharacterType.Player)
                {
                    // A dead pet owned by the player has its board turned off.
                    ui.EnableMonsterBoard(false, monsterCharacter);
                }
            }
        }
    }

    /// <summary>
    /// 전투 끝.
    /// </summary>
    /// <param name="win">승패 여부.</param>
    public abstract void BattleFinish(bool win);

    /// <summary>
    /// 죽은 캐릭터가 떠남.
    /// </summary>
    /// <param name="character">떠난 캐릭터.</param>
    public virtual void CharacterRemoved(LogicCharacter character)
    {

    }

    /// <summary>
    /// 진동.
    /// </summary>
    /// <param name="message">메시지.</param>
    public abstract void CameraShake(string message);

    /// <summary>
    /// 스킬 카메라 시작.
    /// </summary>
    /// <param name="character">캐릭터.</param>
    /// <param name="skillData">스킬 데이터.</param>
    /// <returns>true 카메라 시작.</returns>
    public abstract bool CameraStart(LogicCharacter character, SkillData skillData);

    /// <summary>
    /// 스킬 카메라 끝.
    /// </summary>
    public abstract void CameraEnd();

    /// <summary>
    /// 캐릭터 스킬 처리가 끝.
    /// </summary>
    /// <param name="character">캐릭터.</param>
    public void CharacterSkillEnd(LogicCharacter character)
    {
    }

    /// <summary>
    /// 캐릭터 스킬 처리가 시작.
    /// </summary>
    /// <param name="character">캐릭터.</param>
    public void CharacterSkillStart(LogicCharacter character, SkillData skillData)
    {
        // The player's status is refreshed and the skill is marked used; only skills of pets owned
        // by the player are shown, not enemy ones.
        if (character.Type == LogicCharacterType.Player)
        {
            this.ui.AddPlayerStatus(character as PlayerCharacter, false);
            this.ui.UsePlayerSkill(skillData);
        }
        else if (character.Type == LogicCharacterType.Monster)
        {
            if (character.Owner != null)
            {
                if (character.Owner.Type == LogicCharacterType.Player)
                {
                    this.ui.UseMonsterSkill(skillData);
                }
            }
        }
    }

    /// <summary>
    /// 전투 명중 판정.
    /// </summary>
    /// <param name="attacker">공격 캐릭터.</param>
    /// <param name="defender">방어 캐릭터.</param>
    /// <param name="activeSkill">활성화 스킬.</param>
    /// <param name="damage">데미지.</param>
    /// <param name="miss">미스 여부.</param>
    public virtual void BattleHitNotify(LogicCharacter attacker, LogicCharacter defender, SkillActiveData activeSkill, int damage, bool miss)
    {
        // The shorter form treats the hit as not a heal.
        BattleHitNotify(attacker, defender, activeSkill, damage, miss, false);
    }

    /// <summary>
    /// 전투 명중 판정.
    /// </summary>
    /// <param name="attacker">공격 캐릭터.</param>
    /// <param name="defender">방어 캐릭터.</param>
    /// <param name="activeSkill">활성화 스킬.</param>
    /// <param name="damage">데미지.</param>
    /// <param name="miss">미스 여부.</param>
    /// <param name="heal">힐 여부.</param>
    public virtual void BattleHitNotify(LogicCharacter attacker, LogicCharacter defender, SkillActiveData activeSkill, int damage, bool miss, bool heal)
    {
        // First logs damage per side and refreshes the defender's status, then picks how to show
        // the number. Damage is logged as given, so a negative heal amount lowers the logged
        // total.
        if (defender.Type == LogicCharacterType.Player)
        {
            BattleLogData.Instant.AddPlayerDamage(damage);
            this.ui.AddPlayerStatus(defender as PlayerCharacter, true);
        }
        else if (defender.Type == LogicCharacterType.Enemy)
        {
            BattleLogData.Instant.AddEnemyDamage(damage);
            // Enemy avatars are cast to PlayerCharacter like the player.
            this.ui.AddPlayerStatus(defender as PlayerCharacter, true);
        }
        else if (defender.Type == LogicCharacterType.Monster)
        {
            var monster = defender as MonsterCharacter;
            if (monster != null)
            {
                if (monster.Owner != null)
                {
                    if (monster.Owner.Type == LogicCharacterType.Player)
                    {
                        // Pet damage is logged per owner side and per slot; ownerless monsters are
                        // not logged, though their status still updates.
                        BattleLogData.Instant.AddPlayerPetDamage(monster.slot, damage);
                    }
                    else if (monster.Owner.Type == LogicCharacterType.Enemy)
                    {
                        BattleLogData.Instant.AddEnemyPetDamage(monster.slot, damage);
                    }
                }
                ui.AddMonsterStatus(monster);
            }
        }

        // At zero damage nothing is shown for zero-damage skills or heal skills; otherwise a zero
        // heal or a zero damage number is shown, and the damage one is always flagged as a miss.
        if (damage == 0)
        {
            if (activeSkill != null && activeSkill.Spec.IsDamageZero())
            {
                // 무기 공격은 무시.
            }
            else if (activeSkill != null && activeSkill.Heal)
            {
                // 힐 스킬은 무시.
            }
            else if (heal)
            {
                this.ui.ShowBattleNumber(GuiBattleNumber.FontTypes.HealthHealNormal, defender as BaseCharacter, damage, false);
            }
            else
            {
                this.ui.ShowBattleNumber(GuiBattleNumber.FontTypes.HealthDamageNormal, defender as BaseCharacter, damage, true);
            }
        }
        else
        {
            if (activeSkill == null)
            {// 노멀 공격.
                // Negative damage is a heal: with no skill, -120 shows in the heal font and 120 in
                // the damage font.
                GuiBattleNumber.FontTypes font = (damage < 0) ? GuiBattleNumber.FontTypes.HealthHealNormal : GuiBattleNumber.FontTypes.HealthDamageNormal;
                ui.ShowBattleNumber(font, defender as BaseCharacter, damage, miss);
            }
            else if (SkillActiveData.IsComboSkill(activeSkill.TableIndex))
            {// 콤보.
                // Combo skills always use the combo font, whatever the sign of the damage.
                ui.ShowBattleNumber(GuiBattleNumber.FontTypes.Combo, defender as BaseCharacter, damage, miss);
            }
            else
            {
                // The critical flag is read from logic when the number is shown, so it must still
                // describe this hit.
                if (logic.IsCriticalDamage())
                {// 크리티컬.
                    GuiBattleNumber.FontTypes font = (damage < 0) ? GuiBattleNumber.FontTypes.HealthHealCrit : GuiBattleNumber.FontTypes.HealthDamageCrit;
                    ui.ShowBattleNumber(font, defender as BaseCharacter, damage, miss);
                }
                else
                {// 스킬.
                    GuiBattleNumber.FontTypes font = (damage < 0) ? GuiBattleNumber.FontTypes.HealthHealNormal : GuiBattleNumber.FontTypes.HealthDamageNormal;
                    ui.ShowBattleNumber(font, defender as BaseCharacter, damage, miss);
                }
            }
        }
    }

    /// <summary>
    /// 상테 알림.
    /// </summary>
    /// <param name="character">캐릭터.</param>
    /// <param name="heal">힐.</param>
    /// <returns>true using default.</returns>
    public bool PlayStatus(LogicCharacter character, bool heal)
    {
        // Shows the damage or heal the character has stored, as a hit with no attacker or skill;
        // false is returned in every case.
        BattleHitNotify(null, character, null, character.CurrentDamageHealth, false, heal);
        return false;
    }

    /// <summary>
    /// 턴 시작.
    /// </summary>
    /// <param name="character">캐릭터.</param>
    public void TurnStart(LogicCharacter character)
    {
        if (character != null)
        {
            MonsterCharacter monster = character as MonsterCharacter;
            if (monster != null)
            {
                // Only monsters have a board with a turn arrow; other characters are ignored.
                ui.ShowMonsterBoardArrow(monster, true);
            }
        }
    }

    /// <summary>
    /// 턴 끝.
    /// </summary>
    /// <param name="character">캐릭터.</param>
    public virtual void TurnFinish(LogicCharacter character)
    {

    }

    /// <summary>
    /// 턴 마지막.
    /// </summary>
    /// <param name="character">캐릭터.</param>
    /// <returns>true 다음 턴으로 넘어간다.</returns>
    public bool TurnEnd(LogicCharacter character)
    {
        // Order: count the turn, run the subclass hook, clear the combo result, clean up the PVE
        // combo camera, then tell the UI. True means the turn ended for the player or one of the
        // player's pets.
        BattleLogData.Instant.AddTurnCount();

        TurnFinish(character);

        comboResult.Clear();

        if (BattleType == BattleTypes.PVE)
        {
            // In PVE the combo camera is kept until the turn ends; other types drop it earlier in
            // ComboClear.
            if (comboCamera != null)
            {
                Destroy(comboCamera.gameObject);
                comboCamera = null;
            }

            // Reactivates the world camera that StartCombo switched off.
            if (backupCamera != null)
            {
                backupCamera.gameObject.SetActive(true);
            }
        }

        if (character.Type == LogicCharacterType.Player)
        {
            ui.PlayerTurnEnd();
            return true;
        }
        else if (character.Type == LogicCharacterType.Monster)
        {
            if (character.Owner != null)
            {
                if (character.Owner.Type == LogicCharacterType.Player)
                {
                    ui.MonsterTurnEnd(character);
                    return true;
                }
            }
        }
        // Enemy and enemy-pet turns return false and do not reach the turn-end UI.
        return false;
    }

    /// <summary>
    /// 체력과 마나 변경.
    /// </summary>
    /// <param name="character">캐릭터.</param>
    public void ChangeHealthMana(LogicCharacter character)
    {
        // Player health and mana go to the player panel; for monsters the cast result is passed on
        // even if it is null.
        if (character.Type == LogicCharacterType.Player)
        {
            PlayerCharacter playerCharacter = character as PlayerCharacter;
            if (playerCharacter != null)
            {
                ui.ChangePlayerHealthMana(playerCharacter);
            }
        }
        else if (character.Type == LogicCharacterType.Monster)
        {
            ui.ChangeMonsterHealthMana(character as MonsterCharacter);
        }
    }

    /// <summary>
    /// 체력과 마나 갱신.
    /// </summary>
    /// <param name="character">캐릭터.</param>
    public void UpdateHealthMana(LogicCharacter character)
    {
        // Outside PVP, and only for the player, armour-break parts are updated when the option is
        // on and the low-HP warning is set. Float division keeps the ratio exact: 300 of 1000
        // gives 0.3 and turns the warning on, 301 turns it off.
        if (character.Type == LogicCharacterType.Player)
        {
            var playerCharacter = character as PlayerCharacter;
            if (playerCharacter != null)
            {
                if (BattleType != BattleTypes.PVP)
                {
                    if (OptionData.Instant.AmorBreakSwitch == true)
                    {
                        playerCharacter.BreakPartsPVE(true);
                    }

                    var visibleHPWarning = (((float)playerCharacter.CurrentHealth / (float)playerCharacter.DefaultHealth) <= 0.3f) ? true : false;
                    ui.SetActiveHPWarning(visibleHPWarning);
                }
            }
        }
        else if (character.Type == LogicCharacterType.Monster)
        {
        }
    }

    /// <summary>
    /// 시작 타이머 체크.
    /// </summary>
    public void CheckBattleTimer()
    {
        // Restores the speed saved by CharacterDead or StartCombo, but only if one was remembered;
        // the speed button is enabled either way.
        if (battleTimer.IsRemember())
        {
            battleTimer.Restore();
        }
        ui.EnableSpeedButton(true);
    }

    /// <summary>
    /// 캐릭터 획득 완료(monster).
    /// </summary>
    public virtual void ReceiveSpotReward(bool getSpotResultEvent)
    {

    }

    /// <summary>
    /// 전투 종료 프로토콜. 
    /// </summary>
    public virtual void ReceiveMonsterKill()
    {

    }

    /// <summary>
    /// 레벨업.
    /// </summary>
    public virtual void ReceiveLevelUp()
    {
        // Auto button lock.
        int level = NetworkSession.Instant.Data.Account.AvatarData.Spec.level;
        // An exact-level match means this unlock happens only on the level-up that reaches the
        // threshold; InitUI handles players already above it with >=.
        if (level == ScriptSingleton<PlayerSetting>.Instant.GetAutoButtonLevel())
        {
            this.ui.LockAutoButton(false);
            this.ui.SetAutomaticPlay(false);
        }
        // Auto skill button lock.
        if (level == ScriptSingleton<PlayerSetting>.Instant.GetAutoButtonSkillLevel())
        {
            this.ui.LockAutoButtonSkill(false);
            this.ui.SetAutomaticSkill(false);
        }
        
        // Achievement
        AvatarData.JobType job = NetworkSession.Instant.Data.Account.AvatarData.Job;
        // The level-up achievement and score are sent with the new level and job.
        ScriptSingleton<AchievementManager>.Instant.SendAchievement(AchievementData.DataTypes.LevelUp, job, level, 0);
        GooglePlay.Instant.SendScore(job,AchievementData.DataTypes.LevelUp, level);
    }

    public virtual void ReceiveCombinePiece(rs_combine_piece Protocol)
    {

    }


    public GameObject GetCallReturnGameObject()
    {
        return this.gameObject;
    }

    /// <summary>
    /// 터치 타임 아웃.
    /// </summary>
    /// <param name="tween">트윈.</param>
    public void ReceiveTouchTimeOut(UITweener tween)
    {
        // The ring index is read before the ring is deleted, because the index lookup needs the
        // ring still in the list.
        touchCombo.ShowComboMiss(touchCombo.GetRingListIndex(tween));
        touchCombo.TimeOutDeleteRing(tween);
    }

    /// <summary>
    /// 사운드 재생.
    /// </summary>
    /// <param name="soundName">사운드명 ("SND_GAME_" + "이름" 의 이름 부분).</param>
    public void TouchSound(string soundName)
    {
        // Matching is by substring and the hit name is checked first; any other name plays
        // nothing. Both play at half volume.
        if (soundName.Contains("snd_combo_hit"))
        {
            JukeBox.Instant.Play("SND_COMBO_HIT", false, 0.5f);
        }
        else if (soundName.Contains("snd_combo_last"))
        {
            JukeBox.Instant.Play("SND_COMBO_LAST", false, 0.5f);
        }
    }

    /// <summary>
    /// 콤보 끝.
    /// </summary>
    /// <param name="sucessCount">성공 카운트.</param>
    /// <param name="powerRatio"></param>
    public void ComboFinish(int sucessCount, float powerRatio)
    {
        // Resolves the player's touch combo. With a gauge of 5, 5 successes is full and 4 is not.
        // The float value comes from count and full flag, the integer from count alone, and the
        // integer is passed on as the armour count.
        int comboGaugeCount = ui.GetComboGauge();

        comboResult.isFullCombo = (sucessCount <= 0) ? false : (sucessCount >= comboGaugeCount);
        comboResult.comboCount = sucessCount;
        comboResult.comboValue = NetworkSession.Instant.Data.ComboData.GetComboValue(sucessCount, comboResult.isFullCombo);

        int comboValue = NetworkSession.Instant.Data.ComboData.GetComboValue(sucessCount);

        // The player's combo is reported with target type Enemy; StartCombo reports the enemy's
        // automatic combo with Player.
        ReceiveComboFinish(LogicCharacterType.Enemy, comboResult.comboValue, comboValue);

        // The combo layer camera is removed a second later so the finish effect can still be seen.
        StartCoroutine(DestroyComboLayerCamera());

        BattleLogData.Instant.SetMaxComboStep(sucessCount);
    }

    /// <summary>
    /// 콤보 결과 처리.
    /// </summary>
    /// <param name="targetType">대상 타입.</param>
    /// <param name="comboValue">콤보 값.</param>
    /// <param name="armorCount">방어구 카운트.</param>
    public abstract void ReceiveComboFinish(LogicCharacterType targetType, float comboValue, int armorCount);

    IEnumerator DestroyComboLayerCamera()
    {
        yield return new WaitForSeconds(1.0f);
        GuiFrame.Instant.DestroyComboLayerCamera();
    }

    public virtual void WorldShowBlock(bool show)
    {
    }

    /// <summary>
    /// 콤보 끝나고 초기화.
    /// </summary>
    protected void ComboClear(LogicCharacterType targetType)
    {
        // A combo aimed at the player resets the enemy's gauge, any other resets the player's.
        if (targetType == LogicCharacterType.Player)
        {
            ui.ResetComboGaugeEnemy();
        }
        else
        {
            ui.ResetComboGauge();
        }

        // Outside PVE the combo camera is destroyed here and the world is unblocked; PVE leaves
        // this to TurnEnd.
        if (BattleType != BattleTypes.PVE)
        {
            if (comboCamera != null)
            {
                Destroy(comboCamera.gameObject);
                comboCamera = null;

                WorldShowBlock(false);
            }
            if (backupCamera != null)
            {
                backupCamera.gameObject.SetActive(true);
            }
        }

        // Automatic touches restart only now, since StartCombo stopped them.
        if (automaticPlay)
        {
            autoTouchTimer.Start();
        }
        // The mini chat hidden at combo start is shown again.
        GuiFrame.Instant.Component<GuiChattingMini>().Show(true);
    }

    /// <summary>
    /// 보석 사용 모드 보여주기.
    /// </summary>
    protected void ShowBattleContinue()
    {
        // Counts the game over and marks play as stopped, which makes Play and Back offer this
        // purchase again. Simulation revives at once; otherwise a purchase dialog opens.
        BattleLogData.Instant.AddGameOverCount();
        gamePlaying = false;
        if (BattleSword.IsSimulation)
        {
            RequestBattleContinue();
        }
        else
        {
            // The dialog is given this object and the name of ReceiveBattleContinue as a string;
            // the two names must stay the same.
            MessageDlg.Instant.OpenDirectBuyItem(this.gameObject, "ReceiveBattleContinue", ShopDirectBuy.Types.BattleRebirth);
        }
    }

    /// <summary>
    /// 다이얼 로그 돌아옴.
    /// </summary>
    /// <param name="EVENT">DLG_EVENT.</param>
    void ReceiveBattleContinue(DLG_EVENT EVENT)
    {
        // OK requests the revival; any other answer goes back to the death menu.
        if (EVENT == DLG_EVENT.MESSAGE_OK) // 구매 요청.
        {
            RequestBattleContinue();
        }
        else
        {
            ui.ShowPauseMenuByDeath();
        }
    }

    /// <summary>
    /// 부활 요청.
    /// </summary>
    protected void RequestBattleContinue()
    {
        // Only simulation does something here, by faking the rebirth purchase response; in live
        // play the purchase answer arrives through the purchase event instead.
        if (BattleSword.IsSimulation)
        {
            rs_purchase_item rs = new rs_purchase_item();
            rs.shopIndex = (int)ShopTableData.ShopIndexes.BUY_BATTLE_REBIRTH;
            HandleSessionEventrs_direct_buy_event(rs);
        }
    }

    #endregion BattleLogicManager_impl

    #region User_Function

    /// <summary>
    /// Builds the UI once under the frame anchor and registers this scene as its manager; later
    /// calls keep the existing one.
    /// </summary>
    protected void CreateUI(int battleCount, bool automatic)
    {
        if (ui == null)
        {
            ui = AssetObject.CreateComponent<BattleGUI>(GuiFrame.Instant.Anchor.transform);
            if (ui != null)
            {
                ui.SetManager(this);
            }
        }
    }

    /// <summary>
    /// True only when the logic is created on this call; an existing logic or a failed creation
    /// gives false.
    /// </summary>
    protected bool CreateLogic()
    {
        if (logic == null)
        {
            logic = AssetObject.InsertComponent<BattleLogic>(this.gameObject);
            if (logic != null)
            {
                logic.SetManager(this);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Adds a new combo controller on every call and sets the gauge by type: Boss and Mission get a
    /// skill gauge of 0 to 100, Hunting an armour gauge of 0 to 200, and other types no gauge.
    /// Needs the UI.
    /// </summary>
    protected bool CreateCombo(TouchComboCtrl.ComboTypes comboType)
    {
        touchCombo = AssetObject.InsertComponent<TouchComboCtrl>(this.gameObject);
        if (touchCombo != null)
        {
            touchCombo.Initialize(this, comboType);
            if (comboType == TouchComboCtrl.ComboTypes.Boss)
            {
                ui.InitComboGauge(GuiHUDBottomGage.Types.ComboSkill, 0, 100);
            }
            else if (comboType == TouchComboCtrl.ComboTypes.Hunting)
            {
                ui.InitComboGauge(GuiHUDBottomGage.Types.ArmorBreak, 0, 200);
            }
            else if (comboType == TouchComboCtrl.ComboTypes.Mission)
            {
                ui.InitComboGauge(GuiHUDBottomGage.Types.ComboSkill, 0, 100);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 자동 플레이 콤보.
    /// </summary>
    /// <param name="target">타겟.</param>
    protected IEnumerator StartCombo(bool pvp, bool weapon, LogicCharacter target, string camerapath)
    {
        // 콤보에서 2배속 방지.
        ui.EnableSpeedButton(false);

        // The speed is remembered and forced to normal so the combo plays at one speed;
        // CheckBattleTimer restores it later.
        battleTimer.Remember();
        if (!battleTimer.IsNormal())
        {
            battleTimer.SetNormal();
        }

        // Stopped so automatic touches do not hit the combo while it is being set up; ComboClear
        // starts it again.
        autoTouchTimer.Stop();

        // The gauge count is the enemy's when the player is the target and the player's otherwise;
        // it sets the pattern length.
        int gaugeCount = (target.Type == LogicCharacterType.Player) ? ui.GetComboGaugeEnemy() : ui.GetComboGauge();
        if (pvp)
        {
            // PvP always uses a fixed pattern length of 7, whatever the gauge holds. The enemy's
            // full-combo check below uses it too.
            gaugeCount = ComboData.MaxComboCount;
            touchCombo.ShowAppearPVPMessage(GuiFrame.Instant.Anchor);
        }
        else
        {
            touchCombo.ShowAppearPVEMessage(GuiFrame.Instant.Anchor);
        }

        // The start sound and hiding the chat come before the one-second intro wait.
        JukeBox.Instant.Play("COMBO_START", false);
        GuiFrame.Instant.Component<GuiChattingMini>().Show(false);

        yield return new WaitForSeconds(1f);

        // A combo camera that already exists is reused; the GUI layer camera is only added when
        // the target is not the player.
        if (comboCamera != null)
        {
            if (target.Type != LogicCharacterType.Player)
            {
                GuiFrame.Instant.CreateComboLayerCamera(comboCamera.Camera);
            }
        }
        else
        {
            // A new camera is built from the prefab path, moved to the target in Tower battles,
            // and tagged as main.
            comboCamera = AssetObject.CreateComponent<CameraWork>();
            if (comboCamera != null)
            {
                if (camerapath != null)
                {
                    // Camera.main is read before the new camera takes the MainCamera tag, so it
                    // still refers to the world camera.
                    Camera worldCamera = Camera.main;
                    comboCamera.Create(camerapath);
                    if (IsTower())
                    {
                        comboCamera.Move(target);
                    }
                    comboCamera.SetTag("MainCamera");

                    // Outside PvP the world camera is switched off and the world blocked until
                    // TurnEnd or ComboClear undoes it.
                    if (pvp == false)
                    {
                        backupCamera = worldCamera;
                        if (backupCamera != null)
                        {
                            backupCamera.gameObject.SetActive(false);
                        }
                        WorldShowBlock(true);
                    }
                    if (target.Type != LogicCharacterType.Player)
                    {
                        GuiFrame.Instant.CreateComboLayerCamera(comboCamera.Camera);
                    }
                }
                else
                {
                    // With no camera path, backupCamera is cleared so later cleanup has no world
                    // camera to turn back on.
                    backupCamera = null;
                }
            }
        }
        if (weapon)
        {
            // The weapon hidden is the attacker's: the enemy's when the player is the target, the
            // player's otherwise.
            PlayerCharacter player = (target.Type == LogicCharacterType.Player) ? logic.GetEnemyCharacter() : logic.GetPlayerCharacter();
            if (player != null)
            {
                player.ShowWeapon(false);
            }
        }

        yield return new WaitForSeconds(0.5f);

        // Records whether a touch pattern started; a non-player target with no pattern skips the
        // combo through BattleNext.
        bool success = false;
        if (target.Type == LogicCharacterType.Enemy)
        {
            PlayerCharacter player = target as PlayerCharacter;
            if (player != null)
            {
                // The pattern depends on target type, the defender's element and the gauge count,
                // and an empty one counts as no pattern.
                List<int> pattern = NetworkSession.Instant.Data.ComboData.GetPattern(target.Type, player.AvatarData.DefenceElementType, gaugeCount);
                if (pattern != null && pattern.Count > 0)
                {
                    StartCoroutine(touchCombo.StartCombo(IsTower(), target, pattern, 0.8f));
                    success = true;
                }
            }
            // Counted for every combo against an enemy avatar, whether or not a pattern was found.
            BattleLogData.Instant.AddComboUseCount();
        }
        if (target.Type == LogicCharacterType.Monster)
        {
            MonsterCharacter monster = target as MonsterCharacter;
            if (monster != null)
            {
                List<int> pattern = NetworkSession.Instant.Data.ComboData.GetPattern(target.Type, monster.MonsterData.ElementType, gaugeCount);
                if (pattern != null && pattern.Count > 0)
                {
                    StartCoroutine(touchCombo.StartCombo(IsTower(), target, pattern, 0.8f));
                    success = true;
                }
            }
        }
        if (target.Type == LogicCharacterType.Player)
        {
            // 적의 액션 처리.
            int successCount = NetworkSession.Instant.Data.ComboData.GetAutoComboCount();
            int comboCount = ComboData.MaxComboCount;

            float powerRatio = touchCombo.GetStrikingRatio(successCount, comboCount);

            // Here successCount is checked against the gauge count, which PvP sets to 7 above.
            comboResult.isFullCombo = (successCount <= 0 ? false : (successCount >= gaugeCount));
            // The result is stored as for the player's own combo, so GetComboValue and IsFullCombo
            // describe the enemy's attack until TurnEnd.
            comboResult.comboCount = successCount;
            comboResult.comboValue = NetworkSession.Instant.Data.ComboData.GetComboValue(successCount, comboResult.isFullCombo);

            int armorCount = NetworkSession.Instant.Data.ComboData.GetComboValue(successCount);

            // The integer value from the count alone is passed as the armour count, as in
            // ComboFinish.
            ReceiveComboFinish(LogicCharacterType.Player, comboResult.comboValue, armorCount);
        }
        else if (success == false)
        {
            logic.BattleNext();
        }
    }

    /// <summary>
    /// Makes a camera from a fixed prefab path, tags it as main and blocks the world view.
    /// </summary>
    protected void ChangeLastCamera()
    {
        string lastCameraPath = "WORLD/CAMERA/CAMERA_WR_MIS_01_COMBO.prefab";
        lastCamera = AssetObject.CreateComponent<CameraWork>();
        if (lastCamera != null)
        {
            lastCamera.Create(lastCameraPath);
            lastCamera.SetTag("MainCamera");
            WorldShowBlock(true);
        }
    }

    /// <summary>
    /// 펫 아이콘 셋팅.
    /// </summary>
    /// <param name="avatarData">아바타 정보.</param>
    /// <returns>true 모두 초기화.</returns>
    protected bool InitPetIcon(AvatarData avatarData)
    {
        // Every MonsterSlot value is set, including Friend, and empty slots pass a null card to
        // the board. It returns true in every case.
        foreach (AvatarData.MonsterSlot slot in System.Enum.GetValues(typeof(AvatarData.MonsterSlot)))
        {
            var soulCardData = avatarData.GetSoulCardData(slot);
            ui.SetMonsterBoard(soulCardData, slot);
        }

        return true;
    }

    /// <summary>
    /// With updateSession false nothing happens. Otherwise only HealthRate potions add to the
    /// health count and ManaRate to the mana count; ManaPlus is skipped and flat Health potions are
    /// not counted.
    /// </summary>
    protected void UpdatePotion(bool updateSession)
    {
        if (updateSession)
        {
            int healthPotion = 0;
            int manaPotion = 0;

            for (int i = 0; i < NetworkSession.Instant.Data.Account.ItemInventory.DataCount; i++)
            {
                var itemData = NetworkSession.Instant.Data.Account.ItemInventory.GetData(i);
                if (itemData != null && itemData.ItemType == ItemData.ItemTypes.Potion)
                {
                    ItemPotionData potionData = itemData as ItemPotionData;
                    if (potionData != null)
                    {
                        if (potionData.PotionType == ItemPotionData.PotionTypes.HealthRate)
                        {
                            healthPotion += potionData.Count;
                        }

                        if (potionData.PotionType == ItemPotionData.PotionTypes.ManaPlus)
                        {
                            continue;
                        }
                        else if (potionData.PotionType == ItemPotionData.PotionTypes.ManaRate)
                        {
                            manaPotion += potionData.Count;
                        }
                    }
                }
            }

            ui.SetHealthPotion(healthPotion);
            ui.SetManaPotion(manaPotion);
        }
    }
    
    /// <summary>
    /// Tutorial uses area 0 of the tutorial world, Tower area 0 of the tower world, and other
    /// battles the world and area in LatestPoint; a missing link gives null.
    /// </summary>
    protected AreaData GetAreaData()
    {
        if (Tutorial.Instant.IsPlaying)
        {
            TutorialData currentTutorial = Tutorial.Instant.GetCurrentData();
            if (currentTutorial != null)
            {
                WorldData tutorialWorld = NetworkSession.Instant.Data.WorldMapData.GetTutorialWorldData();
                if (tutorialWorld != null)
                {
                    AreaData tutorialArea = tutorialWorld.GetAreaData(0);
                    if (tutorialArea != null)
                    {
                        return tutorialArea;
                    }
                }
            }
            return null;
        }
        else if (NetworkSession.Instant.Data.BattleData.IsTowerJoin == true)
        {
            WorldData tutorialWorld = NetworkSession.Instant.Data.WorldMapData.GetSpatiotemporalTowerData();
            if (tutorialWorld != null)
            {
                AreaData tutorialArea = tutorialWorld.GetAreaData(0);
                if (tutorialArea != null)
                {
                    return tutorialArea;
                }
            }
        }
        else
        {
            LatestPoint latestPoint = NetworkSession.Instant.Data.LatestPoint;
            WorldData worldData = NetworkSession.Instant.Data.WorldMapData.FindWorldData(latestPoint.worldIndex);
            if (worldData != null)
            {
                AreaData areaData = worldData.FindAreaData(latestPoint.AreaIndex);
                if (areaData != null)
                {
                    return areaData;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Unlike GetAreaData, Tower looks up its area by LatestPoint's area index, not index 0; the
    /// tutorial spot comes from the current tutorial entry.
    /// </summary>
    protected SpotData GetSpotData()
    {
        if (Tutorial.Instant.IsPlaying)
        {
            TutorialData currentTutorial = Tutorial.Instant.GetCurrentData();
            if (currentTutorial != null)
            {
                var tutorialWorld = NetworkSession.Instant.Data.WorldMapData.GetTutorialWorldData();
                if (tutorialWorld != null)
                {
                    AreaData tutorialArea = tutorialWorld.GetAreaData(0);
                    if (tutorialArea != null)
                    {
                        SpotData tutorialSpot = tutorialArea.FindSpotData(currentTutorial.SpotIndex);
                        return tutorialSpot;
                    }
                }
            }
            return null;
        }
        else if (NetworkSession.Instant.Data.BattleData.IsTowerJoin == true)
        {
            LatestPoint latestPoint = NetworkSession.Instant.Data.LatestPoint;
            var tutorialWorld = NetworkSession.Instant.Data.WorldMapData.GetSpatiotemporalTowerData();
            if (tutorialWorld != null)
            {
                AreaData tutorialArea = tutorialWorld.FindAreaData(latestPoint.AreaIndex);
                if (tutorialArea != null)
                {
                    SpotData tutorialSpot = tutorialArea.FindSpotData(latestPoint.spotIndex);
                    return tutorialSpot;
                }
            }
            return null;
        }
        else
        {
            LatestPoint latestPoint = NetworkSession.Instant.Data.LatestPoint;
            WorldData worldData = NetworkSession.Instant.Data.WorldMapData.FindWorldData(latestPoint.worldIndex);
            if (worldData != null)
            {
                AreaData areaData = worldData.FindAreaData(latestPoint.AreaIndex);
                if (areaData != null)
                {
                    SpotData spotData = areaData.FindSpotData(latestPoint.spotIndex);
                    return spotData;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 배틀 카운트.
    /// </summary>
    /// <returns></returns>
    protected int GetBattleCount()
    {
        // In tutorial and simulation the count is rolled once. Integer Random.Range excludes the
        // maximum, so min 2 and max 4 gives 2 or 3, and equal bounds give that value. A roll of 0
        // is rolled again on the next call.
        if (Tutorial.Instant.IsPlaying || BattleSword.IsSimulation)
        {
            if (battleCount == 0)
            {
                SpotData spotData = GetSpotData();
                if (spotData != null)
                {
                    battleCount = UnityEngine.Random.Range(
                        spotData.BattleMinCount,
                        spotData.BattleMaxCount);
                }
            }
        }
        else
        {
            // In live play the server's count replaces the cache on every call.
            battleCount = NetworkSession.Instant.Data.BattleData.BattleCount;
        }
        return battleCount;
    }

    protected Account GetPlayerAccount()
    {
        return NetworkSession.Instant.Data.Account;
    }

    /// <summary>
    /// Tutorial and simulation fight a dummy account instead of the session's enemy.
    /// </summary>
    protected Account GetEnemeyAccount()
    {
        if (Tutorial.Instant.IsPlaying || BattleSword.IsSimulation)
        {
            return ScriptSingleton<DummyData>.Instant.GetEnemyAccount();
        }
        else
        {
            return NetworkSession.Instant.Data.EnermyAccount;
        }
    }

    protected AvatarData GetPlayerAvatarData()
    {
        return NetworkSession.Instant.Data.Account.AvatarData;
    }

    protected AvatarData GetEnemyAvatarData()
    {
        if (Tutorial.Instant.IsPlaying || BattleSword.IsSimulation)
        {
            // The dummy enemy is matched to the player's sex and job.
            return ScriptSingleton<DummyData>.Instant.GetEnemyAvatarData(NetworkSession.Instant.Data.Account.AvatarData.Sex, NetworkSession.Instant.Data.Account.AvatarData.Job);
        }
        else
        {
            return NetworkSession.Instant.Data.EnermyAccount.AvatarData;
        }
    }

    #endregion User_Function

    string stringCardPiecePrefab = "GUI/Gacha/CardPieceExtract.prefab";

    /// <summary>
    /// 몬스터 카드 보여주기.
    /// </summary>
    /// <returns>true 드롭 아이템의 유무.</returns>
    protected bool BeginDropItem()
    {
        // Drops are shown in priority order: a card already shown returns at once; one soul piece,
        // or one piece combination, is shown alone and returns; otherwise every queued item and
        // monster card is added. True means something is showing.
        if (ui.IsShowCard())
        {// 이미 나왔다.
            return true;
        }
        SoulPieceData soulpieceData = null;
        // Each Pop takes one entry from the battle data queue, so a shown drop is not shown again.
        if (NetworkSession.Instant.Data.BattleData.PopMonsterPiece(ref soulpieceData))
        {
            if (soulpieceData != null)
            {
                SoulCardData monsterCard = ScriptSingleton<PictorialCardBook>.Instant.FindSoulCardData(ElementTypes.None, soulpieceData.SoulCardIndex);
                if (monsterCard != null)
                {
                    ui.InsertCard(monsterCard, soulpieceData);
                    return true;
                }
            }
        }

        MonsterCardPieceCombine pieceCombine = null;
        if (NetworkSession.Instant.Data.BattleData.PopMonsterCombine(ref pieceCombine))
        {
            if (pieceCombine != null)
            {
                // 몬스터 카드 정보가 있는지 체크.
                SoulCardData monsterCard = NetworkSession.Instant.Data.Account.MonsterInventory.FindDataByID(pieceCombine.combinePetItemID);
                if (monsterCard != null)
                {
                    // A monster with a pending upgrade is new; otherwise it counts as a new
                    // combine when its auto-sell gold is not zero.
                    bool newMon = false, newCombine = false;

                    MonsterCardUpgrade monsterUpgrade = null;
                    NetworkSession.Instant.Data.BattleData.PopMonsterCardUpgrade(monsterCard.ID, ref monsterUpgrade);
                    if (monsterUpgrade != null)
                    {
                        newMon = true;
                    }
                    else
                    {
                        newCombine = (monsterCard.autoSellRewardGold != 0);
                    }

                    // The extraction effect is created under this object and needs the card piece
                    // prefab.
                    GameObject objCardPiece = AssetObject.CreateGameObject(stringCardPiecePrefab, this.transform, true, Vector3.one);
                    CardPieceExtract cardPieceExtract = objCardPiece.GetComponent<CardPieceExtract>();
                    if (cardPieceExtract != null)
                    {
                        SoulPieceInventory soulPieceInventory = NetworkSession.Instant.Data.Account.SoulPieceInventory;
                        SoulPieceGroup soulPieceGroup = soulPieceInventory.GetPieceGroup(monsterCard);
                        cardPieceExtract.PlayCardPiece(this, soulPieceGroup, monsterCard, newMon, newCombine);
                        // Registers this scene so CardPieceExtractComplete runs when the effect
                        // ends.
                        cardPieceExtract.SetManager(this);
                    }
                    return true;
                }
            }
        }


        // 아이템을 출력.
        ItemData item = null;
        // Drains the item queue; null entries are skipped but still taken off.
        while(NetworkSession.Instant.Data.BattleData.PopItemData(ref item))
        {
            if (item != null)
            {
                ItemCardUpgrade itemCardUpgrade = null;
                NetworkSession.Instant.Data.BattleData.PopItemCardUpgrade(item.ID, ref itemCardUpgrade);
                if (itemCardUpgrade != null)
                {
                    ui.InsertCard(item);
                    ui.SetUpgrade(item);
                }
                else
                {
                    ui.InsertCard(item);
                    // An item with a count of 1 is flagged as new.
                    if (item.Count == 1)
                    {
                        ui.SetNewCard(item);
                    }
                }
            }
        }

        // 펫을 출력.
        SoulCardData monster = null;
        // Drains the monster card queue; each is flagged as an upgrade or as new.
        while (NetworkSession.Instant.Data.BattleData.PopMonsterCard(ref monster))
        {
            if (monster != null)
            {
                MonsterCardUpgrade monsterUpgrade = null;
                NetworkSession.Instant.Data.BattleData.PopMonsterCardUpgrade(monster.ID, ref monsterUpgrade);
                if (monsterUpgrade != null)
                {
                    ui.InsertCard(monster);
                    ui.SetUpgrade(monster);
                }
                else
                {
                    ui.InsertCard(monster);
                    ui.SetNewCard(monster);
                }
            }
        }

        // The result reflects everything the UI holds, including cards shown before this call.
        return (ui.GetCardCount() > 0);
    }

    /// <summary>
    /// True until a result packet fails to send. While false, ExitScene sends nothing more and only
    /// moves the pending destination, and the reconnect path sets it back.
    /// </summary>
    bool isExitScene = true;

    /// <summary>
    /// 씬 켜고 끄기.
    /// </summary>
    /// <param name="stateType">상태 타입.</param>
    protected void ExitScene(CinemaData.StateTypes stateType)
    {
        // 반복 호출 방지.
        if (isExitScene)
        {
            // With a PVP stateType this overload sends no result; the two-argument overload sends
            // a PvP result. Tutorial and simulation send nothing and keep the battle memory.
            logic.Stop();
            NetworkSession.Instant.Data.CinemaData.StateType = stateType;
            if ((Tutorial.Instant.IsPlaying == false) && (BattleSword.IsSimulation == false))
            {
                if (BattleType == BattleTypes.PVP)
                {
                }
                else
                {
                    if (stateType == CinemaData.StateTypes.Break)
                    {
                        if (IsTower())
                        {
                            // A failed send leaves this false, so the scene stays and the blind
                            // locks until reconnect resends.
                            isExitScene = BattlePacketManager.Instant.SendTowerResult(false);
                        }
                        else
                        {
                            isExitScene = BattlePacketManager.Instant.SendSpotResult(false);
                        }
                    }
                }

                // Memory and log are cleared only after a send succeeds or no send was needed.
                if (isExitScene)
                {
                    BattleMemory.Instant.Reset();
                    BattleLogData.Instant.Clear(true);
                }
            }
        }

        if (isExitScene)
        {
            GuiFrame.Instant.SceneChange(BattleSword.Scene.DirectorScene);
        }
        else
        {
            // The destination is kept for NetworkReconnectedEx, and the locked blind blocks input
            // in the meantime.
            exitScene = BattleSword.Scene.DirectorScene;
            GuiFrame.Instant.Component<UIBlind>().Lock();
        }
    }

    /// <summary>
    /// 씬 켜고 끄기.
    /// </summary>
    /// <param name="stateType">상태 타입.</param>
    /// <param name="moveScene">이동 씬.</param>
    protected void ExitScene(CinemaData.StateTypes stateType, BattleSword.Scene moveScene)
    {
        // 반복 호출 방지.
        if (isExitScene)
        {
            // Same flow as the one-argument form, plus a PvP result for a broken-off PVP battle
            // and a chosen destination.
            logic.Stop();
            NetworkSession.Instant.Data.CinemaData.StateType = stateType;
            if ((Tutorial.Instant.IsPlaying == false) && (BattleSword.IsSimulation == false))
            {
                if (BattleType == BattleTypes.PVP)
                {
                    if (stateType == CinemaData.StateTypes.Break)
                    {
                        isExitScene = BattlePacketManager.Instant.SendPvpResult(false);
                    }
                }
                else
                {
                    if (stateType == CinemaData.StateTypes.Break)
                    {
                        if (IsTower())
                        {
                            isExitScene = BattlePacketManager.Instant.SendTowerResult(false);
                        }
                        else
                        {
                            isExitScene = BattlePacketManager.Instant.SendSpotResult(false);
                        }
                    }
                }
                if (isExitScene)
                {
                    BattleMemory.Instant.Reset();
                    BattleLogData.Instant.Clear(true);
                }
            }
        }
        if (isExitScene)
        {
            GuiFrame.Instant.SceneChange(moveScene);
        }
        else
        {
            exitScene = moveScene;
            GuiFrame.Instant.Component<UIBlind>().Lock();
        }
    }

    #region NetworkSystem_function

    /// <summary>
    /// 결과를 보고 받음 성공하면 보상을 해준다.
    /// </summary>
    /// <param name="Protocol">결과 보고.</param>
    void Handlers_spot_result_event(rs_spot_result Protocol)
    {
        // A received spot result counts as the reward having arrived.
        ReceiveSpotReward(true);
    }

    void HandleSessionEventrs_monster_kill_event(rs_monster_kill Protocol)
    {
        // The pending packet is cleared before the subclass handles the kill, so a reconnect does
        // not resend it.
        BattlePacketManager.Instant.Clear();

        ReceiveMonsterKill();
        
        // With false, UpdatePotion changes nothing.
        UpdatePotion(false);

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iPhone, if the memory check fails, animation receivers are cleared and unused
            // assets unloaded between waves.
            if (ResourceManager.Instant.CheckMemory() == false)
            {
                AnimationEventReceiver.Clear();
                Resources.UnloadUnusedAssets();
            }
        }
    }

    void HandleSessionEventrs_char_level_up_event(rs_char_level_up Protocol)
    {
        // The flag is set before ReceiveLevelUp so code reached from there sees the level-up.
        NetworkSession.Instant.Data.Account.AvatarData.CharacterLevelUP = true;

        ReceiveLevelUp();
    }
    
    void HandleSessionEventrs_item_use_event(rs_item_use Protocol)
    {
        // Tutorial and live play already applied the potion in StartItemUse, so only simulation
        // builds the item from its table index and applies it here.
        if (Tutorial.Instant.IsPlaying)
        {
            // 튜토리얼 사용.
        }
        else
        {
            if (BattleSword.IsSimulation)
            {
                var itemFactor = NetworkSession.Instant.Data.Account.ItemInventory.CreateItemFactor(Protocol.itemIndex, 0, 1, 1, 1, 0, 0, false);
                var itemData = NetworkSession.Instant.Data.Account.ItemInventory.CreateItemData(-1, Protocol.itemIndex, itemFactor);
                ReceiveItemUse(itemData);
            }
            else
            {
                // 실제 게임.
                // 패킷 예외나 패킷 지연 등으로 처리할 수 없는 경우도 있으니 방치.
            }
        }
    }

    void HandleSessionEventrs_combine_piece_event(rs_combine_piece Protocol)
    {
        ReceiveCombinePiece(Protocol);
    }

    void Handlers_force_disconnect_event(rs_force_disconnect Protocol)
    {
        // A forced disconnect pauses the battle behind the pause menu.
        battleTimer.Pause();
        ui.ShowPauseMenu();
    }

    void Handlers_logout_event(rs_logout Protocol)
    {
        battleTimer.Pause();
        ui.ShowPauseMenu();
    }

    void Handlers_error_event(rs_error Protocol)
    {
        // Only the listed command codes show the notice; CreatedDialogBoxNotify then closes it and
        // leaves for the world map. Any other code is ignored here.
        if (Protocol.cmd == 12 || Protocol.cmd == 14 ||
            Protocol.cmd == 15 || Protocol.cmd == 24 || Protocol.cmd == 55 || Protocol.cmd == 14 ||
            Protocol.cmd == 51 || Protocol.cmd == 12)
        {
            string title = Localization.instance.Get("10310");
            string message = Localization.instance.Get("10311");

            GuiDialogBox.Instant.ShowGuiDialogBoxNotify(this, title, message);
        }
    }


    void HandleSessionEventrs_direct_buy_event(rs_purchase_item Protocol)
    {
        // Currencies are refreshed after every purchase response.
        var account = NetworkSession.Instant.Data.Account;
        if (account != null)
        {
            ui.SetUserInformation(account.Ruby, account.Gold, account.Diamond);
        }

        // A rebirth purchase restarts play: the playing flag is set, the timer resumed, the menu
        // and HP warning hidden, the continue counted, then the subclass revives.
        if (Protocol.shopIndex == (int)ShopTableData.ShopIndexes.BUY_BATTLE_REBIRTH)
        {
            gamePlaying = true;

            battleTimer.Resume();

            ui.HidePauseMenu();
            ui.SetActiveHPWarning(false);

            BattleLogData.Instant.AddGameContinueCount();
            StartCoroutine(StartBattleContinue());
        }

        // The potion counts are set to the inventory's after every direct purchase, not only after a revival.
        ReChargePortion();
    }

    public abstract IEnumerator StartBattleContinue();

    /// <summary>
    /// 포션을 충전 시켜줌.
    /// </summary>
    public void ReChargePortion()
    {
        // Each potion display shows the count of the first stocked kind, normal before plus: with
        // 0 normal and 4 plus mana, it shows 4. If neither is in stock the number is left
        // unchanged.
        int[] manaItemIndexs = { (int)ItemTableData.PresetIndexes.MANA_POTION, (int)ItemTableData.PresetIndexes.PLUS_MANA_POTION };
        foreach (int manaItemIndex in manaItemIndexs)
        {
            ItemData item = GetPlayerAccount().ItemInventory.FindDataByTableIndex(manaItemIndex);
            if (item != null && item.Count > 0)
            {
                ui.SetManaPotion(item.Count);
                break;
            }
        }

        int[] healthItemIndexs = { (int)ItemTableData.PresetIndexes.HEALTH_POTION, (int)ItemTableData.PresetIndexes.PLUS_HEALTH_POTION };
        foreach (int healthItemIndex in healthItemIndexs)
        {
            ItemData item = GetPlayerAccount().ItemInventory.FindDataByTableIndex(healthItemIndex);
            if (item != null && item.Count > 0)
            {
                ui.SetHealthPotion(item.Count);
                break;
            }
        }
    }


    /// <summary>
    /// 아이템 사용 이벤트 수신.
    /// </summary>
    /// <param name="item">아이템 데이터.</param>
    public void ReceiveItemUse(ItemData item)
    {
        // Applies a potion to the player. The first option value is a flat amount for Health and
        // ManaPlus and a rate input for HealthRate and ManaRate. Each kind lowers its UI count by
        // one and shows a heal number.
        if (item != null)
        {
            ItemPotionData potion = item as ItemPotionData;
            if (potion != null)
            {
                PlayerCharacter player = logic.GetPlayerCharacter();
                if (player != null)
                {
                    int value = potion.Spec.optionValues[0];

                    if (potion.PotionType == ItemPotionData.PotionTypes.Health)
                    {
                        player.SetDamageHealth(value);
                        this.ui.AddPlayerStatus(player, true);
                        this.ui.AddHealthPotion(-1);
                        this.ui.ShowBattleNumber(GuiBattleNumber.FontTypes.HealthHealNormal, player, value, false);
                        player.ShowPotionEffect(true);
                    }
                    else if (potion.PotionType == ItemPotionData.PotionTypes.HealthRate)
                    {
                        // The rate is converted to an amount against the player's default health.
                        value = BattleCalculator.GetPotionValule(player.DefaultHealth, value);

                        player.SetDamageHealth(value);
                        this.ui.AddPlayerStatus(player, true);
                        this.ui.AddHealthPotion(-1);
                        this.ui.ShowBattleNumber(GuiBattleNumber.FontTypes.HealthHealNormal, player, value, false);
                        player.ShowPotionEffect(true);
                    }
                    else if (potion.PotionType == ItemPotionData.PotionTypes.ManaPlus)
                    {
                        player.SetDamageMana(value);
                        this.ui.AddPlayerStatus(player, false);
                        this.ui.AddManaPotion(-1);
                        this.ui.UpdatePlayerSkill();
                        this.ui.ShowBattleNumber(GuiBattleNumber.FontTypes.ManaHealNormal, player, value, false);
                        player.ShowPotionEffect(false);
                   }
                    else if (potion.PotionType == ItemPotionData.PotionTypes.ManaRate)
                    {
                        // Mana rates are based on the avatar's mana stat.
                        value = BattleCalculator.GetPotionValule(player.AvatarData.Ability.mana, value);

                        player.SetDamageMana(value);
                        this.ui.AddPlayerStatus(player, false);
                        this.ui.AddManaPotion(-1);
                        this.ui.UpdatePlayerSkill();
                        this.ui.ShowBattleNumber(GuiBattleNumber.FontTypes.ManaHealNormal, player, value, false);
                        player.ShowPotionEffect(false);
                    }

                    // Item buttons are re-enabled after any potion from the listed kinds is
                    // applied.
                    this.ui.EnableItemButtons();
                }
            }
        }

        if (Tutorial.Instant.IsPlaying)
        {
            TutorialUseItemFinish();
        }

        // The battle always moves on, even when the item was null or not a potion.
        logic.BattleNext();
    }

    /// <summary>
    /// 튜토리얼 아이템 어택이 완료.
    /// </summary>
    protected virtual void TutorialUseItemFinish()
    {

    }
    #endregion NetworkSystem_function

    #region System_Function

    /// <summary>
    /// 패배.
    /// </summary>
    protected void PlayGameOverSound()
    {
        JukeBox.Instant.Play("Mission_Fail_02", false);
    }

    /// <summary>
    /// 승리.
    /// </summary>
    protected void PlayGameClearSound()
    {
        // The spot-clear achievement is sent with level, job and LatestPoint's spot index before
        // the sound plays.
        int level = NetworkSession.Instant.Data.Account.AvatarData.Spec.level;
        int spotIndex = NetworkSession.Instant.Data.LatestPoint.spotIndex;
        AvatarData.JobType job = NetworkSession.Instant.Data.Account.AvatarData.Job;

        ScriptSingleton<AchievementManager>.Instant.SendAchievement(AchievementData.DataTypes.SpotClear, job, level, spotIndex);

        JukeBox.Instant.Play("Mission_Success_01", false);
    }

    public override bool PushedAndroidBackButton()
    {
        // During the tutorial the key is refused with false.
        if(Tutorial.Instant.IsPlaying)
        {
            return false;
        }

        // Back is only handled while the GUI camera is on; true is returned either way.
        if (GuiFrame.Instant.Camera.enabled)
        {
            PushedBackButton();
        }

        return true;
    }

    string GetAutomaticPlayKey()
    {
        string nickName = NetworkSession.Instant.Data.Account.Nickname;
        string job = NetworkSession.Instant.Data.Account.AvatarData.Job.ToString();

        // The key includes nickname and job, so each character job keeps its own auto-play
        // setting.
        string strKey = string.Format("BattleScene_Auto({0}/{1})", nickName, job);
        return strKey;
    }

    string GetAutomaticSkillKey()
    {
        string nickName = NetworkSession.Instant.Data.Account.Nickname;
        string job = NetworkSession.Instant.Data.Account.AvatarData.Job.ToString();

        string strKey = string.Format("BattleScene_AutoSkill({0}/{1})", nickName, job);
        return strKey;
    }

    void DestroyGUI()
    {
        // Only the component is destroyed; ui still holds the destroyed reference afterwards.
        if (ui != null)
        {
            Destroy(ui);
        }
    }

    /// <summary>
    /// Initialize UI.
    /// </summary>
    protected void InitUI()
    {
        // Needs the account, the UI and the battle count; the mission line appears only when both
        // area and spot are found.
        var account = NetworkSession.Instant.Data.Account;
        if (account != null)
        {
            ui.SetUserInformation(account.Ruby, account.Gold, account.Diamond);

            AreaData areaData = GetAreaData();
            SpotData spotData = GetSpotData();
            if (areaData != null && spotData != null)
            {
                // Tower battles show the spot's title, others the area's; both use the spot's
                // step.
                if (IsTower())
                {
                    ui.SetMissionInformation(spotData.MainTitle, spotData.ViewStep);
                }
                else
                {
                    ui.SetMissionInformation(areaData.MainTitle, spotData.ViewStep);
                }

                // Shows the cached count, so GetBattleCount must have run before this or 0 is
                // shown.
                ui.SetBattleProgress(this.battleCount);
            }
        }
        // Simulation shows the current states with no level locks.
        if (BattleSword.IsSimulation)
        {
            ui.SetSpeedUp(battleTimer.IsFast());
            ui.SetAutomaticPlay(this.automaticPlay);
            ui.SetAutomaticSkill(this.automaticSkill);
        }
        else
        {
            // The speed button is only usable when LatestPoint allows speed-up.
            if (NetworkSession.Instant.Data.LatestPoint.speedUp)
            {
                ui.SetSpeedUp(battleTimer.IsFast());
            }
            else
            {
                ui.DisuseSpeedButton();
            }

           // Players at or above each unlock level see their saved state; those below get a locked
           // button.
           if (account.AvatarData.Spec.level >= ScriptSingleton<PlayerSetting>.Instant.GetAutoButtonLevel())
            {
                ui.SetAutomaticPlay(this.automaticPlay);
            }
            else
            {
                ui.LockAutoButton(true);
            }

            if (account.AvatarData.Spec.level >= ScriptSingleton<PlayerSetting>.Instant.GetAutoButtonSkillLevel())
            {
                ui.SetAutomaticSkill(this.automaticSkill);
            }
            else
            {
                ui.LockAutoButtonSkill(true);
            }
        }
        // The UI is told the battle type last, after the other settings.
        ui.SetBattleType(BattleType);
    }

    #endregion System_Function

    #region GuiDialogBoxNotifyManager_impl

    public void CreatedDialogBoxNotify(GuiDialogBoxNotify dialogBox)
    {
        StartCoroutine(TerminateScene(dialogBox));
    }

    IEnumerator TerminateScene(GuiDialogBoxNotify dialogBox)
    {
        // The notice stays up for three seconds before the scene leaves for the world map.
        yield return new WaitForSeconds(3f);
        dialogBox.Clear();

        GuiFrame.Instant.SceneChange(BattleSword.Scene.WorldMapScene);
    }

    #endregion

    #region GuiDialogBoxConfirmManager

    public void PushedDialogBoxConfirm()
    {
        // Marks the return to the arena before the broken-off exit to arena select.
        NetworkSession.Instant.Data.BattleData.HuntingSceneToArena = true;

        ExitScene(CinemaData.StateTypes.Break, BattleSword.Scene.ArenaSelectScene);
    }
    #endregion

    protected override void NetworkDisconnected()
    {
        // Only PVP reacts to a drop, and only when no exit is pending; the blind locks while
        // reconnecting.
        if (BattleType == BattleTypes.PVP)
        {
            if (isExitScene)
            {
                GuiFrame.Instant.Component<UIBlind>().Lock();
                NetworkSession.Instant.StartReconnect(true);
            }
        }
    }

    protected override void NetworkReconnected()
    {
        StartCoroutine(NetworkReconnectedEx());
    }
    
    IEnumerator NetworkReconnectedEx()
    {
        // Waits a second after reconnecting before acting.
        yield return new WaitForSeconds(1.0f);

        if (BattleType == BattleTypes.PVP)
        {
            // A PVP battle with no pending exit asks for confirmation and then leaves to arena
            // select; one with a pending exit allows sending again and leaves at once.
            if (isExitScene)
            {
                GuiFrame.Instant.Component<UIBlind>().Unlock();
                string title = Localization.instance.Get("10310");
                string message = Localization.instance.Get("10311");
                string ok = Localization.instance.Get("10049");

                GuiDialogBox.Instant.ShowGuiDialogBoxConfirm(this, title, message, ok);
            }
            else
            {
                isExitScene = true;
                PushedDialogBoxConfirm();
            }
        }
        else
        {
            // Other battle types resend the packet that was pending when the connection dropped.
            if (BattlePacketManager.Instant.IsExistBattlePacket() == true)
            {                                                
                BattlePacket battlePacket = BattlePacketManager.Instant.GetBattlePacket();
                var monsterKillPacket = battlePacket as BattleMonsterKillPacket;
                if (monsterKillPacket != null)
                {
                    // With a battle count of 5 and wave index 2, 3 remain; if the battle data
                    // holds 3 battle IDs, play goes on locally, otherwise the kill is sent again.
                    int remainBattleCount = battleCount - monsterKillPacket.spotWaveIndex;
                    bool battleClear = remainBattleCount == NetworkSession.Instant.Data.BattleData.GetBattleIDCount();
                    if (battleClear == true)
                    {
                        BattleReconnectContinuePlay();
                    }
                    else
                    {
                        NetworkSession.Instant.On_rq_monster_kill(monsterKillPacket);

                    }
                }

                var spotResultPacket = battlePacket as BattleSpotResultPacket;
                if (spotResultPacket != null)
                {
                    // A clear result is only resent, with no scene change, so the reward screen
                    // can arrive.
                    if (spotResultPacket.clear == true)
                    {
                        // 클리어 보상을 받지 않은 상태이기 때문에 창은 닫히지 않은 상태를 유지해야 한다.
                        NetworkSession.Instant.On_rq_spot_result(spotResultPacket);
                    }
                    else
                    {
                        // A resent non-clear result that is accepted clears memory and log, then
                        // leaves for the stored destination.
                        if (NetworkSession.Instant.On_rq_spot_result(spotResultPacket))
                        {
                            BattleMemory.Instant.Reset();
                            BattleLogData.Instant.Clear(true);
                            GuiFrame.Instant.SceneChange(exitScene);
                        }
                    }
                }
            }
        }
    }
    
    protected abstract void BattleReconnectContinuePlay();

    /// <summary>
    /// Pauses or resumes only the battle timer; the UI is not changed.
    /// </summary>
    void PauseGame(bool paused)
    {
        if (paused)
        {
            battleTimer.Pause();
        }
        else
        {
            battleTimer.Resume();
        }
    }
}
