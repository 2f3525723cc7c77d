/// <summary>
/// Field-free message with identifier -9183; Sync calls only SyncBegin and SyncEnd.
/// </summary>
public class rs_post_list_end : XProtocol
{
  public rs_post_list_end()
  {
    this.m_Protocol = (short) -9183;
  }
  public override void Sync()
  {
    this.SyncBegin(true);
    this.SyncEnd(true);
  }
}
