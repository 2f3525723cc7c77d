/// <summary>
/// Field-free message with identifier -9145; Sync calls only SyncBegin and SyncEnd.
/// </summary>
public class rq_attendance_list : XProtocol
{
  public rq_attendance_list()
  {
    this.m_Protocol = (short) -9145;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.SyncEnd(true);
  }
}
