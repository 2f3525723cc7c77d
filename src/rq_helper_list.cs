/// <summary>
/// Field-free message with identifier -9190; Sync calls only SyncBegin and SyncEnd.
/// </summary>
public class rq_helper_list : XProtocol
{
  public rq_helper_list()
  {
    this.m_Protocol = (short) -9190;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.SyncEnd(true);
  }
}
