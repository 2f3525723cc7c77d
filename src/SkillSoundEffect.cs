/// <summary>
/// Sound of a skill, played when a motion event contains eventName.
/// </summary>
public sealed class SkillSoundEffect
{
	public string eventName;
	public string soundID;
	public SkillTarget.Types targetType;
}
