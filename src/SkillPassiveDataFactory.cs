/// <summary>
/// Claims a table index for a passive skill and creates the matching factor or data object. When a
/// skill-tree row exists, only the row's passive type qualifies, and a non-passive tree row returns
/// null without checking the passive table. When there is no tree row, a positive index is looked
/// up directly in the passive-skill table.
/// </summary>
public sealed class SkillPassiveDataFactory : DataFactory<SkillData, SkillFactor>, SkillDataFactory
{
	/// <summary>
	/// Only skillLevel is stored in the factor; proportion plays no part for passive skills.
	/// </summary>
	public SkillFactor CreateFactor(int tableIndex, int skillLevel, int proportion)
	{
		BS_SKILLTREE_INFO bS_SKILLTREE_INFO = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILLTREE_INFO>(tableIndex);
		if (bS_SKILLTREE_INFO != null)
		{
			if (bS_SKILLTREE_INFO.skillType == BS_SKILLTREE_INFO.AttributeValues.PassiveSkill)
			{
				SkillPassiveFactor skillPassiveFactor = new SkillPassiveFactor(skillLevel);
				return skillPassiveFactor;
			}
		}
		else if (tableIndex > 0)
		{
			BS_SKILL_PASSIVE bS_SKILL_PASSIVE = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILL_PASSIVE>(tableIndex);
			if (bS_SKILL_PASSIVE != null)
			{
				SkillPassiveFactor skillPassiveFactor = new SkillPassiveFactor(skillLevel);
				return skillPassiveFactor;
			}
		}
		return null;
	}

	public SkillData CreateData(int id, int tableIndex, SkillFactor factor)
	{
		BS_SKILLTREE_INFO bS_SKILLTREE_INFO = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILLTREE_INFO>(tableIndex);
		if (bS_SKILLTREE_INFO != null)
		{
			if (bS_SKILLTREE_INFO.skillType == BS_SKILLTREE_INFO.AttributeValues.PassiveSkill)
			{
				// factor is cast with as, so a factor of another type reaches the constructor as
				// null.
				SkillPassiveData skillPassiveData = new SkillPassiveData(id, tableIndex, factor as SkillPassiveFactor);
				return skillPassiveData;
			}
		}
		else if (tableIndex > 0)
		{
			BS_SKILL_PASSIVE bS_SKILL_PASSIVE = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILL_PASSIVE>(tableIndex);
			if (bS_SKILL_PASSIVE != null)
			{
				SkillPassiveData skillPassiveData = new SkillPassiveData(id, tableIndex, factor as SkillPassiveFactor);
				return skillPassiveData;
			}
		}
		return null;
	}
}
