/// <summary>
/// Partner site link state: 1 when linked.
/// </summary>
public class rs_hungryapp_auth_check : XProtocol
{
	public int result;

	public rs_hungryapp_auth_check() { m_Protocol = (int)EProtocol.RS_HUNGRYAPP_AUTH_CHECK; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref result);
		SyncEnd(true);
	}
}
