/// <summary>
/// Sets m_Protocol to RS_PVP_SPOT_CMD and syncs the same fields as rq_pvp_spot_cmd in the same
/// order, minus the byte slot: int, byte, ushort, two sbytes, uint, float, int.
/// </summary>
public class rs_pvp_spot_cmd : XProtocol
{
	public int matchid;
	public byte cmd;
	public ushort turncount;
	public sbyte currentcharindex;
	public sbyte targetcharindex;
	public uint flags;
	public float criticalRatio;

	public int itemindex;

	public rs_pvp_spot_cmd() { m_Protocol = (int)EProtocol.RS_PVP_SPOT_CMD; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref matchid);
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
