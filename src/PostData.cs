using System;

/// <summary>
/// A mail of the mailbox; its type names its BS_POST_INFO row.
/// </summary>
public sealed class PostData
{
	public long PostSerial { get; private set; }
	public string FromNickname { get; private set; }
	public int MonsterIndex { get; private set; }		// the sender's leader soul card
	public string Message { get; private set; }
	public int PostTableIndex { get; private set; }
	public int ItemIndex { get; private set; }
	public int ItemAmount { get; private set; }
	public DateTime ExpireDate { get; private set; }

	/// <summary>
	/// expireDate counts seconds from 1970-01-01 09:00, as the server's other dates.
	/// </summary>
	public PostData(long postSerial, string fromNickname, int monsterIndex, string message, int postType, int itemIndex, int itemAmount, long expireDate)
	{
		PostSerial = postSerial;
		FromNickname = fromNickname;
		MonsterIndex = monsterIndex;
		Message = message;
		PostTableIndex = postType;
		ItemIndex = itemIndex;
		ItemAmount = itemAmount;
		ExpireDate = new DateTime(1970, 1, 1, 9, 0, 0).AddSeconds(expireDate);
	}
}
