/// <summary>
/// Sets m_Protocol to RS_EQUIP_UPDATE and syncs five ints: result, view, the equip item ID and
/// slot, then closeItemID. It carries no charID.
/// </summary>
public class rs_equip_update : XProtocol
{
	public int result;
	public int view;
	public int equipItemID;
	public int equipSlot;
	public int closeItemID;

	public rs_equip_update() { m_Protocol = (int)EProtocol.RS_EQUIP_UPDATE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref result);
		Sync(ref view);
		Sync(ref equipItemID);
		Sync(ref equipSlot);
		Sync(ref closeItemID);
		SyncEnd(true);
	}
}
