/// <summary>
/// Sets m_Protocol to RS_ITEM_USE and syncs charID, view, itemID, itemIndex and itemAmount, then
/// dia, gold, ruby, energy and friendPoint. gold is the only long; all other fields are ints.
/// </summary>
public class rs_item_use : XProtocol
{
	public int charID;
	public int view;
	public int itemID;
	public int itemIndex;
	public int itemAmount;
	public int dia;
	public long gold;
	public int ruby;
	public int energy;
	public int friendPoint;

	public rs_item_use() { m_Protocol = (int)EProtocol.RS_ITEM_USE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref charID);
		Sync(ref view);
		Sync(ref itemID);
		Sync(ref itemIndex);
		Sync(ref itemAmount);
		Sync(ref dia);
		Sync(ref gold);
		Sync(ref ruby);
		Sync(ref energy);
		Sync(ref friendPoint);
		SyncEnd(true);
	}
}
