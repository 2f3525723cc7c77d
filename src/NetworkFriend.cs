/// <summary>
/// Friend message values as the server sends them back.
/// </summary>
public static class NetworkFriend
{
	public enum Acceptances
	{
		Accept = (int)FRIEND_RESPONSE.ACCEPT,
	}
}
