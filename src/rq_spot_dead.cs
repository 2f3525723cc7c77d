/// <summary>
/// Sets m_Protocol to RQ_SPOT_DEAD and syncs an sbyte helperMonsterUse and three helper-monster
/// ints, then turnCount, ComboUseCount and maxComboStep, all by ref.
/// </summary>
public class rq_spot_dead : XProtocol
{
	public sbyte helperMonsterUse;
	public int helperMonsterIndex;
	public int helperMonsterLevel;
	public int helperMonsterElementType;
	public int turnCount;
	public int ComboUseCount;
	public int maxComboStep;

	public rq_spot_dead() { m_Protocol = (int)EProtocol.RQ_SPOT_DEAD; }

	public override void Sync() 
	{
		SyncBegin(true);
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
