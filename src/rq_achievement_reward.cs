/// <summary>
/// Sets m_Protocol to RQ_ACHIEVEMENT_REWARD, then Sync passes a long, an int and a long by ref
/// between SyncBegin and SyncEnd.
/// </summary>
public class rq_achievement_reward : XProtocol
{
	public long rewardId;
	public int param;
	public long itemSerial;

	public rq_achievement_reward() { m_Protocol = (int)EProtocol.RQ_ACHIEVEMENT_REWARD; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref rewardId);
		Sync(ref param);
		Sync(ref itemSerial);
		SyncEnd(true);
	}
}
