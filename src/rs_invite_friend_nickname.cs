/// <summary>
/// Message with identifier -9197 that syncs one nickname string by reference.
/// </summary>
public class rs_invite_friend_nickname : XProtocol
{
  public string nickName;

  public rs_invite_friend_nickname()
  {
    this.m_Protocol = (short) -9197;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.nickName);
    this.SyncEnd(true);
  }
}
