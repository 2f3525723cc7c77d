/*
 * Runs a test battle scene in which a monster picked from a list is spawned and fought over and
 * over, with both sides kept alive. Start loads three spawn-point prefabs, then builds the UI,
 * battle logic, looping world, player, combo and the monster picker from the BS_MOB_INFO table, in
 * that order. Clicking a list entry sets selectedMonsterIndex, and screen touches then drive
 * battleState: Standing spawns the monster and runs the world, StoppedLoopWorld moves to
 * WaitingBattle, and the next touch starts Battle. Pets are summoned or swapped through the slot
 * buttons, and F8 toggles the picker while F9 lets the current monster die.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 몬스터 조각 테스트를 위한 씬 스크립트.
/// </summary>
public sealed class DevelopTestMissionScene : BattleScene, LoopWorldManager {
	/// <summary>
	/// 전투 상태객체.
	/// </summary>
	private BattleState battleState;
	/// <summary>
	/// 현재 소환수 슬롯 종류.
	/// </summary>
	private AvatarData.MonsterSlot currentSlot;
	/// <summary>
	/// 소환수가 출발하는 위치.
	/// </summary>
	private GameObject petPosition;
	/// <summary>
	/// 캐릭터가 출발하는 위치.
	/// </summary>
	private GameObject playerPosition;
	/// <summary>
	/// 몬스터가 출발하는 위치.
	/// </summary>
	private GameObject monsterPosition;
	/// <summary>
	/// 현재 등장한 소환수.
	/// </summary>
	private MonsterCharacter petCharacter;
	/// <summary>
	/// 유저 캐릭터.
	/// </summary>
	private PlayerCharacter playerCharacter;
	/// <summary>
	/// 몬스터 캐릭터.
	/// </summary>
	private MonsterCharacter monsterCharacter;
	/// <summary>
	/// 몬스터 종류 리스트.
	/// </summary>
	private List<MonsterData> petList = new List<MonsterData>();
	/// <summary>
	/// 현재 선택한 몬스터 인덱스.
	/// </summary>
	private int selectedMonsterIndex = -1;
	/// <summary>
	/// 몬스터 리스트 오브젝트.
	/// </summary>
	private GameObject monsterListObject;
	/// <summary>
	/// 현재 선택한 테이블 몬스터.
	/// </summary>
	private UILabel selectLabel;
	/// <summary>
	/// 몬스터 사망 여부.
	/// </summary>
	private bool monsterDie = false;
	/// <summary>
	/// 배틀로직객체.
	/// </summary>
	private LoopWorld world;
	/// <summary>
	/// 라이팅 효과적용.
	/// </summary>
	private Lighting lighting;
	/// <summary>
	/// 카메라워크.
	/// </summary>
	private CameraWork cameraWork;
	/// <summary>
	/// 카메라
	/// </summary>
	protected override Camera Camera {
		get {
			return cameraWork.Camera;
		}
	}
	/// <summary>
	/// 배틀 종류 (PVP or PVE).
	/// </summary>
	protected override BattleTypes BattleType {
		get {
			return BattleTypes.PVE;
		}
	}

	/// <summary>
	/// initialize.
	/// </summary>
	private void Awake() {
		// battleState is created only when initialization succeeds; every state check and change
		// below reads it.
		if (BattleSword.Initialize(BattleSword.Scene.DevelopTestMissionScene)) {
			if (BattleSword.IsSimulation) {
				// In simulation mode the session's latest point is set to fixed world, area and
				// spot values before the scene builds anything.
				MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.worldIndex = 5;
				MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.AreaIndex = 1530;
				MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.spotIndex = 531;
			}
			battleState = new BattleState();
		}
	}

	/// <summary>
	/// 삭제.
	/// </summary>
	private void OnDestroy() {
		SceneEnd();
	}

	/// <summary>
	/// 에셋을 로딩한뒤에 오브젝트들을 생성해 시작한다.
	/// Start coroutine.
	/// </summary>
	private IEnumerator Start() {
		var enemyPositionPath = "WORLD/MISSION/Common/Mission_Monster_Point.prefab";
		var playerPositionPath = "WORLD/MISSION/Common/Mission_Avatar_Point.prefab";
		var monsterPositionPath = "WORLD/MISSION/Common/Mission_Pet_Point.prefab";
		MonoSingleton<AssetLoader>.Instant.AddLoadList(enemyPositionPath);
		MonoSingleton<AssetLoader>.Instant.AddLoadList(playerPositionPath);
		MonoSingleton<AssetLoader>.Instant.AddLoadList(monsterPositionPath);
		// StartLoading is polled once per frame until it returns false; only then are the three
		// spawn-point objects created from the queued paths.
		while (MonoSingleton<AssetLoader>.Instant.StartLoading()) { yield return null; }
		petPosition = AssetObject.CreateGameObject(monsterPositionPath);
		playerPosition = AssetObject.CreateGameObject(playerPositionPath);
		monsterPosition = AssetObject.CreateGameObject(enemyPositionPath);
		SceneStart();
		CreateUI(GetBattleCount(), automaticPlay);
		// The UI must report ready before CreateLogic, because the world, player, pet and monster
		// setup all pass logic and call into ui.
		while (!ui.IsReady) { yield return null; }
		// CreateLogic runs before CreateWorld and CreatePlayer since both hand logic to the
		// objects they create.
		CreateLogic();
		CreateWorld();
		CreatePlayer();
		InitPetIcon(GetPlayerAvatarData());
		CreateCombo(TouchComboCtrl.ComboTypes.Mission);
		ui.ShowComboGauge(true);
		UpdatePotion(true);
		SceneShow();
		InitUI();
		InitList();
		ui.EnableMissionInformation(true);
	}

	/// <summary>
	/// Update 처리.
	/// </summary>
	private void Update() {
		// F8 shows or hides the monster picker once InitList has found it.
		if (Input.GetKeyUp(KeyCode.F8) && monsterListObject != null) {
			monsterListObject.SetActive(!monsterListObject.activeSelf);
		}
		if (Input.GetKeyUp(KeyCode.F9)) {
			// F9 switches off the health refill in BattleHitNotify so the current monster can die;
			// CreateMonsterData clears the flag for the next monster.
			monsterDie = true;
		}
		UpdateKey();
		UpdateAutomatic(false);
	}

	/// <summary>
	/// 분신 버튼을 누름.
	/// </summary>
	public override bool PushedPetSlotButton(AvatarData.MonsterSlot slot) {
		// A pet change is refused while fighting, running or after game over, so the previous
		// state stays untouched.
		if (battleState.CurrentState == BattleState.StateTypes.Battle || battleState.CurrentState == BattleState.StateTypes.Running || battleState.CurrentState == BattleState.StateTypes.GameOver) {
			return false;
		}
		// On a swap with a pet already out, DestroyPet only starts its smoke effect and stores the
		// new slot. CharacterRemoved later clears petCharacter and calls this method again, which
		// then takes the creation branch for the stored slot.
		battleState.ChangeState(BattleState.StateTypes.ChangePet);
		if (petCharacter == null) {
			if (CreatePet(slot)) {
				currentSlot = slot;
				return true;
			}
		} else if (DestroyPet(currentSlot, false)) {
			currentSlot = slot;
			return true;
		}
		// Either step failed, so the ChangePet state set above is undone.
		battleState.RevertState();
		return false;
	}

	/// <summary>
	/// 자동시전 설정.
	/// </summary>
	public override void EnableAutomaticPattern(bool playPattern) {
		if (playPattern) {
			// playerCharacter is used without a null check, so this needs CreatePlayer to have
			// run; the pet is optional.
			playerCharacter.PlayPattern();
		} else {
			playerCharacter.StopPattern();
		}
		if (petCharacter != null) {
			if (playPattern) {
				petCharacter.PlayPattern();
			} else {
				petCharacter.StopPattern();
			}
		}
	}

	/// <summary>
	/// 화면을 누름.
	/// </summary>
	public override bool TouchScreen(bool autoTouch) {
		// In Standing a touch spawns the selected monster and starts the run. If the pet is not
		// ready, PlayNextBattle returns false and the state becomes WaitingPet, so a later touch
		// retries the run.
		if (battleState.CurrentState == BattleState.StateTypes.Standing) {
			if (CreateMonster()) {
				ui.EnableMonsterBoard(false, false);
				if (PlayNextBattle()) {
					battleState.ChangeState(BattleState.StateTypes.Running);
				} else {
					battleState.ChangeState(BattleState.StateTypes.WaitingPet);
				}
			}
		} else if (battleState.CurrentState == BattleState.StateTypes.WaitingPet) {
			if (PlayNextBattle()) {
				battleState.ChangeState(BattleState.StateTypes.Running);
			}
		} else if (battleState.CurrentState == BattleState.StateTypes.Running) {
			// ignored.
		} else if (battleState.CurrentState == BattleState.StateTypes.ChangePet) {
			// Once the new pet reports ready, the state before ChangePet is restored and the touch
			// is handled again for that state.
			if (petCharacter != null && petCharacter.IsReady()) {
				if (battleState.RevertState()) {
					TouchScreen(autoTouch);
					return false;
				}
			}
		} else if (battleState.CurrentState == BattleState.StateTypes.WaitingBattle) {
			// WaitingBattle is entered from StoppedLoopWorld when the run ends; this touch hides
			// the board and starts the fight.
			ui.EnableMonsterBoard(false, true);
			logic.BattleStart(true, false);
			battleState.ChangeState(BattleState.StateTypes.Battle);
		} else if (battleState.CurrentState == BattleState.StateTypes.Battle) {
			base.TouchScreen(autoTouch);
		} else if (battleState.CurrentState == BattleState.StateTypes.GameOver) {
			// ignored.
		} else if (battleState.CurrentState == BattleState.StateTypes.LevelUp) {
			// ignored.
		} else if (battleState.CurrentState == BattleState.StateTypes.DropItem) {
			// ignored.
		} else if (battleState.CurrentState == BattleState.StateTypes.DropItemDelay) {
			// ignored.
		} else if (battleState.CurrentState == BattleState.StateTypes.GameClear) {
			// ignored.
		} else if (battleState.CurrentState == BattleState.StateTypes.GameWin) {
			// ignored.
		} else if (battleState.CurrentState == BattleState.StateTypes.GameExit) {
			// ignored.
		}
		return false;
	}

	/// <summary>
	/// 콤보 게이지가 Full 상태.
	/// </summary>
	public override bool IsFullComboGauge(LogicCharacter attacker, LogicCharacter target) {
		// The gauge counts as full whenever the combo button is pressed, so combos need no
		// charging here.
		return IsPushedComboButton();
	}

	/// <summary>
	/// 콤보가 진행 중일 경우.
	/// </summary>
	public override bool IsComboAttack() {
		return true;
	}

	/// <summary>
	/// 콤보 게이지 touch down.
	/// </summary>
	public override void StartComboInput(LogicCharacter target) {
		// The cast gives the null effect name a string type for var, and StartCombo receives no
		// effect.
		var effectName = (string)null;
		StartCoroutine(StartCombo(false, false, target, effectName));
	}

	/// <summary>
	/// 캐릭터가 사망.
	/// </summary>
	public override void CharacterDead(LogicCharacter character) {
		// Player death ends the battle as a loss.
		if (character.Type == LogicCharacterType.Player) {
			// 종료.
			logic.BattleEnd(false);
		} else if (character.Type == LogicCharacterType.Monster) {
			// 자신(펫)에 의해 사망할 경우.
			if (character.Owner != null && character.Owner.Type == LogicCharacterType.Player) {
				// A monster owned by the player is the pet, so it is removed right away; rightNow
				// skips the battle-phase check in DestroyPet.
				DestroyPet(currentSlot, true);
			}
		}
	}

	/// <summary>
	/// 캐릭터가 화면에서 제거.
	/// </summary>
	public override void CharacterRemoved(LogicCharacter character) {
		// Only the player's pet is handled; its logic entry is removed, and during a pet change
		// the pending slot is summoned.
		if (character.Type == LogicCharacterType.Monster && character.Owner != null && character.Owner.Type == LogicCharacterType.Player) {
			logic.RemoveLogicCharacter(character);
			if (battleState.CurrentState == BattleState.StateTypes.ChangePet) {
				petCharacter = null;
				if (!PushedPetSlotButton(currentSlot)) {
				}
			}
		}
	}

	/// <summary>
	/// 콤보게이지 채움.
	/// </summary>
	public override void FillComboGauge(LogicCharacter attacker, LogicCharacter defender, int damage, float ratio, int value) {
		// Damage may arrive signed, so its absolute value is used, and zero damage adds only what
		// GetHyperPoint derives from ratio and value.
		var abDamage = Mathf.Abs(damage);
		if (attacker.Type == LogicCharacterType.Player) {
			var point = 0;
			if (abDamage != 0) {
				// Player as attacker: points come from damage dealt against the defender's full
				// health.
				point = touchCombo.GetCriticalPointAttack(abDamage, defender.DefaultHealth);
			}
			point = BattleCalculator.GetHyperPoint(point, ratio, value);
			ui.AddComboGauge(point);
		} else if (defender.Type == LogicCharacterType.Player) {
			var point = 0.0f;
			if (abDamage != 0) {
				// Player as defender: a float point from damage taken against the player's full
				// health.
				point = touchCombo.GetCriticalPointPlayerDamaged(abDamage, defender.DefaultHealth);
			}
			point = BattleCalculator.GetHyperPoint(point, ratio, value);
			ui.AddComboGauge(point);
		}
	}

	/// <summary>
	/// 전투가 종료.
	/// </summary>
	public override void BattleFinish(bool win) {
		// The win flag is not read; every finish goes to GameClear.
		battleState.ChangeState(BattleState.StateTypes.GameClear);
		StartCoroutine(GameClear());
	}

	/// <summary>
	/// 전투 이어서 하기.
	/// </summary>
	public override IEnumerator StartBattleContinue() {
		// Continuing refills the pet to full health and shows its potion effect.
		if (petCharacter != null) {
			petCharacter.ShowPotionEffect(true);
			petCharacter.SetDamageHealth(petCharacter.DefaultHealth);
		}
		ui.ResetMonsterStatus(false);
		playerCharacter.PlayRebirthEffect();
		playerCharacter.PlayMotion(MotionData.MotionTypes.Stay);
		ui.ResetPlayerStatus();
		playerCharacter.Reset(1f);
		// The player is inserted back into the logic and, after a 0.2 second wait, the battle
		// begins and starts again before the previous state is restored.
		logic.InsertLogicCharacter(playerCharacter);
		yield return new WaitForSeconds(0.2f);
		logic.BattleBegin();
		logic.BattleStart(true, true);
		battleState.RevertState();
	}

	/// <summary>
	/// 전투 재접속 진행.
	/// </summary>
	protected override void BattleReconnectContinuePlay() {
		ReceiveMonsterKill();
	}

	/// <summary>
	/// 상대편을 처치함.
	/// </summary>
	public override void ReceiveMonsterKill() {
		// Returning to Standing lets the next touch spawn a new monster.
		battleState.ChangeState(BattleState.StateTypes.Standing);
	}

	/// <summary>
	/// 콤보 종료 됨.
	/// </summary>
	public override void ReceiveComboFinish(LogicCharacterType targetType, float comboValue, int armorCount) {
		ComboClear(targetType);
		// Each finished combo clears combo state for the target type and moves the logic to its
		// next step.
		logic.BattleNext();
	}

	/// <summary>
	/// 카메라 쉐이크.
	/// </summary>
	public override void CameraShake(string message) {
		// ignored.
	}

	/// <summary>
	/// 카메라 연출 시작.
	/// </summary>
	public override bool CameraStart(LogicCharacter character, SkillData skillData) {
		// No camera sequence is played for any skill.
		return false;
	}

	/// <summary>
	/// 카메라 연출 종료.
	/// </summary>
	public override void CameraEnd() {
		CheckBattleTimer();
	}

	/// <summary>
	/// 이동을 중지.
	/// </summary>
	public void StoppedLoopWorld() {
		// LoopWorldManager member: the run has stopped, so characters stand, the monster board
		// appears and the battle begins while waiting for a touch.
		if (petCharacter != null) {
			petCharacter.PlayMotion(MotionData.MotionTypes.Stay);
		}
		if (playerCharacter != null) {
			playerCharacter.PlayMotion(MotionData.MotionTypes.Stay);
		}
		ui.EnableMonsterBoard(true, true);
		logic.BattleBegin();
		battleState.ChangeState(BattleState.StateTypes.WaitingBattle);
	}

	/// <summary>
	/// 필드에서 삭제.
	/// </summary>
	public void RemovedCharacterFromWorld(BaseCharacter character) {
		// Destroys the whole GameObject of a character removed from the world; null is ignored.
		if (character != null) {
			Destroy(character.gameObject);
		}
	}

	/// <summary>
	/// 다음 전투를 진행함.
	/// </summary>
	private bool PlayNextBattle() {
		// A run starts only when the world is idle. A pet that is not ready blocks it, and with no
		// pet only the player runs.
		if (!world.IsPlaying) {
			if (petCharacter != null) {
				if (petCharacter.IsReady()) {
					petCharacter.PlayMotion(MotionData.MotionTypes.Run);
				} else {
					return false;
				}
			}
			playerCharacter.PlayMotion(MotionData.MotionTypes.Run);
			ui.NextBattle();
			world.Play();
			return true;
		}
		return false;
	}

	/// <summary>
	/// 몬스터 캐릭터를 만든다.
	/// </summary>
	private MonsterData CreateMonsterData(int tableIndex) {
		// Each new monster clears the F9 death flag, so it is kept alive again until F9 is
		// pressed.
		monsterDie = false;
		var elementIndex = ElementData.GetElementIndex(ElementTypes.None);
		var showLevel = 1;
		var monsterData = new MonsterData(tableIndex, elementIndex, showLevel);
		return monsterData;
	}

	/// <summary>
	/// 몬스터 캐릭터를 생성.
	/// </summary>
	private bool CreateMonster() {
		// Nothing spawns while the world runs or a monster is already out. selectedMonsterIndex
		// starts at -1 and only values above 0 pass, so a list entry must be clicked first.
		if (!world.IsPlaying && monsterCharacter == null) {
			if (selectedMonsterIndex > 0) {
				var monsterData = CreateMonsterData(selectedMonsterIndex);
				if (monsterData != null) {
					// Distance is a fixed 1.0 given to world.InsertCharacter.
					var distance = 1.0f;
					monsterCharacter = AssetObject.CreateComponent<MonsterCharacter>(string.Format("Monster({0})", monsterData.Name));
					if (monsterCharacter != null && monsterCharacter.CreateMonster(ScaleTypes.PVE, monsterData, logic, null, logic, 0)) {
						monsterCharacter.SetCoolTime();
						monsterCharacter.SetDefaultAnimation(MotionData.MotionTypes.Stay);
						monsterCharacter.ShowShadow(true);
						monsterCharacter.SetEventSound(false);
						monsterCharacter.EnableArrow(false);
						// Placed at the monster spawn point without taking its scale.
						ApplyLocation(monsterCharacter, monsterPosition, false);
						world.InsertCharacter(monsterCharacter, distance);
						logic.InsertLogicCharacter(monsterCharacter);
						ui.SetMonsterStatus(monsterCharacter, false, true);
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 펫 캐릭터를 생성.
	/// </summary>
	private bool CreatePet(AvatarData.MonsterSlot slot) {
		// A pet is created only at the start or end of a battle, with the world stopped and no pet
		// out.
		if (logic.IsEndBattle() || logic.IsBeginBattle()) {
			if (!world.IsPlaying && petCharacter == null) {
				var avatarData = GetPlayerAvatarData();
				if (avatarData != null) {
					var soulCardData = avatarData.GetSoulCardData(slot);
					if (soulCardData != null) {
						petCharacter = AssetObject.CreateComponent<MonsterCharacter>(string.Format("Pet({0})", soulCardData.Name));
						if (petCharacter != null) {
							// 생성 성공.
							if (petCharacter.CreateMonster(ScaleTypes.PVE, soulCardData.Data, logic, playerCharacter, logic, soulCardData.Spec.petClass)) {
								// The pet's pattern follows the current automaticSkill setting.
								EnableAutomaticPattern(automaticSkill);
								petCharacter.SetDefaultAnimation(MotionData.MotionTypes.Stay);
								petCharacter.EnableArrow(false);
								petCharacter.ShowShadow(true);
								petCharacter.SetEventSound(false);
								// The pet is hidden here; ShowWarpEffect below runs after it is
								// placed at its spawn point.
								petCharacter.Show(false);
								ApplyLocation(petCharacter, petPosition, false);
								petCharacter.ShowWarpEffect();
								logic.InsertLogicCharacter(petCharacter);
								ui.SetMonsterBoard(petCharacter, soulCardData, slot);
								ui.Summon(soulCardData, true);
								ui.ShowMonsterBoardArrow(soulCardData, true);
								return true;
							}
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 펫 캐릭터를 제거.
	/// </summary>
	/// <param name="rightNow">최대한 즉시 제거하기를 원할 경우 true.</param>
	private bool DestroyPet(AvatarData.MonsterSlot slot, bool rightNow) {
		// rightNow skips the battle-phase check; either way the pet must exist and be ready.
		if (rightNow || logic.IsEndBattle() || logic.IsBeginBattle()) {
			if (petCharacter != null && petCharacter.IsReady()) {
				var avatarData = GetPlayerAvatarData();
				if (avatarData != null) {
					var soulCardData = avatarData.GetSoulCardData(slot);
					if (soulCardData != null) {
						ui.Summon(soulCardData, false);
						ui.ShowMonsterBoardArrow(soulCardData, false);
					}
				}
				// Only the smoke effect starts here; petCharacter is cleared later in
				// CharacterRemoved.
				petCharacter.ShowSmokeEffect();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 캐릭터의 위치를 보정.
	/// </summary>
	private void ApplyLocation(BaseCharacter character, GameObject location, bool scale) {
		if (location != null) {
			// The spawn point's world position and rotation are applied; scale is copied only when
			// asked, as for the player.
			character.SetLocalPosition(location.transform.position);
			character.SetLocalRotation(location.transform.rotation.eulerAngles);
			if (scale) {
				character.SetLocalScale(location.transform.localScale);
			}
			// The character is parented under the spawn-point object.
			character.transform.parent = location.transform;
		}
	}

	/// <summary>
	/// 월드를 생성한다.
	/// </summary>
	private void CreateWorld() {
		// The world is built once, and only when spot data exists; the camera and lighting are
		// created only after world.Create succeeds.
		if (world == null) {
			var spotData = GetSpotData();
			if (spotData != null) {
				world = AssetObject.CreateComponent<LoopWorld>("[World] Battle");
				if (world != null) {
					// This scene is passed as the LoopWorldManager, which it implements through
					// StoppedLoopWorld and RemovedCharacterFromWorld.
					if (world.Create(this, spotData.Resource.worldPath, spotData.Resource.lightmapPath, spotData.Resource.skyboxPath, spotData.Resource.weatherPath)) {
						cameraWork = AssetObject.CreateComponent<CameraWork>();
						if (cameraWork != null) {
							if (cameraWork.Create(spotData.Resource.cameraPath)) {
								// The camera is tagged MainCamera only if its creation succeeds.
								cameraWork.SetTag("MainCamera");
							}
						}
						lighting = AssetObject.CreateComponent<Lighting>();
						if (lighting != null) {
							lighting.Create("WORLD/MISSION/Common/Mission_Light.prefab");
						}
						world.ShowBlock(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// 플레이어 캐릭터를 생성한다.
	/// </summary>
	private void CreatePlayer() {
		playerCharacter = AssetObject.CreateComponent<PlayerCharacter>();
		if (playerCharacter != null) {
			var avatarData = GetPlayerAvatarData();
			if (avatarData != null) {
				if (playerCharacter.CreateCharacter(avatarData, logic, LogicCharacterType.Player, logic)) {
					playerCharacter.SetDefaultAnimation(MotionData.MotionTypes.Stay);
					playerCharacter.EnableArrow(false);
					playerCharacter.ShowShadow(true);
					// The player is the one character placed with its spawn point's scale.
					ApplyLocation(playerCharacter, playerPosition, true);
					logic.InsertLogicCharacter(playerCharacter);
					ui.SetPlayerStatus(playerCharacter);
				}
			}
		}
	}

	/// <summary>
	/// 대미지 알림.
	/// </summary>
	/// <remarks>
	/// (상속처리) 플레이어 캐릭터의 생명력이 0이 될수 없도록 조절.
	/// </remarks>
	public override void BattleHitNotify(LogicCharacter attacker, LogicCharacter defender, SkillActiveData activeSkill, int damage, bool miss) {
		// Both branches run the base hit handling; without F9 both sides are then refilled to full
		// health after every hit.
		if (monsterDie) {
			base.BattleHitNotify(attacker, defender, activeSkill, damage, miss);
		} else {
			base.BattleHitNotify(attacker, defender, activeSkill, damage, miss);
			if (attacker != null) {
				// 어택커는 영원히 살려둔다.
				attacker.SetDamageHealth(attacker.DefaultHealth);
				// The attacker's mana is set to a fixed 10000 after each hit.
				attacker.SetDamageMana(10000);
			}
			if (defender != null) {
				// 디팬더는 영원히 살려둔다.
				defender.SetDamageHealth(defender.DefaultHealth);
			}
		}
	}

	/// <summary>
	/// 전투를 클리어하면 몬스터 처치를 알린다.
	/// </summary>
	private IEnumerator GameClear() {
		// After a 1.5 second delay, a living monster reference is cleared and a kill is sent;
		// ReceiveMonsterKill then returns the state to Standing.
		yield return new WaitForSeconds(1.5f);
		if (monsterCharacter != null) {
			ui.EnableMonsterBoard(true, true);
			monsterCharacter = null;
			MonoSingleton<NetworkSession>.Instant.Event.Call_rs_monster_kill(null);
		}
	}
	/// <summary>
	/// 셀렉트용 몬스터 리스트
	/// </summary>
	private void InitList() {
		// The picker's label shows the chosen entry and its item buttons send messages to this
		// scene.
		var objectPath = "Assets/BattleSword/Resource/AssetSource/Test/TestBattleMissionList.prefab";
		// 오브젝트.
		var uiObject = AssetObject.CreateGameObject(objectPath, MonoSingleton<GuiFrame>.Instant.Anchor.transform, Vector3.one);
		if (uiObject != null) {
			// The list is shifted 150 units left of where the prefab puts it.
			uiObject.transform.localPosition = Vector.X(uiObject.transform.localPosition, uiObject.transform.localPosition.x - 150);
			var mSelect = AssetObject.FindGameObject(uiObject, "SelectedMonster");
			selectLabel = mSelect.GetComponentInChildren<UILabel>();
			monsterListObject = AssetObject.FindGameObject("MonsterList");
			var gridObj = GlobalUtility.FindObjectByName(monsterListObject, "Grid");
			var GridWidget = GlobalUtility.FindObjectByName(gridObj, "Item");

			var buttonMsg = AssetObject.FindComponent<UIButtonMessage>(monsterListObject, "Item");
			// The item button's messages go to this scene object, where PushedButton reads the
			// clicked item's name.
			buttonMsg.target = gameObject;
			var uiGrid = gridObj.GetComponentInChildren<UIGrid>();
			var longNameTable = new Dictionary<int, string>();
			var tableData = MonoSingleton<Document>.Instant.Table;
			// for longname.
			{
				for (int i = 0, count = tableData.GetDataCount<BS_MOB_INFO>(); i < count; ++i) {
					var table = tableData.GetData<BS_MOB_INFO>(i);
					if (table != null) {
						// Entries read "index/localized name", which PushedButton later splits.
						// Dictionary.Add throws if two rows share an index.
						longNameTable.Add(table.index, string.Format("{0}/{1}", table.index, Localization.instance.Get(table.mobNameLoc.ToString())));
					}
				}
			}
			// add.
			while (longNameTable.Count > 0) {
				// find first.
				var minIndex = int.MaxValue;
				// Each pass scans all keys for the smallest, so rows are added in ascending index
				// order; keys {30, 5, 12} yield 5, 12, then 30.
				foreach (var key in longNameTable.Keys) {
					if (key < minIndex) {
						minIndex = key;
					}
				}
				if (longNameTable.ContainsKey(minIndex)) {
					// The template "Item" is cloned under the grid, and its label text and object
					// name both get the entry string.
					var label = AssetObject.CreateGameObject(GridWidget, gridObj.transform, true, Vector3.one);
					label.SetActive(true);
					var title = label.GetComponentInChildren<UILabel>();
					title.pivot = UIWidget.Pivot.Left;
					title.text = longNameTable[minIndex];
					label.name = longNameTable[minIndex];
					// Removing the key ends the loop once every entry has been added.
					longNameTable.Remove(minIndex);
				}
			}
			// The grid is laid out again after all items are added.
			uiGrid.Reposition();
		}
	}
	/// <summary>
	/// 컨트롤하려는 몬스터가 아니라 소환수용.
	/// </summary>
	public override bool PushedPetSummonButton(AvatarData.MonsterSlot slot) {
		// Summon requests are always refused in this scene.
		return false;
	}
	public void PushedButton(GameObject pushedObject) {
		string[] strArray = pushedObject.name.Split('/');
		// The index is the part before the first '/', so "12/Name" selects 12; Convert.ToInt32
		// throws if that part is not a number.
		int intVal = System.Convert.ToInt32(strArray[0]);
		selectedMonsterIndex = intVal;
		selectLabel.text = pushedObject.name;
	}
}
