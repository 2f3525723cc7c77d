/// <summary>
/// Sets m_Protocol to RS_CHAR_UPDATE and syncs charID, level and skillPoint as ints, then a long
/// exp and an int energy, by ref.
/// </summary>
public class rs_char_update : XProtocol
{
	public int charID;
	public int level;
	public int skillPoint;
	public long exp;
	public int energy;

	public rs_char_update() { m_Protocol = (int)EProtocol.RS_CHAR_UPDATE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref charID);
		Sync(ref level);
		Sync(ref skillPoint);
		Sync(ref exp);
		Sync(ref energy);
		SyncEnd(true);
	}
}
