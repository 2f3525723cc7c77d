/// <summary>
/// Sets m_Protocol to RQ_CHAR_SELECT and syncs the single int charID by ref.
/// </summary>
public class rq_char_select : XProtocol
{
	public int charID;

	public rq_char_select() { m_Protocol = (int)EProtocol.RQ_CHAR_SELECT; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref charID);
		SyncEnd(true);
	}
}
