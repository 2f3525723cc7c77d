/// <summary>
/// Sets m_Protocol to RQ_CHAR_LOAD; Sync brackets no fields between SyncBegin and SyncEnd.
/// </summary>
public class rq_char_load : XProtocol
{

	public rq_char_load() { m_Protocol = (int)EProtocol.RQ_CHAR_LOAD; }

	public override void Sync() 
	{
		SyncBegin(true);
		SyncEnd(true);
	}
}
