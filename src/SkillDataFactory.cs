/// <summary>
/// 스킬 데이터를 생산합니다. 
/// </summary>
public interface SkillDataFactory : DataFactory<SkillData, SkillFactor>
{
	/// <summary>
	/// Builds a factor from a table index, a skill level and a proportion. SkillFactor exposes only
	/// Level.
	/// </summary>
	SkillFactor CreateFactor(int tableIndex, int skillLevel, int proportion);
}

/// <summary>
/// 생성된 의도와 같이 스킬 데이터를 생성해 냅니다
/// </summary>
public interface SkillFactor
{
	int Level { get; }
}
