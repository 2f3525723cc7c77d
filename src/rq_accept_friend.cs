/// <summary>
/// Message with identifier -9202 that syncs a user serial, then an accept value, by reference.
/// </summary>
public class rq_accept_friend : XProtocol
{
  public long userSerial;
  public int accept;

  public rq_accept_friend()
  {
    this.m_Protocol = (short) -9202;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.userSerial);
    this.Sync(ref this.accept);
    this.SyncEnd(true);
  }
}
