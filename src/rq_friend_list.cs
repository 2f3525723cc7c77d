/// <summary>
/// Field-free message with identifier -9205; Sync calls only SyncBegin and SyncEnd.
/// </summary>
public class rq_friend_list : XProtocol
{
  public rq_friend_list()
  {
    this.m_Protocol = (short) -9205;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.SyncEnd(true);
  }
}
