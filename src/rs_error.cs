/// <summary>
/// Sets m_Protocol to RS_ERROR and syncs two ints, cmd and param, then a string message.
/// </summary>
public class rs_error : XProtocol
{
	public int cmd;
	public int param;
	public string message;

	public rs_error() { m_Protocol = (int)EProtocol.RS_ERROR; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref cmd);
		Sync(ref param);
		Sync(ref message);
		SyncEnd(true);
	}
}
