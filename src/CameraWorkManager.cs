/// <summary>
/// Single callback that reports whether a camera change succeeded or failed.
/// </summary>
public interface CameraWorkManager
{
	void CameraChangeComplete(bool succeed);
}
