/// <summary>
/// Field-free message with identifier -9194; Sync calls only SyncBegin and SyncEnd.
/// </summary>
public class rq_recommended_friend_list : XProtocol
{
  public rq_recommended_friend_list()
  {
    this.m_Protocol = (short) -9194;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.SyncEnd(true);
  }
}
