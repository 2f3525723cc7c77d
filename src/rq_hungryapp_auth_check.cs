/// <summary>
/// Asks whether the partner site linked this account.
/// </summary>
public class rq_hungryapp_auth_check : XProtocol
{

	public rq_hungryapp_auth_check() { m_Protocol = (int)EProtocol.RQ_HUNGRYAPP_AUTH_CHECK; }

	public override void Sync() 
	{
		SyncBegin(true);
		SyncEnd(true);
	}
}
