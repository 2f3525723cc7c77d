/// <summary>
/// Field-free message with identifier -9143; Sync calls only SyncBegin and SyncEnd.
/// </summary>
public class rq_register_attendance : XProtocol
{
  public rq_register_attendance()
  {
    this.m_Protocol = (short) -9143;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.SyncEnd(true);
  }
}
