/// <summary>
/// Collection book group record (ItemCollection.bytes): a titled group of equipment (ItemInfo rows), listed as
/// "/"-separated indexes; every element shows the same groups.
/// </summary>
public sealed class BS_ITEM_COLLECTION : BS_BASE_DATA
{
	public int			groupNameLoc				{ get ; private set ; }
	public int[]		cardIndexes					{ get ; private set ; }

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;

		groupNameLoc				= ReadInt(reader) ;
		cardIndexes					= GetArrayInt(ReadString(reader)) ;

		return true ;
	}
}
