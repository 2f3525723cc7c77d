/*
 * Gives its GameObject a light: either a prefab instance loaded from a path and parented under it,
 * or a plain Light component added to itself. Change tears the current light down, waits in a
 * coroutine until it is gone, then loads the new one and reports success or failure to the
 * manager.
 */
using UnityEngine;
using System.Collections;

public sealed class Lighting : MonoBehaviour
{
	public GameObject lightObject = null;

	public Lighting( )
	{
	}

	public bool Create()
	{
		return CreateLight();
	}
	/// <summary>
	/// Prefers the prefab at path and falls back to a plain Light component only when that load
	/// fails.
	/// </summary>
	public bool Create( string path )
	{
		if ( LoadLight( path ) )
		{
			return true;
		}
		return CreateLight();
	}

	public void Change( LightingManager manager, string path )
	{
		Destroy();
		StartCoroutine( ChangeLight( manager, path ) );
	}

	public void Destroy()
	{
		if ( null != light )
		{
			GameObject.Destroy( light );
		}
		if ( null != lightObject )
		{
			GameObject.Destroy( lightObject );
			lightObject = null;
		}
	}

	//----------------------------------------------------------------------------------------------------
	bool CreateLight()
	{
		// Both builders refuse to run while either kind of light exists, so a second Create
		// returns false instead of adding another light.
		if( ( null == light ) && ( null == lightObject ) )
		{
			Light newLight = this.gameObject.AddComponent<Light>();
			return ( null != newLight );
		}
		return false;
	}

	bool LoadLight( string path )
	{
		if( ( null == light ) && ( null == lightObject ) )
		{
			lightObject = AssetObject.CreateGameObject( path, this.gameObject.transform );
			return ( null != lightObject );
		}
		return false;
	}

	IEnumerator ChangeLight( LightingManager manager, string path )
	{
		// Unity destroys objects at the end of the frame and a destroyed object then compares
		// equal to null, so this loop waits out that teardown before loading.
		while ( ( null != light ) || ( null != lightObject ) )
		{
			yield return null;
		}
		bool succeed = LoadLight( path );
		if ( null != manager )
		{
			manager.LightChanged( succeed );
		}
	}
}
