/*
 * Builds and drives the battle HUD. Start queues every HUD prefab with the asset loader, waits for
 * loading to finish, instantiates the prefabs under this object, attaches the board components and
 * then calls Ready. After that, nearly every public method forwards to one of the player, monster,
 * enemy, message or card boards. The exceptions are the enemy combo gauge, which lives here, and a
 * few methods that find buttons by name. Taps arrive through GuiFrame camera events, subscribed in
 * Awake and removed in OnDestroy, and are handed to the manager set through SetManager, so callers
 * should wait for Start to fill the board fields.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Implements the callback interfaces of the pieces it creates. Start passes this object to the
/// player board and to both pause menus as their manager, and it is also handed to the boss notice
/// and to the question dialog.
/// </summary>
public sealed class BattleGUI : AsyncMonoBehaviour, GuiBattleBossNoticeManager, GuiBattlePauseMenuManager, GuiBattlePauseMenuByDeathManager, GuiBattlePlayerBoardManager, GuiDialogBoxQuestionManager
{
	/// <summary>
	/// Receives user actions. It stays null until SetManager is called, and every use of it is
	/// behind a null check, so taps made before then are dropped.
	/// </summary>
	private BattleGUIManager manager;

	/// <summary>
	/// This field and the board and notice fields below are null until Start assigns them after the
	/// prefabs have loaded.
	/// </summary>
	private GuiBattleNumber battleNumber;

	private GuiBattlePauseMenu pauseMenu;

	private GuiBattlePauseMenuByDeath pauseMenuByDeath;

	private GuiBattleEnemyBoard enemyBoard;

	private GuiBattlePlayerBoard playerBoard;

	private GuiBattleMonsterBoard monsterBoard;

	private GuiBattleMessageBoard messageBoard;

	private GuiBattleCardBoard cardBoard;

	private GuiBattleSkillNotice skillNotice;

	private GuiBattleBossNotice bossNotice;

	private GuiBattleBossTimer bossTimer;

	/// <summary>
	/// Created with the object rather than in Start, so the enemy combo methods work even before
	/// loading ends.
	/// </summary>
	private EnemyComboGauge enemyComboGauge = new EnemyComboGauge();

	/// <summary>
	/// Only the enemy, player and monster boards are toggled; the message board, card board and
	/// pause menus keep their state.
	/// </summary>
	public void Show(bool show)
	{
		this.enemyBoard.Show(show);
		this.playerBoard.Show(show);
		this.monsterBoard.Show(show);
	}

	/// <summary>
	/// Goes to the component that Start attaches to the BossSkillTimer prefab.
	/// </summary>
	public void SetBossTimer(int totalCount)
	{
		this.bossTimer.Initialize(totalCount);
	}

	public void NextBossTimer()
	{
		this.bossTimer.Next();
	}

	/// <summary>
	/// Covers only the player and monster boards, and WriteMemory below mirrors it.
	/// </summary>
	public void ReadMemory()
	{
		this.playerBoard.ReadMemory();
		this.monsterBoard.ReadMemory();
	}

	public void WriteMemory()
	{
		this.playerBoard.WriteMemory();
		this.monsterBoard.WriteMemory();
	}

	public void SetManager(BattleGUIManager manager)
	{
		this.manager = manager;
	}

	/// <summary>
	/// The normal pause menu opens only when the death menu is missing or hidden, so it never
	/// covers the death menu.
	/// </summary>
	public void ShowPauseMenu()
	{
		if (this.pauseMenu != null && (this.pauseMenuByDeath == null || (!(this.pauseMenuByDeath != null) || !this.pauseMenuByDeath.gameObject.activeSelf)))
		{
			this.pauseMenu.gameObject.SetActive(true);
		}
	}

	public void ShowPauseMenuByDeath()
	{
		if (this.pauseMenuByDeath != null)
		{
			this.pauseMenuByDeath.gameObject.SetActive(true);
		}
	}

	public bool IsPauseMenu()
	{
		// activeSelf is the object's own flag, so this can be true even while a parent hides the
		// menu.
		return this.pauseMenu.gameObject.activeSelf;
	}

	/// <summary>
	/// Only the normal menu is closed; the death menu stays as it is.
	/// </summary>
	public void HidePauseMenu()
	{
		if (this.pauseMenu != null && this.pauseMenu.gameObject.activeSelf)
		{
			this.pauseMenu.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Swaps the AutoButton object for its AutoButtonLock twin: locking hides the live button and
	/// shows the locked one, and unlocking does the reverse. Either object can be absent, and each
	/// is looked up by name on every call.
	/// </summary>
	public void LockAutoButton(bool isLock)
	{
		GameObject autoButton = AssetObject.FindGameObject(base.gameObject, "AutoButton");
		if (autoButton != null)
		{
			autoButton.SetActive(!isLock);
		}

		GameObject autoButtonLock = AssetObject.FindGameObject(base.gameObject, "AutoButtonLock");
		if (autoButtonLock != null)
		{
			autoButtonLock.SetActive(isLock);
		}
	}

	/// <summary>
	/// Same swap as LockAutoButton for the auto-skill pair.
	/// </summary>
	public void LockAutoButtonSkill(bool isLock)
	{
		GameObject autoSkillButton = AssetObject.FindGameObject(base.gameObject, "AutoSkillButton");
		if (autoSkillButton != null)
		{
			autoSkillButton.SetActive(!isLock);
		}

		GameObject autoSkillButtonLock = AssetObject.FindGameObject(base.gameObject, "AutoSkillButtonLock");
		if (autoSkillButtonLock != null)
		{
			autoSkillButtonLock.SetActive(isLock);
		}
	}

	/// <summary>
	/// Unchecks the speed checkbox, clears its label and dims the background to half alpha. It then
	/// replaces the ckb_SpeedButton collider with one of the same size on the SpeedButton root,
	/// centred at offset_SpeedButton's local x and y. The collider now sits on an object not named
	/// ckb_SpeedButton, which is the name the speed branch of the click handler matches.
	/// </summary>
	public void DisuseSpeedButton()
	{
		GameObject speedButton = AssetObject.FindGameObject(base.gameObject, "SpeedButton");
		if (speedButton != null)
		{
			UICheckbox checkbox = AssetObject.FindComponent<UICheckbox>(speedButton, "ckb_SpeedButton");
			if (checkbox != null)
			{
				checkbox.isChecked = false;
			}

			UILabel nameLabel = AssetObject.FindComponent<UILabel>(speedButton, "txt_Name");
			if (nameLabel != null)
			{
				nameLabel.text = null;
			}

			UISlicedSprite background = AssetObject.FindComponent<UISlicedSprite>(speedButton, "ckb_Speed_background ( Background )");
			if (background != null)
			{
				background.alpha = 0.5f;
			}

			BoxCollider boxCollider = AssetObject.FindComponent<BoxCollider>(speedButton, "ckb_SpeedButton");
			if (boxCollider != null)
			{
				// If offset_SpeedButton is missing, no new collider is added, yet the old one is
				// still destroyed below.
				GameObject offset = AssetObject.FindGameObject(speedButton, "offset_SpeedButton");
				if (offset != null)
				{
					BoxCollider newCollider = speedButton.AddComponent<BoxCollider>();
					newCollider.center = new Vector3(offset.transform.localPosition.x, offset.transform.localPosition.y, 0f);
					// The size is read before Destroy runs, and Unity removes the component only
					// at the end of the frame.
					newCollider.size = boxCollider.size;
				}

				UnityEngine.Object.Destroy(boxCollider);
			}
		}
	}

	/// <summary>
	/// Only the collider is switched, so the button stays visible but no longer takes touches.
	/// </summary>
	public void EnableAutoButton(bool enable)
	{
		BoxCollider boxCollider = AssetObject.FindComponent<BoxCollider>(base.gameObject, "ckb_AutoButton");
		if (boxCollider != null)
		{
			boxCollider.enabled = enable;
		}
	}

	public void EnableSpeedButton(bool enable)
	{
		BoxCollider boxCollider = AssetObject.FindComponent<BoxCollider>(base.gameObject, "ckb_SpeedButton");
		if (boxCollider != null)
		{
			boxCollider.enabled = enable;
		}
	}

	public AvatarData.MonsterSlot GetSummonAvailableSlot()
	{
		return this.monsterBoard.GetSummonAvailableSlot();
	}

	public bool UpdateAutomaticSummon()
	{
		return this.UpdateAutomaticSummon(false);
	}

	/// <summary>
	/// Sends the card the monster board offers for this friend flag down the same PushPetButton
	/// path as a tap, so auto play and manual play follow the same summon, skill and reserve rules.
	/// It returns true whenever a card was offered, even if PushPetButton then does nothing, for
	/// example when the slot has no health or no manager is set.
	/// </summary>
	public bool UpdateAutomaticSummon(bool friend)
	{
		if (this.monsterBoard != null)
		{
			SoulCardData summonAvailableSoulCardData = this.monsterBoard.GetSummonAvailableSoulCardData(friend);
			if (summonAvailableSoulCardData != null)
			{
				this.PushPetButton(summonAvailableSoulCardData);
				return true;
			}
		}

		return false;
	}

	public bool IsAutomaticPlay()
	{
		return this.playerBoard.IsAutomaticPlayButton();
	}

	public void SetAutomaticPlay(bool automaticPlay)
	{
		this.playerBoard.SetAutomaticPlayButton(automaticPlay);
	}

	public bool IsAutomaticSkill()
	{
		return this.playerBoard.IsAutomaticSkillButton();
	}

	public void SetAutomaticSkill(bool automaticSkill)
	{
		this.playerBoard.SetAutomaticSkillButton(automaticSkill);
	}

	public void SetSpeedUp(bool speedUp)
	{
		this.playerBoard.SetSpeedUpButton(speedUp);
	}

	/// <summary>
	/// Ignored until Start has created the pause menu.
	/// </summary>
	public void SetBattleType(BattleScene.BattleTypes battleType)
	{
		if (this.pauseMenu != null)
		{
			this.pauseMenu.Initialize(battleType);
		}
	}

	public void ShowComboGauge(bool show)
	{
		this.playerBoard.ShowComboGauge(show);
	}

	public void PlayerTurnEnd()
	{
		this.playerBoard.UpdateCoolTime();
	}

	/// <summary>
	/// Per character, the cooldown is updated before the turn.
	/// </summary>
	public void MonsterTurnEnd(LogicCharacter character)
	{
		this.monsterBoard.UpdateCoolTime(character);
		this.monsterBoard.UpdateTurn(character);
	}

	public void EnableMissionInformation(bool sw)
	{
		this.messageBoard.EnableMissionInformation(sw);
	}

	/// <summary>
	/// Refreshing the mission title also refreshes the bonus display.
	/// </summary>
	public void SetMissionInformation(string title, int viewStep)
	{
		this.messageBoard.SetMissionInformation(title, viewStep);
		this.messageBoard.SetBonus();
	}

	public void SetUserInformation(long ruby, long gold, int diamond)
	{
		this.playerBoard.SetRuby(ruby);
		this.playerBoard.SetGold(gold);
		this.playerBoard.SetDiamond(diamond);
	}

	/// <summary>
	/// Each gauge is set with 0 first and then filled by adding the new amount, so the Add calls
	/// start from the values just set. Experience restarts at 0 against the new max.
	/// </summary>
	public void SetPlayerLevelUpInformation(int level, int health, int mana, long max)
	{
		this.playerBoard.SetHealth(0, health);
		this.playerBoard.SetMana(0, mana);
		this.playerBoard.AddHealth(health);
		this.playerBoard.AddMana(mana);
		this.playerBoard.SetLevel(level);
		this.playerBoard.SetExperience(0L, max);
	}

	public void SetActiveHPWarning(bool sw)
	{
		this.playerBoard.SetActiveHPWarning(sw);
	}

	/// <summary>
	/// PlayerCharacter serves both sides, and Type picks the enemy or player board. Characters of
	/// any other type are ignored.
	/// </summary>
	public void SetPlayerStatus(PlayerCharacter player)
	{
		if (player.Type == LogicCharacterType.Enemy)
		{
			this.enemyBoard.SetEnemy(player, true);
		}
		else if (player.Type == LogicCharacterType.Player)
		{
			this.playerBoard.SetPlayer(player);
		}
	}

	/// <summary>
	/// Only the player's own character updates here; enemy health changes go through
	/// AddPlayerStatus.
	/// </summary>
	public void ChangePlayerHealthMana(PlayerCharacter player)
	{
		if (player.Type == LogicCharacterType.Player)
		{
			this.playerBoard.ChangeHealthMana(player);
		}
	}

	/// <summary>
	/// Only monsters owned by the player appear on the monster board. Ownerless ones and those
	/// owned by an enemy or a monster are skipped.
	/// </summary>
	public void ChangeMonsterHealthMana(MonsterCharacter monster)
	{
		if (monster.Type == LogicCharacterType.Monster && monster.Owner != null)
		{
			if (monster.Owner.Type == LogicCharacterType.Player)
			{
				this.monsterBoard.ChangeHealthMana(monster);
			}
		}
	}

	public void SetMonsterStatus(MonsterCharacter monster, bool healthGauge, bool total)
	{
		this.SetMonsterStatus(monster, healthGauge, total, false, false);
	}

	/// <summary>
	/// An ownerless monster counts as an enemy. insert chooses AddMonster, which gets total, or
	/// SetMonster, which gets nolevel. Monsters owned by the player are left to SetMonsterBoard.
	/// Those owned by an enemy or a monster are always added, whatever insert says: an enemy's
	/// summon with insert false still reaches AddMonster.
	/// </summary>
	public void SetMonsterStatus(MonsterCharacter monster, bool healthGauge, bool total, bool insert, bool nolevel)
	{
		if (monster.Type == LogicCharacterType.Monster)
		{
			if (monster.Owner == null)
			{
				if (insert)
				{
					this.enemyBoard.AddMonster(monster, healthGauge, total);
				}
				else
				{
					this.enemyBoard.SetMonster(monster, healthGauge, nolevel);
				}
			}
			else
			{
				if (monster.Owner.Type == LogicCharacterType.Player)
				{
					return;
				}

				if (monster.Owner.Type == LogicCharacterType.Enemy)
				{
					this.enemyBoard.AddMonster(monster, healthGauge, total);
				}
				else if (monster.Owner.Type == LogicCharacterType.Monster)
				{
					this.enemyBoard.AddMonster(monster, healthGauge, total);
				}
			}
		}
	}

	/// <summary>
	/// Fills a slot button with no character attached.
	/// </summary>
	public void SetMonsterBoard(SoulCardData card, AvatarData.MonsterSlot slot)
	{
		this.monsterBoard.SetButton(slot, card, null);
	}

	/// <summary>
	/// When the monster or the card is null, the call goes straight to the slot button with the
	/// values as given, whatever the owner. Otherwise player-owned monsters fill the slot, enemy-
	/// or monster-owned ones are added to the enemy board with both gauge flags true, and ownerless
	/// ones are ignored.
	/// </summary>
	public void SetMonsterBoard(MonsterCharacter monster, SoulCardData card, AvatarData.MonsterSlot slot)
	{
		if (monster == null || card == null)
		{
			this.monsterBoard.SetButton(slot, card, monster);
		}
		else if (monster.Type == LogicCharacterType.Monster && monster.Owner != null)
		{
			if (monster.Owner.Type == LogicCharacterType.Player)
			{
				this.monsterBoard.SetButton(slot, card, monster);
			}
			else if (monster.Owner.Type == LogicCharacterType.Enemy)
			{
				this.enemyBoard.AddMonster(monster, true, true);
			}
			else if (monster.Owner.Type == LogicCharacterType.Monster)
			{
				this.enemyBoard.AddMonster(monster, true, true);
			}
		}
	}

	/// <summary>
	/// Reads CurrentDamageHealth or CurrentDamageMana from the character, so the caller must set
	/// them first. For an enemy, health false does nothing, because the enemy board shows no mana.
	/// </summary>
	public void AddPlayerStatus(PlayerCharacter player, bool health)
	{
		if (player.Type == LogicCharacterType.Enemy)
		{
			if (health)
			{
				this.enemyBoard.AddHealth(player, player.CurrentDamageHealth, true);
			}
		}
		else if (player.Type == LogicCharacterType.Player)
		{
			if (health)
			{
				this.playerBoard.AddHealth(player.CurrentDamageHealth);
			}
			else
			{
				this.playerBoard.AddMana(player.CurrentDamageMana);
			}
		}
	}

	/// <summary>
	/// The owner picks the board. The last AddHealth argument is true for ownerless and enemy-owned
	/// monsters and false only for monsters owned by another monster.
	/// </summary>
	public void AddMonsterStatus(MonsterCharacter monster)
	{
		if (monster.Type == LogicCharacterType.Monster)
		{
			if (monster.Owner == null)
			{
				this.enemyBoard.AddHealth(monster, monster.CurrentDamageHealth, true);
			}
			else if (monster.Owner.Type == LogicCharacterType.Player)
			{
				this.monsterBoard.AddHealth(monster, monster.CurrentDamageHealth);
			}
			else if (monster.Owner.Type == LogicCharacterType.Enemy)
			{
				this.enemyBoard.AddHealth(monster, monster.CurrentDamageHealth, true);
			}
			else if (monster.Owner.Type == LogicCharacterType.Monster)
			{
				this.enemyBoard.AddHealth(monster, monster.CurrentDamageHealth, false);
			}
		}
	}

	public void ResetEnemyStatus(BaseCharacter monster, float healthRatio, bool gauge)
	{
		this.enemyBoard.Reset(monster, healthRatio, gauge);
	}

	public void ResetMonsterStatus(bool active)
	{
		this.monsterBoard.Reset(active);
	}

	public void ResetPlayerStatus()
	{
		this.playerBoard.Reset();
	}

	public void ResetPlayerskill()
	{
		this.playerBoard.ResetSkill();
	}

	public void DisablePotion()
	{
		this.playerBoard.DisablePotion();
	}

	/// <summary>
	/// The potion methods below all forward unchanged to the player board.
	/// </summary>
	public int GetHealthPotion()
	{
		return this.playerBoard.GetHealthPotion();
	}

	public void SetHealthPotion(int count)
	{
		this.playerBoard.SetHealthPotion(count);
	}

	public void AddHealthPotion(int count)
	{
		this.playerBoard.AddHealthPotion(count);
	}

	public int GetManaPotion()
	{
		return this.playerBoard.GetManaPotion();
	}

	public void SetManaPotion(int count)
	{
		this.playerBoard.SetManaPotion(count);
	}

	public void AddManaPotion(int count)
	{
		this.playerBoard.AddManaPotion(count);
	}

	public void InitComboGauge(GuiHUDBottomGage.Types type, int current, int max)
	{
		this.playerBoard.InitComboGauge(type, current, max);
	}

	public void ResetComboGauge()
	{
		this.playerBoard.ResetComboGauge();
	}

	/// <summary>
	/// Clears the local enemy gauge; the player's gauge lives on the player board.
	/// </summary>
	public void ResetComboGaugeEnemy()
	{
		this.enemyComboGauge.Clear();
	}

	public int GetComboGauge()
	{
		return this.playerBoard.GetComboGauge();
	}

	public int GetComboGaugeEnemy()
	{
		return 0;
	}

	/// <summary>
	/// Reports the monster board's reservation state rather than a live button press;
	/// IsPushedPetButton does the same with the pet reservation.
	/// </summary>
	public bool IsPushedHelperButton()
	{
		return this.monsterBoard.IsReserve();
	}

	public bool IsPushedPetButton()
	{
		return this.monsterBoard.IsReservePet();
	}

	/// <summary>
	/// True if either potion button counts as pushed.
	/// </summary>
	public bool IsPushedItemButton()
	{
		return this.playerBoard.IsPushedManaButton() || this.playerBoard.IsPushedHealthButton();
	}

	public bool IsPushedManaButton()
	{
		return this.playerBoard.IsPushedManaButton();
	}

	public bool IsPushedHealthButton()
	{
		return this.playerBoard.IsPushedHealthButton();
	}

	public bool IsPushedComboButton()
	{
		return this.playerBoard.IsPushedComboButton();
	}

	public bool IsFullComboGauge()
	{
		return this.playerBoard.IsFullComboGauge();
	}

	public void AddComboGauge(float point)
	{
		this.playerBoard.AddComboGauge(point);
	}

	public bool IsFullComboGaugeEnemy()
	{
		return this.enemyComboGauge.IsFull();
	}

	public void AddComboGaugeEnemy(float point)
	{
		this.enemyComboGauge.Add(point);
	}

	/// <summary>
	/// Skipped until Start has attached the number component.
	/// </summary>
	public void ShowBattleNumber(GuiBattleNumber.FontTypes fontType, BaseCharacter character, int number, bool miss)
	{
		if (this.battleNumber != null)
		{
			this.battleNumber.ShowNumber(fontType, character, number, miss);
		}
	}

	/// <summary>
	/// Each call starts a separate coroutine on this object, so messages can overlap. Unity stops
	/// them if this object is deactivated or destroyed.
	/// </summary>
	public void ShowMessage(GuiBattleMessageBoard.MessageTypes messageType, string title, string targetName)
	{
		base.StartCoroutine(this.messageBoard.ShowMessage(messageType, title, targetName));
	}

	public void ShowClearMessage(GuiBattleMessageBoard.MessageTypes messageType)
	{
		base.StartCoroutine(this.messageBoard.ShowClearMessage(messageType));
	}

	public void ShowWarringMessage()
	{
		base.StartCoroutine(this.messageBoard.ShowWarning());
	}

	public void ShowHealthGauge(bool show)
	{
		this.enemyBoard.ShowHealthGauge(show);
	}

	/// <summary>
	/// Null-checked because OnDestroy calls it, and that can happen before Start has created the
	/// enemy board.
	/// </summary>
	public void DestoryAllHealthGauge()
	{
		if (this.enemyBoard != null)
		{
			this.enemyBoard.DestoryAllHealthGauge();
		}
	}

	public int GetCardCount()
	{
		return this.cardBoard.GetCardCount();
	}

	public void InsertCard(ItemData item)
	{
		this.cardBoard.InsertCard(item);
	}

	public void InsertCard(SoulCardData card)
	{
		this.cardBoard.InsertCard(card);
	}

	public void InsertCard(SoulCardData card, SoulPieceData piece)
	{
		this.cardBoard.InsertCard(card, piece);
	}

	public void SetUpgrade(ItemData itemCard)
	{
		this.cardBoard.SetUpgrade(itemCard);
	}

	public void SetUpgrade(SoulCardData monsterCard)
	{
		this.cardBoard.SetUpgrade(monsterCard);
	}

	public void SetNewCard(ItemData itemCard)
	{
		this.cardBoard.SetNewCard(itemCard);
	}

	public void SetNewCard(SoulCardData monsterCard)
	{
		this.cardBoard.SetNewCard(monsterCard);
	}

	public void SetAutoSell(ItemData itemCard)
	{
		this.cardBoard.SetAutoSell(itemCard);
	}

	public void SetAutoSell(SoulCardData monsterCard)
	{
		this.cardBoard.SetAutoSell(monsterCard);
	}

	public void SetCombine(SoulCardData monsterCard)
	{
		this.cardBoard.SetCombine(monsterCard);
	}

	/// <summary>
	/// Hiding clears the cards rather than calling ShowCard with false.
	/// </summary>
	public void ShowCard(bool show)
	{
		if (show)
		{
			this.cardBoard.ShowCard(show, true);
		}
		else
		{
			this.cardBoard.ClearCard();
		}
	}

	public bool IsShowCard()
	{
		return this.cardBoard.IsShow();
	}

	public bool IsCardDirection()
	{
		return this.cardBoard.IsCardDirection();
	}

	public bool IsCardDirectionEnd()
	{
		return this.cardBoard.IsCardDirectionEnd();
	}

	public void SetBattleProgress(int count)
	{
		this.messageBoard.SetBattleProgress(count);
	}

	public void ShowLevelUP(AvatarData before, AvatarData current)
	{
		base.StartCoroutine(this.messageBoard.ShowLevelUp(before, current));
	}

	public void NextBattle()
	{
		this.messageBoard.NextBattle();
	}

	public void AddExp(long exp)
	{
		this.playerBoard.AddExperience(exp);
	}

	public void AddGold(long gold)
	{
		this.playerBoard.AddGold(gold);
	}

	/// <summary>
	/// Unlike AddGold, this also plays a sound cue.
	/// </summary>
	public void AddPlusGold(long gold)
	{
		this.playerBoard.AddPlusGold(gold);
		MonoSingleton<JukeBox>.Instant.Play("UI_18");
	}

	public bool IsActiveFriend()
	{
		return this.monsterBoard.IsActiveFriend();
	}

	public void Summon(SoulCardData cardData, bool summon)
	{
		this.monsterBoard.Summon(cardData, summon);
	}

	public void Summon(MonsterCharacter monster, bool summon)
	{
		this.monsterBoard.Summon(monster, summon);
	}

	public void ShowMonsterBoardArrow(SoulCardData cardData, bool show)
	{
		this.monsterBoard.ShowArrow(cardData, show);
	}

	public void ShowMonsterBoardArrow(MonsterCharacter monster, bool show)
	{
		this.monsterBoard.ShowArrow(monster, show);
	}

	public void EnableItemButtons()
	{
		this.playerBoard.EnableItemButtons();
	}

	public void EnablePlayerBoard()
	{
		this.playerBoard.EnableAllButtons();
	}

	public void UsePlayerSkill(SkillData skillData)
	{
		this.playerBoard.UseSkill(skillData);
	}

	public void UseMonsterSkill(SkillData skillData)
	{
		this.monsterBoard.UseSkill(skillData);
	}

	public void UpdatePlayerSkill()
	{
		this.playerBoard.EndCoolTime();
	}

	public void EnableMonsterBoard(bool enable, MonsterCharacter monster)
	{
		this.monsterBoard.EnableButtons(enable, monster);
	}

	public void EnableMonsterBoard(bool enable, bool helper = false)
	{
		this.monsterBoard.EnableButtons(enable, helper);
	}

	public void MonsterBoardLock()
	{
		this.monsterBoard.Lock();
	}

	public void MonsterBoardUnlock()
	{
		this.monsterBoard.Unlock();
	}

	/// <summary>
	/// Any touch on the screen is reported to the manager with false.
	/// </summary>
	private void HandleUICameraeventScreenTouch()
	{
		if (this.manager != null)
		{
			this.manager.TouchScreen(false);
		}
	}

	/// <summary>
	/// Routes by the exact name of the touched object. The pause, auto, auto-skill and speed
	/// buttons go to the manager with the board's current state, and the button text is refreshed
	/// afterwards. Anything else is offered to the player board first, and only if it declines is a
	/// pet button checked. Every click, matched or not, is then also passed to PushedButton.
	/// </summary>
	private void HandleUiCameraeventScreenClick(GameObject touchObject)
	{
		if (touchObject.name.Equals("ibtn_PauseButton"))
		{
			if (this.manager != null)
			{
				MonoSingleton<JukeBox>.Instant.Play("UI_16");
				this.manager.PushedBackButton();
			}
		}
		else if (touchObject.name.Equals("ckb_AutoButton"))
		{
			if (this.manager != null)
			{
				this.manager.PushedAutomaticPlayButton(this.playerBoard.IsAutomaticPlayButton());
				this.playerBoard.UpdateButtonAutoPlayText();
			}
		}
		else if (touchObject.name.Equals("ckb_AutoSkillButton"))
		{
			if (this.manager != null)
			{
				this.manager.PushedAutomaticSkillButton(this.playerBoard.IsAutomaticSkillButton());
				this.playerBoard.UpdateButtonAutoSkillText();
			}
		}
		else if (touchObject.name.Equals("ckb_SpeedButton"))
		{
			if (this.manager != null)
			{
				this.manager.PushedSpeedUpButton(this.playerBoard.IsSpeedUpButton());
				this.playerBoard.UpdateButtonSpeedText();
			}
		}
		else if (!this.playerBoard.CheckButtons(touchObject))
		{
			// Contains is used because Start appends 1 to 4 to the pet button names.
			if (touchObject.name.Contains("ibtn_PetSummons"))
			{
				SoulCardData soulCardData = this.monsterBoard.GetSoulCardData(touchObject);
				if (soulCardData != null)
				{
					this.PushPetButton(soulCardData);
				}
			}
		}

		if (this.manager != null)
		{
			this.manager.PushedButton(touchObject);
		}
	}

	/// <summary>
	/// A card that is already summoned triggers its skill, when it has one. Otherwise the card's
	/// slot must have health above zero and a manager must be set. Outside battle the manager takes
	/// the slot. In battle, the friend slot is reserved with true and the player's buttons are
	/// disabled once the reservation is accepted. Other slots are reserved with false in the
	/// mission scene, leaving the player's buttons alone, and in every other scene they go straight
	/// to the manager.
	/// </summary>
	public void PushPetButton(SoulCardData cardData)
	{
		if (this.monsterBoard.IsSummon(cardData))
		{
			SkillData skill = this.monsterBoard.GetSkill(cardData);
			if (skill != null)
			{
				this.monsterBoard.SetSkill(cardData);
			}
		}
		else
		{
			AvatarData.MonsterSlot slot = this.monsterBoard.GetSlot(cardData);
			if (slot == AvatarData.MonsterSlot.Friend)
			{
				int health = this.monsterBoard.GetHealth(slot);
				if (health > 0 && this.manager != null)
				{
					if (this.manager.IsNoneBattle())
					{
						this.manager.PushedPetSlotButton(slot);
					}
					else if (this.monsterBoard.Reserve(cardData, true))
					{
						this.playerBoard.EnableAllButtons(false);
					}
				}
			}
			else
			{
				int health = this.monsterBoard.GetHealth(slot);
				if (health > 0 && this.manager != null)
				{
					if (ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(BattleSword.Scene.BattleMissionScene))
					{
						if (this.manager.IsNoneBattle())
						{
							this.manager.PushedPetSlotButton(slot);
						}
						else
						{
							this.monsterBoard.Reserve(cardData, false);
						}
					}
					else
					{
						this.manager.PushedPetSlotButton(slot);
					}
				}
			}
		}
	}

	public void PushedMainLobby()
	{
		if (this.manager != null)
		{
			this.manager.PushedMainLobby();
		}
	}

	public void PushedWorldMap()
	{
		if (this.manager != null)
		{
			this.manager.PushedWorldMap();
		}
	}

	/// <summary>
	/// The manager is told first, then the pause menu is closed here as well.
	/// </summary>
	public void PushedPlay()
	{
		if (this.manager != null)
		{
			this.manager.PushedPlay();
		}

		if (this.pauseMenu != null)
		{
			this.pauseMenu.gameObject.SetActive(false);
		}
	}

	public void PushedMainLobbyByDeath()
	{
		if (this.manager != null)
		{
			this.manager.PushedMainLobbyByDeath();
		}
	}

	public void PushedWorldMapByDeath()
	{
		if (this.manager != null)
		{
			this.manager.PushedWorldMapByDeath();
		}
	}

	public void PushedRePlay()
	{
		if (this.manager != null)
		{
			this.manager.PushedRePlay();
		}
	}

	/// <summary>
	/// The dialog gets this object, so the answer comes back through PushedDialogBoxQuestion.
	/// </summary>
	public void ShowDialogBox()
	{
		string title = Localization.instance.Get("10288");
		string description = Localization.instance.Get("50047");
		MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxQuestion(this, title, description);
	}

	/// <summary>
	/// A warningType of 1 uses the boss notice; any other value uses the normal skill notice. A
	/// null skill shows nothing.
	/// </summary>
	public void ShowSkillNameNotice(SkillData skillData)
	{
		if (skillData != null)
		{
			if (skillData.warningType == 1)
			{
				if (this.bossNotice != null)
				{
					this.bossNotice.PlayStart(this, skillData.Name);
				}
			}
			else if (this.skillNotice != null)
			{
				this.skillNotice.PlayStart(skillData.Name);
			}
		}
	}

	public GameObject FindGameObject(string targetName)
	{
		return AssetObject.FindGameObject(base.gameObject, targetName);
	}

	public void SetActiveTouchMe(bool enable)
	{
		this.playerBoard.SetActiveTouchMe(enable);
	}

	public void CloseBossNotice()
	{
		// Only the boss timer is cleared; the notice object is not touched.
		this.bossTimer.Clear();
	}

	/// <summary>
	/// Subscribes only if GuiFrame exists. Without it this HUD gets no touches and the manager
	/// never hears of taps.
	/// </summary>
	private void Awake()
	{
		if (MonoSingleton<GuiFrame>.Verify())
		{
			MonoSingleton<GuiFrame>.Instant.Camera.eventScreenTouch += this.HandleUICameraeventScreenTouch;
			MonoSingleton<GuiFrame>.Instant.Camera.eventScreenClick += this.HandleUiCameraeventScreenClick;
		}
	}

	/// <summary>
	/// Unsubscribing keeps the camera events from calling into a destroyed object. The frame clear
	/// and gauge cleanup are skipped when GuiFrame is gone.
	/// </summary>
	private void OnDestroy()
	{
		if (MonoSingleton<GuiFrame>.Verify())
		{
			MonoSingleton<GuiFrame>.Instant.Camera.eventScreenTouch -= this.HandleUICameraeventScreenTouch;
			MonoSingleton<GuiFrame>.Instant.Camera.eventScreenClick -= this.HandleUiCameraeventScreenClick;
			MonoSingleton<GuiFrame>.Instant.Clear();
			this.DestoryAllHealthGauge();
		}
	}

	private IEnumerator Start()
	{
		string pauseMenuPath = "GUI/PauseMenu.prefab";
		string pauseMenuByDeathPath = "GUI/PauseMenu(Death).prefab";
		string levelUpPath = "GUI/Battle/LevelUpUI.prefab";
		string openNextWorldMessage = "GUI/Battle/OpenNextWorld.prefab";
		string warningMessagePath = "GUI/Battle/WarringMessageAppear.prefab";
		string hudMainPath = "GUI/Battle/HUDMain.prefab";
		string hudBottomPath = "GUI/Battle/HUDBottom.prefab";
		string hudGaugePath = "GUI/Battle/HUDGauge.prefab";
		string expBarPath = "GUI/Battle/ExpBar.prefab";
		string enemyHealthBarPath = "GUI/Battle/EnemyHPBar.prefab";
		string playerSkillButtonPath = "GUI/Battle/PlayerSkillButton.prefab";
		string monsterSkillButtonPath = "GUI/Battle/MonsterSkillButton.prefab";
		string skillNoticePath = "GUI/Battle/BattleSkillNoticeUI.prefab";
		string bossFazeSkillPath = "GUI/Battle/BossFazeSkillWarringMessage.prefab";
		string bossSkillTimerPath = "GUI/Battle/BossSkillTimer.prefab";
		// Every path has to be queued before StartLoading; the loop below then waits one frame at
		// a time until the loader is done.
		MonoSingleton<AssetLoader>.Instant.AddLoadList(pauseMenuPath);
		MonoSingleton<AssetLoader>.Instant.AddLoadList(pauseMenuByDeathPath);
		MonoSingleton<AssetLoader>.Instant.AddLoadList(levelUpPath);
		MonoSingleton<AssetLoader>.Instant.AddLoadList(openNextWorldMessage);
		MonoSingleton<AssetLoader>.Instant.AddLoadList(warningMessagePath);
		MonoSingleton<AssetLoader>.Instant.AddLoadList(hudMainPath);
		MonoSingleton<AssetLoader>.Instant.AddLoadList(hudBottomPath);
		MonoSingleton<AssetLoader>.Instant.AddLoadList(hudGaugePath);
		MonoSingleton<AssetLoader>.Instant.AddLoadList(expBarPath);
		MonoSingleton<AssetLoader>.Instant.AddLoadList(enemyHealthBarPath);
		MonoSingleton<AssetLoader>.Instant.AddLoadList(playerSkillButtonPath);
		MonoSingleton<AssetLoader>.Instant.AddLoadList(monsterSkillButtonPath);
		MonoSingleton<AssetLoader>.Instant.AddLoadList(skillNoticePath);
		MonoSingleton<AssetLoader>.Instant.AddLoadList(bossFazeSkillPath);
		MonoSingleton<AssetLoader>.Instant.AddLoadList(bossSkillTimerPath);
		MonoSingleton<AssetLoader>.Instant.StartLoading();
		while (MonoSingleton<AssetLoader>.Instant.IsLoading())
		{
			yield return null;
		}

		// Instantiation starts only after loading ends, and every prefab becomes a child of this
		// object.
		AssetObject.CreateGameObject(levelUpPath, base.gameObject.transform);
		AssetObject.CreateGameObject(openNextWorldMessage, base.gameObject.transform);
		AssetObject.CreateGameObject(warningMessagePath, base.gameObject.transform);
		GameObject pauseMenuObject = AssetObject.CreateGameObject(pauseMenuPath, base.gameObject.transform);
		GameObject pauseMenuByDeathObject = AssetObject.CreateGameObject(pauseMenuByDeathPath, base.gameObject.transform);
		AssetObject.CreateGameObject(hudMainPath, base.gameObject.transform);
		AssetObject.CreateGameObject(hudBottomPath, base.gameObject.transform);
		AssetObject.CreateGameObject(hudGaugePath, base.gameObject.transform);
		AssetObject.CreateGameObject(expBarPath, base.gameObject.transform);
		AssetObject.CreateGameObject(enemyHealthBarPath, base.gameObject.transform);
		GameObject bossNoticeObject = AssetObject.CreateGameObject(bossFazeSkillPath, base.gameObject.transform);
		// Each component is attached only if its prefab produced an object, so the field can stay
		// null.
		if (bossNoticeObject != null)
		{
			this.bossNotice = AssetObject.InsertComponent<GuiBattleBossNotice>(bossNoticeObject);
		}

		GameObject bossTimerObject = AssetObject.CreateGameObject(bossSkillTimerPath, base.gameObject.transform);
		if (bossTimerObject != null)
		{
			this.bossTimer = AssetObject.InsertComponent<GuiBattleBossTimer>(bossTimerObject);
		}

		GameObject skillNoticeObject = AssetObject.CreateGameObject(skillNoticePath, base.gameObject.transform);
		// Three player skill buttons are made. Each click object becomes ibtn_SkillButton1 to 3,
		// and each panel moves down 120 world units per index: 0, -120, then -240.
		for (int i = 0; i < 3; i++)
		{
			GameObject button = AssetObject.CreateGameObject(playerSkillButtonPath, base.gameObject.transform);
			GameObject child = GlobalUtility.FindObjectByName(button, "offset_SkillUI");
			GameObject click = GlobalUtility.FindObjectByName(button, "ibtn_SkillButton");
			click.name += (i + 1).ToString();
			child.transform.position += new Vector3(0f, (float)(-120 * i), 0f);
			// The "(New)" text is stripped before the index is added, so clone names end in a
			// clean number.
			button.name = button.name.Replace("(New)", string.Empty);
			button.name += (i + 1).ToString();
			button.AddComponent<UIAccumulatedDepth>().AdjustDepth(2);
		}

		// Four pet buttons named ibtn_PetSummons1 to 4, spaced 110 units apart: 0, -110, -220,
		// -330.
		for (int i = 0; i < 4; i++)
		{
			GameObject button = AssetObject.CreateGameObject(monsterSkillButtonPath, base.gameObject.transform);
			GameObject child = GlobalUtility.FindObjectByName(button, "offset_PetUI");
			GameObject click = GlobalUtility.FindObjectByName(button, "ibtn_PetSummons");
			click.name += (i + 1).ToString();
			child.transform.position += new Vector3(0f, (float)(-110 * i), 0f);
			button.name = button.name.Replace("(New)", string.Empty);
			button.name += (i + 1).ToString();
		}

		// The boards are attached only after every prefab is a child, so each board starts with
		// the whole HUD already under this object.
		base.gameObject.transform.localScale = Vector3.one;
		this.messageBoard = AssetObject.InsertComponent<GuiBattleMessageBoard>(base.gameObject);
		this.battleNumber = AssetObject.InsertComponent<GuiBattleNumber>(base.gameObject);
		this.cardBoard = AssetObject.InsertComponent<GuiBattleCardBoard>(base.gameObject);
		this.enemyBoard = AssetObject.InsertComponent<GuiBattleEnemyBoard>(base.gameObject);
		this.playerBoard = AssetObject.InsertComponent<GuiBattlePlayerBoard>(base.gameObject);
		if (this.playerBoard != null)
		{
			this.playerBoard.SetManager(this);
		}

		this.monsterBoard = AssetObject.InsertComponent<GuiBattleMonsterBoard>(base.gameObject);
		this.pauseMenu = AssetObject.InsertComponent<GuiBattlePauseMenu>(pauseMenuObject);
		this.pauseMenuByDeath = AssetObject.InsertComponent<GuiBattlePauseMenuByDeath>(pauseMenuByDeathObject);
		this.skillNotice = AssetObject.InsertComponent<GuiBattleSkillNotice>(skillNoticeObject);
		if (this.pauseMenu != null)
		{
			this.pauseMenu.SetManager(this);
		}

		if (this.pauseMenuByDeath != null)
		{
			this.pauseMenuByDeath.SetManager(this);
		}

		// Ready runs only after all board and menu fields are assigned.
		this.Ready();
		yield break;
	}

	/// <summary>
	/// The dialog's answer is passed to the manager, if one is set.
	/// </summary>
	public void PushedDialogBoxQuestion(bool ok)
	{
		if (this.manager != null)
		{
			this.manager.DialogButton(ok);
		}
	}

	public void PushedDialogBoxQuestionCancel()
	{
	}

	public void EnableFriendButton()
	{
		this.monsterBoard.Reserve(true);
	}
}
