/// <summary>
/// Sets m_Protocol to RQ_ITEM_USE and syncs three ints by ref: charID, view, itemID.
/// </summary>
public class rq_item_use : XProtocol
{
	public int charID;
	public int view;
	public int itemID;

	public rq_item_use() { m_Protocol = (int)EProtocol.RQ_ITEM_USE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref charID);
		Sync(ref view);
		Sync(ref itemID);
		SyncEnd(true);
	}
}
