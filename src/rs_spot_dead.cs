/// <summary>
/// Sets m_Protocol to RS_SPOT_DEAD; Sync brackets no fields between SyncBegin and SyncEnd.
/// </summary>
public class rs_spot_dead : XProtocol
{

	public rs_spot_dead() { m_Protocol = (int)EProtocol.RS_SPOT_DEAD; }

	public override void Sync() 
	{
		SyncBegin(true);
		SyncEnd(true);
	}
}
