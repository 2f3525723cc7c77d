/// <summary>
/// Message with identifier -9191 that syncs two ints in order: waiting friend count, then mail
/// count.
/// </summary>
public class rs_dashboard_info : XProtocol
{
  public int waitingFriendCount;
  public int mailCount;

  public rs_dashboard_info()
  {
    this.m_Protocol = (short) -9191;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.waitingFriendCount);
    this.Sync(ref this.mailCount);
    this.SyncEnd(true);
  }
}
