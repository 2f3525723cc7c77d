/// <summary>
/// Soul card piece art record (ResPetCardPiece.bytes).
/// </summary>
public sealed class BS_RES_PET_CARD_PIECE : BS_BASE_DATA
{
	public string		iconPath					{ get ; private set ; }
	public string		iconFile					{ get ; private set ; }

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;

		iconPath					= ReadString(reader) ;
		iconFile					= ReadString(reader) ;

		return true ;
	}
}
