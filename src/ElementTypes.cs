/// <summary>
/// Four elements plus None, which is the zero default value.
/// </summary>
public enum ElementTypes
{
	None,
	Water,
	Fire,
	Earth,
	Wind
}
