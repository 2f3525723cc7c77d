/// <summary>
/// Message with identifier -9195 that syncs one long user serial by reference.
/// </summary>
public class rs_remove_friend : XProtocol
{
  public long userSerial;

  public rs_remove_friend()
  {
    this.m_Protocol = (short) -9195;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.userSerial);
    this.SyncEnd(true);
  }
}
