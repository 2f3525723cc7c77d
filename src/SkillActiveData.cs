/*
 * Builds and holds one active skill from the game's data tables. AssignEx reads the active-skill
 * row and its resource row and fills in the flags, enum types, spec, resource, memory and
 * state-clear objects. It also builds a status list that lines up by index with a status target
 * list. A non-negative id is first resolved through the skill-tree table to a skill index, while a
 * negative id uses the table index as the skill index directly. Copying and UpdatePassive rebuild
 * the same fields from another instance; each successful assign path ends in Reset, which restarts
 * the attack counter that Check counts down.
 */
using System.Collections.Generic;

public sealed class SkillActiveData : SkillData
{
	/// <summary>
	/// Filled by GetUserType from the table's class number: 1 to 3 give the three player classes,
	/// and every other value gives Monster.
	/// </summary>
	public enum UserTypes
	{
		Knight,
		Assassin,
		Wizard,
		Monster,
	}

	/// <summary>
	/// GetTargetType maps table numbers 1 to 15 onto the members after None, in declaration order;
	/// 0 and any unknown number give None.
	/// </summary>
	public enum TargetTypes
	{
		None,
		SelectedEnemy,
		AllEnemy,
		RandomEnemy,
		Self,
		AllAlly,
		RandomAlly,
		DeBuffEnemy,
		AllyOwner,
		EnemyOwner,
		WeakAllyNoSelf,
		RandomAllyNoSelf,
		AllAllyNoSelf,
		DiedAllAlly,
		DiedAllAllyRandom,
		RandomEnemyNoTankerNoKnight,
	}

	public enum ConditionTypes
	{
		NoCheck,
		EnemyHealthCheckDown,
		EnemyHealthCheckUp,
		SelfHealthCheckDown,
		SelfHealthCheckUp,
		SelfManaCheckDown,
		SelfManaCheckUp,
		EnemyStateCheckDamageRate,
		EnemyStateCheckAddStatus,
	}

	public enum DrainTypes
	{
		NoUse,
		Health,
		Mana,
		HealthAndMana,
	}

	public enum EffectTypes
	{
		None,
		Type1,
	}

	public enum SkillPowerTypes
	{
		NoUse,
		MyHealth,
		MyMana,
		TargetHealth,
	}

	public enum StatusControlTypes
	{
		None,
		TargetOverlap,
		StatusOverlap,
	}

	/// <summary>
	/// These are static fields rather than constants, and IsComboSkill reads them at call time.
	/// Some values are shared across classes, for example 81 and 91 appear under all three.
	/// </summary>
	public static class ComboSkill
	{
		public static class Knight
		{
			public static int ComboNormalCasting = 81;

			public static int ComboNormalAttack = 82;

			public static int ComboSpecialCasting = 91;

			public static int ComboSpecialAttack = 92;
		}

		public static class Assassin
		{
			public static int ComboNormalCasting = 81;

			public static int ComboNormalAttack = 83;

			public static int ComboSpecialCasting = 91;

			public static int ComboSpecialAttack = 94;
		}

		public static class Wizard
		{
			public static int ComboNormalCasting = 81;

			public static int ComboNormalAttack = 84;

			public static int ComboSpecialCasting = 91;

			public static int ComboSpecialAttack = 94;
		}
	}

	/// <summary>
	/// Set to Spec.attackCount by Reset and counted down by Check, so it is only meaningful once
	/// Spec has been assigned.
	/// </summary>
	private int attackCount;

	/// <summary>
	/// Entry i is the target for entry i of statusDataList; both lists are filled in table order.
	/// </summary>
	private List<TargetTypes> targetTypeList = new List<TargetTypes>();

	/// <summary>
	/// Can hold null entries where the table slot was empty, so positions stay aligned with
	/// targetTypeList.
	/// </summary>
	private List<SkillStatusData> statusDataList = new List<SkillStatusData>();

	public SkillActiveData(SkillActiveData rhs)
		: base(rhs)
	{
		Assign(rhs);
	}

