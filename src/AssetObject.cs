using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes game objects from the asset files and finds objects and components by name. Objects the
/// asset manager keeps in its cache are handed out again instead of being made twice.
/// </summary>
public static class AssetObject
{
	private static ResourceManager assetManager;

	public static void SetAssetManager(ResourceManager manager)
	{
		assetManager = manager;
	}

	public static GameObject CreateGameObject(string path)
	{
		return CreateGameObject(ScriptSingleton<AssetFiles>.Instant.LoadAsset(path), null, false);
	}

	public static GameObject CreateGameObject(string path, Transform parent)
	{
		return CreateGameObject(ScriptSingleton<AssetFiles>.Instant.LoadAsset(path), parent, false);
	}

	public static GameObject CreateGameObject(string path, Transform parent, bool clear)
	{
		return CreateGameObject(ScriptSingleton<AssetFiles>.Instant.LoadAsset(path), parent, clear);
	}

	public static GameObject CreateGameObject(string path, Transform parent, Vector3 scale)
	{
		return CreateGameObject(ScriptSingleton<AssetFiles>.Instant.LoadAsset(path), parent, false, scale);
	}

	public static GameObject CreateGameObject(string path, Transform parent, bool clear, Vector3 scale)
	{
		return CreateGameObject(ScriptSingleton<AssetFiles>.Instant.LoadAsset(path), parent, clear, scale);
	}

	public static GameObject CreateGameObject(string path, bool clear, Vector3 scale)
	{
		return CreateGameObject(ScriptSingleton<AssetFiles>.Instant.LoadAsset(path), null, clear, scale);
	}

	public static GameObject CreateGameObject(string path, Transform parent, Vector3 position, Quaternion rotation, Vector3 scale)
	{
		return CreateGameObject(ScriptSingleton<AssetFiles>.Instant.LoadAsset(path), parent, position, rotation, scale);
	}

	public static GameObject CreateGameObject(Object original)
	{
		return CreateGameObject(original, null, false);
	}

	public static GameObject CreateGameObject(Object original, Transform parent)
	{
		return CreateGameObject(original, parent, false);
	}

	public static GameObject CreateGameObject(Object original, Transform parent, Vector3 scale)
	{
		return CreateGameObject(original, parent, false, scale);
	}

	public static GameObject CreateGameObject(Object original, Transform parent, bool clear, Vector3 scale)
	{
		GameObject clone = CreateGameObject(original, parent, clear);
		if (clone != null)
		{
			clone.transform.localScale = scale;
		}
		return clone;
	}

	public static GameObject CreateGameObject(Object original, Transform parent, Vector3 position, Quaternion rotation, Vector3 scale)
	{
		GameObject clone = CreateGameObject(original, parent, false);
		if (clone != null)
		{
			clone.transform.localPosition = position;
			clone.transform.localRotation = rotation;
			clone.transform.localScale = scale;
		}
		return clone;
	}

	/// <summary>
	/// The copy takes the original's name (no "(Clone)"), so it can be found by that name. Under a
	/// parent it keeps the original's local placement, or, with clear, starts at the parent's
	/// origin.
	/// </summary>
	public static GameObject CreateGameObject(Object original, Transform parent, bool clear)
	{
		GameObject source = original as GameObject;
		if (source == null)
		{
			return null;
		}
		GameObject clone = (GameObject)Object.Instantiate(source);
		clone.name = source.name;
		if (parent != null)
		{
			clone.transform.parent = parent;
			clone.transform.localPosition = clear ? Vector3.zero : source.transform.localPosition;
			clone.transform.localRotation = clear ? Quaternion.identity : source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
		}
		return clone;
	}

	public static Object CreateAsset(Object original)
	{
		return original != null ? Object.Instantiate(original) : null;
	}

	public static GameObject NewGameObject()
	{
		return new GameObject();
	}

