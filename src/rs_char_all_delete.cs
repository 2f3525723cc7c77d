/// <summary>
/// Sets m_Protocol to RS_CHAR_ALL_DELETE and syncs only an int result by ref.
/// </summary>
public class rs_char_all_delete : XProtocol
{
	public int result;

	public rs_char_all_delete() { m_Protocol = (int)EProtocol.RS_CHAR_ALL_DELETE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref result);
		SyncEnd(true);
	}
}
