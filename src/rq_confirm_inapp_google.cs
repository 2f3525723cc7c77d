/// <summary>
/// A store receipt for an open transaction, to be checked by the server.
/// </summary>
public class rq_confirm_inapp_google : XProtocol
{
	public sbyte market;
	public int tranid;
	public string marketpid;
	public string receipt;
	public string signature;

	public rq_confirm_inapp_google() { m_Protocol = (int)EProtocol.RQ_CONFIRM_INAPP_GOOGLE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref market);
		Sync(ref tranid);
		Sync(ref marketpid);
		Sync(ref receipt);
		Sync(ref signature);
		SyncEnd(true);
	}
}
