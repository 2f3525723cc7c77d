/// <summary>
/// Sets m_Protocol to RS_VIEW_LOAD_END and syncs the single int view by ref.
/// </summary>
public class rs_view_load_end : XProtocol
{
	public int view;

	public rs_view_load_end() { m_Protocol = (int)EProtocol.RS_VIEW_LOAD_END; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref view);
		SyncEnd(true);
	}
}
