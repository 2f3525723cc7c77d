/// <summary>
/// Field-free message with identifier -9157; Sync calls only SyncBegin and SyncEnd.
/// </summary>
public class rq_facebook_friend_list_end : XProtocol
{
  public rq_facebook_friend_list_end()
  {
    this.m_Protocol = (short) -9157;
  }
  public override void Sync()
  {
    this.SyncBegin(true);
    this.SyncEnd(true);
  }
}
