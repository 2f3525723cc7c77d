/// <summary>
/// Coupon outcome pushed by the server: 1 when used.
/// </summary>
public class rs_use_coupon : XProtocol
{
	public int result;

	public rs_use_coupon() { m_Protocol = (int)EProtocol.RS_USE_COUPON; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref result);
		SyncEnd(true);
	}
}
