using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads a batch of asset files ahead of use, one a frame, so that the scene can show its
/// progress; IsLoading stays true until the batch is through.
/// </summary>
public sealed class AssetLoader : MonoSingleton<AssetLoader>
{
	private List<string> loadList = new List<string>();

	private bool isLoading = false;

	public void AddLoadList(string path)
	{
		if (!loadList.Contains(path))
		{
			loadList.Add(path);
		}
	}

	/// <summary>
	/// Starts the listed paths loading; true while they are. Paths added while a batch runs join
	/// that batch.
	/// </summary>
	public bool StartLoading()
	{
		if (!isLoading && loadList.Count > 0)
		{
			isLoading = true;
			StartCoroutine(Loading());
		}
		return isLoading;
	}

	public bool IsLoading()
	{
		return isLoading;
	}

	private IEnumerator Loading()
	{
		while (loadList.Count > 0)
		{
			string path = loadList[0];
			loadList.RemoveAt(0);
			ScriptSingleton<AssetFiles>.Instant.LoadAsset(path);
			yield return null;
		}
		isLoading = false;
	}
}
