/// <summary>
/// Asks for the store's billing key, answered by rs_inappcode.
/// </summary>
public class rq_inappcode : XProtocol
{

	public rq_inappcode() { m_Protocol = (int)EProtocol.RQ_INAPPCODE; }

	public override void Sync() 
	{
		SyncBegin(true);
		SyncEnd(true);
	}
}
