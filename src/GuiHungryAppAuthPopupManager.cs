/// <summary>
/// Single parameterless close-button callback for an auth popup.
/// </summary>
public interface GuiHungryAppAuthPopupManager
{
	void PushedHungryAppCloseButton();
}
