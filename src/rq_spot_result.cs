/// <summary>
/// Sets m_Protocol to RQ_SPOT_RESULT and syncs a leading sbyte endType, then the same fields in the
/// same order as rq_spot_dead: an sbyte, three helper-monster ints, turnCount, ComboUseCount and
/// maxComboStep.
/// </summary>
public class rq_spot_result : XProtocol
{
	public sbyte endType;
	public sbyte helperMonsterUse;
	public int helperMonsterIndex;
	public int helperMonsterLevel;
	public int helperMonsterElementType;
	public int turnCount;
	public int ComboUseCount;
	public int maxComboStep;

	public rq_spot_result() { m_Protocol = (int)EProtocol.RQ_SPOT_RESULT; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref endType);
		Sync(ref helperMonsterUse);
		Sync(ref helperMonsterIndex);
		Sync(ref helperMonsterLevel);
		Sync(ref helperMonsterElementType);
		Sync(ref turnCount);
		Sync(ref ComboUseCount);
		Sync(ref maxComboStep);
		SyncEnd(true);
	}
}
