/// <summary>
/// Soul card art record (ResPetcard.bytes): the normal (1) and final (2) icon and card images.
/// </summary>
public sealed class BS_RES_PET_CARD : BS_BASE_DATA
{
	//------------------------------------------------------------------------------
	// variable & property
	//------------------------------------------------------------------------------
	public string		petIconPath					{ get ; private set ; }
	/// <summary>
	/// Icon files 1 and 2 follow petIconPath; the card fields repeat this path-then-two-files
	/// layout.
	/// </summary>
	public string		petIconFile1				{ get ; private set ; }
	public string		petIconFile2				{ get ; private set ; }
	public string		petCardPath					{ get ; private set ; }
	/// <summary>
	/// petCardFile1 is the normal card image and petCardFile2 the final one, as with the icons.
	/// </summary>
	public string		petCardFile1				{ get ; private set ; }
	public string		petCardFile2				{ get ; private set ; }

	//------------------------------------------------------------------------------
	// method
	//------------------------------------------------------------------------------
	public override bool Read(TextAssetReader reader)
	{
		// Load runs first, then the six strings in declaration order, which is the file's column
		// order.
		Load(reader) ;

		petIconPath					= ReadString(reader) ;
		petIconFile1				= ReadString(reader) ;
		petIconFile2				= ReadString(reader) ;
		petCardPath					= ReadString(reader) ;
		petCardFile1				= ReadString(reader) ;
		petCardFile2				= ReadString(reader) ;

		// Always true; the strings are stored without checks.
		return true ;
	}
}
