/// <summary>
/// Level and pattern weight for building an active skill.
/// </summary>
public sealed class SkillActiveFactor : SkillFactor
{
	public int Level { get; private set; }

	public int Proportion { get; private set; }

	public SkillActiveFactor(int level, int proportion)
	{
		Level = level;
		Proportion = proportion;
	}
}
