/// <summary>
/// Sets m_Protocol to RQ_ITEM_CREATE and syncs three ints by ref, in the order view, itemIndex,
/// charID.
/// </summary>
public class rq_item_create : XProtocol
{
	public int view;
	public int itemIndex;
	public int charID;

	public rq_item_create() { m_Protocol = (int)EProtocol.RQ_ITEM_CREATE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref view);
		Sync(ref itemIndex);
		Sync(ref charID);
		SyncEnd(true);
	}
}
