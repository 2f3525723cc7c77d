/// <summary>
/// Lobby bottom info button callback that carries a bool enable flag.
/// </summary>
public interface GuiLobbyBottomInfoManager
{
	void PushedLobbyBottomInfoButton(bool enable);
}
