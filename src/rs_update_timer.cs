/// <summary>
/// Message with identifier -9206 that syncs an int type, a long time and an int type value, in that
/// order.
/// </summary>
public class rs_update_timer : XProtocol
{
  public int type;
  public long time;
  public int typeValue;

  public rs_update_timer()
  {
    this.m_Protocol = (short) -9206;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.type);
    this.Sync(ref this.time);
    this.Sync(ref this.typeValue);
    this.SyncEnd(true);
  }
}
