/*
 * Sets m_Protocol to RS_CHAR_CREATE and syncs an int result and the scalar character fields first,
 * then nine item lists. Every field goes by ref between SyncBegin and SyncEnd.
 */
using System.Collections.Generic;

public class rs_char_create : XProtocol
{
    public int result;
    public int charID;
    public int level;
    public long exp;
    /// <summary>
    /// classType and gender are sbytes here, while rq_char_create sends classType as an int, so the
    /// two classes reach different Sync overloads.
    /// </summary>
    public sbyte classType;
    public int slot;
    public sbyte gender;
    public int skillPoint;
    public int energy;
    /// <summary>
    /// These lists start null, and nothing here keeps their lengths equal; itemExp and
    /// itemCreateTime hold longs and the rest hold ints.
    /// </summary>
    public List<int> view;
    public List<int> itemID;
    public List<int> itemIndex;
    public List<int> itemEquipSlot;
    public List<int> itemLevel;
    public List<long> itemExp;
    public List<int> itemAmount;
    public List<int> elementType;
    public List<long> itemCreateTime;

    public rs_char_create() { m_Protocol = (int)EProtocol.RS_CHAR_CREATE; }

    public override void Sync()
    {
        SyncBegin(true);
        Sync(ref result);
        Sync(ref charID);
        Sync(ref level);
        Sync(ref exp);
        Sync(ref classType);
        Sync(ref slot);
        Sync(ref gender);
        Sync(ref skillPoint);
        Sync(ref energy);
        Sync(ref view);
        Sync(ref itemID);
        Sync(ref itemIndex);
        Sync(ref itemEquipSlot);
        Sync(ref itemLevel);
        Sync(ref itemExp);
        Sync(ref itemAmount);
        Sync(ref elementType);
        Sync(ref itemCreateTime);
        SyncEnd(true);
    }
}
