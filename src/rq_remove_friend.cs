/// <summary>
/// Message with identifier -9196 that syncs one long user serial by reference.
/// </summary>
public class rq_remove_friend : XProtocol
{
  public long userSerial;

  public rq_remove_friend()
  {
    this.m_Protocol = (short) -9196;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.userSerial);
    this.SyncEnd(true);
  }
}
