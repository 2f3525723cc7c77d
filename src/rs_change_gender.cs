/// <summary>
/// Message with identifier -9139 that syncs a single int gender by reference.
/// </summary>
public class rs_change_gender : XProtocol
{
  public int gender;

  public rs_change_gender()
  {
    this.m_Protocol = (short) -9139;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.gender);
    this.SyncEnd(true);
  }
}
