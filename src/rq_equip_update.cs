/// <summary>
/// Sets m_Protocol to RQ_EQUIP_UPDATE and syncs five ints by ref: view and charID, an equip item ID
/// with its slot, then closeItemID.
/// </summary>
public class rq_equip_update : XProtocol
{
	public int view;
	public int charID;
	public int equipItemID;
	public int equipSlot;
	public int closeItemID;

	public rq_equip_update() { m_Protocol = (int)EProtocol.RQ_EQUIP_UPDATE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref view);
		Sync(ref charID);
		Sync(ref equipItemID);
		Sync(ref equipSlot);
		Sync(ref closeItemID);
		SyncEnd(true);
	}
}
