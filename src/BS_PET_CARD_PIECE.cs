/// <summary>
/// Soul card piece record (PetCardPiece.bytes): piece pieceNumber (1 to 6) of a piece group, which
/// combine into the soul card petCardIndex.
/// </summary>
public sealed class BS_PET_CARD_PIECE : BS_BASE_DATA
{
	public int			pieceNameLoc				{ get ; private set ; }
	public int			pieceGroupIndex				{ get ; private set ; }
	public int			pieceNumber					{ get ; private set ; }
	public int			petCardIndex				{ get ; private set ; }
	public int			resPieceIndex				{ get ; private set ; }

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;

		pieceNameLoc				= ReadInt(reader) ;
		pieceGroupIndex				= ReadInt(reader) ;
		pieceNumber					= ReadInt(reader) ;
		petCardIndex				= ReadInt(reader) ;
		resPieceIndex				= ReadInt(reader) ;

		return true ;
	}
}
