/// <summary>
/// Receives the GuiDialogBoxNotify instance once that dialog box has been created.
/// </summary>
public interface GuiDialogBoxNotifyManager
{
	void CreatedDialogBoxNotify(GuiDialogBoxNotify dialogBox);
}
