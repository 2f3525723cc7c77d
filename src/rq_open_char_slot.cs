/// <summary>
/// Sets m_Protocol to RQ_OPEN_CHAR_SLOT and syncs the single int slotIndex by ref.
/// </summary>
public class rq_open_char_slot : XProtocol
{
	public int slotIndex;

	public rq_open_char_slot() { m_Protocol = (int)EProtocol.RQ_OPEN_CHAR_SLOT; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref slotIndex);
		SyncEnd(true);
	}
}
