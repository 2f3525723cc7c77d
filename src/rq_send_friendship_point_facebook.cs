/// <summary>
/// Message with identifier -9148 that syncs one long toFacebookSerial value by reference as its
/// only field.
/// </summary>
public class rq_send_friendship_point_facebook : XProtocol
{
  public long toFacebookSerial;

  public rq_send_friendship_point_facebook()
  {
    this.m_Protocol = (short) -9148;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.toFacebookSerial);
    this.SyncEnd(true);
  }
}
