/// <summary>
/// Sets m_Protocol to RQ_CHAR_CREATE and syncs an int classType, then an sbyte gender, by ref.
/// </summary>
public class rq_char_create : XProtocol
{
	public int classType;
	public sbyte gender;

	public rq_char_create() { m_Protocol = (int)EProtocol.RQ_CHAR_CREATE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref classType);
		Sync(ref gender);
		SyncEnd(true);
	}
}
