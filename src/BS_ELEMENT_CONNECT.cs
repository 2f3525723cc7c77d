/// <summary>
/// Element relation record (ElementConnect.bytes): for the element of this row's index, the element
/// it is weak to, strong against, and unconnected with (element indexes as in ElementData).
/// </summary>
public sealed class BS_ELEMENT_CONNECT : BS_BASE_DATA
{
	public int			toWeak						{ get ; private set ; }
	public int			toStrong					{ get ; private set ; }
	public int			unconnect					{ get ; private set ; }

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;

		toWeak						= ReadInt(reader) ;
		toStrong					= ReadInt(reader) ;
		unconnect					= ReadInt(reader) ;

		return true ;
	}
}
