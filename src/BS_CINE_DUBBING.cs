/// <summary>
/// One spoken line of a cinema (CineDub.bytes): its sound file and subtitle.
/// </summary>
public sealed class BS_CINE_DUBBING : BS_BASE_DATA
{
	public string				dubbingPath					{ get ; private set ; }
	public string				soundManDubbing				{ get ; private set ; }
	public int					subtitleLoc					{ get ; private set ; }

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		dubbingPath					= ReadString(reader) ;
		soundManDubbing				= ReadString(reader) ;
		subtitleLoc					= ReadInt(reader) ;
		return true ;
	}
}
