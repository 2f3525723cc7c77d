/*
 * Sets m_Protocol to RS_PVP_BATTLE_MATCHED and syncs an int matchid and a byte slot, then a list
 * of bytes named charoders.
 */
using System.Collections.Generic;

public class rs_pvp_battle_matched : XProtocol
{
    public int matchid;
    public byte slot;
    public List<byte> charoders;

    public rs_pvp_battle_matched() { m_Protocol = (int)EProtocol.RS_PVP_BATTLE_MATCHED; }

    public override void Sync()
    {
        SyncBegin(true);
        Sync(ref matchid);
        Sync(ref slot);
        Sync(ref charoders);
        SyncEnd(true);
    }
}
