/// <summary>
/// Single parameterless callback for pushing the confirm dialog box.
/// </summary>
public interface GuiDialogBoxConfirmManager
{
	void PushedDialogBoxConfirm();
}
