/// <summary>
/// Relogin notice with an empty body.
/// </summary>
public class rs_relogin : XProtocol
{

	public rs_relogin() { m_Protocol = (int)EProtocol.RS_RELOGIN; }

	public override void Sync() 
	{
		SyncBegin(true);
		SyncEnd(true);
	}
}