	/// <summary>
	/// The base constructor has already set ID, TableIndex and Level. A negative id skips the
	/// skill-tree lookup and reads tableIndex directly as an active-skill index; otherwise the tree
	/// row supplies the skill index. If the lookup fails, the fields stay unset and Verify returns
	/// false.
	/// </summary>
	public SkillActiveData(int id, int tableIndex, SkillActiveFactor factor)
		: base(id, tableIndex, factor)
	{
		if (id < 0)
		{
			AssignEx(tableIndex, factor.Level, factor.Proportion);
		}
		else
		{
			Assign(tableIndex, factor.Level, factor.Proportion);
		}
	}

	public override SkillTypes SkillType
	{
		get
		{
			return SkillTypes.Active;
		}
	}

	public override string IconPath { get; protected set; }

	public override string Name { get; protected set; }

	public override int Mana
	{
		get
		{
			return Spec.manaValue;
		}
	}

	public int SkillIndex { get; private set; }

	public int Proportion { get; private set; }

	public bool ComboAttack { get; private set; }

	public bool StrongAttack { get; private set; }

	public bool Heal { get; private set; }

	public bool Stand { get; private set; }

	public bool StandAndLook { get; private set; }

	public bool ComboGauge { get; private set; }

	public bool Rebirth { get; private set; }

	public bool Buff { get; private set; }

	public UserTypes UserType { get; private set; }

	public TargetTypes TargetType { get; private set; }

	public ConditionTypes ConditionType { get; private set; }

	public EffectTypes EffectType { get; private set; }

	public DrainTypes DrainType { get; private set; }

	public int SkillPatternIndex { get; private set; }

	public SkillActiveSpec Spec { get; private set; }

	public SkillResource SkillResource { get; private set; }

	public SkillMemory skillMemory { get; set; }

	public StateClear stateClear { get; private set; }

	public StatusControlTypes StatusControlType { get; private set; }

	public SkillPowerTypes SkillPowerType { get; private set; }

	/// <summary>
	/// Equality is by ID alone, so two instances of the same skill at different levels compare
	/// equal; a null argument gives false.
	/// </summary>
	public override bool Compare(SkillData rhs)
	{
		return (rhs != null) ? (ID == rhs.ID) : false;
	}

	/// <summary>
	/// Reloads everything through the skill-tree path, using data's table index and level and its
	/// proportion. ChangeLevel relies on this by passing this instance. It returns false for
	/// non-active data or a missing row, leaving the current fields untouched.
	/// </summary>
	public override bool Update(SkillData data)
	{
		SkillActiveData skillActiveData = data as SkillActiveData;
		if (skillActiveData != null)
		{
			return Assign(data.TableIndex, data.Level, skillActiveData.Proportion);
		}
		return false;
	}

	/// <summary>
	/// Name is only filled by a successful table load or a copy, so an empty or null name marks a
	/// skill that failed to load.
	/// </summary>
	public override bool Verify()
	{
		return Name != null && Name.Length > 0;
	}

	/// <summary>
	/// True only between Reset and the first Check, when no attack of the sequence has been counted
	/// yet.
	/// </summary>
	public override bool IsFullCount()
	{
		return attackCount == Spec.attackCount;
	}

