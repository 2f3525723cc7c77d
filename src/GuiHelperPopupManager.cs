/// <summary>
/// Helper popup callbacks for cancel or select by long serial; the select method has the same
/// signature as in the list and slot interfaces.
/// </summary>
public interface GuiHelperPopupManager
{
	void PushedHelperCancelButton();

	void PushedHelperSelectButton(long serial);
}
