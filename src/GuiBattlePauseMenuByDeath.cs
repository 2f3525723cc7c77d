/*
 * Finds its three buttons in Awake and starts hidden; each press hides the menu and then tells the
 * manager given through SetManager.
 */
using UnityEngine;

/// <summary>
/// Menu shown when the player falls: back to the lobby, to the world map, or play again (revive).
/// </summary>
public sealed class GuiBattlePauseMenuByDeath : MonoBehaviour
{
	private GuiBattlePauseMenuByDeathManager manager;

	private void Awake()
	{
		UIEventListener.Get(transform.FindChild("ibtn_MainLobby").gameObject).onClick += OnMainLobby;
		UIEventListener.Get(transform.FindChild("ibtn_WorldMap").gameObject).onClick += OnWorldMap;
		UIEventListener.Get(transform.FindChild("ibtn_RePlay").gameObject).onClick += OnRePlay;
		// Starting inactive means the menu appears only when something activates it.
		gameObject.SetActive(false);
	}

	public void SetManager(GuiBattlePauseMenuByDeathManager manager)
	{
		this.manager = manager;
	}

	private void OnMainLobby(GameObject button)
	{
		// Hiding comes first, so the menu is already inactive when the manager acts, even when no
		// manager is set.
		gameObject.SetActive(false);
		if (manager != null)
		{
			manager.PushedMainLobbyByDeath();
		}
	}

	private void OnWorldMap(GameObject button)
	{
		gameObject.SetActive(false);
		if (manager != null)
		{
			manager.PushedWorldMapByDeath();
		}
	}

	private void OnRePlay(GameObject button)
	{
		gameObject.SetActive(false);
		if (manager != null)
		{
			manager.PushedRePlay();
		}
	}
}
