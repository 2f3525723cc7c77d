/// <summary>
/// Sets m_Protocol to RQ_CHAR_ALL_DELETE; Sync brackets no fields between SyncBegin and SyncEnd.
/// </summary>
public class rq_char_all_delete : XProtocol
{

	public rq_char_all_delete() { m_Protocol = (int)EProtocol.RQ_CHAR_ALL_DELETE; }

	public override void Sync() 
	{
		SyncBegin(true);
		SyncEnd(true);
	}
}