	/// <summary>
	/// Example: with Spec.attackCount 3, Reset sets 3 and successive calls return false (2), false
	/// (1), then true (0). Further calls keep returning true as the count goes negative.
	/// </summary>
	public override bool Check()
	{
		attackCount--;
		if (attackCount > 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Both branches give the same result: the counter restarts at Spec.attackCount. Spec must be
	/// non-null before this runs.
	/// </summary>
	public override void Reset()
	{
		if (Spec.attackCount == 2)
		{
			attackCount = Spec.attackCount;
		}
		else
		{
			attackCount = Spec.attackCount;
		}
	}

	/// <summary>
	/// Replaces this instance's contents with activeSkill's, recomputing spec and statuses with
	/// passiveArray applied.
	/// </summary>
	public void UpdatePassive(SkillActiveData activeSkill, SkillPassiveData[] passiveArray)
	{
		Assign(activeSkill, passiveArray);
	}

	public int GetStatusDataCount()
	{
		return statusDataList.Count;
	}

	/// <summary>
	/// Returns null both for an index at or past the end and for an empty slot, so callers must
	/// null-check either way.
	/// </summary>
	public SkillStatusData GetStatusData(int index)
	{
		if (index < statusDataList.Count)
		{
			return statusDataList[index];
		}
		return null;
	}

	/// <summary>
	/// Pairs with GetStatusData: the same index gives the target for that status, or None past the
	/// end.
	/// </summary>
	public TargetTypes GetStatusTargetType(int index)
	{
		if (index < targetTypeList.Count)
		{
			return targetTypeList[index];
		}
		return TargetTypes.None;
	}

	/// <summary>
	/// Copy path used by the copy constructor. Spec, resource, memory, state-clear and each status
	/// are rebuilt through their copy constructors, and the target list is replaced by a new list.
	/// As a result, later changes to rhs's lists do not show up here. Returns false and changes
	/// nothing when rhs is null.
	/// </summary>
	private bool Assign(SkillActiveData rhs)
	{
		if (rhs != null)
		{
			SkillIndex = rhs.SkillIndex;
			IconPath = rhs.IconPath;
			Name = rhs.Name;
			ComboAttack = rhs.ComboAttack;
			ComboGauge = rhs.ComboGauge;
			StrongAttack = rhs.StrongAttack;
			Rebirth = rhs.Rebirth;
			Buff = rhs.Buff;
			Heal = rhs.Heal;
			Stand = rhs.Stand;
			StandAndLook = rhs.StandAndLook;
			UserType = rhs.UserType;
			TargetType = rhs.TargetType;
			ConditionType = rhs.ConditionType;
			EffectType = rhs.EffectType;
			DrainType = rhs.DrainType;
			SkillPatternIndex = rhs.SkillPatternIndex;
			Spec = new SkillActiveSpec(rhs.Spec);
			SkillResource = new SkillResource(rhs.SkillResource);
			skillMemory = new SkillMemory(rhs.skillMemory);
			stateClear = new StateClear(rhs.stateClear);
			StatusControlType = rhs.StatusControlType;
			SkillPowerType = rhs.SkillPowerType;
			statusDataList.Clear();
			foreach (SkillStatusData rhs2 in rhs.statusDataList)
			{
				if (rhs2 == null)
				{
					statusDataList.Add(null);
				}
				else
				{
					statusDataList.Add(new SkillStatusData(rhs2));
				}
			}
			TargetTypes[] collection = rhs.targetTypeList.ToArray();
			targetTypeList = new List<TargetTypes>(collection);
			// Runs after Spec is copied, because Reset reads Spec.attackCount.
			Reset();
			return true;
		}
		return false;
	}

	private bool Assign(int tableIndex, int level, int proportion)
	{
		// Resolves a skill-tree row to its active-skill index; a missing tree row returns false
		// with no field changed.
		BS_SKILLTREE_INFO bS_SKILLTREE_INFO = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILLTREE_INFO>(tableIndex);
		if (bS_SKILLTREE_INFO != null)
		{
			return AssignEx(bS_SKILLTREE_INFO.skillIndex, level, proportion);
		}
		return false;
	}

	private bool AssignEx(int skillIndex, int level, int proportion)
	{
		// Both the active-skill row and its resource row must exist. If either is missing, the
		// method returns false before any field is written.
		BS_SKILL_ACTIVE bS_SKILL_ACTIVE = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILL_ACTIVE>(skillIndex);
		if (bS_SKILL_ACTIVE != null)
		{
			BS_RES_SKILL bS_RES_SKILL = MonoSingleton<Document>.Instant.Table.FindData<BS_RES_SKILL>(bS_SKILL_ACTIVE.resSkillIndex);
			if (bS_RES_SKILL != null)
			{
				SkillIndex = bS_SKILL_ACTIVE.index;
				Proportion = proportion;
				IconPath = bS_SKILL_ACTIVE.CombinePath(bS_SKILL_ACTIVE.iconPath, bS_SKILL_ACTIVE.iconFile, BS_DATA.FileTypes.Image);
				Name = bS_SKILL_ACTIVE.GetName(bS_SKILL_ACTIVE.skillNameLoc);
				ComboAttack = bS_SKILL_ACTIVE.CheckAttributeSkill(BS_SKILL_ACTIVE.SkillAttributeValues.ComboAttack);
				ComboGauge = bS_SKILL_ACTIVE.CheckAttributeSkill(BS_SKILL_ACTIVE.SkillAttributeValues.ComboGauge);
				Rebirth = bS_SKILL_ACTIVE.CheckAttributeSkill(BS_SKILL_ACTIVE.SkillAttributeValues.Rebirth);
				StrongAttack = bS_SKILL_ACTIVE.CheckAttributeSkill(BS_SKILL_ACTIVE.SkillAttributeValues.StrongAttack);
				Heal = bS_SKILL_ACTIVE.CheckAttributeSkill(BS_SKILL_ACTIVE.SkillAttributeValues.Heal);
				Stand = bS_SKILL_ACTIVE.CheckAttributeSkill(BS_SKILL_ACTIVE.SkillAttributeValues.Stand);
				StandAndLook = bS_SKILL_ACTIVE.CheckAttributeSkill(BS_SKILL_ACTIVE.SkillAttributeValues.StandAndLook);
				UserType = GetUserType(bS_SKILL_ACTIVE.charClassType);
				TargetType = GetTargetType(bS_SKILL_ACTIVE.targetType);
				ConditionType = GetConditionType(bS_SKILL_ACTIVE.conditionType);
				EffectType = GetEffectType(bS_SKILL_ACTIVE);
				DrainType = GetDrainType(bS_SKILL_ACTIVE.drainType);
				SkillPatternIndex = bS_SKILL_ACTIVE.skillAITypeIndex;
				// The spec is built for the given level, so stats such as mana and cool time
				// depend on the level passed in.
				Spec = new SkillActiveSpec(bS_SKILL_ACTIVE, level);
				if (bS_RES_SKILL != null)
				{
					SkillResource = new SkillResource(bS_RES_SKILL);
				}
				skillMemory = new SkillMemory();
				stateClear = new StateClear(bS_SKILL_ACTIVE);
				StatusControlType = GetStatusControlType(bS_SKILL_ACTIVE.statusControllType);
				SkillPowerType = GetSkillPowerType(bS_SKILL_ACTIVE.skillPowerBy);
				// Cleared first, then set if at least one linked status is a Buff. This way a
				// reload never keeps a stale flag.
				Buff = false;
				statusDataList.Clear();
				for (int i = 0; i < bS_SKILL_ACTIVE.linkedStatus.Length; i++)
				{
					// A zero status id becomes a null placeholder so index i still matches
					// statusTargetType[i].
					if (bS_SKILL_ACTIVE.linkedStatus[i] == 0)
					{
						statusDataList.Add(null);
						continue;
					}
					SkillStatusData skillStatusData = new SkillStatusData(bS_SKILL_ACTIVE.linkedStatus[i], level);
					if (skillStatusData.StatusType == SkillStatusData.StatusTypes.Buff)
					{
						Buff = true;
					}
					statusDataList.Add(skillStatusData);
				}
				targetTypeList.Clear();
				for (int j = 0; j < bS_SKILL_ACTIVE.statusTargetType.Length; j++)
				{
					targetTypeList.Add(GetTargetType(bS_SKILL_ACTIVE.statusTargetType[j]));
				}
				// Must follow the Spec assignment, since Reset reads the new Spec.attackCount.
				Reset();
				return true;
			}
		}
		return false;
	}

	private bool Assign(SkillActiveData rhs, SkillPassiveData[] passiveArray)
	{
		if (rhs != null)
		{
			// The row is fetched again so passives are applied to the table's base values rather
			// than to rhs's already computed spec.
			BS_SKILL_ACTIVE fromSkillIndex = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILL_ACTIVE>(rhs.SkillIndex);
			SkillIndex = rhs.SkillIndex;
			IconPath = rhs.IconPath;
			Name = rhs.Name;
			ComboAttack = rhs.ComboAttack;
			ComboGauge = rhs.ComboGauge;
			Rebirth = rhs.Rebirth;
			Buff = rhs.Buff;
			StrongAttack = rhs.StrongAttack;
			Heal = rhs.Heal;
			Stand = rhs.Stand;
			StandAndLook = rhs.StandAndLook;
			UserType = rhs.UserType;
			TargetType = rhs.TargetType;
			ConditionType = rhs.ConditionType;
			EffectType = rhs.EffectType;
			DrainType = rhs.DrainType;
			SkillPatternIndex = rhs.SkillPatternIndex;
			// Uses rhs.Level, not this instance's Level, together with the passive array.
			Spec = new SkillActiveSpec(fromSkillIndex, rhs.Level, passiveArray);
			SkillResource = new SkillResource(rhs.SkillResource);
			skillMemory = new SkillMemory(rhs.skillMemory);
			stateClear = new StateClear(rhs.stateClear);
			StatusControlType = rhs.StatusControlType;
			SkillPowerType = rhs.SkillPowerType;
			SkillStatusData[] rhsStatusList = rhs.statusDataList.ToArray();
			statusDataList.Clear();
			// As in the copy path, null slots are kept so status indexes stay aligned with
			// targetTypeList.
			foreach (SkillStatusData skillStatusData in rhsStatusList)
			{
				if (skillStatusData != null)
				{
					// Each status is recreated from its table index at rhs's level with the
					// passives, rather than copied from rhs.
					statusDataList.Add(new SkillStatusData(skillStatusData.TableIndex, rhs.Level, passiveArray));
				}
				else
				{
					statusDataList.Add(null);
				}
			}
			TargetTypes[] collection = rhs.targetTypeList.ToArray();
			targetTypeList = new List<TargetTypes>(collection);
			Reset();
			return true;
		}
		return false;
	}

	/// <summary>
	/// A Monster skill never matches, and any job outside the three listed cases returns false.
	/// </summary>
	public bool CheckJobType(AvatarData.JobType job)
	{
		switch (job)
		{
		case AvatarData.JobType.Knight:
			return UserType == UserTypes.Knight;
		case AvatarData.JobType.Assassin:
			return UserType == UserTypes.Assassin;
		case AvatarData.JobType.Wizard:
			return UserType == UserTypes.Wizard;
		default:
			return false;
		}
	}

	/// <summary>
	/// Values 4 and anything unmatched, such as 0, both give Monster.
	/// </summary>
	private UserTypes GetUserType(int index)
	{
		switch (index)
		{
		case 1:
			return UserTypes.Knight;
		case 2:
			return UserTypes.Assassin;
		case 3:
			return UserTypes.Wizard;
		case 4:
			return UserTypes.Monster;
		default:
			return UserTypes.Monster;
		}
	}

	/// <summary>
	/// Example: 7 gives DeBuffEnemy, while 0 or 16 give None.
	/// </summary>
	private TargetTypes GetTargetType(int index)
	{
		switch (index)
		{
		case 1:
			return TargetTypes.SelectedEnemy;
		case 2:
			return TargetTypes.AllEnemy;
		case 3:
			return TargetTypes.RandomEnemy;
		case 4:
			return TargetTypes.Self;
		case 5:
			return TargetTypes.AllAlly;
		case 6:
			return TargetTypes.RandomAlly;
		case 7:
			return TargetTypes.DeBuffEnemy;
		case 8:
			return TargetTypes.AllyOwner;
		case 9:
			return TargetTypes.EnemyOwner;
		case 10:
			return TargetTypes.WeakAllyNoSelf;
		case 11:
			return TargetTypes.RandomAllyNoSelf;
		case 12:
			return TargetTypes.AllAllyNoSelf;
		case 13:
			return TargetTypes.DiedAllAlly;
		case 14:
			return TargetTypes.DiedAllAllyRandom;
		case 15:
			return TargetTypes.RandomEnemyNoTankerNoKnight;
		default:
			return TargetTypes.None;
		}
	}

	/// <summary>
	/// 0 and any value outside 1 to 8 give NoCheck, meaning no usage condition.
	/// </summary>
	private ConditionTypes GetConditionType(int index)
	{
		switch (index)
		{
		case 1:
			return ConditionTypes.EnemyHealthCheckDown;
		case 2:
			return ConditionTypes.EnemyHealthCheckUp;
		case 3:
			return ConditionTypes.SelfHealthCheckDown;
		case 4:
			return ConditionTypes.SelfHealthCheckUp;
		case 5:
			return ConditionTypes.SelfManaCheckDown;
		case 6:
			return ConditionTypes.SelfManaCheckUp;
		case 7:
			return ConditionTypes.EnemyStateCheckDamageRate;
		case 8:
			return ConditionTypes.EnemyStateCheckAddStatus;
		default:
			return ConditionTypes.NoCheck;
		}
	}

	/// <summary>
	/// Any value other than 1 or 2 gives None.
	/// </summary>
	private StatusControlTypes GetStatusControlType(int index)
	{
		switch (index)
		{
		case 0:
			return StatusControlTypes.None;
		case 1:
			return StatusControlTypes.TargetOverlap;
		case 2:
			return StatusControlTypes.StatusOverlap;
		default:
			return StatusControlTypes.None;
		}
	}

	/// <summary>
	/// Any value outside 1 to 3 gives NoUse.
	/// </summary>
	private SkillPowerTypes GetSkillPowerType(int index)
	{
		switch (index)
		{
		case 0:
			return SkillPowerTypes.NoUse;
		case 1:
			return SkillPowerTypes.MyHealth;
		case 2:
			return SkillPowerTypes.MyMana;
		case 3:
			return SkillPowerTypes.TargetHealth;
		default:
			return SkillPowerTypes.NoUse;
		}
	}

	/// <summary>
	/// Decided by an attribute flag rather than a number; only Type1 can be produced.
	/// </summary>
	private EffectTypes GetEffectType(BS_SKILL_ACTIVE activeSkill)
	{
		if (activeSkill.CheckAttributeSkill(BS_SKILL_ACTIVE.SkillAttributeValues.EffectType1))
		{
			return EffectTypes.Type1;
		}
		return EffectTypes.None;
	}

	/// <summary>
	/// Any value outside 1 to 3 gives NoUse.
	/// </summary>
	private DrainTypes GetDrainType(int index)
	{
		switch (index)
		{
		case 0:
			return DrainTypes.NoUse;
		case 1:
			return DrainTypes.Health;
		case 2:
			return DrainTypes.Mana;
		case 3:
			return DrainTypes.HealthAndMana;
		default:
			return DrainTypes.NoUse;
		}
	}

	/// <summary>
	/// Compares against all twelve ComboSkill fields. Example: 83 matches the Assassin normal
	/// attack and returns true, while 85 matches none and returns false.
	/// </summary>
	public static bool IsComboSkill(int index)
	{
		return index == ComboSkill.Knight.ComboNormalCasting || index == ComboSkill.Knight.ComboNormalAttack || index == ComboSkill.Knight.ComboSpecialCasting || index == ComboSkill.Knight.ComboSpecialAttack || index == ComboSkill.Assassin.ComboNormalCasting || index == ComboSkill.Assassin.ComboNormalAttack || index == ComboSkill.Assassin.ComboSpecialCasting || index == ComboSkill.Assassin.ComboSpecialAttack || index == ComboSkill.Wizard.ComboNormalCasting || index == ComboSkill.Wizard.ComboNormalAttack || index == ComboSkill.Wizard.ComboSpecialCasting || index == ComboSkill.Wizard.ComboSpecialAttack;
	}
}
