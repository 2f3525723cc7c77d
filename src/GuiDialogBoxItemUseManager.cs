/// <summary>
/// Result of the item-use dialog, delivered as one bool ok argument.
/// </summary>
public interface GuiDialogBoxItemUseManager
{
	void PushedDialogBoxItemUse(bool ok);
}
