/*
 * Sets m_Protocol to RS_CHAR_LOAD and syncs eleven lists and no scalars, in declaration order,
 * between SyncBegin and SyncEnd.
 */
using System.Collections.Generic;

public class rs_char_load : XProtocol
{
    /// <summary>
    /// All lists start null, and this class does not enforce equal lengths across them.
    /// </summary>
    public List<int> charID;
    public List<int> level;
    public List<int> skillPoint;
    public List<int> energy;
    /// <summary>
    /// exp is a list of longs, and classType and gender are lists of sbytes, so each goes through
    /// its own List overload of Sync.
    /// </summary>
    public List<long> exp;
    public List<sbyte> classType;
    public List<sbyte> gender;
    public List<int> addStatAtk;
    public List<int> addStatDef;
    public List<int> addStatHp;
    public List<int> addStatMp;

    public rs_char_load() { m_Protocol = (int)EProtocol.RS_CHAR_LOAD; }

    public override void Sync()
    {
        SyncBegin(true);
        Sync(ref charID);
        Sync(ref level);
        Sync(ref skillPoint);
        Sync(ref energy);
        Sync(ref exp);
        Sync(ref classType);
        Sync(ref gender);
        Sync(ref addStatAtk);
        Sync(ref addStatDef);
        Sync(ref addStatHp);
        Sync(ref addStatMp);
        SyncEnd(true);
    }
}
