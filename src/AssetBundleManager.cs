/*
 * Decides which cache groups to release when scenes change and scopes bundle tracing per scene
 * load. Scene names map to Lobby or Battle categories and the platform to a memory tier. When the
 * category changes, ClearAssetBundle clears Document and Sound, trims card and icon images to
 * limits, and on the Small tier also clears per-scene GUI groups. BeginTraceLink and EndTraceLink
 * set and clear the trace link in AssetBundleCache, so bundles loaded in between are recorded in
 * it, and finished links wait in listTraceLink for RemoveTraceLink. isResourceUnloadUnusedAssets
 * reports whether a scene change crosses scene groups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleManager : MonoSingleton<AssetBundleManager>
{
	// 解放やロードに使う適度な時間
	const float restScheduleTime = 2.0f;

	enum AssetBundleSceneType
	{
		AssetBundleNone = 0,
		AssetBundleLobby,
		AssetBundleBattle,
	}

	enum DeviceMemoryType
	{
		Small = 0,
		Middle,
		Large,
	}

	/// <summary>
	/// Starts as Lobby, so the first ClearAssetBundle for a lobby scene releases nothing.
	/// </summary>
	private AssetBundleSceneType sceneType = AssetBundleSceneType.AssetBundleLobby;

	/// <summary>
	/// Filled by Initialize, from Awake or from the first ChangeSceneNameToType call, whichever
	/// runs first.
	/// </summary>
	private Dictionary<string,AssetBundleSceneType> dicType = new Dictionary<string, AssetBundleSceneType>();

	/// <summary>
	/// Stays at its default Small (value 0) on platforms InitializeDeviceInfo does not list.
	/// </summary>
	private DeviceMemoryType memoryType;

	/// <summary>
	/// Holds links that were ended or replaced, kept until RemoveTraceLink clears them by id.
	/// </summary>
	private List<AssetBundleTraceLink> listTraceLink = new List<AssetBundleTraceLink>();
	private AssetBundleTraceLink activeTraceLink = null;

	/// <summary>
	/// Holds the last scene seen by isResourceUnloadUnusedAssets; it is null until the first call.
	/// </summary>
	private object currentScene = null;

	void Awake()
	{
		if( dicType.Count == 0 ) {
			Initialize();
		}
	}

	void Update()
	{
		if( sceneType == AssetBundleSceneType.AssetBundleLobby ) {
		}
	}

	void InitializeSceneType()
	{
		// Lobby
		dicType["AvatarCreateScene"] =	AssetBundleSceneType.AssetBundleLobby;
		dicType["AvatarSelectScene"] =	AssetBundleSceneType.AssetBundleLobby;
		dicType["ArenaSelectScene"] =	AssetBundleSceneType.AssetBundleLobby;
		dicType["IllustratedCardBookScene"] =	AssetBundleSceneType.AssetBundleLobby;
		dicType["WorldMapScene"] =		AssetBundleSceneType.AssetBundleLobby;
		dicType["MainLobbyScene"] =		AssetBundleSceneType.AssetBundleLobby;
		dicType["NewShopScene"] =		AssetBundleSceneType.AssetBundleLobby;
		dicType["SoulCardScene"] =		AssetBundleSceneType.AssetBundleLobby;
		dicType["SkillTreeScene"] =		AssetBundleSceneType.AssetBundleLobby;
		
		// Battle
		dicType["BattleBossScene"] =		AssetBundleSceneType.AssetBundleBattle;
		dicType["BattleTowerScene"] =		AssetBundleSceneType.AssetBundleBattle;
		dicType["BattleMissionScene"] =		AssetBundleSceneType.AssetBundleBattle;
		dicType["BattleHuntingScene"] =		AssetBundleSceneType.AssetBundleBattle;
		dicType["BattleRankingScene"] =		AssetBundleSceneType.AssetBundleBattle;
		dicType["BattleRevengeScene"] =		AssetBundleSceneType.AssetBundleBattle;

		dicType["BattleResultScene"] =		AssetBundleSceneType.AssetBundleBattle;

		dicType["BattleResultScene"] =		AssetBundleSceneType.AssetBundleBattle;
		dicType["BattleContinueScene"] =	AssetBundleSceneType.AssetBundleBattle;

		dicType["DirectorScene"] =		AssetBundleSceneType.AssetBundleBattle;
		dicType["DirectionScene"] =		AssetBundleSceneType.AssetBundleBattle;

	}

	void InitializeDeviceInfo()
	{
		if(Application.platform == RuntimePlatform.Android) 
		{
			memoryType = DeviceMemoryType.Middle;
		}
		else if( Application.platform == RuntimePlatform.IPhonePlayer ) 
		{
			memoryType = DeviceMemoryType.Small;
		}
		else if( Application.platform == RuntimePlatform.WindowsEditor ) 
		{
			memoryType = DeviceMemoryType.Middle;
		}
	}

	void Initialize()
	{
		InitializeSceneType();
		InitializeDeviceInfo();
	}

	AssetBundleSceneType ChangeSceneNameToType(string nextSceneName)
	{
		// Names missing from dicType give AssetBundleNone, which ClearAssetBundle treats as
		// nothing to release.
		if( dicType.Count == 0 ) {
			Initialize();
		}

		var type = AssetBundleSceneType.AssetBundleNone;

		if( dicType.ContainsKey(nextSceneName) ) {
			dicType.TryGetValue(nextSceneName, out type);
		}

		return type;
	}

	int GetUUASceneGroupId(object scene) 
	{
		// Maps scenes that count as one group to a shared id: 100 for patch and login, 101 for
		// lobby-side and 102 for battle. BattleResultScene joins 102 only when
		// ResourceManager.CheckMemory returns true; otherwise it gets 103, so entering it from
		// battle counts as a change. Any other scene returns its own BattleSword.Scene value.
		if( scene.Equals(BattleSword.Scene.ApplicationPatchScene) || 
			scene.Equals(BattleSword.Scene.LoginBeginScene) ||
			scene.Equals(BattleSword.Scene.LoginMobileScene) ||
			scene.Equals(BattleSword.Scene.LoginUpdateScene) ) {
			// UUAスルー要素
			return  100;
		}
		else if( scene.Equals(BattleSword.Scene.MainLobbyScene) || 
			scene.Equals(BattleSword.Scene.ItemInventoryScene) || 
			scene.Equals(BattleSword.Scene.NewShopScene) || 
			scene.Equals(BattleSword.Scene.SoulCardScene) ||
			scene.Equals(BattleSword.Scene.WorldMapScene) || 
			scene.Equals(BattleSword.Scene.SkillTreeScene) || 
			scene.Equals(BattleSword.Scene.ArenaSelectScene)  ) {
			// UUAスルー要素
			return 101;
		}
		else if( scene.Equals(BattleSword.Scene.BattleBossScene) || 
			scene.Equals(BattleSword.Scene.BattleMissionScene) || 
			scene.Equals(BattleSword.Scene.BattleTowerScene) || 
			scene.Equals(BattleSword.Scene.BattleHuntingScene) || 
			scene.Equals(BattleSword.Scene.BattleRankingScene) || 
			scene.Equals(BattleSword.Scene.BattleRevengeScene) || 
			scene.Equals(BattleSword.Scene.BattleContinueScene) ||
		    scene.Equals(BattleSword.Scene.DirectorScene) ||
		    scene.Equals(BattleSword.Scene.DirectionScene) )
		{
			// UUAスルー要素
			return 102;
		}
		else if( scene.Equals(BattleSword.Scene.BattleResultScene) )
		{
			if( MonoSingleton<ResourceManager>.Instant.CheckMemory() ) {
				// UUAスルー要素
				return 102;
			}
			else {
				return 103;
			}
		}

		var sceneId = (BattleSword.Scene)((int)scene);

		return (int)sceneId;
	}

	// !! CALL FROM SceneLoader !!
	public int BeginTraceLink()
	{
		// A link still active is archived before being replaced, so it can still be removed by id;
		// the returned id is what RemoveTraceLink later expects.
		if( activeTraceLink != null ) {
			listTraceLink.Add(activeTraceLink);
		}

		activeTraceLink = AssetBundleTraceLink.Create();
		ScriptSingleton<AssetBundleCache>.Instant.ActiveTraceLink(activeTraceLink);

		return activeTraceLink.traceLinkId;
	}

	// !! CALL FROM SceneLoader !!
	public void EndTraceLink()
	{
		// Stops tagging cache additions and archives the link so RemoveTraceLink can find it.
		ScriptSingleton<AssetBundleCache>.Instant.DeActiveTraceLink();

		listTraceLink.Add(activeTraceLink);

		activeTraceLink = null;
	}

	// !! CALL FROM SceneLoader !!
	// Scene切り替わり時に使用しないGUIなどのキャッシュを破棄する
	public void ClearAssetBundle(object scene)
	{
		// Example: MainLobbyScene to BattleBossScene goes from Lobby to Battle and releases
		// groups, while BattleBossScene to BattleResultScene stays Battle and releases nothing. A
		// scene missing from dicType returns early and keeps sceneType, so the next known scene is
		// compared with the category before it.
		string nextSceneName = scene.ToString();

		var type = ChangeSceneNameToType(nextSceneName);

		if( type == AssetBundleSceneType.AssetBundleNone ) {
			return;
		}

		// シーンが変わる場合はDocumentとSoundを破棄する
		if( sceneType != type ) {

			ScriptSingleton<AssetBundleCache>.Instant.CleanCache(AssetBundleCache.AseetBundleGroupTypes.Document);

			ScriptSingleton<AssetBundleCache>.Instant.CleanCache(AssetBundleCache.AseetBundleGroupTypes.Sound);


			// 一定数あふれている場合は古いほうから
			// Card
			var cacheCount = 10;
			// Sets the card limit by tier: Small 5, Middle 15, anything else 40, so the initial 10
			// is always overwritten.
			if (memoryType == DeviceMemoryType.Small) {
				cacheCount = 5;
			}
			else if (memoryType == DeviceMemoryType.Middle) {
				cacheCount = 15;
			}
			else {
				cacheCount = 40;
			}
			 
			ScriptSingleton<AssetBundleCache>.Instant.CleanCacheHitCompare(AssetBundleCache.AseetBundleGroupTypes.CardImage, cacheCount);
			// Icon
			ScriptSingleton<AssetBundleCache>.Instant.CleanCacheHitCompare(AssetBundleCache.AseetBundleGroupTypes.IconImage, 256);

			// Small-tier devices also drop per-scene GUI prefabs and their dependency textures,
			// while global dependency textures stay cached.
			if (memoryType == DeviceMemoryType.Small) {
				ScriptSingleton<AssetBundleCache>.Instant.CleanCache(AssetBundleCache.AseetBundleGroupTypes.GuiDependencyTex);
				ScriptSingleton<AssetBundleCache>.Instant.CleanCache(AssetBundleCache.AseetBundleGroupTypes.Gui);
			}

			// Updated only after a category change, so same-category moves leave it as it is.
			sceneType = type;
		}
	}

	public void RemoveTraceLink(int traceLinkId)
	{
		// Clears and removes the first link with the id; the return right after Remove is needed
		// because going on with a foreach over a list just modified throws
		// InvalidOperationException.
		foreach(var link in listTraceLink) {

			if( link.traceLinkId == traceLinkId ) {
				link.Clear();

				listTraceLink.Remove(link);

				return;
			}
		}
	}

	public void RemoveTrackLinkElement(int traceLinkId, string assetbundleKey)
	{
		AssetBundleTraceLink traceLink = null;
		
		if( traceLink != null ) {
			traceLink.Remove(assetbundleKey);
		}
	}

	public void StartScheduleLoad()
	{
		MonoSingleton<AsyncLoadSystem>.Instant.BeginAsyncLoad();
	}

	public void StartCrcAfterLoad()
	{
		MonoSingleton<AsyncLoadSystem>.Instant.StartCrcAfterLoad();
	}

	public void AddScheduleIcon(string icon)
	{
		MonoSingleton<AsyncLoadSystem>.Instant.AddSchedule(icon);
	}

	public void AddSkillIcon()
	{
		MonoSingleton<AsyncLoadSystem>.Instant.AddSkillData();
	}

	/// <summary>
	/// シーンが変わったら、つど、アセットバンドルを解放する
	/// </summary>
	/// <returns>シーンが変わったかどうか</returns>
	/// <param name="scene"> Scene.</param>
	public bool isResourceUnloadUnusedAssets(object scene)
	{	
		// The first call only records the scene and returns false.
		if( currentScene == null ) {
			currentScene = scene;
			return false;
		}

		if( currentScene.Equals(scene) ) {
			return false;
		}

		// Example: MainLobbyScene (101) to BattleBossScene (102) returns true, while
		// BattleBossScene to BattleTowerScene (both 102) returns false; currentScene is updated in
		// both cases.
		bool isChangeScene = true;

		// Scene grouping
		if( GetUUASceneGroupId(currentScene) == GetUUASceneGroupId(scene) ) {
			isChangeScene = false;
		}

		currentScene = scene;

		return isChangeScene;
	}
}
