using UnityEngine;

/// <summary>
/// Component singleton: the live component of type T is found or created on its own object on
/// first access, and that object is kept across scenes.
/// </summary>
public class MonoSingleton<T> : AsyncMonoBehaviour where T : MonoBehaviour
{
	private static T instant;

	public static T Instant
	{
		get
		{
			// A destroyed instance compares equal to null, so a new one replaces it.
			if (instant == null)
			{
				instant = (T)Object.FindObjectOfType(typeof(T));
				if (instant == null)
				{
					GameObject singleton = new GameObject(typeof(T).Name);
					// Awake may already ask for Instant; FindObjectOfType then finds this component.
					instant = singleton.AddComponent<T>();
				}
				if (instant.transform.parent == null)
				{
					DontDestroyOnLoad(instant.gameObject);
				}
			}
			return instant;
		}
	}

	/// <summary>
	/// True when a live component exists; none is created here.
	/// </summary>
	public static bool Verify()
	{
		if (instant == null)
		{
			instant = (T)Object.FindObjectOfType(typeof(T));
		}
		return instant != null;
	}

	/// <summary>
	/// Called as the singleton goes away, so that Instant makes a new one.
	/// </summary>
	protected void Destroy()
	{
		if (instant == this)
		{
			instant = null;
		}
	}

	protected void HideInHierarchy()
	{
		gameObject.hideFlags = HideFlags.HideInHierarchy;
	}
}
