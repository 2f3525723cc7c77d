/*
 * Sets m_Protocol to RS_OPEN_CHAR_SLOT and syncs three ints, slotIndex and two counts, then two
 * int lists, itemIndex and itemCount.
 */
using System.Collections.Generic;

public class rs_open_char_slot : XProtocol
{
    public int slotIndex;
    public int invenItemCount;
    public int petCardCount;
    /// <summary>
    /// Both lists start null, and their lengths are not tied together here.
    /// </summary>
    public List<int> itemIndex;
    public List<int> itemCount;

    public rs_open_char_slot() { m_Protocol = (int)EProtocol.RS_OPEN_CHAR_SLOT; }

    public override void Sync()
    {
        SyncBegin(true);
        Sync(ref slotIndex);
        Sync(ref invenItemCount);
        Sync(ref petCardCount);
        Sync(ref itemIndex);
        Sync(ref itemCount);
        SyncEnd(true);
    }
}
