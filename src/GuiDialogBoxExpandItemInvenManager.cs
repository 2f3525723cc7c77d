/// <summary>
/// Result of the item inventory expansion dialog, passed as a single bool ok.
/// </summary>
public interface GuiDialogBoxExpandItemInvenManager
{
	void PushedDialogBoxExpandItemInven(bool ok);
}
