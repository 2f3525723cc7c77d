/// <summary>
/// Animation clip contract that exposes nothing but a read-only string Label.
/// </summary>
public interface CharacterAnimationClip
{
	string Label
	{
		get;
	}
}
