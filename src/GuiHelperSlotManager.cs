/// <summary>
/// Helper slot selection callback with the same long-serial signature as the list version.
/// </summary>
public interface GuiHelperSlotManager
{
	void PushedHelperSelectButton(long serial);
}
