/// <summary>
/// Sets m_Protocol to RQ_EQUIP_EXCHANGE_UPDATE and syncs six ints by ref: view and charID, then an
/// item ID and slot pair for each of two equips.
/// </summary>
public class rq_equip_exchange_update : XProtocol
{
	public int view;
	public int charID;
	public int firstEquipItemID;
	public int firstEquipSlot;
	public int secondEquipItemID;
	public int secondEquipSlot;

	public rq_equip_exchange_update() { m_Protocol = (int)EProtocol.RQ_EQUIP_EXCHANGE_UPDATE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref view);
		Sync(ref charID);
		Sync(ref firstEquipItemID);
		Sync(ref firstEquipSlot);
		Sync(ref secondEquipItemID);
		Sync(ref secondEquipSlot);
		SyncEnd(true);
	}
}
