/// <summary>
/// Sets m_Protocol to RS_CHAR_SELECT and syncs two ints by ref, result then charID.
/// </summary>
public class rs_char_select : XProtocol
{
	public int result;
	public int charID;

	public rs_char_select() { m_Protocol = (int)EProtocol.RS_CHAR_SELECT; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref result);
		Sync(ref charID);
		SyncEnd(true);
	}
}
