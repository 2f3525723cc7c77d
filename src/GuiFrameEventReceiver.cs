/// <summary>
/// Receives a bool show flag for navigation from a GUI frame.
/// </summary>
public interface GuiFrameEventReceiver
{
	void ReceiveNavigation(bool show);
}
