/// <summary>
/// Message with identifier -9153 that syncs one int result by reference.
/// </summary>
public class rs_update_facebook_id : XProtocol
{
  public int result;

  public rs_update_facebook_id()
  {
    this.m_Protocol = (short) -9153;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.result);
    this.SyncEnd(true);
  }
}
