/// <summary>
/// The world of a spot (ResSpot.bytes; BS_SPOT_INFO.resSpotIndex): map, lightmap, weather and
/// sky prefabs, battle camera and music.
/// </summary>
public sealed class BS_RES_SPOT : BS_BASE_DATA
{
	public string				resMapPath					{ get ; private set ; }
	public string				mapFile						{ get ; private set ; }
	public string				lightmapFile				{ get ; private set ; }
	public string				weatherFile					{ get ; private set ; }
	public string				skyboxPath					{ get ; private set ; }
	public string				skyboxFile					{ get ; private set ; }
	public string				cameraPath					{ get ; private set ; }
	public string				cameraFile					{ get ; private set ; }
	public string				soundID						{ get ; private set ; }	// JukeBox bgm name

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		resMapPath					= ReadString(reader) ;
		mapFile						= ReadString(reader) ;
		lightmapFile				= ReadString(reader) ;
		weatherFile					= ReadString(reader) ;
		skyboxPath					= ReadString(reader) ;
		skyboxFile					= ReadString(reader) ;
		cameraPath					= ReadString(reader) ;
		cameraFile					= ReadString(reader) ;
		soundID						= ReadString(reader) ;
		return true ;
	}
}
