/// <summary>
/// Sets m_Protocol to RS_PVP_BATTLE_SEARCH and syncs a single byte result by ref.
/// </summary>
public class rs_pvp_battle_search : XProtocol
{
	public byte result;

	public rs_pvp_battle_search() { m_Protocol = (int)EProtocol.RS_PVP_BATTLE_SEARCH; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref result);
		SyncEnd(true);
	}
}
