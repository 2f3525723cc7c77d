/// <summary>
/// A monster (or the monster of a soul card) at a level and element, built from its MobInfo row:
/// spec, art, motions and skills. The skill inventory holds the basic skill, the critical basic
/// skill, the special skill, the pattern skills and the passive, in that order.
/// </summary>
public sealed class MonsterData
{
	public enum MonsterTypes
	{
		Normal,
		Elite,
		Boss,
		Raid,
	}

	/// <summary>
	/// An unknown table index leaves Name null, and Verify reports false.
	/// </summary>
	public MonsterData(int tableIndex, int elementIndex, int level)
	{
		MotionSystem = new MotionSystem();
		SkillInventory = new SkillInventory();
		Ability = new Ability();
		ElementType = ElementData.GetElementType(elementIndex);
		BS_MOB_INFO information = MonoSingleton<Document>.Instant.Table.FindData<BS_MOB_INFO>(tableIndex);
		if (information != null)
		{
			TableIndex = tableIndex;
			Name = information.GetName(information.mobNameLoc);
			MonsterType = GetMonsterType(information.mobType);
			ChangeLevel(level);
			SyncPrevSpec();
			UpdateResource();
			CreateSkills(information);
			UpdateAbility();
		}
	}

	public int				TableIndex			{ get; private set; }
	public string			Name				{ get; private set; }
	public MonsterTypes		MonsterType			{ get; private set; }
	public ElementTypes		ElementType			{ get; private set; }
	public MonsterSpec		Spec				{ get; private set; }
	public MonsterSpec		PrevSpec			{ get; private set; }
	public bool				isSyncPrevSpec		{ get; private set; }
	public MonsterResource	Resource			{ get; private set; }
	public Ability			Ability				{ get; private set; }
	public MotionSystem		MotionSystem		{ get; private set; }
	public SkillInventory	SkillInventory		{ get; private set; }

	public bool Verify()
	{
		return (Name != null && Name.Length > 0);
	}

	/// <summary>
	/// Rebuilds the spec at the level; PrevSpec keeps the old one until SyncPrevSpec.
	/// </summary>
	public void ChangeLevel(int level)
	{
		BS_MOB_INFO information = MonoSingleton<Document>.Instant.Table.FindData<BS_MOB_INFO>(TableIndex);
		if (information != null)
		{
			Spec = new MonsterSpec(information, level);
			isSyncPrevSpec = false;
			UpdateAbility();
		}
	}

	public void SyncPrevSpec()
	{
		PrevSpec = Spec;
		isSyncPrevSpec = true;
	}

	/// <summary>
	/// True when the element changed; the tint follows the new element.
	/// </summary>
	public bool ChangeElementType(ElementTypes elementType)
	{
		if (ElementType == elementType)
			return false;
		ElementType = elementType;
		UpdateResource();
		return true;
	}

	/// <summary>
	/// Spec ability plus the passive skills.
	/// </summary>
	public void UpdateAbility()
	{
		Ability = new Ability(Spec.ability);
		Ability.AddPassiveAbility(GetPassiveAbility());
	}

	public SkillData GetBasicSkill(bool critical)
	{
		return SkillInventory.GetData(critical ? 1 : 0);
	}

	public SkillData GetSpecialSkill()
	{
		return SkillInventory.GetData(2);
	}

	/// <summary>
	/// A new skill for the phase whose health limit is given; null when no phase has that limit.
	/// </summary>
	public SkillData CreatePhaseSkill(int limit)
	{
		BS_MOB_INFO information = MonoSingleton<Document>.Instant.Table.FindData<BS_MOB_INFO>(TableIndex);
		if (information != null)
		{
			for (int i = 0; i < information.phaseLimit.Length; ++i)
			{
				if (information.phaseSkill[i] != 0 && information.phaseLimit[i] == limit)
					return CreateSkill(information.phaseSkill[i], 0);
			}
		}
		return null;
	}

	public PassiveAbility GetPassiveAbility()
	{
		PassiveAbility ability = new PassiveAbility();
		for (int i = 0; i < SkillInventory.DataCount; ++i)
		{
			SkillPassiveData passive = SkillInventory.GetData(i) as SkillPassiveData;
			if (passive != null && passive.PassiveType == SkillPassiveData.PassiveTypes.Character)
			{
				ability.maxHealthProportion += passive.Spec.maxHealthProportion;
				ability.maxHealthValue += passive.Spec.maxHealthValue;
				ability.maxManaProportion += passive.Spec.maxManaProportion;
				ability.maxManaValue += passive.Spec.maxManaValue;
				ability.attackProportion += passive.Spec.attackProportion;
				ability.attackValue += passive.Spec.attackValue;
				ability.defenceProportion += passive.Spec.defenceProportion;
				ability.defenceValue += passive.Spec.defenceValue;
				ability.successProportion += passive.Spec.successProportion;
				ability.hitProportion += passive.Spec.hitProportion;
				ability.avoidProportion += passive.Spec.avoidProportion;
				ability.hyperDamageProporation += passive.Spec.hyperDamageProportion;
				ability.hyperDamageValue += passive.Spec.hyperDamageValue;
				ability.elementRegistProporation += passive.Spec.resistElemental;
				if (passive.LeadOff)
					ability.isHeadStart = true;
			}
		}
		return ability;
	}

	private void UpdateResource()
	{
		BS_MOB_INFO information = MonoSingleton<Document>.Instant.Table.FindData<BS_MOB_INFO>(TableIndex);
		BS_RES_MOB resource = (information != null) ? MonoSingleton<Document>.Instant.Table.FindData<BS_RES_MOB>(information.resMobIndex) : null;
		if (resource != null)
		{
			Resource = new MonsterResource(resource, ElementType);
		}
	}

	private void CreateSkills(BS_MOB_INFO information)
	{
		// The critical slot falls back to the basic skill so that indexes 0 to 2 always line up.
		InsertSkill(information.baseSkill, 0);
		InsertSkill(information.baseCriSkill != 0 ? information.baseCriSkill : information.baseSkill, 0);
		InsertSkill(information.specialSkill != 0 ? information.specialSkill : information.baseSkill, 0);
		for (int i = 0; i < information.mobSkill.Length; ++i)
		{
			if (information.mobSkill[i] != 0)
				InsertSkill(information.mobSkill[i], information.mobSkillProportion[i]);
		}
		if (information.passiveSkill != 0)
			InsertSkill(information.passiveSkill, 0);
	}

	private void InsertSkill(int skillIndex, int proportion)
	{
		SkillData skillData = CreateSkill(skillIndex, proportion);
		if (skillData != null)
			SkillInventory.InsertData(skillData);
	}

	/// <summary>
	/// Monster skills are table skill indexes at level 1, created with a local (negative) id.
	/// </summary>
	private SkillData CreateSkill(int skillIndex, int proportion)
	{
		SkillFactor factor = SkillInventory.CraeteSkillFactor(skillIndex, 1, proportion);
		return (factor != null) ? SkillInventory.CreateSkillData(skillIndex, factor) : null;
	}

	private static MonsterTypes GetMonsterType(int index)
	{
		switch (index)
		{
			case 2:		return MonsterTypes.Elite;
			case 3:		return MonsterTypes.Boss;
			case 4:		return MonsterTypes.Raid;
			default:	return MonsterTypes.Normal;
		}
	}
}
