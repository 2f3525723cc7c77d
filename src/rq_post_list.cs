/// <summary>
/// Field-free message with identifier -9185; Sync calls only SyncBegin and SyncEnd.
/// </summary>
public class rq_post_list : XProtocol
{
  public rq_post_list()
  {
    this.m_Protocol = (short) -9185;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.SyncEnd(true);
  }
}
