/// <summary>
/// A popup that also follows the session's connection events.
/// </summary>
public class GuiPopupNetworkBehaviour : GuiPopupBehaviour
{
}
