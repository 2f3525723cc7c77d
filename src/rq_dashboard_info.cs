/// <summary>
/// Field-free message with identifier -9192; Sync calls only SyncBegin and SyncEnd.
/// </summary>
public class rq_dashboard_info : XProtocol
{
  public rq_dashboard_info()
  {
    this.m_Protocol = (short) -9192;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.SyncEnd(true);
  }
}
