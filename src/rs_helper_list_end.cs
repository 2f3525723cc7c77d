/// <summary>
/// Field-free message with identifier -9188; Sync calls only SyncBegin and SyncEnd.
/// </summary>
public class rs_helper_list_end : XProtocol
{
  public rs_helper_list_end()
  {
    this.m_Protocol = (short) -9188;
  }
  public override void Sync()
  {
    this.SyncBegin(true);
    this.SyncEnd(true);
  }
}
