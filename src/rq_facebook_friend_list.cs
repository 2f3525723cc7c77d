/// <summary>
/// Message with identifier -9158 that syncs a page index, then a single string holding the user ID
/// list.
/// </summary>
public class rq_facebook_friend_list : XProtocol
{
  public int pageIndex;
  public string userIDList;

  public rq_facebook_friend_list()
  {
    this.m_Protocol = (short) -9158;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.pageIndex);
    this.Sync(ref this.userIDList);
    this.SyncEnd(true);
  }
}
