/// <summary>
/// Sets m_Protocol to RQ_SKILL_CLEAR and syncs the single int charID by ref.
/// </summary>
public class rq_skill_clear : XProtocol
{
	public int charID;

	public rq_skill_clear() { m_Protocol = (int)EProtocol.RQ_SKILL_CLEAR; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref charID);
		SyncEnd(true);
	}
}
