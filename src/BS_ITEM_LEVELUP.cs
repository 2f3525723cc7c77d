/// <summary>
/// Per level values of equipment (ItemLevelup.bytes; index = level): experience to the next
/// level and reinforce gold, one column per growth type (type 1 first).
/// </summary>
public sealed class BS_ITEM_LEVELUP : BS_BASE_DATA
{
	public const int ITEM_TYPE_COUNT = 3;

	public long[]				itemLVupExp					{ get ; private set ; }
	public int[]				itemLVupGold				{ get ; private set ; }

	public BS_ITEM_LEVELUP()
	{
		itemLVupExp					= new long[ITEM_TYPE_COUNT];
		itemLVupGold				= new int[ITEM_TYPE_COUNT];
	}

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		for (int i = 0; i < ITEM_TYPE_COUNT; ++i)
			itemLVupExp[i]			= ReadInt64(reader) ;
		for (int i = 0; i < ITEM_TYPE_COUNT; ++i)
			itemLVupGold[i]			= ReadInt(reader) ;
		return true ;
	}
}
