/// <summary>
/// Message with identifier -9149 that syncs two longs in order: the target user serial, then the
/// last present time.
/// </summary>
public class rs_send_friendship_point : XProtocol
{
  public long toUserSerial;
  public long lastPresentTime;

  public rs_send_friendship_point()
  {
    this.m_Protocol = (short) -9149;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.toUserSerial);
    this.Sync(ref this.lastPresentTime);
    this.SyncEnd(true);
  }
}
