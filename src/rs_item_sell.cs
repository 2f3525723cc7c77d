/// <summary>
/// Sets m_Protocol to RS_ITEM_SELL and syncs four ints, result first, then a long curGold.
/// curSellItemAmount is an int here, while rq_item_sell sends a uint.
/// </summary>
public class rs_item_sell : XProtocol
{
	public int result;
	public int view;
	public int sellItemID;
	public int curSellItemAmount;
	public long curGold;

	public rs_item_sell() { m_Protocol = (int)EProtocol.RS_ITEM_SELL; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref result);
		Sync(ref view);
		Sync(ref sellItemID);
		Sync(ref curSellItemAmount);
		Sync(ref curGold);
		SyncEnd(true);
	}
}
