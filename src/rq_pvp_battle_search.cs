/// <summary>
/// Sets m_Protocol to RQ_PVP_BATTLE_SEARCH; Sync brackets no fields between SyncBegin and SyncEnd.
/// </summary>
public class rq_pvp_battle_search : XProtocol
{

	public rq_pvp_battle_search() { m_Protocol = (int)EProtocol.RQ_PVP_BATTLE_SEARCH; }

	public override void Sync() 
	{
		SyncBegin(true);
		SyncEnd(true);
	}
}
