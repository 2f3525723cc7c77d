/// <summary>
/// Answer to a friend request, sent as rq_accept_friend.accept.
/// </summary>
public enum FRIEND_RESPONSE
{
	DELETE = 0,
	ACCEPT = 1,
}
