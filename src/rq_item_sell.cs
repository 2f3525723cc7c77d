/// <summary>
/// Sets m_Protocol to RQ_ITEM_SELL and syncs an int view and item ID, then a uint amount, by ref.
/// </summary>
public class rq_item_sell : XProtocol
{
	public int view;
	public int sellItemID;
	public uint sellItemAmount;

	public rq_item_sell() { m_Protocol = (int)EProtocol.RQ_ITEM_SELL; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref view);
		Sync(ref sellItemID);
		Sync(ref sellItemAmount);
		SyncEnd(true);
	}
}
