/// <summary>
/// Carries the skill level used to build a passive skill.
/// </summary>
public sealed class SkillPassiveFactor : SkillFactor
{
	public int Level { get; private set; }

	public SkillPassiveFactor(int level)
	{
		Level = level;
	}
}
