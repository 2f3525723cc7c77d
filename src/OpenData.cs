/// <summary>
/// Opening state of a spot, and through its spots of an area or a world.
/// </summary>
public static class OpenData
{
	public enum OpenTypes
	{
		None,		// nothing open
		Lock,		// waits for a spot before it to be cleared
		Close,
		New,		// open, not cleared yet
		Playing,
		Clear,
	}
}
