/// <summary>
/// Sets m_Protocol to RS_SET_EVENT and syncs two ints by ref, result then eventMask.
/// </summary>
public class rs_set_event : XProtocol
{
	public int result;
	public int eventMask;

	public rs_set_event() { m_Protocol = (int)EProtocol.RS_SET_EVENT; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref result);
		Sync(ref eventMask);
		SyncEnd(true);
	}
}
