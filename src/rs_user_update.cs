/// <summary>
/// Sets m_Protocol to RS_USER_UPDATE and syncs seven fields by ref: dia, a long gold, ruby and
/// friendPoint, then maxInvenItemCount, maxPetCardCount and maxCharCount.
/// </summary>
public class rs_user_update : XProtocol
{
	public int dia;
	public long gold;
	public int ruby;
	public int friendPoint;
	public int maxInvenItemCount;
	public int maxPetCardCount;
	public int maxCharCount;

	public rs_user_update() { m_Protocol = (int)EProtocol.RS_USER_UPDATE; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref dia);
		Sync(ref gold);
		Sync(ref ruby);
		Sync(ref friendPoint);
		Sync(ref maxInvenItemCount);
		Sync(ref maxPetCardCount);
		Sync(ref maxCharCount);
		SyncEnd(true);
	}
}
