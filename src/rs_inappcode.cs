/// <summary>
/// The store's billing key.
/// </summary>
public class rs_inappcode : XProtocol
{
	public string inappcode;

	public rs_inappcode() { m_Protocol = (int)EProtocol.RS_INAPPCODE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref inappcode);
		SyncEnd(true);
	}
}
