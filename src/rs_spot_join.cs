/*
 * Sets m_Protocol to RS_SPOT_JOIN and syncs an int spotIndex and two longs, then two int lists,
 * battleID and vecBuffRate.
 */
using System.Collections.Generic;

public class rs_spot_join : XProtocol
{
    public int spotIndex;
    public long helperUserSerial;
    public long remainHelpTime;
    /// <summary>
    /// Both lists start null; battleID is a list here but a single int in rs_tower_join.
    /// </summary>
    public List<int> battleID;
    public List<int> vecBuffRate;

    public rs_spot_join() { m_Protocol = (int)EProtocol.RS_SPOT_JOIN; }

    public override void Sync()
    {
        SyncBegin(true);
        Sync(ref spotIndex);
        Sync(ref helperUserSerial);
        Sync(ref remainHelpTime);
        Sync(ref battleID);
        Sync(ref vecBuffRate);
        SyncEnd(true);
    }
}
