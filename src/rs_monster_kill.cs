/*
 * Sets m_Protocol to RS_MONSTER_KILL and syncs an int charID, two longs for reward exp and gold,
 * then three int lists of reward IDs.
 */
using System.Collections.Generic;

public class rs_monster_kill : XProtocol
{
    public int charID;
    public long rewardExp;
    public long rewardGold;
    /// <summary>
    /// These lists start null until assigned.
    /// </summary>
    public List<int> rewardItemID;
    public List<int> rewardPetID;
    public List<int> rewardPieceID;

    public rs_monster_kill() { m_Protocol = (int)EProtocol.RS_MONSTER_KILL; }

    public override void Sync()
    {
        SyncBegin(true);
        Sync(ref charID);
        Sync(ref rewardExp);
        Sync(ref rewardGold);
        Sync(ref rewardItemID);
        Sync(ref rewardPetID);
        Sync(ref rewardPieceID);
        SyncEnd(true);
    }
}
