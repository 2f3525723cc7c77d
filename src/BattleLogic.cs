/*
 * Runs a turn-based battle as a step machine over the LogicStep values. Characters act in the
 * order of characterList, and each turn moves through target selection, a stun check, optional
 * item, helper or combo input, skill preparation, moving in, the attack animation, coming back,
 * status effects and a survivor check. Update advances the steps that need no outside event, one
 * per frame. BattleNext resumes the steps that wait on the manager, the animation callbacks resume
 * the steps that wait on clips, and coroutines time the moves. Hit events from animations are
 * turned into damage through BattleCalculator and reported to the manager, and the
 * CharacterPatternManager queries are answered relative to the character whose turn it is.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class BattleLogic : MonoBehaviour, CharacterPatternManager, MonsterCharacterManager, PlayerCharacterManager
{
	/// <summary>
	/// Snapshot of a character's type and owner taken when the turn order is first shuffled.
	/// GetFirstBackupCharacter matches a later character either by the same instance or, failing
	/// that, by equal type and owner.
	/// </summary>
	private struct BackupCharacter
	{
		public LogicCharacterType type;

		public LogicCharacter owner;

		public LogicCharacter character;

		public BackupCharacter(LogicCharacter logicCharcter)
		{
			this.type = logicCharcter.Type;
			this.owner = logicCharcter.Owner;
			this.character = logicCharcter;
		}
	}

	/// <summary>
	/// Turn phases that logicStep holds. Update, BattleNext and the animation callbacks each react
	/// only to certain values. Extra_InBattlePetSummon is left to the manager, and
	/// ReStartSelectTarget is the way back from it into selection.
	/// </summary>
	private enum LogicStep
	{
		Begin_Battle,
		Step01_SelectTarget,
		Step02_CheckStatus,
		Step03_StartAction,
		Step04_UseItem,
		Step05_ComboStart,
		Step06_ReadyAnimation,
		Step07_BeginAttack,
		Step08_ReadySkill,
		Step09_BeginSkill,
		Step10_MoveTarget,
		Step11_LookAtTarget,
		Step12_StartAttack,
		Step13_WaitingAttack,
		Step14_BeginComeback,
		Step15_MoveBack,
		Step16_FinishComeback,
		Step17_CheckStatus,
		Step18_ApplyStatus,
		Step19_EndStatus,
		Step20_BattleCheck,
		End_Battle,
		Extra_InBattlePetSummon
	}

	/// <summary>
	/// Seconds used both as the tween length passed to MoveTarget and ComeBack and as the coroutine
	/// wait, so the next step fires as the move completes.
	/// </summary>
	private readonly float MoveTime;

	/// <summary>
	/// Current phase of the turn. Any step not listed in Update stays put until a callback,
	/// BattleNext or a coroutine moves it on.
	/// </summary>
	private BattleLogic.LogicStep logicStep;

	/// <summary>
	/// Set by BattleStart. When true, characters attack where they stand and skip the run back.
	/// </summary>
	private bool dontMove;

	/// <summary>
	/// Starts true, is cleared by BattleStart and is set by BattleEnd. Step20 checks it before
	/// counting survivors, so a forced end wins over the survivor count.
	/// </summary>
	private bool battleEnd;

	private bool battleWin;

	/// <summary>
	/// Set when a stunned character skips its action, so that Step19 waits one second before ending
	/// the turn.
	/// </summary>
	private bool battleDelay;

	private BattleLogicManager manager;

	private List<LogicCharacter> characterList;

	private LogicCharacter currentCharacter;

	private LogicCharacter currentTarget;

	/// <summary>
	/// Enemy chosen by touch through ChangeSelectedEnemy. Step20 clears it when that character
	/// dies.
	/// </summary>
	private LogicCharacter selectedEnemy;

	/// <summary>
	/// Player-side target last chosen for an enemy or monster turn. Step20 clears it when that
	/// character dies.
	/// </summary>
	private LogicCharacter selectedPlayer;

	/// <summary>
	/// Combo target remembered when a player begins combo input. BeginSkillAndCheckTarget uses it
	/// once in tower mode and then clears it.
	/// </summary>
	private LogicCharacter selectedComboTarget;

	/// <summary>
	/// Index into characterList of the character whose turn it is. Step20 moves it forward and
	/// wraps it to zero.
	/// </summary>
	private int currentCharacterIndex;

	/// <summary>
	/// Ready motion picked in Step08. The player animation-end callback compares the finished clip
	/// with it.
	/// </summary>
	private MotionData.MotionTypes motionType;

	private int battleCount;

	private bool criticalActive;

	/// <summary>
	/// Outcome of the last critical roll. Step07 passes it to BeginSkill and IsCriticalDamage
	/// exposes it.
	/// </summary>
	private bool criticalDamage;

	/// <summary>
	/// Random modifier in the range -0.1 to 0.1, drawn once per attack and applied to every hit's
	/// damage through GetCriticalValue.
	/// </summary>
	private float critialRatio;

	/// <summary>
	/// Hit or miss cached per defender for the duration of one attack, so that every partial hit
	/// event agrees with the first roll. The entry is dropped on the last hit.
	/// </summary>
	private Dictionary<LogicCharacter, bool> hitValues;

	private List<LogicCharacter> enemyTeamCharacterList;

	private List<LogicCharacter> playerTeamCharacterList;

	/// <summary>
	/// Characters removed while on the enemy side. DiedAllAlly targets draw from this list and
	/// rebirth removes entries from it.
	/// </summary>
	private List<LogicCharacter> deadEnemyTeamCharacterList;

	private List<LogicCharacter> deadPlayerTeamCharacterList;

	/// <summary>
	/// Targets of the skill in progress. BeginSkillAndCheckTarget rebuilds it, and the hit, dispel,
	/// rebirth and status processing all loop over it.
	/// </summary>
	private List<LogicCharacter> selectedCharacterList;

	/// <summary>
	/// Running total of the hit shares carried by "hit" messages. Reaching 100 marks the last hit
	/// and resets the total to zero.
	/// </summary>
	private int hitPoint;

	/// <summary>
	/// Character whose turn ended most recently. BattleBegin uses it to resume a restored order
	/// with the character that follows.
	/// </summary>
	private LogicCharacter lastCharacter;

	/// <summary>
	/// Turn order recorded by the first shuffle. It is kept across battles until a win clears it.
	/// </summary>
	private List<BattleLogic.BackupCharacter> backupCharacterList;

	/// <summary>
	/// Builds the collections up front, so list members are never null. Critical rolls are on by
	/// default and the battle counts as ended until BattleStart.
	/// </summary>
	public BattleLogic()
	{
		this.backupCharacterList = new List<BattleLogic.BackupCharacter>();
		this.MoveTime = 0.2f;
		this.battleEnd = true;
		this.characterList = new List<LogicCharacter>();
		this.criticalActive = true;
		this.hitValues = new Dictionary<LogicCharacter, bool>();
		this.enemyTeamCharacterList = new List<LogicCharacter>();
		this.playerTeamCharacterList = new List<LogicCharacter>();
		this.deadEnemyTeamCharacterList = new List<LogicCharacter>();
		this.deadPlayerTeamCharacterList = new List<LogicCharacter>();
		this.selectedCharacterList = new List<LogicCharacter>();
	}

	private void Awake()
	{
	}

	private void OnDestroy()
	{
	}

	/// <summary>
	/// Starts idle at End_Battle with Update disabled, so no step runs until BattleStart enables
	/// the component.
	/// </summary>
	private void Start()
	{
		this.logicStep = BattleLogic.LogicStep.End_Battle;
		base.enabled = false;
	}

	/// <summary>
	/// Each branch handles a step that can move on without outside input. For example, Step01
	/// becomes Step02 on the next frame, then Step03, then Step07 if Step03 started no item, helper
	/// or combo wait. Step12 goes to Step14 when PlaySkill declined, and Step20 goes to Step01 for
	/// the next turn.
	/// </summary>
	private void Update()
	{
		if (this.logicStep == BattleLogic.LogicStep.Step01_SelectTarget)
		{
			this.Step02_CheckStatus();
		}
		else if (this.logicStep == BattleLogic.LogicStep.Step02_CheckStatus)
		{
			this.Step03_StartAction();
		}
		else if (this.logicStep == BattleLogic.LogicStep.Step03_StartAction)
		{
			this.Step07_BeginAttack();
		}
		else if (this.logicStep == BattleLogic.LogicStep.Step11_LookAtTarget)
		{
			this.Step12_StartAttack();
		}
		else if (this.logicStep == BattleLogic.LogicStep.Step12_StartAttack)
		{
			this.Step14_BeginComeback();
		}
		else if (this.logicStep == BattleLogic.LogicStep.Step16_FinishComeback)
		{
			this.Step17_CheckStatus();
		}
		else if (this.logicStep == BattleLogic.LogicStep.Step17_CheckStatus)
		{
			this.Step19_EndStatus();
		}
		else if (this.logicStep == BattleLogic.LogicStep.Step20_BattleCheck)
		{
			this.Step01_SelectTarget();
		}
	}

	/// <summary>
	/// Stops only the per-frame stepping. In Unity, coroutines already started on this component
	/// keep running after it is disabled.
	/// </summary>
	public void Stop()
	{
		base.enabled = false;
	}

	public int GetBattleCount()
	{
		return this.battleCount;
	}

	public void EnableCritical(bool enable)
	{
		this.criticalActive = enable;
	}

	public bool IsCriticalDamage()
	{
		return this.criticalDamage;
	}

	public bool IsBeginBattle()
	{
		return this.logicStep == BattleLogic.LogicStep.Begin_Battle;
	}

	public bool IsEndBattle()
	{
		return this.logicStep == BattleLogic.LogicStep.End_Battle;
	}

	/// <summary>
	/// Returns true when no enemy-side member has health above zero, which includes an empty list.
	/// </summary>
	public bool IsEmptyEnemyTeam()
	{
		foreach (LogicCharacter current in this.enemyTeamCharacterList)
		{
			if (current.CurrentHealth > 0)
			{
				return false;
			}
		}
		return true;
	}

	public bool IsEmptyPlayerTeam()
	{
		foreach (LogicCharacter current in this.playerTeamCharacterList)
		{
			if (current.CurrentHealth > 0)
			{
				return false;
			}
		}
		return true;
	}

	public void SetManager(BattleLogicManager manager)
	{
		this.manager = manager;
	}

	public int GetCharacterCount()
	{
		return this.characterList.Count;
	}

	/// <summary>
	/// Returns null for an index at or past the end of the list.
	/// </summary>
	public LogicCharacter GetCharacter(int index)
	{
		if (index < this.characterList.Count)
		{
			return this.characterList[index];
		}
		return null;
	}

	public void InsertLogicCharacter(LogicCharacter character)
	{
		this.InsertLogicCharacter(character, false);
	}

	/// <summary>
	/// A direct insert puts the new character right after the current one, so it acts next in the
	/// turn order. If no entry verifies against the current character, nothing is added, but the
	/// team lists are still rebuilt.
	/// </summary>
	public void InsertLogicCharacter(LogicCharacter character, bool direct)
	{
		if (direct)
		{
			for (int i = 0; i < this.characterList.Count; i++)
			{
				if (this.characterList[i].Verify(this.currentCharacter))
				{
					int insertIndex = i + 1;
					// When the current character is the last entry, the new character goes to the
					// end of the list.
					if (insertIndex < this.characterList.Count)
					{
						this.characterList.Insert(insertIndex, character);
					}
					else
					{
						this.characterList.Add(character);
					}
					break;
				}
			}
			this.UpdateTeamCharacters();
		}
		else
		{
			this.characterList.Add(character);
			this.UpdateTeamCharacters();
		}
	}

	/// <summary>
	/// UpdateDeadCharacters picks the dead list by looking in the team lists. It must run before
	/// UpdateTeamCharacters rebuilds them, while the removed character is still in one of them.
	/// </summary>
	public void RemoveLogicCharacter(LogicCharacter character)
	{
		if (this.characterList.Contains(character))
		{
			this.characterList.Remove(character);
		}
		this.UpdateDeadCharacters(character);
		this.UpdateTeamCharacters();
	}

	/// <summary>
	/// Reverses UpdateDeadCharacters after a rebirth. It removes from at most one list, checking
	/// enemies first.
	/// </summary>
	public void RemoveDeadCharacters(LogicCharacter character)
	{
		if (this.deadEnemyTeamCharacterList.Contains(character))
		{
			this.deadEnemyTeamCharacterList.Remove(character);
		}
		else if (this.deadPlayerTeamCharacterList.Contains(character))
		{
			this.deadPlayerTeamCharacterList.Remove(character);
		}
	}

	public void UpdateDeadCharacters(LogicCharacter character)
	{
		if (this.enemyTeamCharacterList.Contains(character))
		{
			this.deadEnemyTeamCharacterList.Add(character);
		}
		else if (this.playerTeamCharacterList.Contains(character))
		{
			this.deadPlayerTeamCharacterList.Add(character);
		}
	}

	/// <summary>
	/// On a continue, the enemy dead list is kept. The player dead list is emptied in every case.
	/// </summary>
	public void ClearDeadCharacters(bool isContinue)
	{
		if (!isContinue)
		{
			this.deadEnemyTeamCharacterList.Clear();
		}
		this.deadPlayerTeamCharacterList.Clear();
	}

	/// <summary>
	/// Rebuilds both team lists from characterList in turn order and skips null entries. Monsters
	/// join the player side only when their owner is a Player, and go to the enemy side when
	/// ownerless or owned by an Enemy or Monster. Types other than the three listed are left out of
	/// both teams.
	/// </summary>
	public void UpdateTeamCharacters()
	{
		this.enemyTeamCharacterList.Clear();
		this.playerTeamCharacterList.Clear();
		foreach (LogicCharacter current in this.characterList)
		{
			if (!(current == null))
			{
				if (current.Type == LogicCharacterType.Player)
				{
					this.playerTeamCharacterList.Add(current);
				}
				else if (current.Type == LogicCharacterType.Enemy)
				{
					this.enemyTeamCharacterList.Add(current);
				}
				else if (current.Type == LogicCharacterType.Monster)
				{
					if (current.Owner == null)
					{
						this.enemyTeamCharacterList.Add(current);
					}
					else if (current.Owner.Type == LogicCharacterType.Player)
					{
						this.playerTeamCharacterList.Add(current);
					}
					else if (current.Owner.Type == LogicCharacterType.Enemy)
					{
						this.enemyTeamCharacterList.Add(current);
					}
					else if (current.Owner.Type == LogicCharacterType.Monster)
					{
						this.enemyTeamCharacterList.Add(current);
					}
				}
			}
		}
	}

	/// <summary>
	/// Picks the opponent for a combo. A player in tower mode takes the touched enemy, then the
	/// current target, then a random living enemy. Elsewhere a player takes the first Enemy or
	/// ownerless Monster on the enemy side, and an Enemy takes the first Player. Monsters always
	/// get null.
	/// </summary>
	public LogicCharacter GetComboCharacter()
	{
		if (this.currentCharacter.Type == LogicCharacterType.Player)
		{
			if (this.manager.IsTower())
			{
				if (this.selectedEnemy != null)
				{
					return this.selectedEnemy;
				}
				if (this.currentTarget != null)
				{
					return this.currentTarget;
				}
				return this.GetRandomCharacter(this.enemyTeamCharacterList);
			}
			else
			{
				// Team lists follow turn order, so "first" means the earliest in the current
				// order, not a fixed slot.
				foreach (LogicCharacter current in this.enemyTeamCharacterList)
				{
					if (current.Type == LogicCharacterType.Enemy)
					{
						return current;
					}
					if (current.Type == LogicCharacterType.Monster && current.Owner == null)
					{
						return current;
					}
				}
			}
		}
		else if (this.currentCharacter.Type == LogicCharacterType.Enemy)
		{
			foreach (LogicCharacter current2 in this.playerTeamCharacterList)
			{
				if (current2.Type == LogicCharacterType.Player)
				{
					return current2;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Highlights the touched character and un-highlights the other enemies. selectedEnemy changes
	/// only if the touched character is in the enemy list.
	/// </summary>
	public void ChangeSelectedEnemy(LogicCharacter touchCharacter)
	{
		if (touchCharacter != null)
		{
			foreach (LogicCharacter current in this.enemyTeamCharacterList)
			{
				if (current == touchCharacter)
				{
					touchCharacter.Select(true);
					this.selectedEnemy = touchCharacter;
				}
				else if (current != null)
				{
					current.Select(false);
				}
			}
		}
	}

	/// <summary>
	/// Same highlighting as ChangeSelectedEnemy, but selectedEnemy is left untouched. AI picks
	/// shown this way are therefore chosen again each turn.
	/// </summary>
	public void ChangeSelectedEnemyEx(LogicCharacter touchCharacter)
	{
		if (touchCharacter != null)
		{
			foreach (LogicCharacter current in this.enemyTeamCharacterList)
			{
				if (current == touchCharacter)
				{
					touchCharacter.Select(true);
				}
				else if (current != null)
				{
					current.Select(false);
				}
			}
		}
	}

	/// <summary>
	/// Fixes the turn order before a battle and resets the turn pointer. A tutorial with eight
	/// characters gets a fixed order. A battle with a recorded order gets that order back.
	/// Otherwise the order is shuffled and recorded.
	/// </summary>
	public void BattleBegin()
	{
		this.currentCharacterIndex = 0;
		// With exactly eight characters in the tutorial, the order becomes owned enemy-side
		// characters, then ownerless enemy-side ones, then owned player-side, then ownerless
		// player-side. This depends on the team lists already matching characterList.
		if (MonoSingleton<Tutorial>.Instant.IsPlaying)
		{
			if (this.characterList.Count == 8)
			{
				this.characterList.Clear();
				foreach (LogicCharacter current in this.enemyTeamCharacterList)
				{
					if (current.Owner != null)
					{
						this.characterList.Add(current);
					}
				}
				foreach (LogicCharacter current2 in this.enemyTeamCharacterList)
				{
					if (current2.Owner == null)
					{
						this.characterList.Add(current2);
					}
				}
				foreach (LogicCharacter current3 in this.playerTeamCharacterList)
				{
					if (current3.Owner != null)
					{
						this.characterList.Add(current3);
					}
				}
				foreach (LogicCharacter current4 in this.playerTeamCharacterList)
				{
					if (current4.Owner == null)
					{
						this.characterList.Add(current4);
					}
				}
			}
		}
		else if (this.backupCharacterList.Count > 0)
		{
			// Repeatedly pulls the earliest recorded character still present, by instance first
			// and then by type and owner. When nothing matches, it takes the head of the remaining
			// list, so unmatched characters end up last in their existing order.
			List<LogicCharacter> restoredOrder = new List<LogicCharacter>();
			while (this.characterList.Count > 0)
			{
				LogicCharacter logicCharacter = this.GetFirstBackupCharacter();
				if (logicCharacter == null)
				{
					logicCharacter = this.characterList[0];
				}
				restoredOrder.Add(logicCharacter);
				this.characterList.Remove(logicCharacter);
			}
			foreach (LogicCharacter current5 in restoredOrder)
			{
				this.characterList.Add(current5);
			}
			// Leaves the index one past lastCharacter, so the next character in order starts. For
			// example, with order A, B, C and B last, the index is 2 and C starts. If
			// lastCharacter is absent the count reaches the list length and wraps to 0.
			foreach (LogicCharacter current6 in this.characterList)
			{
				this.currentCharacterIndex++;
				if (current6 == this.lastCharacter)
				{
					break;
				}
			}
			if (this.currentCharacterIndex >= this.characterList.Count)
			{
				this.currentCharacterIndex = 0;
			}
		}
		else
		{
			// Draws a uniformly random remaining character each time, which gives a random
			// permutation. Only this branch adds to backupCharacterList.
			List<LogicCharacter> shuffledOrder = new List<LogicCharacter>();
			while (this.characterList.Count > 0)
			{
				int index = UnityEngine.Random.Range(0, this.characterList.Count);
				shuffledOrder.Add(this.characterList[index]);
				this.characterList.Remove(this.characterList[index]);
			}
			foreach (LogicCharacter current7 in shuffledOrder)
			{
				this.characterList.Add(current7);
				this.backupCharacterList.Add(new BattleLogic.BackupCharacter(current7));
			}
		}
		// Begin_Battle is what IsBeginBattle reports. Update ignores this value, so nothing
		// advances until BattleStart.
		this.logicStep = BattleLogic.LogicStep.Begin_Battle;
	}

	/// <summary>
	/// Starts the turn loop at currentCharacterIndex, so BattleBegin should run first to set the
	/// order and the index. characterList must not be empty, because Step01 indexes into it at
	/// once.
	/// </summary>
	public void BattleStart(bool dontMove, bool isContinue)
	{
		this.ClearDeadCharacters(isContinue);
		base.enabled = true;
		this.dontMove = dontMove;
		this.battleEnd = false;
		this.battleWin = false;
		this.battleCount = 0;
		this.Step01_SelectTarget();
	}

	/// <summary>
	/// Resumes steps that wait on the manager. After a helper, it goes straight to finishing the
	/// turn. After combo input, it plays the ready pose. During the attack wait, it forces the
	/// return without waiting for the clip to end.
	/// </summary>
	public void BattleNext()
	{
		if (this.logicStep == BattleLogic.LogicStep.Step04_UseItem)
		{
			this.Step16_FinishComeback();
		}
		else if (this.logicStep == BattleLogic.LogicStep.Step05_ComboStart)
		{
			this.Step06_ReadyAnimation();
		}
		else if (this.logicStep == BattleLogic.LogicStep.Step13_WaitingAttack)
		{
			this.Step14_BeginComeback();
		}
	}

	/// <summary>
	/// Only records the result. It takes effect at the next Step20, which then finishes with this
	/// result whoever is still standing.
	/// </summary>
	public void BattleEnd(bool result)
	{
		this.battleEnd = true;
		this.battleWin = result;
	}

	/// <summary>
	/// A win discards the recorded order, so the next BattleBegin shuffles again. After a loss the
	/// order survives and is restored.
	/// </summary>
	public void BattleFinish(bool win)
	{
		if (win)
		{
			this.backupCharacterList.Clear();
		}
		if (this.manager != null)
		{
			this.manager.BattleFinish(win);
		}
	}

	/// <summary>
	/// Update then runs Step01 on the next frame for the same index, because only Step20 advances
	/// the pointer.
	/// </summary>
	public void ReStartSelectTarget()
	{
		this.logicStep = BattleLogic.LogicStep.Step20_BattleCheck;
	}

	/// <summary>
	/// Ignored outside the attack wait and for any character other than the one acting, so stray
	/// animation events from other characters cause no hits.
	/// </summary>
	public void ReceiveAnimationEvent(PlayerCharacter player, string messasge)
	{
		if (this.logicStep == BattleLogic.LogicStep.Step13_WaitingAttack && this.currentCharacter != null && this.currentCharacter.Verify(player))
		{
			this.CharacterAnimationEvent(messasge);
		}
	}

	/// <summary>
	/// Each branch finishes a step that waits on a clip: the attack itself, the combo ready pose,
	/// the skill ready pose or the status animation.
	/// </summary>
	public void ReceiveAnimationEnd(PlayerCharacter player, CharacterAnimationClip clip)
	{
		if (this.logicStep == BattleLogic.LogicStep.Step13_WaitingAttack)
		{
			if (this.currentCharacter != null && this.currentCharacter.Verify(player))
			{
				this.CharacterAnimationEnd(clip);
			}
		}
		else if (this.logicStep == BattleLogic.LogicStep.Step06_ReadyAnimation)
		{
			// In this step the end of any character's clip, not only the current one's, finishes
			// the ready pose and begins the attack.
			this.currentCharacter.ReadyEnd(this.manager.IsFullCombo());
			this.Step07_BeginAttack();
		}
		else if (this.logicStep == BattleLogic.LogicStep.Step08_ReadySkill)
		{
			// Only the end of the ready motion chosen in Step08 begins the skill. Other clips from
			// the same character are ignored.
			if (this.currentCharacter != null && this.currentCharacter.Verify(player) && this.currentCharacter.CheckMotion(this.motionType, clip))
			{
				this.Step09_BeginSkill();
			}
		}
		else if (this.logicStep == BattleLogic.LogicStep.Step18_ApplyStatus)
		{
			this.Step19_EndStatus();
		}
	}

	public void ReceiveDestroyed(PlayerCharacter player)
	{
		if (this.manager != null)
		{
			this.manager.CharacterRemoved(player);
		}
	}

	public void ChangeHealthMana(PlayerCharacter player)
	{
		if (this.manager != null)
		{
			this.manager.ChangeHealthMana(player);
		}
	}

	public void UpdateHealthMana(PlayerCharacter player)
	{
		if (this.manager != null)
		{
			this.manager.UpdateHealthMana(player);
		}
	}

	public void ReceiveAnimationEvent(MonsterCharacter monster, string messasge)
	{
		if (this.logicStep == BattleLogic.LogicStep.Step13_WaitingAttack && this.currentCharacter != null && this.currentCharacter.Verify(monster))
		{
			this.CharacterAnimationEvent(messasge);
		}
	}

	/// <summary>
	/// Mirrors the player callback for the attack, combo-ready and status steps.
	/// </summary>
	public void ReceiveAnimationEnd(MonsterCharacter monster, CharacterAnimationClip clip)
	{
		if (this.logicStep == BattleLogic.LogicStep.Step13_WaitingAttack)
		{
			if (this.currentCharacter != null && this.currentCharacter.Verify(monster))
			{
				this.CharacterAnimationEnd(clip);
			}
		}
		else if (this.logicStep == BattleLogic.LogicStep.Step06_ReadyAnimation)
		{
			this.currentCharacter.ReadyEnd(this.manager.IsFullCombo());
			this.Step07_BeginAttack();
		}
		else if (this.logicStep == BattleLogic.LogicStep.Step18_ApplyStatus)
		{
			this.Step19_EndStatus();
		}
		// Runs after the phase handling, once the battle has ended. A DEAD clip from an ownerless
		// monster asks the manager to check its battle timer.
		if (this.logicStep == BattleLogic.LogicStep.End_Battle && this.manager != null && monster.Owner == null && clip != null && clip.Label.Contains("DEAD"))
		{
			this.manager.CheckBattleTimer();
		}
	}

	public void ReceiveDestroyed(MonsterCharacter monster)
	{
		if (this.manager != null)
		{
			this.manager.CharacterRemoved(monster);
		}
	}

	public void ChangeHealthMana(MonsterCharacter monster)
	{
		if (this.manager != null)
		{
			this.manager.ChangeHealthMana(monster);
		}
	}

	public void UpdateHealthMana(MonsterCharacter monster)
	{
		if (this.manager != null)
		{
			this.manager.UpdateHealthMana(monster);
		}
	}

	/// <summary>
	/// Dispatches an attack animation event by substring. Messages with "hit" apply damage, those
	/// with "shake" shake the camera, and anything else plays effects on each target. Nothing
	/// happens unless the current skill is a SkillActiveData.
	/// </summary>
	private void CharacterAnimationEvent(string message)
	{
		SkillData currentSkill = this.currentCharacter.CurrentSkill;
		if (currentSkill != null)
		{
			SkillActiveData skillActiveData = currentSkill as SkillActiveData;
			if (skillActiveData != null)
			{
				this.currentCharacter.PlayAttackEffect(skillActiveData, message);
				// The synthetic "START" message sent from Step12 contains neither substring, so it
				// reaches the effect branch at the end.
				if (message.Contains("hit"))
				{
					// Example: events carrying 30, 30 and 40 bring hitPoint to 30, 60 and then
					// 100. Only the third counts as the last hit, and the total resets to 0 for
					// the next attack.
					bool lastHit = false;
					this.hitPoint += BattleCalculator.GetIntHitValueFromAnimationEventMessage(message);
					if (this.hitPoint >= 100)
					{
						this.hitPoint = 0;
						lastHit = true;
					}
					int hitCount = 0;
					int dispelCount = 0;
					// dispelCount is a running total across targets. hitCount counts only targets
					// that took the final hit.
					foreach (LogicCharacter current in this.selectedCharacterList)
					{
						if (lastHit && skillActiveData.Rebirth)
						{
							this.SkillRebirthProcess(this.currentCharacter, current, skillActiveData, message);
						}
						if (lastHit && skillActiveData.stateClear.IsEnable())
						{
							dispelCount += this.SkillDispelProcess(this.currentCharacter, current, skillActiveData, message);
						}
						// Damage applies on every hit event. Rebirth, dispel, status attachment
						// and conditions happen only on the last one.
						if (this.SkillHitEventProcess(this.currentCharacter, current, skillActiveData, message, dispelCount, lastHit) && lastHit)
						{
							hitCount++;
						}
					}
					// With no status control, statuses attach only if at least one target took the
					// final hit, with overlap -1. TargetOverlap uses the larger of hits and
					// dispels, so 3 targets hit and 1 dispelled gives 3. StatusOverlap uses the
					// dispel total.
					if (lastHit)
					{
						if (skillActiveData.StatusControlType == SkillActiveData.StatusControlTypes.None)
						{
							if (hitCount != 0)
							{
								this.SkillAttachStatusProcess(this.currentCharacter, skillActiveData, message, -1);
							}
						}
						else if (skillActiveData.StatusControlType == SkillActiveData.StatusControlTypes.TargetOverlap)
						{
							int overlapCount = Mathf.Max(hitCount, dispelCount);
							this.SkillAttachStatusProcess(this.currentCharacter, skillActiveData, message, overlapCount);
						}
						else if (skillActiveData.StatusControlType == SkillActiveData.StatusControlTypes.StatusOverlap)
						{
							this.SkillAttachStatusProcess(this.currentCharacter, skillActiveData, message, dispelCount);
						}
						// Condition checks run after status attachment, so they see statuses the
						// skill just added.
						foreach (LogicCharacter current2 in this.selectedCharacterList)
						{
							this.SkillConditionProcess(this.currentCharacter, current2, skillActiveData, message, -1);
						}
					}
				}
				else if (message.Contains("shake"))
				{
					// Camera shake goes through the manager and is skipped when no manager is set.
					if (this.manager != null)
					{
						this.manager.CameraShake(message);
					}
				}
				else
				{
					// Non-hit, non-shake events only play visual effects on each selected target.
					foreach (LogicCharacter current3 in this.selectedCharacterList)
					{
						current3.PlayNormalEffect(currentSkill, message);
					}
				}
			}
		}
	}

	/// <summary>
	/// During an attack, only the end of the skill's own offensive animation triggers the return.
	/// With no current skill the turn goes straight to finishing.
	/// </summary>
	private void CharacterAnimationEnd(CharacterAnimationClip clip)
	{
		SkillData currentSkill = this.currentCharacter.CurrentSkill;
		if (currentSkill != null)
		{
			SkillActiveData skillActiveData = currentSkill as SkillActiveData;
			if (skillActiveData != null)
			{
				string label = skillActiveData.SkillResource.offensiveAnimation.Label;
				string label2 = clip.Label;
				// The label comparison is exact and case-sensitive, so only that one clip counts.
				if (label.Equals(label2))
				{
					if (this.manager != null)
					{
						this.manager.CameraEnd();
					}
					this.Step14_BeginComeback();
				}
			}
		}
		else
		{
			if (this.manager != null)
			{
				this.manager.CameraEnd();
			}
			this.Step16_FinishComeback();
		}
	}

	/// <summary>
	/// Picks the target for this turn by side. Players and player-owned monsters aim at the enemy
	/// side through CheckSelectedEnemy. Enemies and enemy-owned monsters use the AI pick on the
	/// player side. Ownerless or monster-owned monsters look for Bait first.
	/// </summary>
	private void Step01_SelectTarget()
	{
		this.logicStep = BattleLogic.LogicStep.Step01_SelectTarget;
		// Throws if the index is outside the list, so Step20 and BattleBegin keep it within range.
		this.currentCharacter = this.characterList[this.currentCharacterIndex];
		if (this.currentCharacter.Type == LogicCharacterType.Player)
		{
			this.currentTarget = this.CheckSelectedEnemy();
		}
		else if (this.currentCharacter.Type == LogicCharacterType.Enemy)
		{
			this.CheckSelectedPlayer(false);
			this.currentTarget = this.selectedPlayer;
		}
		else if (this.currentCharacter.Type == LogicCharacterType.Monster)
		{
			if (this.currentCharacter.Owner == null)
			{
				this.CheckSelectedPlayer(true);
				this.currentTarget = this.selectedPlayer;
			}
			else if (this.currentCharacter.Owner.Type == LogicCharacterType.Player)
			{
				// In the mission scene, when the pet button is pushed, the turn of a player-owned
				// monster becomes a summon run by the manager. TurnStart is skipped and Update
				// ignores the summon step.
				if (ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(BattleSword.Scene.BattleMissionScene) && this.manager.IsPushedPet())
				{
					this.logicStep = BattleLogic.LogicStep.Extra_InBattlePetSummon;
					this.manager.StartPetSummon();
					return;
				}
				this.currentTarget = this.CheckSelectedEnemy();
			}
			else if (this.currentCharacter.Owner.Type == LogicCharacterType.Enemy)
			{
				this.CheckSelectedPlayer(false);
				this.currentTarget = this.selectedPlayer;
			}
			else if (this.currentCharacter.Owner.Type == LogicCharacterType.Monster)
			{
				this.CheckSelectedPlayer(true);
				this.currentTarget = this.selectedPlayer;
			}
		}
		// TurnStart fires only after selection has finished normally.
		if (this.manager != null)
		{
			this.manager.TurnStart(this.currentCharacter);
		}
	}

	/// <summary>
	/// A stunned character skips straight to status handling. Otherwise the step stays at Step02
	/// and Update starts the action on the next frame.
	/// </summary>
	private void Step02_CheckStatus()
	{
		this.logicStep = BattleLogic.LogicStep.Step02_CheckStatus;
		if (this.currentCharacter.CheckStun())
		{
			this.Step17_CheckStatus();
		}
	}

	/// <summary>
	/// Gives the manager a chance to interrupt the turn before attacking. Item use goes to the
	/// first Player on the player side. A player may then start a helper or combo input. If nothing
	/// sets a waiting step, Update begins the attack on the next frame.
	/// </summary>
	private void Step03_StartAction()
	{
		this.logicStep = BattleLogic.LogicStep.Step03_StartAction;
		// Item use does not change the step, so the turn still goes on to a helper, a combo or a
		// normal attack afterwards.
		if (this.manager.IsItemUse())
		{
			foreach (LogicCharacter current in this.playerTeamCharacterList)
			{
				if (current != null)
				{
					if (current.Type == LogicCharacterType.Player)
					{
						this.manager.StartItemUse(current);
						break;
					}
				}
			}
		}
		// Monsters fall through both branches and never trigger a helper or combo.
		LogicCharacterType type = this.currentCharacter.Type;
		if (type != LogicCharacterType.Enemy)
		{
			if (type == LogicCharacterType.Player && this.manager != null)
			{
				if (this.manager.IsHelper())
				{
					this.logicStep = BattleLogic.LogicStep.Step04_UseItem;
					this.manager.StartHelper();
				}
				else
				{
					// The combo starts only when the manager reports a full gauge for this pair.
					// Step05 then waits for BattleNext.
					LogicCharacter comboCharacter = this.GetComboCharacter();
					if (comboCharacter != null && this.manager.IsFullComboGauge(this.currentCharacter, comboCharacter))
					{
						this.selectedComboTarget = comboCharacter;
						this.logicStep = BattleLogic.LogicStep.Step05_ComboStart;
						this.manager.StartComboInput(comboCharacter);
					}
				}
			}
		}
		else if (this.manager != null)
		{
			// The enemy combo path does not store selectedComboTarget. Only player combos carry a
			// chosen tower target into the skill.
			LogicCharacter comboCharacter2 = this.GetComboCharacter();
			if (comboCharacter2 != null && this.manager.IsFullComboGauge(this.currentCharacter, comboCharacter2))
			{
				this.logicStep = BattleLogic.LogicStep.Step05_ComboStart;
				this.manager.StartComboInput(comboCharacter2);
			}
		}
	}

	/// <summary>
	/// If the manager reports a combo attack and ReadyStart plays a pose, the step waits for that
	/// clip to end. Otherwise the attack begins at once.
	/// </summary>
	private void Step06_ReadyAnimation()
	{
		this.logicStep = BattleLogic.LogicStep.Step06_ReadyAnimation;
		if (this.manager.IsComboAttack())
		{
			if (this.currentCharacter.ReadyStart(this.manager.IsFullCombo()))
			{
				return;
			}
		}
		this.Step07_BeginAttack();
	}

	/// <summary>
	/// The critical roll comes first, because BeginSkill takes the flag. When a skill begins, its
	/// mana cost is deducted and announced before the ready phase. Otherwise the turn skips
	/// readying, with no mana cost and no announcement.
	/// </summary>
	private void Step07_BeginAttack()
	{
		this.logicStep = BattleLogic.LogicStep.Step07_BeginAttack;
		this.CheckCriticalDamage();
		if (this.currentCharacter.BeginSkill(this.criticalDamage))
		{
			if (this.manager != null)
			{
				// The mana cost is negated because SetDamageMana takes negative amounts as loss.
				// It is paid only when a manager is present.
				this.currentCharacter.SetDamageMana(this.currentCharacter.CurrentSkill.Mana * -1);
				this.manager.CharacterSkillStart(this.currentCharacter, this.currentCharacter.CurrentSkill);
			}
			this.Step08_ReadySkill();
		}
		else
		{
			this.Step09_BeginSkill();
		}
	}

	/// <summary>
	/// Gives the skill camera one second before the skill begins.
	/// </summary>
	private IEnumerator PetReadyAfter_Step09_BeginSkill()
	{
		yield return new WaitForSeconds(1f);
		this.Step09_BeginSkill();
		yield break;
	}

	/// <summary>
	/// Chooses how the skill is readied. Type1 effects play the HyperReady1 motion and wait for its
	/// clip to end. A skill whose camera started waits one second. Anything else begins at once.
	/// </summary>
	private void Step08_ReadySkill()
	{
		this.logicStep = BattleLogic.LogicStep.Step08_ReadySkill;
		SkillData currentSkill = this.currentCharacter.CurrentSkill;
		if (currentSkill != null)
		{
			bool cameraStarted = false;
			if (this.manager != null)
			{
				cameraStarted = this.manager.CameraStart(this.currentCharacter, currentSkill);
			}
			SkillActiveData skillActiveData = currentSkill as SkillActiveData;
			if (skillActiveData != null)
			{
				if (skillActiveData.EffectType == SkillActiveData.EffectTypes.Type1)
				{
					this.motionType = MotionData.MotionTypes.HyperReady1;
					this.currentCharacter.ReadySkill(this.motionType);
				}
				else if (cameraStarted)
				{
					base.StartCoroutine(this.PetReadyAfter_Step09_BeginSkill());
				}
				else
				{
					this.Step09_BeginSkill();
				}
			}
			else
			{
				this.Step09_BeginSkill();
			}
		}
		else
		{
			this.Step09_BeginSkill();
		}
	}

	/// <summary>
	/// BeginSkillAndCheckTarget returns true when the attacker stays in place. Self skills then
	/// attack at once. Other skills wait in Step11 for Update, turning toward the target only for
	/// StandAndLook skills.
	/// </summary>
	private void Step09_BeginSkill()
	{
		this.logicStep = BattleLogic.LogicStep.Step09_BeginSkill;
		SkillData currentSkill = this.currentCharacter.CurrentSkill;
		if (currentSkill != null)
		{
			SkillActiveData skillActiveData = currentSkill as SkillActiveData;
			if (skillActiveData != null)
			{
				if (this.BeginSkillAndCheckTarget(skillActiveData))
				{
					if (skillActiveData.TargetType == SkillActiveData.TargetTypes.Self)
					{
						this.Step12_StartAttack();
					}
					else
					{
						this.Step11_LookAtTarget(skillActiveData.StandAndLook);
					}
				}
				else
				{
					// Otherwise the attacker runs to the target over MoveTime, and Step10 waits
					// out the same time.
					this.currentCharacter.PlayMotion(MotionData.MotionTypes.Run);
					this.currentCharacter.LookTarget(this.currentTarget);
					this.currentCharacter.MoveTarget(this.currentTarget, this.MoveTime);
					base.StartCoroutine(this.Step10_MoveTarget());
				}
			}
			else
			{
				this.Step12_StartAttack();
			}
		}
		else
		{
			this.Step12_StartAttack();
		}
	}

	/// <summary>
	/// Updates the step at once, then after MoveTime turns toward the target. Update starts the
	/// attack on the next frame.
	/// </summary>
	private IEnumerator Step10_MoveTarget()
	{
		this.logicStep = BattleLogic.LogicStep.Step10_MoveTarget;
		yield return new WaitForSeconds(this.MoveTime);
		this.Step11_LookAtTarget(true);
		yield break;
	}

	/// <summary>
	/// The character only turns when the target is a BaseCharacter. A null target, or one of
	/// another type, gives null from the cast.
	/// </summary>
	private void Step11_LookAtTarget(bool lookAtTarget)
	{
		this.logicStep = BattleLogic.LogicStep.Step11_LookAtTarget;
		if (lookAtTarget)
		{
			BaseCharacter baseCharacter = this.currentTarget as BaseCharacter;
			if (baseCharacter != null)
			{
				this.currentCharacter.LookTarget(this.currentTarget);
			}
		}
	}

	/// <summary>
	/// When PlaySkill succeeds, the step moves to the attack wait and a synthetic START event plays
	/// the opening effects. Otherwise the step stays at Step12, and Update starts the return on the
	/// next frame.
	/// </summary>
	private void Step12_StartAttack()
	{
		this.logicStep = BattleLogic.LogicStep.Step12_StartAttack;
		SkillData currentSkill = this.currentCharacter.CurrentSkill;
		if (currentSkill != null)
		{
			SkillActiveData skillActiveData = currentSkill as SkillActiveData;
			if (skillActiveData != null)
			{
				if (this.currentCharacter.PlaySkill(skillActiveData))
				{
					this.logicStep = BattleLogic.LogicStep.Step13_WaitingAttack;
					this.CharacterAnimationEvent("START");
				}
			}
		}
	}

	/// <summary>
	/// A character who moved runs back over MoveTime, and Step15 waits out the same time. Standing
	/// skills, dontMove and turns without an active skill finish at once.
	/// </summary>
	private void Step14_BeginComeback()
	{
		this.logicStep = BattleLogic.LogicStep.Step14_BeginComeback;
		SkillData currentSkill = this.currentCharacter.CurrentSkill;
		if (currentSkill != null)
		{
			SkillActiveData skillActiveData = currentSkill as SkillActiveData;
			if (skillActiveData != null)
			{
				// This test matches actsInPlace in BeginSkillAndCheckTarget, so only characters
				// who ran in run back.
				if (!skillActiveData.Stand && !skillActiveData.StandAndLook && !this.dontMove)
				{
					this.currentCharacter.PlayMotion(MotionData.MotionTypes.Run);
					this.currentCharacter.LookBack();
					this.currentCharacter.ComeBack(this.MoveTime);
					base.StartCoroutine(this.Step15_MoveBack());
				}
				else
				{
					this.Step16_FinishComeback();
				}
			}
			else
			{
				this.Step16_FinishComeback();
			}
		}
		else
		{
			this.Step16_FinishComeback();
		}
	}

	private IEnumerator Step15_MoveBack()
	{
		this.logicStep = BattleLogic.LogicStep.Step15_MoveBack;
		yield return new WaitForSeconds(this.MoveTime);
		this.Step16_FinishComeback();
		yield break;
	}

	/// <summary>
	/// When EndSkill reports the turn's skills done, the manager hears of it and Update moves on to
	/// status checks. Otherwise another attack starts at Step07, as long as both teams still have a
	/// living member.
	/// </summary>
	private void Step16_FinishComeback()
	{
		this.logicStep = BattleLogic.LogicStep.Step16_FinishComeback;
		if (this.currentCharacter.EndSkill())
		{
			if (this.manager != null)
			{
				this.manager.CharacterSkillEnd(this.currentCharacter);
			}
		}
		else
		{
			// If a team was wiped, the step stays at Step16 and Update goes on to the status check
			// and then the survivor check.
			bool anyTeamEmpty = this.IsEmptyEnemyTeam() || this.IsEmptyPlayerTeam();
			if (!anyTeamEmpty)
			{
				this.Step07_BeginAttack();
			}
		}
		// Both paths face front. The Stay motion is played only when characters are allowed to
		// move.
		if (this.dontMove)
		{
			this.currentCharacter.LookFront();
		}
		else
		{
			this.currentCharacter.PlayMotion(MotionData.MotionTypes.Stay);
			this.currentCharacter.LookFront();
		}
	}

	/// <summary>
	/// Checks whether the character has a Normal state to apply. If so it plays the status,
	/// otherwise it ends the turn.
	/// </summary>
	private void Step17_CheckStatus()
	{
		// Must be read before logicStep is overwritten. It detects that the turn came straight
		// from the stun check, which is what delays the end of the turn.
		if (this.logicStep == BattleLogic.LogicStep.Step02_CheckStatus)
		{
			this.battleDelay = true;
		}
		this.logicStep = BattleLogic.LogicStep.Step17_CheckStatus;
		if (this.currentCharacter.CheckStatus(SkillStatusData.StateTypes.Normal))
		{
			this.Step18_ApplyStatus();
		}
		else
		{
			this.Step19_EndStatus();
		}
	}

	/// <summary>
	/// Plays statuses in two passes. When the second pass plays one, the step waits for the clip to
	/// end. Otherwise the turn ends at once.
	/// </summary>
	private void Step18_ApplyStatus()
	{
		this.logicStep = BattleLogic.LogicStep.Step18_ApplyStatus;
		if (this.currentCharacter.PlayStatus(true, false) && this.manager != null)
		{
			this.manager.PlayStatus(this.currentCharacter, true);
		}
		// Tells PlayStatus whether a team is already wiped.
		bool lastCharacter = this.IsEmptyEnemyTeam() || this.IsEmptyPlayerTeam();
		if (this.currentCharacter.PlayStatus(false, lastCharacter))
		{
			if (this.manager != null)
			{
				this.manager.PlayStatus(this.currentCharacter, false);
			}
		}
		else
		{
			this.Step19_EndStatus();
		}
	}

	/// <summary>
	/// A stunned turn ends through a one-second coroutine. Otherwise TurnEnd1 runs now and the
	/// survivor check follows.
	/// </summary>
	private void Step19_EndStatus()
	{
		this.logicStep = BattleLogic.LogicStep.Step19_EndStatus;
		if (this.battleDelay)
		{
			this.battleDelay = false;
			base.StartCoroutine(this.Step19_EndStatusEx());
		}
		else
		{
			this.currentCharacter.TurnEnd1();
			this.Step20_BattleCheck();
		}
	}

	/// <summary>
	/// Same ending as Step19 after a one-second wait, so a skipped turn stays visible before the
	/// next character acts.
	/// </summary>
	private IEnumerator Step19_EndStatusEx()
	{
		yield return new WaitForSeconds(1f);
		this.currentCharacter.TurnEnd1();
		this.Step20_BattleCheck();
		yield break;
	}

	/// <summary>
	/// Closes the turn. It counts the turn and runs the end-of-turn hooks. It then removes every
	/// character at zero health or below, counts survivors per side and either moves the pointer on
	/// or finishes the battle.
	/// </summary>
	private void Step20_BattleCheck()
	{
		this.logicStep = BattleLogic.LogicStep.Step20_BattleCheck;
		this.battleCount++;
		// Saved before the dead sweep, which may null currentCharacter. BattleBegin uses it after
		// a restore.
		this.lastCharacter = this.currentCharacter;
		this.currentCharacter.TurnEnd2();
		if (this.manager != null)
		{
			this.manager.TurnEnd(this.currentCharacter);
		}
		int livingEnemyCount = 0;
		int livingPlayerCount = 0;
		int i = 0;
		// i only advances past survivors, because removing an entry shifts the next one into slot
		// i.
		while (i < this.characterList.Count)
		{
			LogicCharacter logicCharacter = this.characterList[i];
			// Clears every shared reference to the dead character, so later selection does not aim
			// at it.
			if (logicCharacter.CurrentHealth <= 0)
			{
				if (this.selectedEnemy == logicCharacter)
				{
					this.selectedEnemy = null;
				}
				if (this.selectedPlayer == logicCharacter)
				{
					this.selectedPlayer = null;
				}
				if (this.currentTarget == logicCharacter)
				{
					this.currentTarget = null;
				}
				if (this.currentCharacter == logicCharacter)
				{
					this.currentCharacter = null;
				}
				// The stop-then-dead motions play only if the character is not already showing
				// Dead.
				if (!logicCharacter.IsMotion(MotionData.MotionTypes.Dead))
				{
					logicCharacter.PlayMotion(MotionData.MotionTypes.Stop);
					logicCharacter.PlayMotion(MotionData.MotionTypes.Dead);
				}
				if (this.manager != null)
				{
					this.manager.CharacterDead(logicCharacter);
					logicCharacter.ClearEffect(null);
					logicCharacter.Select(false);
				}
				// The dying character is still in the list, so it receives its own removal notice
				// as well.
				foreach (LogicCharacter current in this.characterList)
				{
					current.ReceiveGameCharacterRemoved(logicCharacter);
				}
				// A removal at or before the turn pointer moves every later fighter down one slot.
				// Pulling the pointer back keeps the increment below on the fighter who was due
				// next.
				if (i <= this.currentCharacterIndex)
				{
					this.currentCharacterIndex--;
				}
				this.RemoveLogicCharacter(logicCharacter);
			}
			else
			{
				// Survivors are sided with the same owner rules as UpdateTeamCharacters.
				if (logicCharacter.Type == LogicCharacterType.Player)
				{
					livingPlayerCount++;
				}
				else if (logicCharacter.Type == LogicCharacterType.Enemy)
				{
					livingEnemyCount++;
				}
				else if (logicCharacter.Type == LogicCharacterType.Monster)
				{
					if (logicCharacter.Owner == null)
					{
						livingEnemyCount++;
					}
					else if (logicCharacter.Owner.Type == LogicCharacterType.Player)
					{
						livingPlayerCount++;
					}
					else if (logicCharacter.Owner.Type == LogicCharacterType.Enemy)
					{
						livingEnemyCount++;
					}
					else if (logicCharacter.Owner.Type == LogicCharacterType.Monster)
					{
						livingEnemyCount++;
					}
				}
				i++;
			}
		}
		// The step stays at Step20 only when the battle goes on. Update then runs Step01 on the
		// next frame.
		if (this.battleEnd)
		{
			this.BattleFinish(this.battleWin);
			this.logicStep = BattleLogic.LogicStep.End_Battle;
			base.enabled = false;
		}
		else if (livingEnemyCount > 0 && livingPlayerCount > 0)
		{
			// Example: the order is A, B, C and A acts with index 0. If B dies, the list becomes
			// A, C and the index goes to 1, which is C. If A dies, the index drops to -1 and then
			// rises to 0, which is B.
			this.currentCharacterIndex++;
			if (this.currentCharacterIndex >= this.characterList.Count)
			{
				this.currentCharacterIndex = 0;
			}
		}
		else
		{
			// Players win only if one of them is alive. With both sides empty, the result is a
			// loss.
			bool playerWin = livingPlayerCount > 0;
			this.BattleFinish(playerWin);
			if (this.dontMove)
			{
				foreach (LogicCharacter current2 in this.playerTeamCharacterList)
				{
					if (current2 != null)
					{
						current2.LookFront();
					}
				}
			}
			this.logicStep = BattleLogic.LogicStep.End_Battle;
			base.enabled = false;
		}
	}

	/// <summary>
	/// Monsters count when their role is Tanker. Any other character is treated as a
	/// PlayerCharacter and counts when its job is Knight.
	/// </summary>
	private bool IsTanker()
	{
		if (this.currentCharacter.Type == LogicCharacterType.Monster)
		{
			MonsterCharacter monsterCharacter = this.currentCharacter as MonsterCharacter;
			if (monsterCharacter.RoleType == MonsterCharacter.RoleTypes.Tanker)
			{
				return true;
			}
		}
		else
		{
			PlayerCharacter playerCharacter = this.currentCharacter as PlayerCharacter;
			if (playerCharacter.AvatarData.Job == AvatarData.JobType.Knight)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// AI choice of a target within targetGroup. Returns null when the caller should fall back to a
	/// random pick.
	/// </summary>
	private LogicCharacter GetTarget(bool isTancker, List<LogicCharacter> targetGroup)
	{
		if (this.IsTanker())
		{
			float healthRatio = this.GetHealthRatio(CharacterPatternTargetTypes.Self);
			// A tank at 40% health or more picks the target with the highest pure attack, keeping
			// the earliest on ties. Below 40%, a tank returns null.
			if (healthRatio >= 0.4f)
			{
				// Starting at int.MinValue means the first entry is always taken. With a list of
				// zero entries the result is null.
				int highestAttackPoint = int.MinValue;
				LogicCharacter result = null;
				foreach (LogicCharacter current in targetGroup)
				{
					if (highestAttackPoint < current.GetAttackPointPure())
					{
						highestAttackPoint = current.GetAttackPointPure();
						result = current;
					}
				}
				return result;
			}
		}
		else
		{
			// A non-tank collects targets under 70% health. One such target is returned directly.
			// With none, the result is null.
			List<LogicCharacter> weakTargets = new List<LogicCharacter>();
			foreach (LogicCharacter current2 in targetGroup)
			{
				float healthRatioOne = this.GetHealthRatioOne(current2);
				if (healthRatioOne < 0.7f)
				{
					weakTargets.Add(current2);
				}
			}
			if (weakTargets.Count == 1)
			{
				return weakTargets[0];
			}
			// With several weak targets, the lowest current health is searched over the whole
			// group, not just the weak ones. For example, ratios 0.5, 0.9, 0.6 with health 500,
			// 900, 300 give the 300 target, and ties are broken at random.
			if (weakTargets.Count > 0)
			{
				int lowestHealth = int.MaxValue;
				List<LogicCharacter> lowestHealthTargets = new List<LogicCharacter>();
				foreach (LogicCharacter current3 in targetGroup)
				{
					if (current3.CurrentHealth < lowestHealth)
					{
						lowestHealth = current3.CurrentHealth;
						lowestHealthTargets.Clear();
						lowestHealthTargets.Add(current3);
					}
					else if (current3.CurrentHealth == lowestHealth)
					{
						lowestHealthTargets.Add(current3);
					}
				}
				if (lowestHealthTargets.Count == 1)
				{
					return lowestHealthTargets[0];
				}
				if (lowestHealthTargets.Count > 1)
				{
					return lowestHealthTargets[UnityEngine.Random.Range(0, lowestHealthTargets.Count)];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// A touched enemy is kept. Otherwise the AI pick is used, or a random enemy when the AI
	/// declines. Highlighting with the Ex variant leaves selectedEnemy null, so the pick is redone
	/// each turn. With no enemies and no selection, the result is null.
	/// </summary>
	private LogicCharacter CheckSelectedEnemy()
	{
		if (this.selectedEnemy == null && this.enemyTeamCharacterList.Count > 0)
		{
			LogicCharacter target = this.GetTarget(this.IsTanker(), this.enemyTeamCharacterList);
			if (target != null)
			{
				this.ChangeSelectedEnemyEx(target);
				return target;
			}
			// This fallback draws from every enemy in the list, living or not.
			target = this.enemyTeamCharacterList[UnityEngine.Random.Range(0, this.enemyTeamCharacterList.Count)];
			this.ChangeSelectedEnemyEx(target);
			return target;
		}
		return this.selectedEnemy;
	}

	/// <summary>
	/// Random mode takes the first player with a Bait state. Normal mode takes the AI pick. Both
	/// fall back to a random living player. Returns false, leaving selectedPlayer unchanged, only
	/// when the player side is empty.
	/// </summary>
	private bool CheckSelectedPlayer(bool random)
	{
		if (this.playerTeamCharacterList.Count > 0)
		{
			if (random)
			{
				foreach (LogicCharacter current in this.playerTeamCharacterList)
				{
					if (current.CheckStatus(SkillStatusData.StateTypes.Bait))
					{
						this.selectedPlayer = current;
						return true;
					}
				}
			}
			else
			{
				LogicCharacter target = this.GetTarget(this.IsTanker(), this.playerTeamCharacterList);
				if (target != null)
				{
					this.selectedPlayer = target;
					return true;
				}
			}
			// GetRandomCharacter gives null when no one on the player side has health left.
			this.selectedPlayer = this.GetRandomCharacter(this.playerTeamCharacterList);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Fills selectedCharacterList for the skill and may replace currentTarget. Returns whether the
	/// attacker acts without moving.
	/// </summary>
	private bool BeginSkillAndCheckTarget(SkillActiveData activeSkill)
	{
		// Worked out before targeting, because it depends only on the skill flags and dontMove.
		bool actsInPlace = activeSkill.Stand || activeSkill.StandAndLook || this.dontMove;
		this.selectedCharacterList.Clear();
		// A combo hits exactly one target. In tower mode that is the remembered combo target, used
		// once, or else a random living enemy. Elsewhere it is the first Enemy or ownerless
		// Monster, and currentTarget stays as it was if none is found.
		if (activeSkill.ComboAttack)
		{
			if (this.manager.IsTower())
			{
				if (this.selectedComboTarget != null)
				{
					this.currentTarget = this.selectedComboTarget;
					this.selectedComboTarget = null;
				}
				else
				{
					this.currentTarget = this.GetRandomCharacter(this.enemyTeamCharacterList);
				}
			}
			else
			{
				foreach (LogicCharacter current in this.enemyTeamCharacterList)
				{
					if (current.Type == LogicCharacterType.Enemy)
					{
						this.currentTarget = current;
						break;
					}
					if (current.Type == LogicCharacterType.Monster && current.Owner == null)
					{
						this.currentTarget = current;
						break;
					}
				}
			}
			this.selectedCharacterList.Add(this.currentTarget);
		}
		else
		{
			// Null results from random pickers with no candidate are dropped here.
			LogicCharacter[] targetCharacters = this.GetTargetCharacters(activeSkill.TargetType, activeSkill.Spec.attackCount);
			LogicCharacter[] targets = targetCharacters;
			for (int i = 0; i < targets.Length; i++)
			{
				LogicCharacter logicCharacter = targets[i];
				if (logicCharacter != null)
				{
					this.selectedCharacterList.Add(logicCharacter);
				}
			}
			// When GetAttacker returns a living character, it becomes the current target.
			LogicCharacter attacker = this.currentCharacter.GetAttacker();
			if (attacker != null)
			{
				if (attacker.CurrentHealth > 0)
				{
					this.currentTarget = attacker;
					// These target types aim at the opposing side.
					if (activeSkill.TargetType == SkillActiveData.TargetTypes.SelectedEnemy || activeSkill.TargetType == SkillActiveData.TargetTypes.AllEnemy || activeSkill.TargetType == SkillActiveData.TargetTypes.RandomEnemy || activeSkill.TargetType == SkillActiveData.TargetTypes.EnemyOwner || activeSkill.TargetType == SkillActiveData.TargetTypes.RandomEnemyNoTankerNoKnight)
					{
						// Only a single-target selection is swapped for the attacker. For example,
						// an AllEnemy skill on three foes keeps all three while currentTarget
						// becomes the attacker.
						if (!this.selectedCharacterList.Contains(this.currentTarget) && this.selectedCharacterList.Count == 1)
						{
							this.selectedCharacterList.Clear();
							this.selectedCharacterList.Add(this.currentTarget);
						}
					}
					else if (this.selectedCharacterList.Count > 0)
					{
						// For skills that do not aim at the opposing side, the target to face or
						// run to is one of the selected targets.
						this.currentTarget = this.selectedCharacterList[UnityEngine.Random.Range(0, this.selectedCharacterList.Count)];
					}
					else
					{
						this.selectedCharacterList.Add(this.currentTarget);
					}
				}
				else if (this.selectedCharacterList.Count > 0)
				{
					this.currentTarget = this.selectedCharacterList[UnityEngine.Random.Range(0, this.selectedCharacterList.Count)];
				}
				else
				{
					this.selectedCharacterList.Add(this.currentTarget);
				}
			}
			else if (this.selectedCharacterList.Count > 0)
			{
				// Without an attacker, the chosen target is kept if the skill already covers it.
				// Otherwise a random selected target stands in for it.
				if (!this.selectedCharacterList.Contains(this.currentTarget))
				{
					this.currentTarget = this.selectedCharacterList[UnityEngine.Random.Range(0, this.selectedCharacterList.Count)];
				}
			}
			else
			{
				this.selectedCharacterList.Add(this.currentTarget);
			}
		}
		return actsInPlace;
	}

	/// <summary>
	/// Applies the skill's follow-up condition to one target. conditionParam1 feeds a threshold or
	/// state index and conditionParam2 names the status. The mana variants only refresh a status
	/// the target already has, by removing it and attaching a new copy at the skill's level.
	/// </summary>
	private void SkillConditionProcess(LogicCharacter attacker, LogicCharacter character, SkillActiveData activeSkill, string message, int overlapCount)
	{
		if (activeSkill.ConditionType == SkillActiveData.ConditionTypes.SelfManaCheckDown)
		{
			// Example: 300 current of 1000 default mana gives 0.3, which passes a threshold of
			// 0.5. A default of zero makes the float division give infinity or NaN, and NaN fails
			// both comparisons.
			float manaRatio = (float)attacker.CurrentMana / (float)attacker.DefaultMana;
			float intToPermillage = BattleCalculator.GetIntToPermillage(activeSkill.Spec.conditionParam1);
			if (manaRatio <= intToPermillage)
			{
				int statusIndex = activeSkill.Spec.conditionParam2;
				// Nothing happens if the target lacks the status, so this only refreshes an
				// existing one.
				if (character.CheckStatus(statusIndex))
				{
					character.RemoveStatus(statusIndex);
					SkillStatusData skillStatusData = new SkillStatusData(statusIndex, activeSkill.Level);
					if (skillStatusData != null)
					{
						character.AttachSkillStatus(attacker, activeSkill, skillStatusData, overlapCount);
					}
				}
			}
		}
		else if (activeSkill.ConditionType == SkillActiveData.ConditionTypes.SelfManaCheckUp)
		{
			float manaRatio = (float)attacker.CurrentMana / (float)attacker.DefaultMana;
			float intToPermillage2 = BattleCalculator.GetIntToPermillage(activeSkill.Spec.conditionParam1);
			if (manaRatio > intToPermillage2)
			{
				int statusIndex = activeSkill.Spec.conditionParam2;
				if (character.CheckStatus(statusIndex))
				{
					character.RemoveStatus(statusIndex);
					SkillStatusData skillStatusData2 = new SkillStatusData(statusIndex, activeSkill.Level);
					if (skillStatusData2 != null)
					{
						character.AttachSkillStatus(attacker, activeSkill, skillStatusData2, overlapCount);
					}
				}
			}
		}
		else if (activeSkill.ConditionType == SkillActiveData.ConditionTypes.EnemyStateCheckAddStatus)
		{
			// Here the status is added whenever the target shows the state type that
			// conditionParam1 stands for.
			int stateIndex = activeSkill.Spec.conditionParam1;
			SkillStatusData.StateTypes stateType = SkillStatusData.GetStateType(stateIndex);
			if (character.CheckStatus(stateType))
			{
				int statusIndex = activeSkill.Spec.conditionParam2;
				SkillStatusData skillStatusData3 = new SkillStatusData(statusIndex, activeSkill.Level);
				if (skillStatusData3 != null)
				{
					character.AttachSkillStatus(attacker, activeSkill, skillStatusData3, overlapCount);
				}
			}
		}
	}

	/// <summary>
	/// Attaches each of the skill's status entries. Entries with target type None go to the skill's
	/// selected targets. Other entries get a fresh target set, which may differ from who was hit.
	/// overlapCount is passed through unchanged.
	/// </summary>
	private void SkillAttachStatusProcess(LogicCharacter attacker, SkillActiveData activeSkill, string message, int overlapCount)
	{
		int statusDataCount = activeSkill.GetStatusDataCount();
		for (int i = 0; i < statusDataCount; i++)
		{
			SkillActiveData.TargetTypes statusTargetType = activeSkill.GetStatusTargetType(i);
			// Entries whose status data is null are skipped in both branches.
			if (statusTargetType == SkillActiveData.TargetTypes.None)
			{
				SkillStatusData statusData = activeSkill.GetStatusData(i);
				if (statusData != null)
				{
					foreach (LogicCharacter current in this.selectedCharacterList)
					{
						current.AttachSkillStatus(attacker, activeSkill, statusData, overlapCount);
					}
				}
			}
			else
			{
				SkillStatusData statusData2 = activeSkill.GetStatusData(i);
				if (statusData2 != null)
				{
					// Random target types are drawn again here, independently of the draw made for
					// the hit.
					LogicCharacter[] targetCharacters = this.GetTargetCharacters(statusTargetType, activeSkill.Spec.attackCount);
					LogicCharacter[] targets = targetCharacters;
					for (int j = 0; j < targets.Length; j++)
					{
						LogicCharacter logicCharacter = targets[j];
						logicCharacter.AttachSkillStatus(attacker, activeSkill, statusData2, overlapCount);
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears effects from one defender and returns how many count toward the overlap total. An
	/// invincible defender is cleared only by skills that remove one of the debuff groups.
	/// </summary>
	private int SkillDispelProcess(LogicCharacter attacker, LogicCharacter defender, SkillActiveData activeSkill, string message)
	{
		int clearedCount = 0;
		bool clearsDebuffGroup = activeSkill != null && (activeSkill.stateClear.AllDebuff || activeSkill.stateClear.AttDown_DefDown || activeSkill.stateClear.Stun_Sleep_Silence || activeSkill.stateClear.Toxication_Deathblow_Bleeding);
		if (!defender.IsInvincibility() || (defender.IsInvincibility() && clearsDebuffGroup))
		{
			clearedCount = defender.ClearEffect(activeSkill);
		}
		// TargetOverlap counts targets rather than effects. For example, 3 effects cleared from
		// one target count as 1.
		if (activeSkill.StatusControlType == SkillActiveData.StatusControlTypes.TargetOverlap)
		{
			if (clearedCount > 0)
			{
				clearedCount = 1;
			}
		}
		return clearedCount;
	}

	/// <summary>
	/// Revives the defender only when the skill has a positive health proportion and the manager
	/// agrees. Returns true on revival.
	/// </summary>
	private bool SkillRebirthProcess(LogicCharacter attacker, LogicCharacter defender, SkillActiveData activeSkill, string message)
	{
		if (activeSkill.Spec.rebirthHealthProportion > 0)
		{
			float intToPermillage = BattleCalculator.GetIntToPermillage(activeSkill.Spec.rebirthHealthProportion);
			if (this.manager != null && this.manager.CharacterRebirth(defender, intToPermillage))
			{
				// The revived character is appended at the end of the turn order, not placed next,
				// and leaves the dead list.
				this.InsertLogicCharacter(defender);
				this.RemoveDeadCharacters(defender);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Resolves one hit event on one defender. Returns true when an amount was applied, and false
	/// for a miss, which is reported as zero damage. The sign convention is that a negative amount
	/// lowers health and a positive amount heals.
	/// </summary>
	private bool SkillHitEventProcess(LogicCharacter attacker, LogicCharacter defender, SkillActiveData activeSkill, string message, int dispelCount, bool lastHit)
	{
		// The roll is cached per defender, so all hit events of one attack agree.
		bool isHit = this.CheckHitPoint(attacker, defender, activeSkill, lastHit);
		bool isDamageZero = activeSkill.Spec.IsDamageZero();
		// Invincibility forces a miss and uses up one invincibility count on the final hit.
		if (defender.IsInvincibility())
		{
			if (lastHit)
			{
				defender.DecreaseStateType(SkillStatusData.StateTypes.Invincibility);
			}
			isHit = false;
		}
		// Buffs, heals and zero-damage skills apply even on a missed roll.
		if (isHit || isDamageZero || activeSkill.Buff || activeSkill.Heal)
		{
			int attackPoint = attacker.GetAttackPoint(activeSkill, defender);
			int defencePoint = defender.GetDefencePoint(activeSkill);
			int bleedDamagePoint = defender.GetBleedDamagePoint();
			float percentageHitValueFromAnimationEventMessage = BattleCalculator.GetPercentageHitValueFromAnimationEventMessage(message);
			// Heals ignore defence.
			if (activeSkill.Heal)
			{
				defencePoint = 0;
			}
			int damage = BattleCalculator.GetDamageValue(attackPoint, defencePoint, percentageHitValueFromAnimationEventMessage);
			// In the tutorial, any positive result is replaced by a share of the defender's
			// maximum health: 13% when the attacker is on the player side and 8% otherwise, scaled
			// by the event's hit share. For example, 1000 health at a 0.5 share from the player
			// side gives 65.
			if (MonoSingleton<Tutorial>.Instant.IsPlaying && damage > 0)
			{
				if (this.IsCurrentCharacterPlayerTeam())
				{
					damage = (int)((float)defender.DefaultHealth * 0.13f * percentageHitValueFromAnimationEventMessage);
				}
				else
				{
					damage = (int)((float)defender.DefaultHealth * 0.08f * percentageHitValueFromAnimationEventMessage);
				}
			}
			// Non-heals apply the element adjustment, which uses the step variant against monsters
			// and the passive-ability variant otherwise, and then the critical ratio rolled for
			// this attack.
			if (!activeSkill.Heal)
			{
				if (defender.Type == LogicCharacterType.Monster)
				{
					damage = BattleCalculator.GetElementStepValue(damage, attacker.AttackElementType, defender.DefenceElementType, defender.DefenceElementCount);
				}
				else
				{
					PassiveAbility passiveAbilityExEx = defender.GetPassiveAbilityExEx();
					damage = BattleCalculator.GetElementValue(damage, attacker.AttackElementType, defender.DefenceElementType, defender.DefenceElementCount, passiveAbilityExEx);
				}
				damage = BattleCalculator.GetCriticalValue(damage, this.critialRatio);
			}
			// Player attackers get the manager's combo multiplier when it is nonzero. A hyper
			// skill then adds its proportional bonus followed by its flat bonus. For example, 100
			// with 0.2 and 15 becomes 120 and then 135.
			if (attacker.Type == LogicCharacterType.Player && this.manager != null)
			{
				float comboValue = this.manager.GetComboValue();
				if (comboValue != 0f)
				{
					damage = BattleCalculator.GetComboValue(comboValue, damage);
				}
				if (attacker.IsHyperSkill())
				{
					float hyperDamagePropration = attacker.GetHyperDamagePropration();
					int hyperDamageValue = attacker.GetHyperDamageValue();
					if (hyperDamagePropration != 0f)
					{
						damage += (int)((float)damage * hyperDamagePropration);
					}
					if (hyperDamageValue != 0)
					{
						damage += hyperDamageValue;
					}
				}
			}
			if (activeSkill.Heal)
			{
				if (defender.IsDeathblow())
				{
					damage = BattleCalculator.GetHealValueDeathblow(damage);
				}
			}
			else
			{
				// Negated so that SetDamageHealth lowers health. The bleed amount is added only
				// when the hit actually deals something.
				damage *= -1;
				if (damage != 0 && bleedDamagePoint != 0)
				{
					int dotDamageValue = BattleCalculator.GetDotDamageValue(bleedDamagePoint, percentageHitValueFromAnimationEventMessage);
					damage += dotDamageValue;
				}
			}
			this.AttackCharacter(attacker, defender, activeSkill, message, damage, lastHit);
			return true;
		}
		// A miss still calls SetDamageHealth with zero and reports the hit with miss set, so
		// displays and the combo gauge react.
		defender.SetDamageHealth(0);
		this.DamageProcess(attacker, defender, activeSkill, 0, true);
		return false;
	}

	/// <summary>
	/// Applies a resolved amount to the defender. Negative amounts first go through damage
	/// reduction, then reflection and waking from sleep (except for buffs), then drain. The
	/// defender then takes the final amount and the effect plays.
	/// </summary>
	private void AttackCharacter(LogicCharacter attacker, LogicCharacter defender, SkillActiveData activeSkill, string message, int damage, bool lastHit)
	{
		if (defender != null)
		{
			// Heals and zero results skip reduction, reflection and drain entirely.
			if (damage < 0)
			{
				if (defender.IsDamageReduce())
				{
					damage = defender.GetReduceDamage(damage);
				}
				if (!activeSkill.Buff)
				{
					int reflectionDamage = 0;
					// The reflected amount is the defender's status attack point, negated, and it
					// always hits the attacker. The reflection type decides what happens to the
					// original damage.
					if (defender.IsReflection())
					{
						reflectionDamage = defender.GetAttackPointStatus() * -1;
						if (reflectionDamage != 0)
						{
							// DamageValidate leaves the damage as it is. DamageInvalidate cancels
							// it. ReflectionRemove takes off the reflected size, so -100 with -30
							// reflected becomes -70.
							if (defender.GetReflectionType() != SkillStatusData.ReflectionTypes.DamageValidate)
							{
								if (defender.GetReflectionType() == SkillStatusData.ReflectionTypes.DamageInvalidate)
								{
									damage = 0;
								}
								else if (defender.GetReflectionType() == SkillStatusData.ReflectionTypes.ReflectionRemove)
								{
									damage += Math.Abs(reflectionDamage);
								}
							}
						}
					}
					if (reflectionDamage != 0)
					{
						attacker.SetDamageHealth(reflectionDamage);
						this.DamageProcess(defender, attacker, activeSkill, reflectionDamage, false);
					}
					// A sleeping defender wakes on the final hit only if damage is still negative
					// after reflection.
					if (damage < 0)
					{
						if (lastHit)
						{
							defender.DecreaseStateType(SkillStatusData.StateTypes.Sleeping);
						}
					}
				}
				if (activeSkill.DrainType != SkillActiveData.DrainTypes.NoUse)
				{
					// The drain is a share of the damage's size, with the share coming from
					// drainProportion. For example, a share of 0.1 of -200 gives 20. What
					// SetDamage returns is what gets reported.
					int drainAmount = Mathf.Abs((int)(BattleCalculator.GetIntToPermillage(activeSkill.Spec.drainProportion) * (float)damage));
					if (drainAmount != 0)
					{
						if (activeSkill.DrainType == SkillActiveData.DrainTypes.Health)
						{
							drainAmount = attacker.SetDamageHealth(drainAmount);
							this.DamageProcess(defender, attacker, activeSkill, drainAmount, false);
						}
						else if (activeSkill.DrainType == SkillActiveData.DrainTypes.Mana)
						{
							drainAmount = attacker.SetDamageMana(drainAmount);
							this.DamageProcess(defender, attacker, activeSkill, drainAmount, false);
						}
						else if (activeSkill.DrainType == SkillActiveData.DrainTypes.HealthAndMana)
						{
							int healthDrained = attacker.SetDamageHealth(drainAmount);
							this.DamageProcess(defender, attacker, activeSkill, healthDrained, false);
							int manaDrained = attacker.SetDamageMana(drainAmount);
							this.DamageProcess(defender, attacker, activeSkill, manaDrained, false);
						}
					}
				}
			}
			// Runs even when the amount is zero, so the defence effect and the report still
			// happen.
			defender.SetDamageHealth(damage);
			defender.PlayDefenceEffect(attacker, activeSkill, message, lastHit);
			this.DamageProcess(attacker, defender, activeSkill, damage, false);
		}
	}

	/// <summary>
	/// Reports every health or mana change to the manager. Plain attacks fill the combo gauge with
	/// the attacker's hyper modifiers. ComboGauge skills add more using the skill's damageValue as
	/// the flat amount. Nothing is reported without a manager.
	/// </summary>
	private void DamageProcess(LogicCharacter attacker, LogicCharacter target, SkillActiveData activeSkill, int damage, bool miss)
	{
		if (this.manager != null)
		{
			// Heals, buffs and combo attacks do not build the gauge this way.
			if (!activeSkill.Heal && !activeSkill.Buff && !activeSkill.ComboAttack)
			{
				float hyperGaugePropration = attacker.GetHyperGaugePropration();
				int hyperGaugeValue = attacker.GetHyperGaugeValue();
				this.manager.FillComboGauge(attacker, target, damage, hyperGaugePropration, hyperGaugeValue);
			}
			if (activeSkill.ComboGauge)
			{
				float customGaugeProportion = 0f;
				int customGaugeValue = activeSkill.Spec.damageValue;
				this.manager.FillComboGauge(attacker, target, damage, customGaugeProportion, customGaugeValue);
			}
			// Misses, reflections and drains are reported here too, each with its own attacker and
			// target.
			this.manager.BattleHitNotify(attacker, target, activeSkill, damage, miss);
		}
	}

	/// <summary>
	/// The first event of an attack rolls hit against avoid for the defender. Later events reuse
	/// that result. The final hit drops the entry so the next attack rolls again.
	/// </summary>
	private bool CheckHitPoint(LogicCharacter attacker, LogicCharacter defender, SkillActiveData activeSkill, bool lastHit)
	{
		bool isHit = false;
		if (this.hitValues.ContainsKey(defender))
		{
			isHit = this.hitValues[defender];
		}
		else
		{
			int hitPoint = attacker.GetHitPoint();
			int avoidPoint = defender.GetAvoidPoint();
			isHit = BattleCalculator.IsHit(hitPoint, avoidPoint);
			this.hitValues.Add(defender, isHit);
		}
		// A strong combo attack vibrates the device on its final hit, hit or miss.
		if (lastHit)
		{
			if (activeSkill != null && activeSkill.ComboAttack && activeSkill.StrongAttack)
			{
				GlobalUtility.HandHeldVibration();
			}
			this.hitValues.Remove(defender);
		}
		return isHit;
	}

	/// <summary>
	/// Draws the attack's damage modifier. Only draws of 0.075 or more count as critical, which is
	/// 0.025 of the 0.2-wide range, or about 12.5%. Non-critical draws still shift damage. When
	/// disabled, the ratio is zero and nothing is critical.
	/// </summary>
	private void CheckCriticalDamage()
	{
		if (this.criticalActive)
		{
			this.critialRatio = UnityEngine.Random.Range(-0.1f, 0.1f);
			this.criticalDamage = (this.critialRatio >= 0.075f && this.critialRatio <= 0.1f);
		}
		else
		{
			this.critialRatio = 0f;
			this.criticalDamage = false;
		}
	}

	/// <summary>
	/// Returns the earliest recorded character still in the list, matching by instance first.
	/// Returns null when nothing matches either way.
	/// </summary>
	private LogicCharacter GetFirstBackupCharacter()
	{
		foreach (BattleLogic.BackupCharacter current in this.backupCharacterList)
		{
			foreach (LogicCharacter current2 in this.characterList)
			{
				if (current.character == current2)
				{
					return current2;
				}
			}
		}
		// The second pass matches by type and owner, so a different instance of the same kind of
		// fighter takes the recorded slot.
		foreach (BattleLogic.BackupCharacter current3 in this.backupCharacterList)
		{
			foreach (LogicCharacter current4 in this.characterList)
			{
				if (current3.type == current4.Type && !(current3.owner != current4.Owner))
				{
					return current4;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The first player-side member without an owner, or null.
	/// </summary>
	public LogicCharacter GetPlayerTeamOwner()
	{
		foreach (LogicCharacter current in this.playerTeamCharacterList)
		{
			if (current.Owner == null)
			{
				return current;
			}
		}
		return null;
	}

	public LogicCharacter GetEnemyTeamOwner()
	{
		foreach (LogicCharacter current in this.enemyTeamCharacterList)
		{
			if (current.Owner == null)
			{
				return current;
			}
		}
		return null;
	}

	/// <summary>
	/// The first Player on the player side, or null when there is none.
	/// </summary>
	public PlayerCharacter GetPlayerCharacter()
	{
		foreach (LogicCharacter current in this.playerTeamCharacterList)
		{
			if (current.Type == LogicCharacterType.Player)
			{
				return current as PlayerCharacter;
			}
		}
		return null;
	}

	/// <summary>
	/// The first Enemy on the enemy side. The as-cast gives null if that character is not a
	/// PlayerCharacter.
	/// </summary>
	public PlayerCharacter GetEnemyCharacter()
	{
		foreach (LogicCharacter current in this.enemyTeamCharacterList)
		{
			if (current.Type == LogicCharacterType.Enemy)
			{
				return current as PlayerCharacter;
			}
		}
		return null;
	}

	/// <summary>
	/// Uses Verify rather than reference equality. This decides which lists count as allies or
	/// enemies in every targeting method.
	/// </summary>
	public bool IsCurrentCharacterPlayerTeam()
	{
		foreach (LogicCharacter current in this.playerTeamCharacterList)
		{
			if (this.currentCharacter.Verify(current))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Picks uniformly among members with health above zero. Returns null when the list is empty or
	/// everyone is down.
	/// </summary>
	private LogicCharacter GetRandomCharacter(List<LogicCharacter> characterList)
	{
		if (characterList.Count > 0)
		{
			List<LogicCharacter> livingCharacters = new List<LogicCharacter>();
			foreach (LogicCharacter current in characterList)
			{
				if (current.CurrentHealth > 0)
				{
					livingCharacters.Add(current);
				}
			}
			if (livingCharacters.Count > 0)
			{
				return livingCharacters[UnityEngine.Random.Range(0, livingCharacters.Count)];
			}
		}
		return null;
	}

	/// <summary>
	/// Excludes only the current character and does not check health. Returns null when no one else
	/// is in the list.
	/// </summary>
	private LogicCharacter GetRandomCharacterNoSelf(List<LogicCharacter> characterList)
	{
		List<LogicCharacter> otherCharacters = new List<LogicCharacter>();
		foreach (LogicCharacter current in characterList)
		{
			if (current != this.currentCharacter)
			{
				otherCharacters.Add(current);
			}
		}
		if (otherCharacters.Count > 0)
		{
			return otherCharacters[UnityEngine.Random.Range(0, otherCharacters.Count)];
		}
		return null;
	}

	/// <summary>
	/// Excludes Knight players and Tanker monsters. Members that are neither PlayerCharacter nor
	/// MonsterCharacter are left out as well.
	/// </summary>
	private LogicCharacter GetRandomCharacterNoTankerNoKnight(List<LogicCharacter> characterList)
	{
		List<LogicCharacter> candidates = new List<LogicCharacter>();
		foreach (LogicCharacter current in characterList)
		{
			PlayerCharacter playerCharacter = current as PlayerCharacter;
			MonsterCharacter monsterCharacter = current as MonsterCharacter;
			if (playerCharacter != null)
			{
				if (playerCharacter.AvatarData.Job != AvatarData.JobType.Knight)
				{
					candidates.Add(current);
				}
			}
			else if (monsterCharacter != null && monsterCharacter.RoleType != MonsterCharacter.RoleTypes.Tanker)
			{
				candidates.Add(current);
			}
		}
		if (candidates.Count > 0)
		{
			return candidates[UnityEngine.Random.Range(0, candidates.Count)];
		}
		return null;
	}

	/// <summary>
	/// Lowest current health apart from the current character, keeping the earliest on ties. Dead
	/// members can win.
	/// </summary>
	private LogicCharacter GetWeakHealthCharacterNoSelf(List<LogicCharacter> characterList)
	{
		LogicCharacter logicCharacter = null;
		foreach (LogicCharacter current in characterList)
		{
			if (current != this.currentCharacter)
			{
				if (logicCharacter == null)
				{
					logicCharacter = current;
				}
				else if (current.CurrentHealth < logicCharacter.CurrentHealth)
				{
					logicCharacter = current;
				}
			}
		}
		// Falls back to the current character, so a lone fighter targets itself.
		if (logicCharacter == null)
		{
			return this.currentCharacter;
		}
		return logicCharacter;
	}

	/// <summary>
	/// Resolves a target type relative to the current character's side. "Enemy" types read the
	/// opposing team and "ally" types the same team. Random pickers can contribute a null entry,
	/// and an unmatched type gives an empty array.
	/// </summary>
	private LogicCharacter[] GetTargetCharacters(SkillActiveData.TargetTypes targetType, int attackCount)
	{
		List<LogicCharacter> targetList = new List<LogicCharacter>();
		if (targetType == SkillActiveData.TargetTypes.None)
		{
			targetList.Add(this.currentTarget);
		}
		else if (targetType == SkillActiveData.TargetTypes.SelectedEnemy)
		{
			targetList.Add(this.currentTarget);
		}
		else if (targetType == SkillActiveData.TargetTypes.AllEnemy)
		{
			// Team-wide types copy the list, so later changes to the team do not alter the
			// targets.
			targetList = new List<LogicCharacter>((!this.IsCurrentCharacterPlayerTeam()) ? this.playerTeamCharacterList : this.enemyTeamCharacterList);
		}
		else if (targetType == SkillActiveData.TargetTypes.RandomEnemy)
		{
			targetList.Add(this.GetRandomCharacter((!this.IsCurrentCharacterPlayerTeam()) ? this.playerTeamCharacterList : this.enemyTeamCharacterList));
		}
		else if (targetType == SkillActiveData.TargetTypes.Self)
		{
			targetList.Add(this.currentCharacter);
		}
		else if (targetType == SkillActiveData.TargetTypes.AllAlly)
		{
			targetList = new List<LogicCharacter>((!this.IsCurrentCharacterPlayerTeam()) ? this.enemyTeamCharacterList : this.playerTeamCharacterList);
		}
		else if (targetType == SkillActiveData.TargetTypes.RandomAlly)
		{
			targetList.Add(this.GetRandomCharacter((!this.IsCurrentCharacterPlayerTeam()) ? this.enemyTeamCharacterList : this.playerTeamCharacterList));
		}
		else if (targetType == SkillActiveData.TargetTypes.DeBuffEnemy)
		{
			if (this.IsCurrentCharacterPlayerTeam())
			{
				foreach (LogicCharacter current in this.enemyTeamCharacterList)
				{
					if (current.IsDebuff())
					{
						targetList.Add(current);
					}
				}
			}
			else
			{
				foreach (LogicCharacter current2 in this.playerTeamCharacterList)
				{
					if (current2.IsDebuff())
					{
						targetList.Add(current2);
					}
				}
			}
		}
		else if (targetType == SkillActiveData.TargetTypes.AllyOwner)
		{
			if (this.IsCurrentCharacterPlayerTeam())
			{
				LogicCharacter playerTeamOwner = this.GetPlayerTeamOwner();
				if (playerTeamOwner != null)
				{
					targetList.Add(playerTeamOwner);
				}
				else
				{
					targetList.Add(this.GetRandomCharacter(this.playerTeamCharacterList));
				}
			}
			else
			{
				LogicCharacter enemyTeamOwner = this.GetEnemyTeamOwner();
				if (enemyTeamOwner != null)
				{
					targetList.Add(enemyTeamOwner);
				}
				else
				{
					targetList.Add(this.GetRandomCharacter(this.enemyTeamCharacterList));
				}
			}
		}
		else if (targetType == SkillActiveData.TargetTypes.EnemyOwner)
		{
			if (this.IsCurrentCharacterPlayerTeam())
			{
				LogicCharacter enemyTeamOwner2 = this.GetEnemyTeamOwner();
				if (enemyTeamOwner2 != null)
				{
					targetList.Add(enemyTeamOwner2);
				}
				else
				{
					targetList.Add(this.GetRandomCharacter(this.enemyTeamCharacterList));
				}
			}
			else
			{
				LogicCharacter playerTeamOwner2 = this.GetPlayerTeamOwner();
				if (playerTeamOwner2 != null)
				{
					targetList.Add(playerTeamOwner2);
				}
				else
				{
					targetList.Add(this.GetRandomCharacter(this.playerTeamCharacterList));
				}
			}
		}
		else if (targetType == SkillActiveData.TargetTypes.WeakAllyNoSelf)
		{
			targetList.Add(this.GetWeakHealthCharacterNoSelf((!this.IsCurrentCharacterPlayerTeam()) ? this.enemyTeamCharacterList : this.playerTeamCharacterList));
		}
		else if (targetType == SkillActiveData.TargetTypes.RandomAllyNoSelf)
		{
			targetList.Add(this.GetRandomCharacterNoSelf((!this.IsCurrentCharacterPlayerTeam()) ? this.enemyTeamCharacterList : this.playerTeamCharacterList));
		}
		else if (targetType == SkillActiveData.TargetTypes.AllAllyNoSelf)
		{
			if (this.IsCurrentCharacterPlayerTeam())
			{
				foreach (LogicCharacter current3 in this.playerTeamCharacterList)
				{
					if (current3 != this.currentCharacter)
					{
						targetList.Add(current3);
					}
				}
			}
			else
			{
				foreach (LogicCharacter current4 in this.enemyTeamCharacterList)
				{
					if (current4 != this.currentCharacter)
					{
						targetList.Add(current4);
					}
				}
			}
		}
		else if (targetType == SkillActiveData.TargetTypes.DiedAllAlly)
		{
			targetList = new List<LogicCharacter>((!this.IsCurrentCharacterPlayerTeam()) ? this.deadEnemyTeamCharacterList : this.deadPlayerTeamCharacterList);
		}
		else if (targetType == SkillActiveData.TargetTypes.DiedAllAllyRandom)
		{
			// Picks up to attackCount distinct dead allies without replacement. For example, 3
			// requested with 2 dead gives both, in random order. A count of zero or less picks
			// none.
			int pickCount = attackCount;
			List<LogicCharacter> deadCandidates = null;
			if (this.IsCurrentCharacterPlayerTeam())
			{
				if (pickCount > this.deadPlayerTeamCharacterList.Count)
				{
					pickCount = this.deadPlayerTeamCharacterList.Count;
				}
				deadCandidates = new List<LogicCharacter>(this.deadPlayerTeamCharacterList);
			}
			else
			{
				if (pickCount > this.deadEnemyTeamCharacterList.Count)
				{
					pickCount = this.deadEnemyTeamCharacterList.Count;
				}
				deadCandidates = new List<LogicCharacter>(this.deadEnemyTeamCharacterList);
			}
			for (int i = 0; i < pickCount; i++)
			{
				int index = UnityEngine.Random.Range(0, deadCandidates.Count);
				targetList.Add(deadCandidates[index]);
				deadCandidates.Remove(deadCandidates[index]);
			}
		}
		else if (targetType == SkillActiveData.TargetTypes.RandomEnemyNoTankerNoKnight)
		{
			targetList.Add(this.GetRandomCharacterNoTankerNoKnight((!this.IsCurrentCharacterPlayerTeam()) ? this.playerTeamCharacterList : this.enemyTeamCharacterList));
		}
		return targetList.ToArray();
	}

	/// <summary>
	/// Answers pattern queries about mana. AllyPlayer means the first character of the acting
	/// side's main type in the whole turn list. Team types and unknown types give 0.
	/// </summary>
	public int GetManaPoint(CharacterPatternTargetTypes targetType)
	{
		if (targetType == CharacterPatternTargetTypes.Self)
		{
			return this.currentCharacter.CurrentMana;
		}
		if (targetType == CharacterPatternTargetTypes.AllyPlayer)
		{
			// A character on the player side looks up a Player. Anyone else looks up an Enemy.
			LogicCharacterType type = this.IsCurrentCharacterPlayerTeam() ? LogicCharacterType.Player : LogicCharacterType.Enemy;
			LogicCharacter logicCharacter = this.FindCharacter(this.characterList, type);
			if (logicCharacter != null)
			{
				return logicCharacter.CurrentMana;
			}
		}
		else if (targetType == CharacterPatternTargetTypes.EnemyTarget)
		{
			if (this.currentTarget != null)
			{
				return this.currentTarget.CurrentMana;
			}
		}
		return 0;
	}

	/// <summary>
	/// Counts members for pattern checks. Team lists may still hold characters at zero health until
	/// Step20 removes them.
	/// </summary>
	public int GetLiveCount(CharacterPatternTargetTypes targetType)
	{
		if (targetType == CharacterPatternTargetTypes.Self)
		{
			return 1;
		}
		if (targetType == CharacterPatternTargetTypes.AllyPlayer)
		{
			LogicCharacterType type = this.IsCurrentCharacterPlayerTeam() ? LogicCharacterType.Player : LogicCharacterType.Enemy;
			LogicCharacter logicCharacter = this.FindCharacter(this.characterList, type);
			if (logicCharacter != null)
			{
				return 1;
			}
		}
		else if (targetType == CharacterPatternTargetTypes.EnemyTarget)
		{
			if (this.currentTarget != null)
			{
				return 1;
			}
		}
		else
		{
			// Enemy and ally teams are picked relative to the side of the character whose turn it
			// is.
			if (targetType == CharacterPatternTargetTypes.EnemyTeam)
			{
				if (this.IsCurrentCharacterPlayerTeam())
				{
					return this.enemyTeamCharacterList.Count;
				}
				return this.playerTeamCharacterList.Count;
			}
			else if (targetType == CharacterPatternTargetTypes.AllyTeam)
			{
				if (this.IsCurrentCharacterPlayerTeam())
				{
					return this.playerTeamCharacterList.Count;
				}
				return this.enemyTeamCharacterList.Count;
			}
		}
		return 0;
	}

	/// <summary>
	/// Team ratios are the mean of each member's ratio, not total health over total maximum.
	/// </summary>
	public float GetHealthRatio(CharacterPatternTargetTypes targetType)
	{
		if (targetType == CharacterPatternTargetTypes.Self)
		{
			return this.GetHealthRatioOne(this.currentCharacter);
		}
		if (targetType == CharacterPatternTargetTypes.AllyPlayer)
		{
			LogicCharacterType type = this.IsCurrentCharacterPlayerTeam() ? LogicCharacterType.Player : LogicCharacterType.Enemy;
			LogicCharacter logicCharacter = this.FindCharacter(this.characterList, type);
			if (logicCharacter != null)
			{
				return this.GetHealthRatioOne(logicCharacter);
			}
		}
		else if (targetType == CharacterPatternTargetTypes.EnemyTarget)
		{
			if (this.currentTarget != null)
			{
				return this.GetHealthRatioOne(this.currentTarget);
			}
		}
		else
		{
			if (targetType == CharacterPatternTargetTypes.EnemyTeam)
			{
				if (this.IsCurrentCharacterPlayerTeam())
				{
					return this.GetHealthRatioTeam(this.enemyTeamCharacterList);
				}
				return this.GetHealthRatioTeam(this.playerTeamCharacterList);
			}
			else if (targetType == CharacterPatternTargetTypes.AllyTeam)
			{
				if (this.IsCurrentCharacterPlayerTeam())
				{
					return this.GetHealthRatioTeam(this.playerTeamCharacterList);
				}
				return this.GetHealthRatioTeam(this.enemyTeamCharacterList);
			}
		}
		return 0f;
	}

	/// <summary>
	/// Sums the number of matching states over the chosen characters. The CharacterCount variants
	/// below count how many characters have at least one.
	/// </summary>
	public int GetStateTypeCount(CharacterPatternTargetTypes targetType, SkillStatusData.StateTypes stateType)
	{
		if (targetType == CharacterPatternTargetTypes.Self)
		{
			return this.GetStateTypeCountOne(this.currentCharacter, stateType);
		}
		if (targetType == CharacterPatternTargetTypes.AllyPlayer)
		{
			LogicCharacterType type = this.IsCurrentCharacterPlayerTeam() ? LogicCharacterType.Player : LogicCharacterType.Enemy;
			LogicCharacter logicCharacter = this.FindCharacter(this.characterList, type);
			if (logicCharacter != null)
			{
				return this.GetStateTypeCountOne(logicCharacter, stateType);
			}
		}
		else if (targetType == CharacterPatternTargetTypes.EnemyTarget)
		{
			if (this.currentTarget != null)
			{
				return this.GetStateTypeCountOne(this.currentTarget, stateType);
			}
		}
		else
		{
			if (targetType == CharacterPatternTargetTypes.EnemyTeam)
			{
				if (this.IsCurrentCharacterPlayerTeam())
				{
					return this.GetStateTypeCountTeam(this.enemyTeamCharacterList, stateType);
				}
				return this.GetStateTypeCountTeam(this.playerTeamCharacterList, stateType);
			}
			else if (targetType == CharacterPatternTargetTypes.AllyTeam)
			{
				if (this.IsCurrentCharacterPlayerTeam())
				{
					return this.GetStateTypeCountTeam(this.playerTeamCharacterList, stateType);
				}
				return this.GetStateTypeCountTeam(this.enemyTeamCharacterList, stateType);
			}
		}
		return 0;
	}

	public int GetStatusTypeCount(CharacterPatternTargetTypes targetType, SkillStatusData.StatusTypes statusType)
	{
		if (targetType == CharacterPatternTargetTypes.Self)
		{
			return this.GetStatusTypeCountOne(this.currentCharacter, statusType);
		}
		if (targetType == CharacterPatternTargetTypes.AllyPlayer)
		{
			LogicCharacterType type = this.IsCurrentCharacterPlayerTeam() ? LogicCharacterType.Player : LogicCharacterType.Enemy;
			LogicCharacter logicCharacter = this.FindCharacter(this.characterList, type);
			if (logicCharacter != null)
			{
				return this.GetStatusTypeCountOne(logicCharacter, statusType);
			}
		}
		else if (targetType == CharacterPatternTargetTypes.EnemyTarget)
		{
			if (this.currentTarget != null)
			{
				return this.GetStatusTypeCountOne(this.currentTarget, statusType);
			}
		}
		else
		{
			if (targetType == CharacterPatternTargetTypes.EnemyTeam)
			{
				if (this.IsCurrentCharacterPlayerTeam())
				{
					return this.GetStatusTypeCountTeam(this.enemyTeamCharacterList, statusType);
				}
				return this.GetStatusTypeCountTeam(this.playerTeamCharacterList, statusType);
			}
			else if (targetType == CharacterPatternTargetTypes.AllyTeam)
			{
				if (this.IsCurrentCharacterPlayerTeam())
				{
					return this.GetStatusTypeCountTeam(this.playerTeamCharacterList, statusType);
				}
				return this.GetStatusTypeCountTeam(this.enemyTeamCharacterList, statusType);
			}
		}
		return 0;
	}

	/// <summary>
	/// Gives 1 or 0 for single targets and the number of members with the state for teams.
	/// </summary>
	public int GetStateTypeCharacterCount(CharacterPatternTargetTypes targetType, SkillStatusData.StateTypes stateType)
	{
		if (targetType == CharacterPatternTargetTypes.Self)
		{
			if (this.GetStateTypeCountOne(this.currentCharacter, stateType) > 0)
			{
				return 1;
			}
		}
		else if (targetType == CharacterPatternTargetTypes.AllyPlayer)
		{
			LogicCharacterType type = this.IsCurrentCharacterPlayerTeam() ? LogicCharacterType.Player : LogicCharacterType.Enemy;
			LogicCharacter logicCharacter = this.FindCharacter(this.characterList, type);
			if (logicCharacter != null && this.GetStateTypeCountOne(logicCharacter, stateType) > 0)
			{
				return 1;
			}
		}
		else if (targetType == CharacterPatternTargetTypes.EnemyTarget)
		{
			if (this.currentTarget != null && this.GetStateTypeCountOne(this.currentTarget, stateType) > 0)
			{
				return 1;
			}
		}
		else
		{
			if (targetType == CharacterPatternTargetTypes.EnemyTeam)
			{
				if (this.IsCurrentCharacterPlayerTeam())
				{
					return this.GetStateTypeCharacterCountTeam(this.enemyTeamCharacterList, stateType);
				}
				return this.GetStateTypeCharacterCountTeam(this.playerTeamCharacterList, stateType);
			}
			else if (targetType == CharacterPatternTargetTypes.AllyTeam)
			{
				if (this.IsCurrentCharacterPlayerTeam())
				{
					return this.GetStateTypeCharacterCountTeam(this.playerTeamCharacterList, stateType);
				}
				return this.GetStateTypeCharacterCountTeam(this.enemyTeamCharacterList, stateType);
			}
		}
		return 0;
	}

	public int GetStatusTypeCharacterCount(CharacterPatternTargetTypes targetType, SkillStatusData.StatusTypes statusType)
	{
		if (targetType == CharacterPatternTargetTypes.Self)
		{
			if (this.GetStatusTypeCountOne(this.currentCharacter, statusType) > 0)
			{
				return 1;
			}
		}
		else if (targetType == CharacterPatternTargetTypes.AllyPlayer)
		{
			LogicCharacterType type = this.IsCurrentCharacterPlayerTeam() ? LogicCharacterType.Player : LogicCharacterType.Enemy;
			LogicCharacter logicCharacter = this.FindCharacter(this.characterList, type);
			if (logicCharacter != null && this.GetStatusTypeCountOne(logicCharacter, statusType) > 0)
			{
				return 1;
			}
		}
		else if (targetType == CharacterPatternTargetTypes.EnemyTarget)
		{
			if (this.currentTarget != null && this.GetStatusTypeCountOne(this.currentTarget, statusType) > 0)
			{
				return 1;
			}
		}
		else
		{
			if (targetType == CharacterPatternTargetTypes.EnemyTeam)
			{
				if (this.IsCurrentCharacterPlayerTeam())
				{
					return this.GetStatusTypeCharacterCountTeam(this.enemyTeamCharacterList, statusType);
				}
				return this.GetStatusTypeCharacterCountTeam(this.playerTeamCharacterList, statusType);
			}
			else if (targetType == CharacterPatternTargetTypes.AllyTeam)
			{
				if (this.IsCurrentCharacterPlayerTeam())
				{
					return this.GetStatusTypeCharacterCountTeam(this.playerTeamCharacterList, statusType);
				}
				return this.GetStatusTypeCharacterCountTeam(this.enemyTeamCharacterList, statusType);
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns the same figures as GetLiveCount for each target type.
	/// </summary>
	public int GetSkillMatchCharacterCount(CharacterPatternTargetTypes targetType, SkillActiveData activeSkill)
	{
		if (targetType == CharacterPatternTargetTypes.Self)
		{
			return 1;
		}
		if (targetType == CharacterPatternTargetTypes.AllyPlayer)
		{
			LogicCharacterType type = this.IsCurrentCharacterPlayerTeam() ? LogicCharacterType.Player : LogicCharacterType.Enemy;
			LogicCharacter logicCharacter = this.FindCharacter(this.characterList, type);
			if (logicCharacter != null)
			{
				return 1;
			}
		}
		else if (targetType == CharacterPatternTargetTypes.EnemyTarget)
		{
			if (this.currentTarget != null)
			{
				return 1;
			}
		}
		else
		{
			if (targetType == CharacterPatternTargetTypes.EnemyTeam)
			{
				if (this.IsCurrentCharacterPlayerTeam())
				{
					return this.enemyTeamCharacterList.Count;
				}
				return this.playerTeamCharacterList.Count;
			}
			else if (targetType == CharacterPatternTargetTypes.AllyTeam)
			{
				if (this.IsCurrentCharacterPlayerTeam())
				{
					return this.playerTeamCharacterList.Count;
				}
				return this.enemyTeamCharacterList.Count;
			}
		}
		return 0;
	}

	/// <summary>
	/// Linear search in turn order for the first character of the given type, or null.
	/// </summary>
	private LogicCharacter FindCharacter(List<LogicCharacter> list, LogicCharacterType type)
	{
		foreach (LogicCharacter current in list)
		{
			if (current.Type == type)
			{
				return current;
			}
		}
		return null;
	}

	/// <summary>
	/// Example: member ratios 1.0 and 0.5 give 0.75. An empty list divides zero by zero and gives
	/// NaN.
	/// </summary>
	private float GetHealthRatioTeam(List<LogicCharacter> list)
	{
		float healthRatioSum = 0f;
		foreach (LogicCharacter current in list)
		{
			healthRatioSum += this.GetHealthRatioOne(current);
		}
		float result = healthRatioSum / (float)list.Count;
		return result;
	}

	/// <summary>
	/// Example: 450 of 1000 gives 0.45. The float division does not throw when DefaultHealth is
	/// zero.
	/// </summary>
	private float GetHealthRatioOne(LogicCharacter character)
	{
		float result = (float)character.CurrentHealth / (float)character.DefaultHealth;
		return result;
	}

	/// <summary>
	/// Adds up each member's count for the state type.
	/// </summary>
	private int GetStateTypeCountTeam(List<LogicCharacter> list, SkillStatusData.StateTypes stateType)
	{
		int stateCount = 0;
		foreach (LogicCharacter current in list)
		{
			stateCount += this.GetStateTypeCountOne(current, stateType);
		}
		return stateCount;
	}

	private int GetStateTypeCountOne(LogicCharacter character, SkillStatusData.StateTypes stateType)
	{
		return character.GetStateTypeCount(stateType);
	}

	private int GetStatusTypeCountTeam(List<LogicCharacter> list, SkillStatusData.StatusTypes statusType)
	{
		int statusCount = 0;
		foreach (LogicCharacter current in list)
		{
			statusCount += this.GetStatusTypeCountOne(current, statusType);
		}
		return statusCount;
	}

	private int GetStatusTypeCountOne(LogicCharacter character, SkillStatusData.StatusTypes statusType)
	{
		return character.GetStatusTypeCount(statusType);
	}

	/// <summary>
	/// Counts members having at least one instance of the state, so a character with three stacks
	/// counts once.
	/// </summary>
	private int GetStateTypeCharacterCountTeam(List<LogicCharacter> list, SkillStatusData.StateTypes stateType)
	{
		int characterCount = 0;
		foreach (LogicCharacter current in list)
		{
			if (this.GetStateTypeCountOne(current, stateType) > 0)
			{
				characterCount++;
			}
		}
		return characterCount;
	}

	private int GetStatusTypeCharacterCountTeam(List<LogicCharacter> list, SkillStatusData.StatusTypes statusType)
	{
		int characterCount = 0;
		foreach (LogicCharacter current in list)
		{
			if (this.GetStatusTypeCountOne(current, statusType) > 0)
			{
				characterCount++;
			}
		}
		return characterCount;
	}
}
