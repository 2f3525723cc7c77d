using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps built objects (lobby characters, worlds) alive across scenes under its own object, by
/// name, so that the next scene takes them back instead of building them again.
/// </summary>
public sealed class ResourceManager : MonoSingleton<ResourceManager>
{
	private Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

	private bool useCache = false;

	public void SetUseCache(bool use)
	{
		useCache = use;
	}

	/// <summary>
	/// The live cached object of that name, or null.
	/// </summary>
	public GameObject FindCache(string name)
	{
		GameObject cached;
		if (useCache && cache.TryGetValue(name, out cached))
		{
			if (cached != null)
			{
				return cached;
			}
			cache.Remove(name);
		}
		return null;
	}

	public bool CheckCache(string name)
	{
		return FindCache(name) != null;
	}

	/// <summary>
	/// With an object given, true only when that object is the one cached under the name.
	/// </summary>
	public bool CheckCache(string name, GameObject gameObject)
	{
		GameObject cached = FindCache(name);
		return cached != null && (gameObject == null || cached == gameObject);
	}

	public void InsertCache(string name, GameObject gameObject)
	{
		if (useCache && gameObject != null)
		{
			cache[name] = gameObject;
			gameObject.transform.parent = transform;
		}
	}

	/// <summary>
	/// Destroys the cached object; false when nothing was cached under the name.
	/// </summary>
	public bool ClearCache(string name)
	{
		GameObject cached = FindCache(name);
		if (cached == null)
		{
			return false;
		}
		cache.Remove(name);
		Destroy(cached);
		return true;
	}

	/// <summary>
	/// True while the process uses less than half of the memory available to it.
	/// </summary>
	public bool CheckMemory()
	{
		return System.GC.GetTotalMemory(false) < System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / 2;
	}
}
