/// <summary>
/// Sets m_Protocol to RS_ITEM_CREATE and syncs five ints, a long itemExp, an int element type, a
/// long itemCreateTime and a trailing byte isNew, each through the Sync overload for its type.
/// </summary>
public class rs_item_create : XProtocol
{
	public int view;
	public int itemID;
	public int itemIndex;
	public int itemAmount;
	public int itemLevel;
	public long itemExp;
	public int itemElementType;
	public long itemCreateTime;
	public byte isNew;

	public rs_item_create() { m_Protocol = (int)EProtocol.RS_ITEM_CREATE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref view);
		Sync(ref itemID);
		Sync(ref itemIndex);
		Sync(ref itemAmount);
		Sync(ref itemLevel);
		Sync(ref itemExp);
		Sync(ref itemElementType);
		Sync(ref itemCreateTime);
		Sync(ref isNew);
		SyncEnd(true);
	}
}
