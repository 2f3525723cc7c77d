using UnityEngine;

/// <summary>
/// Loads the game's assets by their path under the asset files folder ("GUI/X.prefab"): from
/// the downloaded asset bundles when they are in use, else from the assets folder itself.
/// </summary>
public sealed class AssetFiles : ScriptSingleton<AssetFiles>
{
	private string projectName = string.Empty;
	private string assetFilesPath = string.Empty;
	private string assetBundlePath = string.Empty;
	private string address = string.Empty;

	private bool useAssetBundle = false;

	/// <summary>
	/// Bundles come from the patch address, so with none the assets folder is used.
	/// </summary>
	public bool UseAssetBundle { get { return useAssetBundle && !string.IsNullOrEmpty(address); } }

	public void SetProjectName(string projectName)
	{
		this.projectName = projectName;
	}

	public void SetAssetFilesPath(string path)
	{
		assetFilesPath = path;
	}

	public void SetAssetBundlePath(string path)
	{
		assetBundlePath = path;
	}

	public void SetUseAssetBundle(bool use)
	{
		useAssetBundle = use;
	}

	public void SetAddress(string address)
	{
		this.address = address;
	}

	/// <summary>
	/// An asset that no downloaded bundle carries is read from the assets folder.
	/// </summary>
	public Object LoadAsset(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return null;
		}
		if (UseAssetBundle)
		{
			Object asset = ScriptSingleton<AssetBundleCache>.Instant.LoadAssetBundle(path);
			if (asset != null)
			{
				return asset;
			}
		}
		return Resources.LoadAssetAtPath(path.StartsWith("Assets/") ? path : assetFilesPath + "/" + path, typeof(Object));
	}

	/// <summary>
	/// Drops the asset's bundle from the cache; unloadAll also unloads what was taken from it.
	/// </summary>
	public void ReleaseAsset(string path, bool unloadAll)
	{
		if (UseAssetBundle)
		{
			string key = path.ToLower() + Configuration.AssetBundleFileExtension;
			AssetBundleFiles files = ScriptSingleton<AssetBundleCache>.Instant.FindAssetBundleFiles(key);
			if (files != null)
			{
				files.ChangeUnloadFlag(key, unloadAll);
				files.Clean(key);
			}
		}
	}

	/// <summary>
	/// The prefab's textures are then kept for the whole session.
	/// </summary>
	public void AddGlobalPrefab(string path)
	{
		if (UseAssetBundle)
		{
			ScriptSingleton<AssetBundleCache>.Instant.AddGlobalPrefab(path);
		}
	}
}
