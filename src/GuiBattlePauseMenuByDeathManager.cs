/// <summary>
/// Death pause menu choices: main lobby, world map, or replay, one method each.
/// </summary>
public interface GuiBattlePauseMenuByDeathManager
{
	void PushedMainLobbyByDeath();

	void PushedWorldMapByDeath();

	void PushedRePlay();
}
