/// <summary>
/// Sets m_Protocol to RQ_SPOT_JOIN and syncs an int spotIndex, then a long helpUserSerial.
/// </summary>
public class rq_spot_join : XProtocol
{
	public int spotIndex;
	public long helpUserSerial;

	public rq_spot_join() { m_Protocol = (int)EProtocol.RQ_SPOT_JOIN; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref spotIndex);
		Sync(ref helpUserSerial);
		SyncEnd(true);
	}
}
