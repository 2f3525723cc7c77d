/// <summary>
/// Element relations: none, toward weak, toward strong, or unconnected, with None as zero.
/// </summary>
public enum ElementConnection
{
	None,
	ToWeak,
	ToStrong,
	Unconnect
}
