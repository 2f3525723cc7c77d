/// <summary>
/// Session token pushed by the server after login.
/// </summary>
public class rs_access_token : XProtocol
{
	public string token;

	public rs_access_token() { m_Protocol = (int)EProtocol.RS_ACCESS_TOKEN; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref token);
		SyncEnd(true);
	}
}
