/// <summary>
/// Field-free message with identifier -9141; Sync calls only SyncBegin and SyncEnd.
/// </summary>
public class rq_event_area_list : XProtocol
{
  public rq_event_area_list()
  {
    this.m_Protocol = (short) -9141;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.SyncEnd(true);
  }
}
