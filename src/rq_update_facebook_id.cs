/// <summary>
/// Message with identifier -9154 that syncs one long facebookID value by reference as its only
/// field.
/// </summary>
public class rq_update_facebook_id : XProtocol
{
  public long facebookID;

  public rq_update_facebook_id()
  {
    this.m_Protocol = (short) -9154;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.facebookID);
    this.SyncEnd(true);
  }
}
