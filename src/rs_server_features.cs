/// <summary>
/// Server feature notice with an empty body.
/// </summary>
public class rs_server_features : XProtocol
{

	public rs_server_features() { m_Protocol = (int)EProtocol.RS_SERVER_FEATURES; }

	public override void Sync() 
	{
		SyncBegin(true);
		SyncEnd(true);
	}
}
