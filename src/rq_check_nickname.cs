/// <summary>
/// Message with identifier -9170 that syncs one nickname string by reference.
/// </summary>
public class rq_check_nickname : XProtocol
{
  public string nickName;

  public rq_check_nickname()
  {
    this.m_Protocol = (short) -9170;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.nickName);
    this.SyncEnd(true);
  }
}
