/// <summary>
/// Message with identifier -9160 that syncs one nickname string by reference.
/// </summary>
public class rq_user_info : XProtocol
{
  public string nickName;

  public rq_user_info()
  {
    this.m_Protocol = (short) -9160;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.nickName);
    this.SyncEnd(true);
  }
}
