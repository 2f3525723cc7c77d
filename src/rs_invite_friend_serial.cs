/// <summary>
/// Message with identifier -9199 that syncs one long user serial by reference.
/// </summary>
public class rs_invite_friend_serial : XProtocol
{
  public long userSerial;

  public rs_invite_friend_serial()
  {
    this.m_Protocol = (short) -9199;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.userSerial);
    this.SyncEnd(true);
  }
}
