/// <summary>
/// Message with identifier -9182 that syncs one long post serial by reference.
/// </summary>
public class rq_read_post : XProtocol
{
  public long postSerial;

  public rq_read_post()
  {
    this.m_Protocol = (short) -9182;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.postSerial);
    this.SyncEnd(true);
  }
}
