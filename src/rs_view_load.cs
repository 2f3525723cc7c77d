/*
 * Sets m_Protocol to RS_VIEW_LOAD and syncs two ints, view and charID, then eight lists: six of
 * ints, and itemExp and itemCreateTime of longs.
 */
using System.Collections.Generic;

public class rs_view_load : XProtocol
{
    public int view;
    public int charID;
    public List<int> itemID;
    public List<int> itemIndex;
    public List<int> itemEquipSlot;
    public List<int> itemAmount;
    /// <summary>
    /// Here elementType and itemAmount come before itemLevel and itemExp, while rs_char_create
    /// syncs itemLevel and itemExp first, so the two list orders differ.
    /// </summary>
    public List<int> elementType;
    public List<int> itemLevel;
    public List<long> itemExp;
    public List<long> itemCreateTime;

    public rs_view_load() { m_Protocol = (int)EProtocol.RS_VIEW_LOAD; }

    public override void Sync()
    {
        SyncBegin(true);
        Sync(ref view);
        Sync(ref charID);
        Sync(ref itemID);
        Sync(ref itemIndex);
        Sync(ref itemEquipSlot);
        Sync(ref itemAmount);
        Sync(ref elementType);
        Sync(ref itemLevel);
        Sync(ref itemExp);
        Sync(ref itemCreateTime);
        SyncEnd(true);
    }
}
