/// <summary>
/// Single parameterless callback for closing the ranking win message popup.
/// </summary>
public interface GuiRankingWinMessageManager
{
	void PushWinMessagePopupClose();
}
