/// <summary>
/// Sets m_Protocol to RS_ITEM_CHANGED and syncs three ints by ref: view, itemID and itemAmount.
/// </summary>
public class rs_item_changed : XProtocol
{
	public int view;
	public int itemID;
	public int itemAmount;

	public rs_item_changed() { m_Protocol = (int)EProtocol.RS_ITEM_CHANGED; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref view);
		Sync(ref itemID);
		Sync(ref itemAmount);
		SyncEnd(true);
	}
}
