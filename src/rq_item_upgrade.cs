/// <summary>
/// Sets m_Protocol to RQ_ITEM_UPGRADE and syncs charID, a view and item ID for the upgraded item,
/// the same pair for the material, then a uint material count.
/// </summary>
public class rq_item_upgrade : XProtocol
{
	public int charID;
	public int upgradeItemView;
	public int upgradeItemID;
	public int materialItemView;
	public int materialItemID;
	public uint materialItemCount;

	public rq_item_upgrade() { m_Protocol = (int)EProtocol.RQ_ITEM_UPGRADE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref charID);
		Sync(ref upgradeItemView);
		Sync(ref upgradeItemID);
		Sync(ref materialItemView);
		Sync(ref materialItemID);
		Sync(ref materialItemCount);
		SyncEnd(true);
	}
}
