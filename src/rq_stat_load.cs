/// <summary>
/// Sets m_Protocol to RQ_STAT_LOAD; Sync brackets no fields between SyncBegin and SyncEnd.
/// </summary>
public class rq_stat_load : XProtocol
{

	public rq_stat_load() { m_Protocol = (int)EProtocol.RQ_STAT_LOAD; }

	public override void Sync() 
	{
		SyncBegin(true);
		SyncEnd(true);
	}
}
