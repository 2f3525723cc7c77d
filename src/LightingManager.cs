/// <summary>
/// Single callback that reports whether a light change succeeded.
/// </summary>
public interface LightingManager
{
	void LightChanged(bool succeed);
}
