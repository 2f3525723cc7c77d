/*
 * Sets m_Protocol to RS_SPOT_REJOIN and syncs result, a long charSerial, spotIndex and a long
 * helpUserSerial, then two int lists.
 */
using System.Collections.Generic;
public class rs_spot_rejoin : XProtocol
{
    public int result;
    public long charSerial;
    public int spotIndex;
    public long helpUserSerial;
    public List<int> battleID;
    /// <summary>
    /// Fields sync in declaration order, so the byte stageCount falls between the two lists.
    /// </summary>
    public byte stageCount;
    public List<int> vecBuffRate;

    public rs_spot_rejoin() { m_Protocol = (int)EProtocol.RS_SPOT_REJOIN; }

    public override void Sync()
    {
        SyncBegin(true);
        Sync(ref result);
        Sync(ref charSerial);
        Sync(ref spotIndex);
        Sync(ref helpUserSerial);
        Sync(ref battleID);
        Sync(ref stageCount);
        Sync(ref vecBuffRate);
        SyncEnd(true);
    }
}
