/// <summary>
/// Sets m_Protocol to RQ_TOWER_JOIN and syncs an int towerIndex, then an sbyte towerType.
/// </summary>
public class rq_tower_join : XProtocol
{
	public int towerIndex;
	public sbyte towerType;

	public rq_tower_join() { m_Protocol = (int)EProtocol.RQ_TOWER_JOIN; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref towerIndex);
		Sync(ref towerType);
		SyncEnd(true);
	}
}
