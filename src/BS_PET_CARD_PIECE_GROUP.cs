/// <summary>
/// Soul card piece group record (PetCardPieceGroup.bytes): the card its pieces make, in the order
/// card hunting shows the groups.
/// </summary>
public sealed class BS_PET_CARD_PIECE_GROUP : BS_BASE_DATA
{
	public int			groupNameLoc				{ get ; private set ; }
	public int			petCardIndex				{ get ; private set ; }

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;

		groupNameLoc				= ReadInt(reader) ;
		petCardIndex				= ReadInt(reader) ;

		return true ;
	}
}
