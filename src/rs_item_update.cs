/*
 * Sets m_Protocol to RS_ITEM_UPDATE and syncs an int view followed by six lists: five of ints, and
 * itemExp of longs.
 */
using System.Collections.Generic;

public class rs_item_update : XProtocol
{
	public int view;
	/// <summary>
	/// These lists start null, and their lengths are not kept equal here.
	/// </summary>
	public List<int> itemID;
	public List<int> itemIndex;
	public List<int> itemEquipSlot;
	public List<int> itemAmount;
	public List<int> itemLevel;
	public List<long> itemExp;

	public rs_item_update() { m_Protocol = (int)EProtocol.RS_ITEM_UPDATE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref view);
		Sync(ref itemID);
		Sync(ref itemIndex);
		Sync(ref itemEquipSlot);
		Sync(ref itemAmount);
		Sync(ref itemLevel);
		Sync(ref itemExp);
		SyncEnd(true);
	}
}
