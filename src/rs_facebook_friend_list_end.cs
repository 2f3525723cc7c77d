/// <summary>
/// Field-free message with identifier -9155; Sync calls only SyncBegin and SyncEnd.
/// </summary>
public class rs_facebook_friend_list_end : XProtocol
{
  public rs_facebook_friend_list_end()
  {
    this.m_Protocol = (short) -9155;
  }
  public override void Sync()
  {
    this.SyncBegin(true);
    this.SyncEnd(true);
  }
}
