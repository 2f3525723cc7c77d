/// <summary>
/// A line a character says, and its voice's sound id.
/// </summary>
public sealed class CaptionMessage
{
	public string text;
	public string sound;
}
