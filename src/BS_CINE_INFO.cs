/// <summary>
/// A cinema (CineInfo.bytes): the merge file of a story, named by spots and tutorials.
/// </summary>
public sealed class BS_CINE_INFO : BS_BASE_DATA
{
	public string				cinemaPath					{ get ; private set ; }
	public string				cinemaFile					{ get ; private set ; }

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		cinemaPath					= ReadString(reader) ;
		cinemaFile					= ReadString(reader) ;
		return true ;
	}
}
