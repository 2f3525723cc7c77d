/// <summary>
/// Message with identifier -9203 that syncs a single int maximum friend count.
/// </summary>
public class rs_friend_list_end : XProtocol
{
  public int maxfriendcount;
  public rs_friend_list_end()
  {
    this.m_Protocol = (short) -9203;
  }
  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref maxfriendcount);
    this.SyncEnd(true);
  }
}
