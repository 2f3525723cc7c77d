/// <summary>
/// Message with identifier -9167 that syncs an int result, then a nickname string, by reference.
/// </summary>
public class rs_create_nickname : XProtocol
{
  public int result;
  public string nickName;

  public rs_create_nickname()
  {
    this.m_Protocol = (short) -9167;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.result);
    this.Sync(ref this.nickName);
    this.SyncEnd(true);
  }
}
