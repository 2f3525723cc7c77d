/// <summary>
/// Single parameterless callback for closing the soul card mix/sell popup.
/// </summary>
public interface GuiSoulCardMixSellPopupManager
{
	void PushMixSellPopupClose();
}
