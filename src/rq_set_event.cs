/// <summary>
/// Sets m_Protocol to RQ_SET_EVENT and syncs the single int eventId by ref.
/// </summary>
public class rq_set_event : XProtocol
{
	public int eventId;

	public rq_set_event() { m_Protocol = (int)EProtocol.RQ_SET_EVENT; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref eventId);
		SyncEnd(true);
	}
}
