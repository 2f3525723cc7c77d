/// <summary>
/// Side of a skill an effect belongs to: the caster's (offensive) or the target's (defensive).
/// </summary>
public sealed class SkillTarget
{
	public enum Types
	{
		Offensive,
		Defensive
	}
}
