/// <summary>
/// A world of the world map (WorldInfo.bytes); its areas are the AreaInfo rows naming it.
/// </summary>
public sealed class BS_WORLD_INFO : BS_BASE_DATA
{
	public int					worldNameLoc				{ get ; private set ; }
	public int					worldType					{ get ; private set ; }	// WORLD_TYPE

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		worldNameLoc				= ReadInt(reader) ;
		worldType					= ReadInt(reader) ;
		return true ;
	}
}
