/// <summary>
/// rs_error codes compared with the reply's int cmd field.
/// </summary>
public static class Command
{
	/// <summary>
	/// A mail that could not be read because it expired.
	/// </summary>
	public const int ReadPost = (int)ERROR_CMD.ERROR_EXPIRED_POST;
}
