/// <summary>
/// Single parameterless callback for the event notice popup's close button.
/// </summary>
public interface GuiEventNoticePopupManager
{
	void PushedEventCloseButton();
}
