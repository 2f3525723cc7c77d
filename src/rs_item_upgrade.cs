/// <summary>
/// Sets m_Protocol to RS_ITEM_UPGRADE and syncs the upgraded item's view, ID, level and long exp,
/// then the material's view, ID and count. materialItemCount is an int here but a uint in
/// rq_item_upgrade.
/// </summary>
public class rs_item_upgrade : XProtocol
{
	public int upgradeItemView;
	public int upgradeItemID;
	public int upgradeItemLevel;
	public long upgradeItemExp;
	public int materialItemView;
	public int materialItemID;
	public int materialItemCount;

	public rs_item_upgrade() { m_Protocol = (int)EProtocol.RS_ITEM_UPGRADE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref upgradeItemView);
		Sync(ref upgradeItemID);
		Sync(ref upgradeItemLevel);
		Sync(ref upgradeItemExp);
		Sync(ref materialItemView);
		Sync(ref materialItemID);
		Sync(ref materialItemCount);
		SyncEnd(true);
	}
}
