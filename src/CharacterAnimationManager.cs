/// <summary>
/// Receives string animation events and the clip whose animation has ended.
/// </summary>
public interface CharacterAnimationManager
{
	void ReceiveAnimationEvent(string message);

	void ReceiveAnimationEnd(CharacterAnimationClip characterAnimationClip);
}
