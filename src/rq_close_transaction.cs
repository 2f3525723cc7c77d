/// <summary>
/// Closes a transaction with the store's result code; it has no reply.
/// </summary>
public class rq_close_transaction : XProtocol
{
	public int tranid;
	public sbyte resultcode;

	public rq_close_transaction() { m_Protocol = (int)EProtocol.RQ_CLOSE_TRANSACTION; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref tranid);
		Sync(ref resultcode);
		SyncEnd(true);
	}
}
