/*
 * Shows the tower screen behind a two-step loading display. Awake initializes the scene and begins
 * the loading display. Start loads the tower prefab and creates it under the GUI anchor. It then
 * subscribes to screen clicks and the tower join reply before releasing input. OnDestroy removes
 * those handlers and clears the GUI frame.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The tower's floor screen (GuiSpatiotemporalTower). Entering a floor answers with
/// rs_tower_join, which starts the floor's battle through the DirectorScene.
/// </summary>
public sealed class SpatiotemporalTowerScene : NetworkSceneBehaviour
{
	private const string towerPath = "GUI/SpatiotemporalTower.prefab";

	private bool isLoad = false;

	private void Awake()
	{
		// When initialization fails, Start ends at once and nothing is loaded or subscribed.
		isLoad = BattleSword.Initialize(BattleSword.Scene.SpatiotemporalTowerScene);
		if (isLoad)
		{
			MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Begin(GuiLoading.Types.Init, 2);
		}
	}

	private IEnumerator Start()
	{
		if (!isLoad)
		{
			yield break;
		}
		MonoSingleton<AssetLoader>.Instant.AddLoadList(towerPath);
		MonoSingleton<AssetLoader>.Instant.StartLoading();
		while (MonoSingleton<AssetLoader>.Instant.IsLoading())
		{
			yield return null;
		}
		// Each Next advances one of the two loading steps begun in Awake.
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

		GameObject clone = AssetObject.CreateGameObject(towerPath, MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
		AssetObject.InsertComponent<GuiSpatiotemporalTower>(clone);
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

		MonoSingleton<JukeBox>.Instant.PlayBgm("BGM_TOWER_ENTER", true);
		MonoSingleton<GuiFrame>.Instant.ShowNavigationButton(true);
		MonoSingleton<GuiFrame>.Instant.ShowBackButton(true);
		MonoSingleton<GuiFrame>.Instant.Camera.eventScreenClick += OnScreenClickObject;
		MonoSingleton<NetworkSession>.Instant.Event.rs_tower_join_event += On_rs_tower_join;
		// Handlers are hooked only after the screen exists, so clicks and replies during loading
		// are not handled here.
		RegisterNetworkEvent();

		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
		MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Clear();
	}

	private void OnDestroy()
	{
		if (MonoSingleton<GuiFrame>.Verify())
		{
			MonoSingleton<GuiFrame>.Instant.Camera.eventScreenClick -= OnScreenClickObject;
			MonoSingleton<GuiFrame>.Instant.Clear();
		}
		if (MonoSingleton<NetworkSession>.Verify())
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_tower_join_event -= On_rs_tower_join;
		}
		// Runs whatever the state of the singletons checked above.
		UnregisterNetworkEvent();
	}

	private void OnScreenClickObject(GameObject obj)
	{
		if (obj.name.Equals("ibtn_Dashboard_Back") || obj.name.Equals("ibtn_Dashboard_Home"))
		{
			MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.MainLobbyScene);
		}
	}

	private void On_rs_tower_join(rs_tower_join protocol)
	{
		// Set before the scene change, so the state is in place when the DirectorScene loads.
		MonoSingleton<NetworkSession>.Instant.Data.CinemaData.StateType = CinemaData.StateTypes.Intro;
		MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.DirectorScene);
	}
}
