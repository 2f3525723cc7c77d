/// <summary>
/// Message with identifier -9201 that syncs an int result, a long user serial and an int accept, in
/// that order.
/// </summary>
public class rs_accept_friend : XProtocol
{
  public int result;
  public long userSerial;
  public int accept;

  public rs_accept_friend()
  {
    this.m_Protocol = (short) -9201;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.result);
    this.Sync(ref this.userSerial);
    this.Sync(ref this.accept);
    this.SyncEnd(true);
  }
}
