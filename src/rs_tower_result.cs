/*
 * Sets m_Protocol to RS_TOWER_RESULT and syncs an int endtype, then two int lists,
 * rewardItemPostIndex and rewardItemCount.
 */
using System.Collections.Generic;

public class rs_tower_result : XProtocol
{
    public int endtype;
    /// <summary>
    /// This list starts null, and its length is not tied to rewardItemCount here.
    /// </summary>
    public List<int> rewardItemPostIndex;
    public List<int> rewardItemCount;

    public rs_tower_result() { m_Protocol = (int)EProtocol.RS_TOWER_RESULT; }

    public override void Sync()
    {
        SyncBegin(true);
        Sync(ref endtype);
        Sync(ref rewardItemPostIndex);
        Sync(ref rewardItemCount);
        SyncEnd(true);
    }
}
