/// <summary>
/// Sets m_Protocol to RQ_USER_UPDATE; Sync brackets no fields between SyncBegin and SyncEnd.
/// </summary>
public class rq_user_update : XProtocol
{

	public rq_user_update() { m_Protocol = (int)EProtocol.RQ_USER_UPDATE; }

	public override void Sync() 
	{
		SyncBegin(true);
		SyncEnd(true);
	}
}
