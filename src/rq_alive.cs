/// <summary>
/// Sets m_Protocol to RQ_ALIVE; Sync brackets no fields between SyncBegin and SyncEnd.
/// </summary>
public class rq_alive : XProtocol
{

	public rq_alive() { m_Protocol = (int)EProtocol.RQ_ALIVE; }

	public override void Sync() 
	{
		SyncBegin(true);
		SyncEnd(true);
	}
}
