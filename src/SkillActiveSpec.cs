/// <summary>
/// Level values of an active skill. Proportions read with GetFloatFromArray are fractions; the
/// others stay raw table values (permillage where the callers convert them).
/// </summary>
public struct SkillActiveSpec
{
	public int manaValue;
	public int coolTime;
	public float damageProportion;
	public int damageValue;
	public int attackCount;
	public int conditionParam1;
	public int conditionParam2;
	public int skillPowerByParam;
	public int rebirthHealthProportion;
	public int drainProportion;

	public SkillActiveSpec(SkillActiveSpec rhs)
	{
		manaValue = rhs.manaValue;
		coolTime = rhs.coolTime;
		damageProportion = rhs.damageProportion;
		damageValue = rhs.damageValue;
		attackCount = rhs.attackCount;
		conditionParam1 = rhs.conditionParam1;
		conditionParam2 = rhs.conditionParam2;
		skillPowerByParam = rhs.skillPowerByParam;
		rebirthHealthProportion = rhs.rebirthHealthProportion;
		drainProportion = rhs.drainProportion;
	}

	public SkillActiveSpec(BS_SKILL_ACTIVE activeSkill, int level)
	{
		manaValue = SkillData.GetIntFromArray(activeSkill.useMpValue, level);
		coolTime = SkillData.GetIntFromArray(activeSkill.cooltime, level);
		damageProportion = SkillData.GetFloatFromArray(activeSkill.damageProp, level);
		damageValue = SkillData.GetIntFromArray(activeSkill.damageValue, level);
		attackCount = activeSkill.randomTarget;
		conditionParam1 = SkillData.GetIntFromArray(activeSkill.conditionParam1, level);
		conditionParam2 = SkillData.GetIntFromArray(activeSkill.conditionParam2, level);
		skillPowerByParam = activeSkill.skillPowerByParam;
		rebirthHealthProportion = activeSkill.revivalHpPercentage;
		drainProportion = activeSkill.drainProb;
	}

	/// <summary>
	/// The level values plus every passive linked to this skill (its skillIndex is the skill's
	/// index): mana and cool time change by the passive's values, damage by its proportion
	/// (permillage) and value.
	/// </summary>
	public SkillActiveSpec(BS_SKILL_ACTIVE activeSkill, int level, SkillPassiveData[] passiveArray)
		: this(activeSkill, level)
	{
		foreach (SkillPassiveData passive in passiveArray)
		{
			if (passive.skillIndex == activeSkill.index)
			{
				manaValue += passive.Spec.manaValue;
				coolTime += passive.Spec.coolTime;
				damageProportion += passive.Spec.damageProportion / 1000f;
				damageValue += passive.Spec.damageValue;
			}
		}
	}

	public bool IsDamageZero()
	{
		return damageProportion == 0f && damageValue == 0;
	}
}
