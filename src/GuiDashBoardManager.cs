/// <summary>
/// Dashboard button callbacks for shop, option and chatting, one method each.
/// </summary>
public interface GuiDashBoardManager
{
	void PushedShopButton();

	void PushedOptionButton();

	void PushedChattingButton();
}
