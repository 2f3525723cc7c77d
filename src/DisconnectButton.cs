/// <summary>
/// Whether the disconnect button may be shown: off while logging in, on once the login is done.
/// </summary>
public static class DisconnectButton
{
	public static bool Active { get; set; }
}
