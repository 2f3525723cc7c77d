/// <summary>
/// An area of a world (AreaInfo.bytes): its type and its spots in play order ("a/b/c").
/// </summary>
public sealed class BS_AREA_INFO : BS_BASE_DATA
{
	public int					worldIndex					{ get ; private set ; }
	public int					areaNameLoc					{ get ; private set ; }
	public int					areaType					{ get ; private set ; }	// AreaData.AreaTypes
	public string				spotIndex					{ get ; private set ; }

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		worldIndex					= ReadInt(reader) ;
		areaNameLoc					= ReadInt(reader) ;
		areaType					= ReadInt(reader) ;
		spotIndex					= ReadString(reader) ;
		return true ;
	}
}
