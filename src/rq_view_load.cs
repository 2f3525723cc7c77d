/// <summary>
/// Sets m_Protocol to RQ_VIEW_LOAD and syncs two ints by ref, view then charID.
/// </summary>
public class rq_view_load : XProtocol
{
	public int view;
	public int charID;

	public rq_view_load() { m_Protocol = (int)EProtocol.RQ_VIEW_LOAD; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref view);
		Sync(ref charID);
		SyncEnd(true);
	}
}
