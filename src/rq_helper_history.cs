/// <summary>
/// Field-free message with identifier -9187; Sync calls only SyncBegin and SyncEnd.
/// </summary>
public class rq_helper_history : XProtocol
{
  public rq_helper_history()
  {
    this.m_Protocol = (short) -9187;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.SyncEnd(true);
  }
}
