/// <summary>
/// Sets m_Protocol to RQ_CHAR_UPDATE and syncs the single int charID by ref.
/// </summary>
public class rq_char_update : XProtocol
{
	public int charID;

	public rq_char_update() { m_Protocol = (int)EProtocol.RQ_CHAR_UPDATE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref charID);
		SyncEnd(true);
	}
}
