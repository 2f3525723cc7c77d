/// <summary>
/// Sets m_Protocol to RS_EQUIP_EXCHANGE_UPDATE and syncs six ints: result and view, then the item
/// ID and slot pairs for two equips. Unlike rq_equip_exchange_update, it carries no charID.
/// </summary>
public class rs_equip_exchange_update : XProtocol
{
	public int result;
	public int view;
	public int firstEquipItemID;
	public int firstEquipSlot;
	public int secondEquipItemID;
	public int secondEquipSlot;

	public rs_equip_exchange_update() { m_Protocol = (int)EProtocol.RS_EQUIP_EXCHANGE_UPDATE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref result);
		Sync(ref view);
		Sync(ref firstEquipItemID);
		Sync(ref firstEquipSlot);
		Sync(ref secondEquipItemID);
		Sync(ref secondEquipSlot);
		SyncEnd(true);
	}
}
