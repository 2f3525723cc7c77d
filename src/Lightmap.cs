/*
 * Holds an ordered list of lightmap textures, pushes them into the scene's lightmap settings, and
 * lets callers point every renderer under an object at one lightmap slot.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class Lightmap
{
	List<Texture2D> textureList = new List<Texture2D>(); 

	public Lightmap()
	{
	}

	public int Count
	{
		get { return textureList.Count; }
	}

	public void ClearTexture()
	{
		LightmapSettings.lightmaps = null;
		textureList.Clear();
	}

	public bool LoadTexture( string path )
	{
		// The asset is cast with as, so a missing or non-texture asset returns false and adds
		// nothing.
		Texture2D texture = ScriptSingleton<AssetFiles>.Instant.LoadAsset( path ) as Texture2D;
		if ( null != texture )
		{
			AddTexture( texture );
			return true;
		}
		return false;
	}

	public void AddTexture( Texture2D texture )
	{
		textureList.Add(texture);
	}
	
	public void Setting()
	{
		if ( LightmapSettings.lightmaps != null )
		{
			// List position becomes the lightmap index: the third texture added fills slot 2,
			// which ChangeIndex can then assign to renderers.
			LightmapData[] data = new LightmapData[textureList.Count];
			for ( int i=0; i<textureList.Count; i++ )
			{
				data[i] = new LightmapData();
				data[i].lightmapFar = textureList[i];
			}
			LightmapSettings.lightmaps = data;
		}
	}

	public void ChangeIndex( GameObject gameObject, int lightmapIndex )
	{
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		for( int i=0; i<renderers.Length; ++i )
		{
			renderers[i].lightmapIndex = lightmapIndex;
		}
	}
}
