using UnityEngine;

/// <summary>
/// Loads the game's data behind the loading screen when no asset bundles are patched, then goes
/// to the login, or back to the scene the run started from when that came after this one.
/// </summary>
public sealed class ApplicationLoadScene : NormalSceneBehaviour, ResourceLoaderManager
{
	private bool isLoad = false;

	private void Awake()
	{
		isLoad = BattleSword.Initialize(BattleSword.Scene.ApplicationLoadScene);
	}

	private void Start()
	{
		if (!isLoad)
		{
			return;
		}
		MonoSingleton<GuiFrame>.Instant.Initialize();
		ResourceLoader loader = AssetObject.CreateComponent<ResourceLoader>();
		MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Begin(GuiLoading.Types.Init, loader.LoadCount);
		loader.LoadStart(this);
	}

	public void LoadNext()
	{
		MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next(1);
	}

	public void LoadFinish()
	{
		MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Clear();
		if (ScriptSingleton<SceneGuide>.Instant.StartScene > BattleSword.Scene.ApplicationLoadScene)
		{
			ScriptSingleton<SceneGuide>.Instant.ChangeScene(ScriptSingleton<SceneGuide>.Instant.StartScene);
		}
		else
		{
			ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.LoginBeginScene);
		}
	}
}
