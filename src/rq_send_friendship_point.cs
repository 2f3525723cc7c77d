/// <summary>
/// Message with identifier -9150 that syncs one long target user serial by reference.
/// </summary>
public class rq_send_friendship_point : XProtocol
{
  public long toUserSerial;

  public rq_send_friendship_point()
  {
    this.m_Protocol = (short) -9150;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.toUserSerial);
    this.SyncEnd(true);
  }
}
