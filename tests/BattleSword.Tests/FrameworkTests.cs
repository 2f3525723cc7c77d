/*
 * Checks the engine-side services, each fact starting a new world with NewWorld: scene changes
 * through SceneGuide, PlayerSetting defaults and saved values, and asset loading through
 * AssetFiles, AssetObject and the ResourceManager cache. Each world gets its own temporary
 * persistent folder, so values saved in one fact are never seen by another.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
	private static void NewWorld()
	{
		EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "frame-tests-" + Guid.NewGuid().ToString("N"));
		EngineHost.Reset();
	}

	[Fact]
	public void SceneGuideLoadsScenesByNameAndKnowsTheCurrentOne()
	{
		NewWorld();
		SceneGuide guide = ScriptSingleton<SceneGuide>.Instant;
		// After both requests and one frame, UnloadRestScene is the loaded scene and MobileScene
		// is the previous one.
		guide.ChangeScene(BattleSword.Scene.MobileScene);
		guide.ChangeScene(BattleSword.Scene.UnloadRestScene);
		EngineHost.Frame();
		Assert.Equal("UnloadRestScene", Application.loadedLevelName);
		Assert.True(guide.IsCurrentScene(BattleSword.Scene.UnloadRestScene));
		Assert.Equal(BattleSword.Scene.MobileScene, guide.PreviousScene);
		Assert.False(guide.IsAndroidKeyScene());
		Assert.False(guide.IsShutdownScene());
		// The loading screen shows for the world map but not for the login scene, and the director
		// scene fades in and out.
		Assert.True(guide.IsShowLoadingScreen("WorldMapScene"));
		Assert.False(guide.IsShowLoadingScreen(BattleSword.Scene.LoginBeginScene));
		Assert.True(guide.IsFadeInOutScreen("DirectorScene"));
	}

	[Fact]
	public void PlayerSettingDefaultsToTheLocalServerAndKeepsWhatIsSet()
	{
		NewWorld();
		PlayerSetting setting = ScriptSingleton<PlayerSetting>.Instant;
		Assert.Equal("127.0.0.1", setting.GetServerIp());
		Assert.Equal((short)9100, setting.GetServerPort());
		Assert.Equal(new[] { "", "", "", "", "", "" }, new[] { setting.GetPatchAddress(), setting.GetVersionAndPatchAddress(),
			setting.GetCheckPageAddress(), setting.GetBannerAddress(), setting.GetCafeAddress(), setting.GetBBSAddress("help") });
		Assert.False(ScriptSingleton<AssetFiles>.Instant.UseAssetBundle);
		Assert.True(BattleSword.IsPrologue());

		setting.SetInt("ServerPort", 9200);
		setting.SetPatchAddress("http://127.0.0.1/patch");
		BattleSword.SetPrologue(false);
		// Reset leaves PersistentDataPath as it is, so the port, patch address and prologue flag
		// read afterwards must come back from what was saved.
		EngineHost.Reset();
		Assert.Equal((short)9200, setting.GetServerPort());
		Assert.Equal("http://127.0.0.1/patch", setting.GetPatchAddress());
		Assert.False(BattleSword.IsPrologue());
	}

	[Fact]
	public void AssetsComeFromTheAssetFilesFolderOrAsPlaceholdersThatLookupsFill()
	{
		// ProjectRoot is static engine state, so the finally block puts it back for the facts that
		// read the real asset folder.
		string oldRoot = EngineHost.ProjectRoot;
		string root = Path.Combine(Path.GetTempPath(), "frame-assets-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(root, "Assets/BattleSword/Resource/AssetFiles/Document"));
		// Only this text file exists in the temporary AssetFiles folder, and LoadAsset takes paths
		// relative to that folder.
		File.WriteAllText(Path.Combine(root, "Assets/BattleSword/Resource/AssetFiles/Document/Test.txt"), "10049 = OK");
		EngineHost.ProjectRoot = root;
		try
		{
			NewWorld();
			BattleSword.InitializeAssetFiles();
			Assert.Equal("10049 = OK", ((TextAsset)ScriptSingleton<AssetFiles>.Instant.LoadAsset("Document/Test.txt")).text);

			GameObject anchor = new GameObject("Anchor");
			// The popup prefab is absent from that folder, yet an object named after the file
			// comes back, and lookups by child path or by name find objects under it.
			GameObject popup = AssetObject.CreateGameObject("GUI/Popup/NoticePopup.prefab", anchor.transform, Vector3.one);
			Assert.Equal("NoticePopup", popup.name);
			Assert.Same(popup, AssetObject.FindGameObject(anchor, "NoticePopup"));
			UILabel title = AssetObject.FindComponent<UILabel>(popup, "BtnPopup/Forward_Object/Label_Title");
			Assert.NotNull(title);
			Assert.Same(title.gameObject, AssetObject.FindGameObject(popup, "Label_Title"));

			// With the cache on, NewGameObject returns the object inserted under that name; once
			// ClearCache has removed it, a new object is made.
			MonoSingleton<ResourceManager>.Instant.SetUseCache(true);
			AssetObject.SetAssetManager(MonoSingleton<ResourceManager>.Instant);
			GameObject world = AssetObject.NewGameObject("World");
			MonoSingleton<ResourceManager>.Instant.InsertCache("World", world);
			Assert.Same(world, AssetObject.NewGameObject("World"));
			Assert.True(MonoSingleton<ResourceManager>.Instant.ClearCache("World"));
			Assert.NotSame(world, AssetObject.NewGameObject("World"));
		}
		finally
		{
			EngineHost.ProjectRoot = oldRoot;
		}
	}
}
