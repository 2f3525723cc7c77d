/// <summary>
/// Field-free message with identifier -9173; Sync calls only SyncBegin and SyncEnd.
/// </summary>
public class rs_join_channel : XProtocol
{
  public rs_join_channel()
  {
    this.m_Protocol = (short) -9173;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.SyncEnd(true);
  }
}
