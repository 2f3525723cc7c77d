/// <summary>
/// Single parameterless callback for the friend popup's close button.
/// </summary>
public interface GuiFriendPopupManager
{
	void PushedFriendCloseButton();
}
