/// <summary>
/// Message with identifier -9144 that syncs two ints by reference, month first and then count.
/// </summary>
public class rs_attendance_list : XProtocol
{
  public int month;
  public int count;

  public rs_attendance_list()
  {
    this.m_Protocol = (short) -9144;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.month);
    this.Sync(ref this.count);
    this.SyncEnd(true);
  }
}
