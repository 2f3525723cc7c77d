/// <summary>
/// Field-free message with identifier -9176; Sync calls only SyncBegin and SyncEnd.
/// </summary>
public class rq_channel_info : XProtocol
{
  public rq_channel_info()
  {
    this.m_Protocol = (short) -9176;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.SyncEnd(true);
  }
}
