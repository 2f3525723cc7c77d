/// <summary>
/// Sets m_Protocol to RS_FORMAL_LOAD; Sync brackets no fields between SyncBegin and SyncEnd.
/// </summary>
public class rs_formal_load : XProtocol
{

	public rs_formal_load() { m_Protocol = (int)EProtocol.RS_FORMAL_LOAD; }

	public override void Sync() 
	{
		SyncBegin(true);
		SyncEnd(true);
	}
}
