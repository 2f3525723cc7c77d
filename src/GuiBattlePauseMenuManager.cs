/// <summary>
/// Pause menu choices: main lobby, world map, or play, one method each.
/// </summary>
public interface GuiBattlePauseMenuManager
{
	void PushedMainLobby();

	void PushedWorldMap();

	void PushedPlay();
}
