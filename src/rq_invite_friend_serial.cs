/// <summary>
/// Message with identifier -9200 that carries one long user serial, synced by reference.
/// </summary>
public class rq_invite_friend_serial : XProtocol
{
  public long userSerial;

  public rq_invite_friend_serial()
  {
    this.m_Protocol = (short) -9200;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.userSerial);
    this.SyncEnd(true);
  }
}
