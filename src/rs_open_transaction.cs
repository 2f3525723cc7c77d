/// <summary>
/// Opens a cash purchase: the transaction id and the store's product id.
/// </summary>
public class rs_open_transaction : XProtocol
{
	public int tranid;
	public string marketpid;

	public rs_open_transaction() { m_Protocol = (int)EProtocol.RS_OPEN_TRANSACTION; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref tranid);
		Sync(ref marketpid);
		SyncEnd(true);
	}
}
