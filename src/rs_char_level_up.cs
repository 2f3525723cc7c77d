/// <summary>
/// Sets m_Protocol to RS_CHAR_LEVEL_UP and syncs two ints by ref, charID then level.
/// </summary>
public class rs_char_level_up : XProtocol
{
	public int charID;
	public int level;

	public rs_char_level_up() { m_Protocol = (int)EProtocol.RS_CHAR_LEVEL_UP; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref charID);
		Sync(ref level);
		SyncEnd(true);
	}
}
