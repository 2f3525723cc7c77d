/*
 * Keeps loaded asset bundles in per-category groups and loads missing ones synchronously.
 * LoadAssetBundle is the entry point. A cache hit raises the group's reference count. A miss looks
 * up the patch version and, for GUI paths, first loads fonts, the shared dependency textures of
 * prefabs queued by AddGlobalPrefab and the prefab's own dependency textures, and only then the
 * bundle itself. Each load runs through SyncLoad, which holds a loading lock on the path while it
 * works, and AddCache stores the result under its lowercase file name, tagged with the id of any
 * trace link set through ActiveTraceLink. The Clean methods release whole groups, single keys or
 * entries beyond a hit-count limit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AssetBundleCache : ScriptSingleton<AssetBundleCache>
{
	/// <summary>
	/// ConvertFilepathToGroup derives only Global and Document through IconImage from a path, so a
	/// path under "gui/dependencies/" looked up by path alone resolves to Gui.
	/// </summary>
	public enum AseetBundleGroupTypes
	{
		// 全シーンで参照され、基本的にアプリで1回しか読みっ放しのグループ
		Global = 0,

		// DOCUMENT DATA
		Document,

		// GUI PREFAB CATEGORY
		Gui,

		// GUIのUseAtlas定義Texture
		GuiGlobalDependencyTex,
		/// <summary>
		/// Per-scene dependency textures are cached with unloadAll true by
		/// LoadGUIDependencyAssetBundle, while GuiGlobalDependencyTex entries are cached with
		/// false.
		/// </summary>
		GuiDependencyTex,
		
		// MODEL CATEGORY
		Model,

		// SOUND CATEGORY
		Sound,

		// WORLD CATEGORY
		World,

		// Card CATEGORY
		CardImage,

		// CardPiece CATEGORY
		CardPieceImage,

		// Icon CATEGORY
		IconImage,

		MaxCount,
	}

	// イベントなどで一時的に値が入るが、通常は触らない
	private AssetBundleTraceLink activeTraceLink = null;
	/// <summary>
	/// Font bundles are kept outside the groups; an empty list is what makes LoadFontAssetBundle
	/// and LoadAssetBundle load fonts again, and CleanCacheAll empties it after unloading.
	/// </summary>
	private List<WWW> listFontWWWAsset = new List<WWW>();
	/// <summary>
	/// Holds one AssetBundleFiles per group, created by CreateGroup the first time a bundle is
	/// added or moved into that group; lookups on a group never created return null and do not
	/// create it.
	/// </summary>
	private Dictionary<AseetBundleGroupTypes, AssetBundleFiles> dicWWWAssetGroup = new Dictionary<AseetBundleGroupTypes, AssetBundleFiles>();

	/// <summary>
	/// Holds prefab file names queued by AddGlobalPrefab, drained by the next GUI load in
	/// LoadGUIGlobalDependencyAssetBundle.
	/// </summary>
	private List<string> listGlobalGUIPrefab = new List<string>();

	// Global GUI Texture読み込み済みかチェック
	private Dictionary<string, string> dicGlobalGUITexture = new Dictionary<string, string>();

	// ロード中のAssetBundleが参照されるとビルドエラー発生させるので、ロード待ちにするためのロック情報を保持
	private Dictionary<string, string> loadingLock = new Dictionary<string, string>();

	/// <summary>
	/// Tests the lowercase path prefixes in order, and the first match wins, defaulting to Global.
	/// Example: "icon/cardpiece/x_card.png" plus the extension hits the card rule before the
	/// cardpiece rule and lands in CardImage, while "icon/other.png" plus the extension matches
	/// nothing and stays Global.
	/// </summary>
	private AseetBundleGroupTypes ConvertFilepathToGroup(string filePath)
	{
		AseetBundleGroupTypes type = AseetBundleGroupTypes.Global;

		var lowerFilePath = filePath.ToLower();
		var fileName = Path.GetFileName(lowerFilePath);

		if( lowerFilePath.StartsWith("document/") ) {
			type = AseetBundleGroupTypes.Document;
		}
		else if( lowerFilePath.StartsWith("gui/") ) {
			type = AseetBundleGroupTypes.Gui;
		}
		else if( lowerFilePath.StartsWith("model/") ) {
			type = AseetBundleGroupTypes.Model;
		}
		else if( lowerFilePath.StartsWith("sound/") ) {
			type = AseetBundleGroupTypes.Sound;
		}
		else if( lowerFilePath.StartsWith("world/") ) {
			type = AseetBundleGroupTypes.World;
		}
		else if(lowerFilePath.StartsWith("icon/") && fileName.EndsWith("_card.png" + Configuration.AssetBundleFileExtension) ) {
			type = AseetBundleGroupTypes.CardImage;
		}
		else if(lowerFilePath.StartsWith("icon/") && fileName.EndsWith("_icon.png" + Configuration.AssetBundleFileExtension) ) {
			type = AseetBundleGroupTypes.IconImage;
		}
		else if(lowerFilePath.StartsWith("icon/cardpiece/") ) {
			type = AseetBundleGroupTypes.CardPieceImage;
		}

		return type;
	}

	/// <summary>
	/// Overwrites any existing entry for the type, so callers use it only after TryGetValue found
	/// none.
	/// </summary>
	private AssetBundleFiles CreateGroup(AseetBundleGroupTypes type)
	{
		var res = new AssetBundleFiles();
		dicWWWAssetGroup[type] = res;
		return res;
	}
	
	/// <summary>
	/// Moves one entry between groups without reloading it. It returns false if the source group or
	/// entry is missing and creates the target group on demand. It adds the same SWWWAtomic to the
	/// target before dropping it from the source through RemoveNotUnload rather than a Clean call.
	/// </summary>
	private bool MoveWWWAtomic(AseetBundleGroupTypes sourceType, string filePath, AseetBundleGroupTypes targetType)
	{
		AssetBundleFiles source = null;
		dicWWWAssetGroup.TryGetValue(sourceType, out source);
		if( source == null ) {
			return false;
		}
		
		SWWWAtomic moveAtomic = source.FindWWWAtomic(filePath);
		if( moveAtomic == null ) {
			return false;
		}

		AssetBundleFiles target = null;
		dicWWWAssetGroup.TryGetValue(targetType, out target);

		if( target == null ) {
			target = CreateGroup(targetType);
		}

		target.Add(filePath, moveAtomic);

		source.RemoveNotUnload(filePath);
		
		return true;
	}

	/// <summary>
	/// Loads one bundle and pulls in all its assets with LoadAll. AsyncLoadSystem is first told to
	/// dispose its bundle for this path. The lock is set before the load and removed after it, so
	/// isLoadingLock reports the path as busy meanwhile. The WWW is returned even when assetBundle
	/// is null, and callers check that before caching.
	/// </summary>
	private WWW SyncLoad(string assetBundlePath, int version)
	{
		ScriptSingleton<AssetBundleCache>.Instant.AddLoadingLock(assetBundlePath);

		//非同期ロード系をあらかじめクリアしておく
		MonoSingleton<AsyncLoadSystem>.Instant.DisposeAssetBundle(assetBundlePath);
		
		var w = WWW.LoadFromCacheOrDownload(assetBundlePath, version);
		if( w.assetBundle != null ) {
			w.assetBundle.LoadAll();
		}

		ScriptSingleton<AssetBundleCache>.Instant.RemoveLoadingLock(assetBundlePath);

		return w;
	}

	/// <summary>
	/// Handles every queued global prefab, then clears the queue. For each dependency, a key
	/// already in dicGlobalGUITexture is skipped, one already in GuiDependencyTex is moved to
	/// GuiGlobalDependencyTex without reloading, and any other is loaded and cached as global. The
	/// key is recorded even when the version is not positive or the load failed, so that dependency
	/// is not tried here again.
	/// </summary>
	private void LoadGUIGlobalDependencyAssetBundle()
	{
		List<string> depenList = null;

		//時間差でGlobalLoadしたいやつがきた場合は、常時Global扱いでロードしておく
		if( listGlobalGUIPrefab.Count > 0 ) 
		{
			foreach( var prefab in listGlobalGUIPrefab ) {
				depenList = DependencyPatchList.Instance.GetGuiDependencies(prefab);

				if( depenList != null ) {
					foreach( var depen in depenList ) {
						var depenFileName = MakeGuiDependencyBundleFileName(depen);

						// For example, a dependency "Atlas/Common.png" gives the key
						// "de_common.png" followed by the lowercased bundle extension.
						var prefabKey = depenFileName.ToLower(); 
						if(dicGlobalGUITexture.ContainsKey(prefabKey) ) {
							continue;
						}

						var depenAbFile = MakeGuiDependencyBundlePath(depen);
						var depenFileExtension = Path.GetFileName(depenAbFile).ToLower();

						var version = MonoSingleton<PatchSystem>.Instant.GetAssetBundleVersion(depenAbFile);

						//ロードが漏れる可能性があるので一応チェック
						if( version > 0 ) {
							if (FindAssetBundle(AssetBundleCache.AseetBundleGroupTypes.GuiDependencyTex, depenFileName) != null) {
								MoveWWWAtomic(AssetBundleCache.AseetBundleGroupTypes.GuiDependencyTex, depenFileName, AssetBundleCache.AseetBundleGroupTypes.GuiGlobalDependencyTex);
							}
							else {
								var targetType = AssetBundleCache.AseetBundleGroupTypes.GuiGlobalDependencyTex;

								//どのGUIでも共通のなので、Global

								var w = SyncLoad(depenAbFile, version);

								if(w.assetBundle != null) {
									AddCache(targetType, depenFileName, w, false);
								}
							}
						}

						dicGlobalGUITexture[prefabKey] = prefabKey;
					}
				}
			}//end of foreach
			
			listGlobalGUIPrefab.Clear();
		}
	}

	/// <summary>
	/// Skips a dependency already cached by file name in either the global or the per-scene
	/// dependency group, and any whose patch version is not positive.
	/// </summary>
	private void LoadGUIDependencyAssetBundle(string path)
	{
		var depenList = DependencyPatchList.Instance.GetGuiDependencies(path);
		if( depenList == null ) {
			return;
		}
		foreach( var depen in depenList ) {
			var depenAbFile = MakeGuiDependencyBundlePath(depen);
			var depenFileExtension = Path.GetFileName(depenAbFile);

			// そもそもシーンで処理済みの場合はパス
			if (FindAssetBundle(AssetBundleCache.AseetBundleGroupTypes.GuiGlobalDependencyTex, depenFileExtension) != null ||
				FindAssetBundle(AssetBundleCache.AseetBundleGroupTypes.GuiDependencyTex, depenFileExtension) != null) {
				continue;
			}

			var version = MonoSingleton<PatchSystem>.Instant.GetAssetBundleVersion(depenAbFile);

			//ロードが漏れる可能性があるので一応チェック
			if( version > 0 ) {
				var w = SyncLoad(depenAbFile, version);

				if(w.assetBundle != null) {

					AddCache(AssetBundleCache.AseetBundleGroupTypes.GuiDependencyTex, depenFileExtension, w, true);

				}

			}
		}
	}

	/// <summary>
	/// Caches the bundle in the group derived from its path, with unloadAll false, and returns its
	/// main asset, or null if the bundle could not be read.
	/// </summary>
	private UnityEngine.Object LoadDefaultAssetBundle(string assetBundlePath, int abVersion)
	{
		var w = SyncLoad(assetBundlePath, abVersion);

		//cacheに登録
		if(w.assetBundle != null) {

			AddCache(assetBundlePath, w, false);
		}

		if( w.assetBundle != null) {
			return w.assetBundle.mainAsset;
		}

		return null;
	}

	/// <summary>
	/// Does nothing when the path's group has not been created yet.
	/// </summary>
	private void AddRefCount(string filePath)
	{
		var group = FindAssetBundleFiles(filePath);

		if( group != null ) {
			group.AddRefCount(filePath);
		}
	}

	/// <summary>
	/// Example: "Atlas/Common.PNG" becomes "gui/dependencies/de_common.png" followed by
	/// Configuration.AssetBundleFileExtension, dropping the input's folder and extension;
	/// MakeGuiDependencyBundleFileName builds the same name without the folder, which is what the
	/// dependency groups use as key.
	/// </summary>
	public string MakeGuiDependencyBundlePath(string depenFile)
	{
		var path = "gui/dependencies/" + 
			"de_" + Path.GetFileNameWithoutExtension(depenFile).ToLower() + 
			".png" + Configuration.AssetBundleFileExtension;

		return path;
	}

	public string MakeGuiDependencyBundleFileName(string depenFile)
	{
		var path =  
			"de_" + Path.GetFileNameWithoutExtension(depenFile).ToLower() + 
			".png" + Configuration.AssetBundleFileExtension;

		return path;
	}

	/// <summary>
	/// The key is the lowercase file name with no folder, so two paths ending in the same file name
	/// share one key within a group. With no active trace link the id passed on is -1; with one,
	/// the link also records the file name and group.
	/// </summary>
	public void AddCache(AssetBundleCache.AseetBundleGroupTypes type, string filePath, WWW w, bool unloadAll)
	{
		AssetBundleFiles group = null;
		dicWWWAssetGroup.TryGetValue(type, out group);

		if( group == null ) {
			group = CreateGroup(type);
		}

		// ファイル名
		string fileExtension = Path.GetFileName(filePath.ToLower());

		int traceLinkId = -1;
		if( activeTraceLink != null ) {
			traceLinkId = activeTraceLink.traceLinkId;
			activeTraceLink.Add(fileExtension, type);
		}

		group.Add(fileExtension, w, unloadAll, traceLinkId);
	}

	/// <summary>
	/// The group comes from the path through ConvertFilepathToGroup.
	/// </summary>
	public void AddCache(string filePath, WWW w, bool unloadAll)
	{
		var type = ConvertFilepathToGroup(filePath);

		AddCache(type, filePath, w, unloadAll);
	}

	public AssetBundleFiles FindAssetBundleFiles(AssetBundleCache.AseetBundleGroupTypes type)
	{
		AssetBundleFiles group = null;
		dicWWWAssetGroup.TryGetValue(type, out group);

		return group;
	}

	/// <summary>
	/// The group is derived from the path, and the group lookup receives the path unchanged.
	/// </summary>
	public WWW FindAssetBundle(string filePath)
	{
		AseetBundleGroupTypes type = ConvertFilepathToGroup(filePath);

		return FindAssetBundle(type, filePath);
	}

	public AssetBundleFiles FindAssetBundleFiles(string filePath)
	{
		AseetBundleGroupTypes type = ConvertFilepathToGroup(filePath);
		AssetBundleFiles files = null;

		dicWWWAssetGroup.TryGetValue(type, out files);
		
		return files;
	}

	public WWW FindAssetBundle(AssetBundleCache.AseetBundleGroupTypes type, string filePath)
	{
		AssetBundleFiles group = null;
		dicWWWAssetGroup.TryGetValue(type, out group);

		if( group == null ) {
			return null;
		}

		return group.FindAssetBundle(filePath);
	}

	public void CleanCacheAll()
	{
		foreach( var kvp in dicWWWAssetGroup ) {
			kvp.Value.Clean();
		}

		if( listFontWWWAsset != null ) {
			foreach( var w in listFontWWWAsset ) {
				w.assetBundle.Unload(true);
			}
			listFontWWWAsset.RemoveRange(0, listFontWWWAsset.Count);
		}
	}

	public void CleanCache(AssetBundleCache.AseetBundleGroupTypes type)
	{
		AssetBundleFiles group = null;
		dicWWWAssetGroup.TryGetValue(type, out group);
		
		if( group != null ) {
			group.Clean();
		}
	}

	public void CleanCache(AssetBundleCache.AseetBundleGroupTypes type, string key)
	{
		AssetBundleFiles group = null;
		dicWWWAssetGroup.TryGetValue(type, out group);

		if( group != null ) {
			group.Clean(key);
		}
	}

	/// <summary>
	/// Passes the limit on to the group; this is a no-op for a group never created.
	/// </summary>
	public void CleanCacheHitCompare(AssetBundleCache.AseetBundleGroupTypes type, int limitCacheCount)
	{
		AssetBundleFiles group = null;
		dicWWWAssetGroup.TryGetValue(type, out group);
		
		if( group != null ) {
			group.CleanCacheHitCompare(limitCacheCount);
		}
	}

	public void ChangeUnloadFlag(AssetBundleCache.AseetBundleGroupTypes type, string key, bool unloadAll)
	{
		AssetBundleFiles group = null;
		dicWWWAssetGroup.TryGetValue(type, out group);
		
		if( group != null ) {
			group.ChangeUnloadFlag(key, unloadAll);
		}
	}

	/// <summary>
	/// Runs only while the font list is empty; each name becomes a lowercase path such as
	/// "gui/dependencies/knightsquest.ttf" plus the extension, and fonts without a positive patch
	/// version are skipped.
	/// </summary>
	public void LoadFontAssetBundle()
	{
		// フォントファイルを読み込んでおく
		if(listFontWWWAsset.Count == 0){

			string[] FontAssetList = {
				"KnightsQuest.ttf",
				"SourceHanSansKR-Bold.otf"
			};

			foreach(var a in FontAssetList) {
				var assetBundlePath = "gui/dependencies/" + a + Configuration.AssetBundleFileExtension;
				assetBundlePath = assetBundlePath.ToLower();

				var version = MonoSingleton<PatchSystem>.Instant.GetAssetBundleVersion(assetBundlePath);

				if( version > 0 ) {
					var w = SyncLoad(assetBundlePath, version);

					listFontWWWAsset.Add(w);
				}
			}
		}
	}

	/// <summary>
	/// Normalizes the path by lowercasing it and adding the extension, so "GUI/Title" is looked up
	/// as "gui/title" plus the extension. A cached bundle raises the ref count and returns at once,
	/// while a version that is not positive returns null without loading.
	/// </summary>
	public UnityEngine.Object LoadAssetBundle(string path)
	{
		WWW res;

		// LOAD
		var assetBundlePath = path.ToLower() +Configuration.AssetBundleFileExtension;
		var filePath = Path.GetFileName(assetBundlePath);

		res = this.FindAssetBundle(assetBundlePath);

		if( res != null ) {
			AddRefCount(assetBundlePath);

			return res.assetBundle.mainAsset;
		}

		var version = MonoSingleton<PatchSystem>.Instant.GetAssetBundleVersion(assetBundlePath);
		if(version <= 0) {
			return null;
		}

		// Loads dependencies before the prefab bundle; this test uses Contains, so "gui/" anywhere
		// in the path triggers it, whereas grouping checks only the prefix.
		if( path.ToLower().Contains("gui/") ) {
			//フォント読み込みは必須
			if( listFontWWWAsset.Count == 0 ) {
				LoadFontAssetBundle();
			}

			LoadGUIGlobalDependencyAssetBundle();

			LoadGUIDependencyAssetBundle(path);
		}

		return			LoadDefaultAssetBundle(assetBundlePath, version);
	}

	/// <summary>
	/// Queues only the file name, skipping duplicates by linear scan; the entries are processed at
	/// the next GUI load.
	/// </summary>
	public void AddGlobalPrefab(string filePath)
	{
		// ファイル名
		string fileExtension = Path.GetFileName(filePath);
		
		foreach(var prefab in listGlobalGUIPrefab) {
			
			if( prefab == fileExtension ) {
				return;
			}
		}
		
		listGlobalGUIPrefab.Add(fileExtension);
	}

	/// <summary>
	/// While this is set, every AddCache registers the loaded file in the link; BeginTraceLink and
	/// EndTraceLink in AssetBundleManager set and clear it.
	/// </summary>
	public void ActiveTraceLink(AssetBundleTraceLink traceLink)
	{
		activeTraceLink = traceLink;
	}

	public void DeActiveTraceLink()
	{
		activeTraceLink = null;
	}

	public void ClearLoadingLock()
	{
		loadingLock.Clear();
	}

	/// <summary>
	/// Adding is idempotent and removing an unlocked path is a no-op; SyncLoad brackets each load
	/// with these two calls.
	/// </summary>
	public void AddLoadingLock(string assetBundle)
	{
		if( !loadingLock.ContainsKey(assetBundle) ) {
			loadingLock[assetBundle] = assetBundle;
		}
	}

	public void RemoveLoadingLock(string assetBundle)
	{
		if( loadingLock.ContainsKey(assetBundle) ) {
			loadingLock.Remove(assetBundle);
		}
	}

	public bool isLoadingLock(string assetBundle)
	{
		return loadingLock.ContainsKey(assetBundle);
	}
}
