/// <summary>
/// Numbers start at 1, so IPhone is 2, Other is 3, and 0 matches no member.
/// </summary>
public enum Platform
{
	Android = 1,
	IPhone,
	Other
};
