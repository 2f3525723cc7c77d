/// <summary>
/// Mesh effect of a skill, spawned at pointName when a motion event contains eventName.
/// </summary>
public sealed class SkillMeshEffect
{
	public string eventName;
	public SkillTarget.Types eventTargetType;
	public string meshPath;
	public string pointName;
}
