/// <summary>
/// The checked purchase data that the store consumes.
/// </summary>
public class rs_confirm_inapp_google : XProtocol
{
	public string signeddata;

	public rs_confirm_inapp_google() { m_Protocol = (int)EProtocol.RS_CONFIRM_INAPP_GOOGLE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref signeddata);
		SyncEnd(true);
	}
}
