/// <summary>
/// New mail notice with an empty body.
/// </summary>
public class rs_new_post : XProtocol
{

	public rs_new_post() { m_Protocol = (int)EProtocol.RS_NEW_POST; }

	public override void Sync() 
	{
		SyncBegin(true);
		SyncEnd(true);
	}
}
