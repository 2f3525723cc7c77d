/// <summary>
/// Receipt verification notice with an empty body.
/// </summary>
public class rs_verify_iap_receipt : XProtocol
{

	public rs_verify_iap_receipt() { m_Protocol = (int)EProtocol.RS_VERIFY_IAP_RECEIPT; }

	public override void Sync() 
	{
		SyncBegin(true);
		SyncEnd(true);
	}
}
