/// <summary>
/// Sets m_Protocol to RQ_TOWER_RESULT and syncs an sbyte endType followed by three ints, turnCount,
/// ComboUseCount and maxComboStep, all by ref.
/// </summary>
public class rq_tower_result : XProtocol
{
	public sbyte endType;
	public int turnCount;
	public int ComboUseCount;
	public int maxComboStep;

	public rq_tower_result() { m_Protocol = (int)EProtocol.RQ_TOWER_RESULT; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref endType);
		Sync(ref turnCount);
		Sync(ref ComboUseCount);
		Sync(ref maxComboStep);
		SyncEnd(true);
	}
}
