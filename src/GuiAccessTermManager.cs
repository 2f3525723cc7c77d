/// <summary>
/// Single parameterless callback for the access-term OK button.
/// </summary>
public interface GuiAccessTermManager
{
	void PushedOkButton();
}
