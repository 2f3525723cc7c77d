using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows the game's scenes by their Scene value, loads them by name through the engine and keeps
/// which one is current and which one the run started from.
/// </summary>
public sealed class SceneGuide : ScriptSingleton<SceneGuide>
{
	private List<BattleSword.Scene> sceneList = new List<BattleSword.Scene>();

	public BattleSword.Scene StartScene { get; private set; }

	public BattleSword.Scene CurrentScene { get; private set; }

	public BattleSword.Scene PreviousScene { get; private set; }

	public void InsertScene(BattleSword.Scene scene)
	{
		if (!sceneList.Contains(scene))
		{
			sceneList.Add(scene);
		}
	}

	/// <summary>
	/// Records the scene the run started from; it is current until the first change.
	/// </summary>
	public void Initialize(BattleSword.Scene scene)
	{
		StartScene = scene;
		CurrentScene = scene;
	}

	public bool IsEmpty()
	{
		return sceneList.Count == 0;
	}

	/// <summary>
	/// Leaving a scene also releases the asset bundles the next scene does not use.
	/// </summary>
	public void ChangeScene(BattleSword.Scene scene)
	{
		if (ScriptSingleton<AssetFiles>.Instant.UseAssetBundle)
		{
			MonoSingleton<AssetBundleManager>.Instant.ClearAssetBundle(scene);
			if (MonoSingleton<AssetBundleManager>.Instant.isResourceUnloadUnusedAssets(scene))
			{
				Resources.UnloadUnusedAssets();
			}
		}
		LoadScene(scene);
	}

	public void LoadScene(BattleSword.Scene scene)
	{
		PreviousScene = CurrentScene;
		CurrentScene = scene;
		Application.LoadLevel(scene.ToString());
	}

	public bool IsCurrentScene(BattleSword.Scene scene)
	{
		return CurrentScene == scene;
	}

	public bool IsAndroidKeyScene()
	{
		switch (CurrentScene)
		{
		case BattleSword.Scene.MobileScene:
		case BattleSword.Scene.ApplicationLoadScene:
		case BattleSword.Scene.LoginUpdateScene:
		case BattleSword.Scene.DirectorScene:
		case BattleSword.Scene.TutorialScene:
		case BattleSword.Scene.UnloadRestScene:
			return false;
		}
		return true;
	}

	/// <summary>
	/// Scenes before the lobby, and the lobby itself, quit the app from the escape dialog; the
	/// others return to the lobby.
	/// </summary>
	public bool IsShutdownScene()
	{
		return CurrentScene <= BattleSword.Scene.AvatarSelectScene || CurrentScene == BattleSword.Scene.MainLobbyScene;
	}

	public bool IsSpotBattleScene()
	{
		return CurrentScene == BattleSword.Scene.BattleMissionScene || CurrentScene == BattleSword.Scene.BattleBossScene || CurrentScene == BattleSword.Scene.BattleTowerScene;
	}

	/// <summary>
	/// Cinema scenes are entered through a fade instead of the loading screen.
	/// </summary>
	public bool IsFadeInOutScreen(BattleSword.Scene scene)
	{
		return scene == BattleSword.Scene.DirectorScene || scene == BattleSword.Scene.DirectionScene;
	}

	public bool IsFadeInOutScreen(string sceneName)
	{
		BattleSword.Scene scene;
		return System.Enum.TryParse(sceneName, out scene) && IsFadeInOutScreen(scene);
	}

	/// <summary>
	/// Every scene past the login and character screens is entered behind the loading screen.
	/// </summary>
	public bool IsShowLoadingScreen(BattleSword.Scene scene)
	{
		return scene > BattleSword.Scene.AvatarSelectScene;
	}

	public bool IsShowLoadingScreen(string sceneName)
	{
		BattleSword.Scene scene;
		return System.Enum.TryParse(sceneName, out scene) && IsShowLoadingScreen(scene);
	}
}
