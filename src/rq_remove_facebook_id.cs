/// <summary>
/// Field-free message with identifier -9152; Sync calls only SyncBegin and SyncEnd.
/// </summary>
public class rq_remove_facebook_id : XProtocol
{
  public rq_remove_facebook_id()
  {
    this.m_Protocol = (short) -9152;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.SyncEnd(true);
  }
}
