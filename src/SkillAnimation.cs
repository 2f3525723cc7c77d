/// <summary>
/// A skill's motion clip, named by its label in the character's animations.
/// </summary>
public sealed class SkillAnimation : CharacterAnimationClip
{
	public SkillAnimation(string label)
	{
		Label = label;
	}

	public string Label { get; private set; }
}
