/// <summary>
/// Sets m_Protocol to RQ_FORMAL_LOAD; Sync brackets no fields between SyncBegin and SyncEnd.
/// </summary>
public class rq_formal_load : XProtocol
{

	public rq_formal_load() { m_Protocol = (int)EProtocol.RQ_FORMAL_LOAD; }

	public override void Sync() 
	{
		SyncBegin(true);
		SyncEnd(true);
	}
}
