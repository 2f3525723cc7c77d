/// <summary>
/// Message with identifier -9198 that carries one nickname string, synced by reference.
/// </summary>
public class rq_invite_friend_nickname : XProtocol
{
  public string nickName;

  public rq_invite_friend_nickname()
  {
    this.m_Protocol = (short) -9198;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.nickName);
    this.SyncEnd(true);
  }
}
