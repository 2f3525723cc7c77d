/// <summary>
/// Sets m_Protocol to RS_ALIVE; Sync brackets no fields between SyncBegin and SyncEnd.
/// </summary>
public class rs_alive : XProtocol
{

	public rs_alive() { m_Protocol = (int)EProtocol.RS_ALIVE; }

	public override void Sync() 
	{
		SyncBegin(true);
		SyncEnd(true);
	}
}
