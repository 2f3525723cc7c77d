/*
 * Sets m_Protocol to RS_TOWER_JOIN and syncs three ints, towerIndex, spotIndex and a single
 * battleID, then an int list vecBuffRate.
 */
using System.Collections.Generic;

public class rs_tower_join : XProtocol
{
    public int towerIndex;
    public int spotIndex;
    public int battleID;
    public List<int> vecBuffRate;

    public rs_tower_join() { m_Protocol = (int)EProtocol.RS_TOWER_JOIN; }

    public override void Sync()
    {
        SyncBegin(true);
        Sync(ref towerIndex);
        Sync(ref spotIndex);
        Sync(ref battleID);
        Sync(ref vecBuffRate);
        SyncEnd(true);
    }
}
