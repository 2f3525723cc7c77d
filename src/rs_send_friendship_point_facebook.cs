/// <summary>
/// Message with identifier -9147 that syncs two longs by reference, in order: toFacebookSerial,
/// then the last present time.
/// </summary>
public class rs_send_friendship_point_facebook : XProtocol
{
  public long toFacebookSerial;
  public long lastPresentTime;

  public rs_send_friendship_point_facebook()
  {
    this.m_Protocol = (short) -9147;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.toFacebookSerial);
    this.Sync(ref this.lastPresentTime);
    this.SyncEnd(true);
  }
}
