/// <summary>
/// Reply result codes.
/// </summary>
public enum RESULT
{
	SUCCEED = 1,
}
