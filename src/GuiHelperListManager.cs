/// <summary>
/// Helper list selection callback that identifies the helper by a long serial.
/// </summary>
public interface GuiHelperListManager
{
	void PushedHelperSelectButton(long serial);
}
