/// <summary>
/// Message with identifier -9168 that syncs one nickname string by reference.
/// </summary>
public class rq_create_nickname : XProtocol
{
  public string nickName;

  public rq_create_nickname()
  {
    this.m_Protocol = (short) -9168;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.nickName);
    this.SyncEnd(true);
  }
}
