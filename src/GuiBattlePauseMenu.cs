/*
 * Finds its three buttons in Awake, starts hidden, and passes each press to the manager given
 * through SetManager. Initialize decides whether the world map button shows.
 */
using UnityEngine;

/// <summary>
/// Pause menu of a battle: back to the lobby, to the world map (not offered in PvP) or resume.
/// </summary>
public sealed class GuiBattlePauseMenu : MonoBehaviour
{
	private GuiBattlePauseMenuManager manager;
	private GameObject worldMapButton;

	private void Awake()
	{
		UIEventListener.Get(transform.FindChild("ibtn_MainLobby").gameObject).onClick += OnMainLobby;
		worldMapButton = transform.FindChild("ibtn_WorldMap").gameObject;
		UIEventListener.Get(worldMapButton).onClick += OnWorldMap;
		UIEventListener.Get(transform.FindChild("ibtn_Play").gameObject).onClick += OnPlay;
		gameObject.SetActive(false);
	}

	public void SetManager(GuiBattlePauseMenuManager manager)
	{
		this.manager = manager;
	}

	public void Initialize(BattleScene.BattleTypes battleType)
	{
		// Awake must have run first, because worldMapButton is found there.
		worldMapButton.SetActive(battleType != BattleScene.BattleTypes.PVP);
	}

	private void OnMainLobby(GameObject button)
	{
		// The menu does not hide itself here, and a press with no manager set does nothing.
		if (manager != null)
		{
			manager.PushedMainLobby();
		}
	}

	private void OnWorldMap(GameObject button)
	{
		if (manager != null)
		{
			manager.PushedWorldMap();
		}
	}

	private void OnPlay(GameObject button)
	{
		if (manager != null)
		{
			manager.PushedPlay();
		}
	}
}
