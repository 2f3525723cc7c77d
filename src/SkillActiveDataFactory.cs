/// <summary>
/// Twin of SkillPassiveDataFactory for active skills: a skill tree index marked active or, when no
/// tree row exists, a positive active skill index.
/// </summary>
public sealed class SkillActiveDataFactory : DataFactory<SkillData, SkillFactor>, SkillDataFactory
{
	public SkillFactor CreateFactor(int tableIndex, int skillLevel, int proportion)
	{
		if (IsActive(tableIndex))
		{
			return new SkillActiveFactor(skillLevel, proportion);
		}
		return null;
	}

	public SkillData CreateData(int id, int tableIndex, SkillFactor factor)
	{
		if (IsActive(tableIndex))
		{
			// A factor of another kind arrives as null.
			return new SkillActiveData(id, tableIndex, factor as SkillActiveFactor);
		}
		return null;
	}

	private static bool IsActive(int tableIndex)
	{
		BS_SKILLTREE_INFO bS_SKILLTREE_INFO = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILLTREE_INFO>(tableIndex);
		if (bS_SKILLTREE_INFO != null)
		{
			return bS_SKILLTREE_INFO.skillType == BS_SKILLTREE_INFO.AttributeValues.ActiveSkill;
		}
		return tableIndex > 0 && MonoSingleton<Document>.Instant.Table.FindData<BS_SKILL_ACTIVE>(tableIndex) != null;
	}
}
