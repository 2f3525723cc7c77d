/// <summary>
/// Message with identifier -9142 that syncs three ints by reference, in order: result, month and
/// count.
/// </summary>
public class rs_register_attendance : XProtocol
{
  public int result;
  public int month;
  public int count;

  public rs_register_attendance()
  {
    this.m_Protocol = (short) -9142;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.result);
    this.Sync(ref this.month);
    this.Sync(ref this.count);
    this.SyncEnd(true);
  }
}
