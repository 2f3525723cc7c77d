/// <summary>
/// Numbers start at zero, so PVP is 1, Boss 2 and Cinema 3.
/// </summary>
public enum ScaleTypes
{
	PVE = 0,
	PVP,
	Boss,
	Cinema
}
