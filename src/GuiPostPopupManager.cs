/// <summary>
/// Single parameterless callback for the post popup's close button.
/// </summary>
public interface GuiPostPopupManager
{
	void PushedPostCloseButton();
}
