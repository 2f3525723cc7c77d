/*
 * Drives one monster unit in battle by implementing LogicCharacter on top of BaseCharacter.
 * CreateMonster takes a MonsterData and fills in role, owner, stats, shader and scale, then builds
 * a CharacterPattern from the monster's skills and phase list. During a fight the battle code
 * calls BeginSkill and EndSkill around each action, PlayStatus for periodic status effects, and
 * TurnEnd1 then TurnEnd2 when a turn ends. Health and mana are kept in prot_int fields, which are
 * released in OnDestroy. An optional MonsterCharacterManager is told about health changes,
 * animation events and destruction.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Many LogicCharacter members below simply forward to the BaseCharacter member of the same name;
/// the rest add monster-specific rules.
/// </summary>
public class MonsterCharacter : BaseCharacter, LogicCharacter
{
	/// <summary>
	/// Set to Friend when the monster is built through the overloads that take no slot.
	/// </summary>
	public AvatarData.MonsterSlot slot { get; private set; }
	/// <summary>
	/// Chooses which resource scale ApplyScale reads.
	/// </summary>
	ScaleTypes scaleType;
	/// <summary>
	/// Stays null until CreatePattern runs inside a successful CreateMonster, so SetCoolTime,
	/// PlayPattern, StopPattern, TurnEnd2 and the pattern branches of BeginSkill need a created
	/// monster.
	/// </summary>
	CharacterPattern characterPattern;
	/// <summary>
	/// Null when built through the short CreateMonster overload; every use below checks for null
	/// first.
	/// </summary>
	MonsterCharacterManager manager = null;
	/// <summary>
	/// Gates the sounds played in ReceiveAnimationEvent and is changed through SetEventSound.
	/// </summary>
	bool eventSound = true;
	/// <summary>
	/// These six prot_int fields back the int properties below. Writes go through Assign, and
	/// OnDestroy calls Remove on each one.
	/// </summary>
	prot_int memCurrentMana = 0;
	prot_int memCurrentHealth = 0;
	prot_int memDefaultHealth = 0;
	prot_int memDefaultMana = 0;
	prot_int memCurrentDamageHealth = 0;
	prot_int memCurrentDamageMana = 0;
	/// <summary>
	/// Attack and defence element both read the same MonsterData.ElementType, so the two always
	/// match.
	/// </summary>
	public ElementTypes AttackElementType
	{
		get { return this.MonsterData.ElementType; }
	}
	public ElementTypes DefenceElementType
	{
		get { return this.MonsterData.ElementType; }
	}
	public int DefenceElementCount
	{
		get { return this.MonsterSpec.resistance; }
	}
	public RoleTypes RoleType { get; private set; }
	public enum RoleTypes
	{
		None,
		Tanker,
		Dealer,
		Supporter,
		Healer,
	}
	/// <summary>
	/// Maps 1 to 4 onto the roles. Any other value, including the 0 passed by the two-argument
	/// CreateMonster, gives None.
	/// </summary>
	public RoleTypes GetRoleType(int petClass)
	{
		if(petClass == 1)
			return RoleTypes.Tanker;
		else if(petClass == 2)
			return RoleTypes.Dealer;
		else if(petClass == 3)
			return RoleTypes.Supporter;
		else if(petClass == 4)
			return RoleTypes.Healer;

		return RoleTypes.None;
	}
	public LogicCharacterType Type { get; private set; }
	public LogicCharacter Owner { get; private set; }
	public int Level
	{
		get { return this.MonsterSpec.level; }
	}
	/// <summary>
	/// Reads return the prot_int field directly. Writes are private and go through Assign, so other
	/// classes change these values only through methods such as SetDamageHealth, SetDamageMana and
	/// SetCurrentHealth.
	/// </summary>
	public int CurrentMana
	{
		get
		{
			return memCurrentMana;
		}
		private set
		{
			memCurrentMana.Assign(value);
		}
	}
	public int CurrentHealth
	{
		get
		{
			return memCurrentHealth;
		}
		private set
		{
			memCurrentHealth.Assign(value);
		}
	}
	public int DefaultHealth
	{
		get
		{
			return memDefaultHealth;
		}
		private set
		{
			memDefaultHealth.Assign(value);
		}
	}
	public int DefaultMana
	{
		get
		{
			return memDefaultMana;
		}
		private set
		{
			memDefaultMana.Assign(value);
		}
	}
	/// <summary>
	/// Holds the change that was actually applied by the last SetDamageHealth call, negative for a
	/// loss. PlayDefenceEffect flashes the model when it is below zero.
	/// </summary>
	public int CurrentDamageHealth
	{
		get
		{
			return memCurrentDamageHealth;
		}
		private set
		{
			memCurrentDamageHealth.Assign(value);
		}
	}
	public int CurrentDamageMana
	{
		get
		{
			return memCurrentDamageMana;
		}
		private set
		{
			memCurrentDamageMana.Assign(value);
		}
	}
	public SkillData CurrentSkill { get; private set; }
	public SkillData SelectedSkill { get; private set; }
	public MonsterData MonsterData { get; private set; }
	public MonsterSpec MonsterSpec { get; private set; }

	void Awake()
	{
	}
	/// <summary>
	/// Calls Remove on each prot_int that the properties write through Assign.
	/// </summary>
	void OnDestroy()
	{
		memCurrentMana.Remove();
		memCurrentHealth.Remove();
		memDefaultHealth.Remove();
		memDefaultMana.Remove();
		memCurrentDamageHealth.Remove();
		memCurrentDamageMana.Remove();
	}
	/// <summary>
	/// The key is the table index followed directly by the element type, with no separator.
	/// WriteMemory builds the same key, so values are stored and read under the same name. The base
	/// overload is called last with that key.
	/// </summary>
	public void ReadMemory()
	{
		string targetName = string.Format("{0}{1}", this.MonsterData.TableIndex, this.MonsterData.ElementType);
		CurrentMana = BattleMemory.Instant.ReadMana(targetName);
		CurrentHealth = BattleMemory.Instant.ReadHealth(targetName);
		ReadMemory(targetName);
	}
	public void WriteMemory()
	{
		string targetName = string.Format("{0}{1}", this.MonsterData.TableIndex, this.MonsterData.ElementType);
		BattleMemory.Instant.WriteMana(targetName, CurrentMana);
		BattleMemory.Instant.WriteHealth(targetName, CurrentHealth);
		WriteMemory(targetName);
	}

	/// <summary>
	/// Creates a monster with no manager, owner or pattern manager and with petClass 0, so the slot
	/// is Friend and RoleType is None.
	/// </summary>
	public bool CreateMonster(ScaleTypes scaleType, MonsterData monsterData)
	{
		return CreateMonster(scaleType, monsterData, null, null, null, 0);
	}
	public bool CreateMonster(ScaleTypes scaleType, MonsterData monsterData, MonsterCharacterManager manager, LogicCharacter owner, CharacterPatternManager patternManager, int petClass)
	{
		return CreateMonster(AvatarData.MonsterSlot.Friend, scaleType, monsterData, manager, owner, patternManager, petClass);
	}
	/// <summary>
	/// Runs only once per object. If MonsterData is already set, monsterData is null, or the base
	/// Create fails for the model path, it returns false and changes nothing. Order matters:
	/// ApplyScale and CreatePattern read the MonsterData assigned above them.
	/// </summary>
	public bool CreateMonster(AvatarData.MonsterSlot slot, ScaleTypes scaleType, MonsterData monsterData, MonsterCharacterManager manager, LogicCharacter owner, CharacterPatternManager patternManager, int petClass)
	{
		if(this.MonsterData == null && monsterData != null)
		{
			if(Create(monsterData.Resource.modelPath))
			{ 
				this.slot = slot;

				RoleType = GetRoleType(petClass);

				this.scaleType = scaleType;

				Type = LogicCharacterType.Monster;
				Owner = owner;
				this.manager = manager;

				this.MonsterData = monsterData;
				this.MonsterSpec = monsterData.Spec;

				// These starting values from Spec are overwritten almost at once by
				// UpdateCharacter below.
				CurrentMana = 0;
				DefaultMana = 0;

				CurrentHealth = this.MonsterSpec.ability.health;
				DefaultHealth = this.MonsterSpec.ability.health;

				CurrentDamageHealth = 0;
				CurrentDamageMana = 0;
				CurrentSkill = null;
				SelectedSkill = null;
				UpdateShader(monsterData.Resource.color);

				UpdateCharacter();
				ApplyScale();

				CreatePattern(patternManager);
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Recomputes the ability, refills health and mana to the ability values, and clears the
	/// last-change values. UpdateHealthMana then adds the passive bonuses on top of those maxima.
	/// Returns false only when no MonsterData is set.
	/// </summary>
	bool UpdateCharacter()
	{
		if(MonsterData != null)
		{
			MonsterData.UpdateAbility();

			CurrentMana = MonsterData.Ability.mana;
			DefaultMana = MonsterData.Ability.mana;
			CurrentHealth = MonsterData.Ability.health;
			DefaultHealth = MonsterData.Ability.health;
			CurrentDamageHealth = 0;
			CurrentDamageMana = 0;

			UpdateHealthMana();
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Refills mana and sets health to a truncated fraction of the spec health; for example, 1000
	/// health with healthRatio 0.35 gives 350. UpdateHealthMana afterwards changes values only if
	/// the computed maximum differs from the stored one.
	/// </summary>
	public void Reset(float healthRatio)
	{
		CurrentMana = MonsterData.Spec.ability.mana;
		CurrentHealth = (int)(MonsterData.Spec.ability.health * healthRatio);

		UpdateHealthMana();
	}

	public void SetEventSound(bool play)
	{
		eventSound = play;
	}
	public void SetCoolTime()
	{
		characterPattern.SetCoolTimeControl(true);
	}
	public void PlayPattern()
	{
		characterPattern.Play();
	}
	public void StopPattern()
	{
		characterPattern.Stop();
	}

	/// <summary>
	/// These wrappers expose BaseCharacter status queries through the LogicCharacter interface.
	/// </summary>
	public void ReceiveGameCharacterRemoved(LogicCharacter character)
	{
		base.ReceiveGameCharacterRemoved(character);
	}
	public int GetStateTypeCount(SkillStatusData.StateTypes stateType)
	{
		return base.GetStateTypeCount(stateType);
	}
	public int GetStatusTypeCount(SkillStatusData.StatusTypes statusType)
	{
		return base.GetStatusTypeCount(statusType);
	}
	public void DecreaseStateType(SkillStatusData.StateTypes stateType)
	{
		base.DecreaseStateType(stateType);
	}

	/// <summary>
	/// Returns the result of the base GetDobalAttacker.
	/// </summary>
	public LogicCharacter GetAttacker()
	{
		return GetDobalAttacker();
	}

	public bool CheckStun()
	{
		return IsStun();
	}
	public bool RemoveStatus(int tableIndex)
	{
		return base.RemoveStatus(tableIndex);
	}
	public bool CheckStatus(int tableIndex)
	{
		return base.CheckStatus(tableIndex);
	}
	/// <summary>
	/// None means any periodic heal or damage: the result is true if either status point is
	/// non-zero. Any other state is true while its stack count is above zero.
	/// </summary>
	public bool CheckStatus(SkillStatusData.StateTypes stateType)
	{
		if(stateType == SkillStatusData.StateTypes.None)
		{
			int healPoint = GetStatusHealPoint();
			if(healPoint != 0)
			{
				return true;
			}

			int damagePoint = GetStatusDamagePoint();
			if(damagePoint != 0)
			{
				return true;
			}
		}
		else if(base.GetStateTypeCount(stateType) > 0)
		{
			return true;
		}

		return false;
	}
	/// <summary>
	/// The heal branch applies the status heal once and boosts it through BattleCalculator during
	/// deathblow, with no animation. The damage branch applies the damage, plays the status effect
	/// and lowers Sleeping. It then plays Dead or the effect motion. The result is false when the
	/// point is zero, or when the unit survives and the effect has no animation.
	/// </summary>
	public bool PlayStatus(bool heal, bool battleFinish)
	{
		if(heal)
		{
			int healPoint = GetStatusHealPoint();
			if(healPoint != 0)
			{
				if(IsDeathblow())
				{
					healPoint = BattleCalculator.GetHealValueDeathblow(healPoint);
				}

				SetDamageHealth(healPoint);
				return true;
			}
		}
		else
		{
			int damagePoint = GetStatusDamagePoint();
			if(damagePoint != 0)
			{
				SetDamageHealth(damagePoint);

				// Read after SetDamageHealth, which clamps health at zero, so any fatal damage
				// gives exactly 0 here.
				bool dead = (CurrentHealth <= 0);
				SkillAnimation skillAnimation = PlayStatusEffect();

				//졸기 효과 해제
				base.DecreaseStateType(SkillStatusData.StateTypes.Sleeping);

				if(dead)
				{
					PlayMotion(MotionData.MotionTypes.Dead);
					ShowShadow(false);
					return true;
				}
				else if(skillAnimation != null)
				{
					PlayMotion(skillAnimation);
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// The end of a turn comes in two steps. TurnEnd1 runs only the first status update. TurnEnd2
	/// advances the pattern and its turn count, runs the second status update, and then recomputes
	/// the maxima against the updated passives.
	/// </summary>
	public void TurnEnd1()
	{
		UpdateStatus1();
	}
	public void TurnEnd2()
	{
		characterPattern.UpdatePattern();
		characterPattern.UpdateTurn();
		UpdateStatus2();

		UpdateHealthMana();
	}

	/// <summary>
	/// Only living monsters respond, and only when they have no owner or their owner is not the
	/// player. Player-owned monsters never report a touch.
	/// </summary>
	public bool Touch()
	{
		if(Owner == null)
		{
			if(CurrentHealth > 0)
			{
				return RayCastHit();
			}
		}
		else if(Owner.Type != LogicCharacterType.Player)
		{
			if(CurrentHealth > 0)
			{
				return RayCastHit();
			}
		}

		return false;
	}
	/// <summary>
	/// A monster can take part in a combo only while its health is above zero.
	/// </summary>
	public bool IsCombo()
	{
		if(CurrentHealth > 0)
		{
			return true;
		}

		return false;
	}
	public void ReadySkill(MotionData.MotionTypes motionType)
	{
	}
	public bool ReadyStart(bool fullCombo)
	{
		return false;
	}
	public bool ReadyEnd(bool fullCombo)
	{
		return false;
	}
	/// <summary>
	/// With no current skill it returns true at once. If the skill's Check fails, the skill stays
	/// current and false is returned, so the caller can try again. On success the skill is reset
	/// and cleared, along with SelectedSkill when they are the same object.
	/// </summary>
	public bool EndSkill()
	{
		if(CurrentSkill != null)
		{
			if(CurrentSkill.Check())
			{
				CurrentSkill.Reset();
				if(CurrentSkill == SelectedSkill)
				{
					SelectedSkill = null;
				}
			
				CurrentSkill = null;
				return true;
			}

			return false;
		}

		return true;
	}
	/// <summary>
	/// Returns false if a skill is already in progress. Otherwise it picks, in order: an explicitly
	/// selected skill, then pattern skills, then the basic skill as the fallback. It returns
	/// whether the chosen skill IsFullCount.
	/// </summary>
	public bool BeginSkill(bool critical)
	{
		if(CurrentSkill == null)
		{
			if(SelectedSkill != null)
			{
				// A silenced monster ignores its selected skill this time and falls back to the
				// basic skill. SelectedSkill is kept for a later turn.
				if(!IsSilence())
				{
					CurrentSkill = SelectedSkill;
				}
			}
			else
			{
				// A Normal monster owned by the player uses the pattern only while the pattern is
				// running. One owned by a monster uses it always. One with no owner skips the
				// pattern and gets the basic skill.
				if(MonsterData.MonsterType == MonsterData.MonsterTypes.Normal)
				{
					if(Owner != null)
					{
						if(Owner.Type==LogicCharacterType.Player)
						{
							if(characterPattern.IsRunning())
							{
								if(!IsSilence())
								{
									CurrentSkill = characterPattern.GetBestSkill();
								}
							}
						}
						else if(Owner.Type==LogicCharacterType.Monster)
						{
							if(!IsSilence())
							{
								CurrentSkill = characterPattern.GetBestSkill();
							}
						}
					}
				}
				else
				{
					// Phase skills are taken even under silence; only the usable-skill lookup
					// after them checks IsSilence.
					CurrentSkill = characterPattern.GetPhaseSkill();
					if(CurrentSkill == null)
					{
						if(!IsSilence())
						{
							CurrentSkill = characterPattern.GetUsableSkill();
						}
					}
				}
			}

			if(CurrentSkill == null)
			{
				CurrentSkill = MonsterData.GetBasicSkill(critical);
			}
			return CurrentSkill.IsFullCount();
		}

		return false;
	}
	/// <summary>
	/// Always succeeds. Passing null clears the selection so that BeginSkill goes back to pattern
	/// choices.
	/// </summary>
	public bool SelectSkill(SkillData skillData)
	{
		SelectedSkill = skillData;
		
		return true;
	}
	/// <summary>
	/// True only when the argument is this same object, as used by AttachSkillStatus to mark
	/// statuses the monster applies to itself.
	/// </summary>
	public bool Verify(LogicCharacter gameCharacter)
	{
		MonsterCharacter monster = gameCharacter as MonsterCharacter;
		if(monster == this)
		{
			return true;
		}

		return false;
	}
	/// <summary>
	/// Plays the offensive animation of active skills. Any other skill type plays nothing and
	/// returns false.
	/// </summary>
	public bool PlaySkill(SkillData skillData)
	{
		SkillActiveData skillActiveData = skillData as SkillActiveData;
		if(skillActiveData != null)
		{
			return PlayMotion(skillActiveData.SkillResource.offensiveAnimation);
		}

		return false;
	}
	/// <summary>
	/// A motion type is played only if the MotionSystem has data for it. Stop is handled by
	/// stopping the animation, and that also needs a Stop entry.
	/// </summary>
	public bool PlayMotion(MotionData.MotionTypes motionType)
	{
		if(MonsterData != null)
		{
			MotionData motionData = MonsterData.MotionSystem.FindData(motionType);
			if(motionData != null)
			{
				if(motionType == MotionData.MotionTypes.Stop)
				{
					Motion.StopAnimation();
					return true;
				}

				return PlayMotion(motionData);
			}
		}

		return false;
	}
	public void StopMotion()
	{
		if(MonsterData != null)
		{
			Motion.StopAnimation();
		}
	}
	public bool IsMotion(MotionData.MotionTypes motionType)
	{
		if(MonsterData != null)
		{
			MotionData motionData = MonsterData.MotionSystem.FindData(motionType);
			if(motionData != null)
			{
				return IsMotion(motionData);
			}
		}

		return false;
	}
	public void PlayAttackEffect(SkillData skillData, string message)
	{
		SkillActiveData skillActiveData = skillData as SkillActiveData;
		if(skillActiveData != null)
		{
			ShowSkillEffect(SkillTarget.Types.Offensive, skillActiveData, message);
		}
	}
	public void PlayNormalEffect(SkillData skillData, string message)
	{
		SkillActiveData skillActiveData = skillData as SkillActiveData;
		if(skillActiveData != null)
		{
			ShowSkillEffect(SkillTarget.Types.Defensive, skillActiveData, message);
		}
	}
	/// <summary>
	/// Dead is played only on the last hit, so the earlier hits of a multi-hit skill still show the
	/// defensive animation even once health has reached zero.
	/// </summary>
	public void PlayDefenceEffect(LogicCharacter attacker, SkillData skillData, string message, bool lastHit)
	{
		SkillActiveData skillActiveData = skillData as SkillActiveData;
		if(skillActiveData != null)
		{
			if(CurrentDamageHealth < 0)
			{
				Flash();
			}
			ShowSkillEffect(SkillTarget.Types.Defensive, skillActiveData, message);
			if(CurrentHealth <= 0 && lastHit)
			{
				PlayMotion(MotionData.MotionTypes.Dead);
				ShowShadow(false);
			}
			else
			{
				Motion.PlayAnimation(skillActiveData.SkillResource.defensiveAnimation);
			}
		}
	}
	public void AttachSkillStatus(LogicCharacter attacker, SkillActiveData activeSkill, SkillStatusData statusData, int overlapCount)
	{
		// The final flag is true only when the attacker is this monster itself.
		AttachSkillStatus(attacker, activeSkill, statusData, overlapCount, Verify(attacker));
		UpdateHealthMana();
	}

	public bool IsDebuff()
	{
		return base.IsDebuff();
	}

	public bool IsReflection()
	{
		return base.IsReflection();
	}

	public bool IsDamageReduce()
	{
		return base.IsDamageReduce();
	}

	public bool CheckMotion(MotionData.MotionTypes motionType, CharacterAnimationClip clip)
	{
		return MonsterData.MotionSystem.CheckMotion(motionType, clip);
	}

	public int GetReflectionDamage(int damage)
	{
		return base.GetReflectionDamage(damage);
	}
	public int GetReduceDamage(int damage)
	{
		return base.GetReduceDamage(damage);
	}
	public SkillStatusData.ReflectionTypes GetReflectionType()
	{
		return base.GetReflectionType();
	}

	public int GetAttackPointPure()
	{
		return MonsterSpec.ability.attack;
	}
	public int GetAttackPointStatus()
	{
		return GetStatusAttackPoint(MonsterSpec.ability.attack);
	}
	/// <summary>
	/// Starts from the skill's damageProportion. A met condition replaces it with conditionParam2
	/// converted through GetIntToPermillage, and a power type then scales it. For example, with a
	/// ratio of 1.2, MyHealth, 500 of 1000 health and a converted parameter of 0.4, the ratio
	/// becomes 1.2 × (1 + 0.5 × 0.4) = 1.44. Non-active skills give 0.
	/// </summary>
	public int GetAttackPoint(SkillData skillData, LogicCharacter target)
	{
		SkillActiveData skillActiveData = skillData as SkillActiveData;
		if(skillActiveData != null)
		{
			float ratio = skillActiveData.Spec.damageProportion;
			if(skillActiveData.ConditionType == SkillActiveData.ConditionTypes.NoCheck)
			{
			}
			else if(skillActiveData.ConditionType == SkillActiveData.ConditionTypes.EnemyHealthCheckDown)
			{
				// The Down variants use <= and the Up variants use >, so a health ratio exactly at
				// the threshold counts as down.
				float myHealthRatio = (float)target.CurrentHealth / (float)target.DefaultHealth;
				float hilightHealth = BattleCalculator.GetIntToPermillage(skillActiveData.Spec.conditionParam1);
				if(myHealthRatio <= hilightHealth)
				{
					ratio = BattleCalculator.GetIntToPermillage(skillActiveData.Spec.conditionParam2);
				}
			}
			else if(skillActiveData.ConditionType == SkillActiveData.ConditionTypes.EnemyHealthCheckUp)
			{
				float myHealthRatio = (float)target.CurrentHealth / (float)target.DefaultHealth;
				float hilightHealth = BattleCalculator.GetIntToPermillage(skillActiveData.Spec.conditionParam1);
				if(myHealthRatio > hilightHealth)
				{
					ratio = BattleCalculator.GetIntToPermillage(skillActiveData.Spec.conditionParam2);
				}
			}
			else if(skillActiveData.ConditionType == SkillActiveData.ConditionTypes.SelfHealthCheckDown)
			{
				float myHealthRatio = (float)CurrentHealth / (float)DefaultHealth;
				float hilightHealth = BattleCalculator.GetIntToPermillage(skillActiveData.Spec.conditionParam1);
				if(myHealthRatio <= hilightHealth)
				{
					ratio = BattleCalculator.GetIntToPermillage(skillActiveData.Spec.conditionParam2);
				}
			}
			else if(skillActiveData.ConditionType == SkillActiveData.ConditionTypes.SelfHealthCheckUp)
			{
				float myHealthRatio = (float)CurrentHealth / (float)DefaultHealth;
				float hilightHealth = BattleCalculator.GetIntToPermillage(skillActiveData.Spec.conditionParam1);
				if(myHealthRatio > hilightHealth)
				{
					ratio = BattleCalculator.GetIntToPermillage(skillActiveData.Spec.conditionParam2);
				}
			}
			else if(skillActiveData.ConditionType == SkillActiveData.ConditionTypes.EnemyStateCheckDamageRate)
			{
				// conditionParam1 is a status table index turned into a state type. If that state
				// is None, the target check means any periodic heal or damage.
				int stateTableIndex = skillActiveData.Spec.conditionParam1;
				SkillStatusData.StateTypes stateType = SkillStatusData.GetStateType(stateTableIndex);
				if(target.CheckStatus(stateType))
				{
					ratio = BattleCalculator.GetIntToPermillage(skillActiveData.Spec.conditionParam2);
				}
			}

			if(skillActiveData.SkillPowerType == SkillActiveData.SkillPowerTypes.NoUse)
			{
			}
			else if(skillActiveData.SkillPowerType == SkillActiveData.SkillPowerTypes.MyHealth)
			{
				float healthRatio = (float)CurrentHealth / (float)DefaultHealth;
				ratio *= 1f + healthRatio * BattleCalculator.GetIntToPermillage(skillActiveData.Spec.skillPowerByParam);
			}
			else if(skillActiveData.SkillPowerType == SkillActiveData.SkillPowerTypes.MyMana)
			{
				float manaRatio = (float)CurrentMana / (float)DefaultMana;
				ratio *= 1f + manaRatio * BattleCalculator.GetIntToPermillage(skillActiveData.Spec.skillPowerByParam);
			}
			else if(skillActiveData.SkillPowerType == SkillActiveData.SkillPowerTypes.TargetHealth)
			{
				float healthRatio = (float)target.CurrentHealth / (float)target.DefaultHealth;
				ratio *= 1f + healthRatio * BattleCalculator.GetIntToPermillage(skillActiveData.Spec.skillPowerByParam);
			}
			
			// The base is the spec attack modified by statuses, the same value that
			// GetAttackPointStatus returns.
			int attackPoint = GetStatusAttackPoint(MonsterSpec.ability.attack);

			return BattleCalculator.GetAttackValue(ratio, attackPoint);
		}

		return 0;
	}
	public int GetDefencePoint(SkillData skillData)
	{
		// Defence is the spec defence modified by active statuses.
		int defencePoint = GetStatusDefencePoint(MonsterData.Spec.ability.defence);
		return defencePoint;
	}

	public int GetHitPoint()
	{
		// Hit starts from a fixed 1000 before the status bonus is added.
		int hitPoint = 1000;
		int statusHitPoint = GetStatusHitPoint();

		return hitPoint + statusHitPoint;
	}
	public int GetAvoidPoint()
	{
		// Avoid starts at zero, then adds the passive avoid proportion and the status bonus.
		int avoidPoint = 0 + GetPassiveAbilityEx().avoidProportion;
		int statusAvoidPoint = GetStatusAvoidPoint();

		return avoidPoint + statusAvoidPoint;
	}

	/// <summary>
	/// Unlike SetDamageHealth, this neither clamps the value nor notifies the manager.
	/// </summary>
	public void SetCurrentHealth(int health)
	{
		CurrentHealth = health;
	}
	/// <summary>
	/// Positive values heal and negative values damage. The result is clamped to the range 0 to
	/// DefaultHealth, and the change actually applied is returned. For example, at 300 of 1000
	/// health, -500 gives 0 and returns -300, while +800 gives 1000 and returns 700.
	/// </summary>
	public int SetDamageHealth(int damage)
	{
		int changeHealth = damage;
		int newHealth = CurrentHealth;
		newHealth += damage;
		if(newHealth <= 0)
		{
			changeHealth = -CurrentHealth;
			newHealth = 0;
		}
		if(newHealth > DefaultHealth)
		{
			changeHealth = DefaultHealth - CurrentHealth;
			newHealth = DefaultHealth;
		}

		CurrentHealth = newHealth;
		CurrentDamageHealth = changeHealth;

		if(manager != null)
		{
			manager.UpdateHealthMana(this);
		}

		return CurrentDamageHealth;
	}
	/// <summary>
	/// Uses the same clamping as SetDamageHealth but does not notify the manager.
	/// </summary>
	public int SetDamageMana(int damage)
	{
		int changeMana = damage;
		int newMana = CurrentMana;
		newMana += damage;

		if(newMana <= 0)
		{
			changeMana = -CurrentMana;
			newMana = 0;
		}
		if(newMana > DefaultMana)
		{
			changeMana = DefaultMana - CurrentMana;
			newMana = DefaultMana;
		}

		CurrentMana = newMana;
		CurrentDamageMana = changeMana;

		return CurrentDamageMana;
	}

	public void MoveTarget(LogicCharacter target, float time)
	{
		BaseCharacter monster = target as BaseCharacter;
		if(monster != null)
		{
			Vector3 monsterPosition = monster.gameObject.transform.position;
			Vector3 myPosition = gameObject.transform.position;

			// Stops short of the target at 30% of the original distance from it; for example, from
			// x 0 toward a target at x 10 it moves to x 7.
			Vector3 newPosition = monsterPosition - (monsterPosition - myPosition) * 0.3f;
			MoveTo(newPosition, time);
		}
	}
	public void LookTarget(LogicCharacter target)
	{
		BaseCharacter monster = target as BaseCharacter;
		if(monster != null)
		{
			Vector3 targetPosition = monster.GetPosition();
			RotateLookAt(targetPosition);
		}
	}
	/// <summary>
	/// The explicit interface member routes LogicCharacter.GetPosition to the BaseCharacter
	/// position.
	/// </summary>
	Vector3 LogicCharacter.GetPosition()
	{
		return GetPosition();
	}
	/// <summary>
	/// The parent transform serves as the home spot. Without a parent, ComeBack, LookBack and
	/// LookFront do nothing.
	/// </summary>
	public void ComeBack(float time)
	{
		if(gameObject.transform.parent != null)
		{
			Vector3 pairPosition = gameObject.transform.parent.transform.position;
			MoveTo(pairPosition, time);
		}
	}
	public void LookBack()
	{
		if(gameObject.transform.parent != null)
		{
			Vector3 pairPosition = gameObject.transform.parent.transform.position;
			RotateLookAt(pairPosition);
		}
	}
	public void LookFront()
	{
		if(gameObject.transform.parent != null)
		{
			SetTransform(gameObject.transform.parent.transform);
		}
	}

	public void Select(bool show)
	{
		ShowArrow(show);
	}

	public int ClearEffect(SkillActiveData activeSkill)
	{
		return ClearStatusEffect(activeSkill);
	}

	public bool IsDeathblow()
	{
		return base.IsDeathblow();
	}

	public bool IsInvincibility()
	{
		return base.IsInvincibility();
	}

	public string GetName()
	{
		return MonsterData.Name;
	}
	//Animation
	public bool SetDefaultAnimation(MotionData.MotionTypes motionType)
	{
		if(MonsterData != null)
		{
			MotionData motionData = MonsterData.MotionSystem.FindData(motionType);
			if(motionData != null)
			{
				Motion.SetDefaultAnimation(motionData);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The shader is refreshed only when MonsterData accepts the new element.
	/// </summary>
	public bool ChangeElementType(ElementTypes elementType)
	{
		if(MonsterData.ChangeElementType(elementType))
		{
			UpdateShader(MonsterData.Resource.color);
			return true;
		}
		return false;
	}

	protected override void ReceiveCharacterDestroyed()
	{
		if(manager != null)
		{
			manager.ReceiveDestroyed(this);
		}
	}
	/// <summary>
	/// Messages are matched by substring in the order foot, cry, hand. Sound messages are handled
	/// here even when eventSound is off, and a foot message naming neither side plays nothing. Only
	/// the rest are passed to the manager.
	/// </summary>
	protected override void ReceiveAnimationEvent(string message)
	{
		if(message.Contains("foot"))
		{
			if(eventSound)
			{
				if(message.Contains("left"))
				{
					JukeBox.Instant.Play("MOB_BOSS_FOOT_L");
				}
				else if(message.Contains("right"))
				{
					JukeBox.Instant.Play("MOB_BOSS_FOOT_R");
				}
			}
		}
		else if(message.Contains("cry"))
		{
			if(eventSound)
			{
				JukeBox.Instant.Play("SND_BOSS_ACTION_01");
			}
		}
		else if(message.Contains("hand"))
		{
			if(eventSound)
			{
				JukeBox.Instant.Play("SND_BOSS_ACTION_02");
			}
		}
		else
		{
			if(manager != null)
			{
				manager.ReceiveAnimationEvent(this, message);
			}
		}
	}
	protected override void ReceiveAnimationEnd(CharacterAnimationClip clip)
	{
		if(manager != null)
		{
			manager.ReceiveAnimationEnd(this, clip);
		}
	}

	/// <summary>
	/// The base class and GetAvoidPoint use this override. GetPassiveAbilityExEx exposes the same
	/// value publicly.
	/// </summary>
	protected override PassiveAbility GetPassiveAbilityEx()
	{
		return MonsterData.GetPassiveAbility();
	}
	public PassiveAbility GetPassiveAbilityExEx()
	{
		return MonsterData.GetPassiveAbility();
	}

	public float GetHyperGaugePropration()
	{
		return base.GetHyperGaugePropration();
	}
	public int GetHyperGaugeValue()
	{
		return base.GetHyperGaugeValue();
	}
	/// <summary>
	/// Monsters report fixed values for the hyper-skill queries.
	/// </summary>
	public bool IsHyperSkill()
	{
		return false;
	}
	public float GetHyperDamagePropration()
	{
		return 0;
	}
	public int GetHyperDamageValue()
	{
		return 0;
	}

	public int GetBleedDamagePoint()
	{
		return GetStatusBleedDamagePoint();
	}

	public bool IsHeadStart()
	{
		return false;
	}

	/// <summary>
	/// The scale is applied evenly on all three axes. A scale type not listed here keeps a scale of
	/// 1.
	/// </summary>
	private void ApplyScale()
	{
		float scale = 1;
		if(scaleType == ScaleTypes.PVE)
			scale = MonsterData.Resource.pveScale;
		else if(scaleType == ScaleTypes.PVP)
			scale = MonsterData.Resource.pvpScale;
		else if(scaleType == ScaleTypes.Boss)
			scale = MonsterData.Resource.bossScale;
		else if(scaleType == ScaleTypes.Cinema)
			scale = MonsterData.Resource.cinemascale;

		SetLocalScale(new Vector3(scale, scale, scale));
	}
	/// <summary>
	/// Maximum health is the spec health plus a proportional and a flat passive rise. For example,
	/// 1000 health with a proportion of 0.1 and a value of 50 gives 1150; if the stored maximum was
	/// 1000, current health also rises by 150. The manager is told only when a maximum changed.
	/// </summary>
	private void UpdateHealthMana()
	{
		bool healthMaxChange = false;
		bool manaMaxChange = false;
		PassiveAbility passiveAbility = GetPassiveAbility();

		int healthMaxRise = (int)(MonsterSpec.ability.health * passiveAbility.maxHealthProportion) + passiveAbility.maxHealthValue;
		int newDefaultHealth = MonsterSpec.ability.health + healthMaxRise;
		if(DefaultHealth != newDefaultHealth)
		{
			// The maximum is set to newDefaultHealth, so a removed passive brings it back down and
			// repeated changes land on the target rather than stacking on the previous value.
			int healthMaxGrowth = newDefaultHealth - DefaultHealth;
			DefaultHealth = newDefaultHealth;
			// Current health is raised by the growth of the maximum so the unit gains the new
			// headroom, then clamped to the maximum. Current health is never lowered here except
			// by that clamp.
			CurrentHealth += Mathf.Max(healthMaxGrowth, 0);
			if(CurrentHealth > DefaultHealth)
			{
				CurrentHealth = DefaultHealth;
			}

			healthMaxChange = true;
		}

		// Mana follows the same rules as health above.
		int manaMaxRise = (int)(MonsterSpec.ability.mana * passiveAbility.maxManaProportion) + passiveAbility.maxManaValue;
		int newDefaultMana = MonsterSpec.ability.mana + manaMaxRise;
		if(DefaultMana != newDefaultMana)
		{
			int manaMaxGrowth = newDefaultMana - DefaultMana;
			DefaultMana = newDefaultMana;
			CurrentMana += Mathf.Max(manaMaxGrowth, 0);
			if(CurrentMana > DefaultMana)
			{
				CurrentMana = DefaultMana;
			}
			manaMaxChange = true;
		}

		if(healthMaxChange || manaMaxChange)
		{
			if(manager != null)
			{
				manager.ChangeHealthMana(this);
			}
		}
	}
	/// <summary>
	/// Builds the pattern once. A Normal monster adds every active skill without a weight. Other
	/// monsters skip the basic skill, matched by table index, and weight each skill by its
	/// Proportion. Phase limits are sorted in place on the spec's own list before each phase skill
	/// is added.
	/// </summary>
	private void CreatePattern(CharacterPatternManager patternManager)
	{
		if(characterPattern == null)
		{
			characterPattern = AssetObject.InsertComponent<CharacterPattern>(gameObject);
			if(characterPattern != null)
			{
				characterPattern.SetManager(patternManager);

				SkillActiveData baseSkillData = MonsterData.GetBasicSkill(true) as SkillActiveData;

				for(int index = 0; index < MonsterData.SkillInventory.DataCount; ++index)
				{
					SkillData skillData = MonsterData.SkillInventory.GetData(index);
					if(skillData != null)
					{
						if(skillData.SkillType == SkillData.SkillTypes.Active)
						{
							SkillActiveData skillActiveData = skillData as SkillActiveData;
							if(skillActiveData != null)
							{
								if(MonsterData.MonsterType == MonsterData.MonsterTypes.Normal)
								{
									characterPattern.InsertSkill(skillActiveData);
								}
								else
								{
									if(skillActiveData.TableIndex != baseSkillData.TableIndex)
									{
										characterPattern.InsertSkill(skillActiveData, skillActiveData.Proportion);
									}
								}
							}
						}
					}
				}

				MonsterData.Spec.phaseList.Sort();
				foreach(int limit in MonsterData.Spec.phaseList)
				{
					SkillActiveData skillActiveData = MonsterData.CreatePhaseSkill(limit) as SkillActiveData;
					if(skillActiveData != null)
					{
						characterPattern.InsertPhase(skillActiveData, limit);
					}
				}
			}
		}
	}
}
