/// <summary>
/// Sets m_Protocol to RQ_PVP_SPOT_REJOIN; Sync brackets no fields between SyncBegin and SyncEnd.
/// </summary>
public class rq_pvp_spot_rejoin : XProtocol
{

	public rq_pvp_spot_rejoin() { m_Protocol = (int)EProtocol.RQ_PVP_SPOT_REJOIN; }

	public override void Sync() 
	{
		SyncBegin(true);
		SyncEnd(true);
	}
}
