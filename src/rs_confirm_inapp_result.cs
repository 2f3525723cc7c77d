/// <summary>
/// Outcome of a receipt check: 0 granted, 1 invalid transaction, 2 invalid item.
/// </summary>
public class rs_confirm_inapp_result : XProtocol
{
	public int result;
	public int gemcount;
	public string itemcode;
	public string marketpid;

	public rs_confirm_inapp_result() { m_Protocol = (int)EProtocol.RS_CONFIRM_INAPP_RESULT; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref result);
		Sync(ref gemcount);
		Sync(ref itemcode);
		Sync(ref marketpid);
		SyncEnd(true);
	}
}
