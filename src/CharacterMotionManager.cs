/// <summary>
/// Motion counterpart of the animation callbacks, sharing the same CharacterAnimationClip type.
/// </summary>
public interface CharacterMotionManager
{
	void ReceiveMotionEvent(string message);

	void ReceiveMotionEnd(CharacterAnimationClip characterAnimationClip);
}
