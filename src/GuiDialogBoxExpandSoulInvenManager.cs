/// <summary>
/// Result of the soul inventory expansion dialog, passed as a single bool ok.
/// </summary>
public interface GuiDialogBoxExpandSoulInvenManager
{
	void PushedDialogBoxExpandSoulInven(bool ok);
}
