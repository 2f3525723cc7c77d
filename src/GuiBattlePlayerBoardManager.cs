/// <summary>
/// Single parameterless callback named for enabling the friend button.
/// </summary>
public interface GuiBattlePlayerBoardManager
{
	void EnableFriendButton();
}
