/*
 * Sets m_Protocol to RS_STAT_LOAD and syncs one field, a list of strings named formal.
 */
using System.Collections.Generic;

public class rs_stat_load : XProtocol
{
    public List<string> formal;

    public rs_stat_load() { m_Protocol = (int)EProtocol.RS_STAT_LOAD; }

    public override void Sync()
    {
        SyncBegin(true);
        Sync(ref formal);
        SyncEnd(true);
    }
}