	/// <summary>
	/// An object of that name in the asset manager's cache is returned instead of a new one.
	/// </summary>
	public static GameObject NewGameObject(string name)
	{
		if (assetManager != null)
		{
			GameObject cached = assetManager.FindCache(name);
			if (cached != null)
			{
				return cached;
			}
		}
		return new GameObject(name);
	}

	public static T CreateComponent<T>() where T : Component
	{
		return CreateComponent<T>(typeof(T).Name);
	}

	public static T CreateComponent<T>(Transform parent) where T : Component
	{
		return CreateComponent<T>(typeof(T).Name, parent);
	}

	public static T CreateComponent<T>(string name) where T : Component
	{
		return InsertComponent<T>(NewGameObject(name));
	}

	public static T CreateComponent<T>(string name, Transform parent) where T : Component
	{
		GameObject gameObject = NewGameObject(name);
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localScale = Vector3.one;
		return InsertComponent<T>(gameObject);
	}

	/// <summary>
	/// The object's component of type T, added if it has none.
	/// </summary>
	public static T InsertComponent<T>(GameObject gameObject) where T : Component
	{
		if (gameObject == null)
		{
			return null;
		}
		T component = gameObject.GetComponent<T>();
		return component != null ? component : gameObject.AddComponent<T>();
	}

	public static void RemoveComponent<T>(GameObject gameObject) where T : Component
	{
		if (gameObject != null)
		{
			T component = gameObject.GetComponent<T>();
			if (component != null)
			{
				Object.Destroy(component);
			}
		}
	}

	/// <summary>
	/// Removes the live component of type T wherever it is.
	/// </summary>
	public static void RemoveComponent<T>() where T : Component
	{
		T component = FindComponent<T>();
		if (component != null)
		{
			Object.Destroy(component);
		}
	}

	/// <summary>
	/// The live component of type T wherever it is.
	/// </summary>
	public static T FindComponent<T>() where T : Component
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	/// <summary>
	/// The component on the active object of that name or path in the scene.
	/// </summary>
	public static T FindComponent<T>(string name) where T : Component
	{
		return FindComponent<T>(FindGameObject(name));
	}

	public static T FindComponent<T>(GameObject gameObject) where T : Component
	{
		return gameObject != null ? gameObject.GetComponent<T>() : null;
	}

	public static T FindComponent<T>(GameObject gameObject, string name) where T : Component
	{
		return FindComponent<T>(FindGameObject(gameObject, name));
	}

	public static T[] FindComponents<T>(GameObject gameObject) where T : Component
	{
		return gameObject.GetComponentsInChildren<T>();
	}

	/// <summary>
	/// Includes the components on inactive children.
	/// </summary>
	public static List<T> FindComponentsAll<T>(GameObject gameObject) where T : Component
	{
		return new List<T>(gameObject.GetComponentsInChildren<T>(true));
	}

	/// <summary>
	/// The active object of that name or "a/b/c" path in the scene.
	/// </summary>
	public static GameObject FindGameObject(string name)
	{
		return GameObject.Find(name);
	}

	/// <summary>
	/// The first object of that name under the given one at any depth, one that is shown before a hidden one (a
	/// list's shown rows before their hidden template), or at that "a/b" path.
	/// </summary>
	public static GameObject FindGameObject(GameObject gameObject, string name)
	{
		if (gameObject == null)
		{
			return null;
		}
		Transform found = FindTransform(gameObject.transform, name, true) ?? FindTransform(gameObject.transform, name, false);
		if (found == null)
		{
			found = gameObject.transform.Find(name);
		}
		return found != null ? found.gameObject : null;
	}

	private static Transform FindTransform(Transform parent, string name, bool shown)
	{
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform child = parent.GetChild(i);
			if (shown && !child.gameObject.activeSelf)
			{
				continue;
			}
			if (child.name == name)
			{
				return child;
			}
			Transform found = FindTransform(child, name, shown);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
