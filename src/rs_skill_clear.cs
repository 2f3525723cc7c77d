/// <summary>
/// Sets m_Protocol to RS_SKILL_CLEAR and syncs two ints by ref, result then skillPoint.
/// </summary>
public class rs_skill_clear : XProtocol
{
	public int result;
	public int skillPoint;

	public rs_skill_clear() { m_Protocol = (int)EProtocol.RS_SKILL_CLEAR; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref result);
		Sync(ref skillPoint);
		SyncEnd(true);
	}
}
