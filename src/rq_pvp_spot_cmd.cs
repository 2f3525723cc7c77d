/// <summary>
/// Sets m_Protocol to RQ_PVP_SPOT_CMD and syncs fields of mixed width by ref, each through the Sync
/// overload for its own type: int, two bytes, ushort, two sbytes, uint, float, int.
/// </summary>
public class rq_pvp_spot_cmd : XProtocol
{
	public int matchid ;
	public byte slot;
	public byte cmd;
	public ushort turncount;
	public sbyte currentcharindex;
	public sbyte targetcharindex;
	public uint flags;
	public float criticalRatio;

	public int itemindex;

	public rq_pvp_spot_cmd() { m_Protocol = (int)EProtocol.RQ_PVP_SPOT_CMD; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref matchid);
		Sync(ref slot);
		Sync(ref cmd);
		Sync(ref turncount);
		Sync(ref currentcharindex);
		Sync(ref targetcharindex);
		Sync(ref flags);
		Sync(ref criticalRatio);
		Sync(ref itemindex);
		SyncEnd(true);
	}
}
