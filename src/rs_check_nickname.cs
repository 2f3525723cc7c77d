/// <summary>
/// Message with identifier -9169 that syncs one int result by reference.
/// </summary>
public class rs_check_nickname : XProtocol
{
  public int result;

  public rs_check_nickname()
  {
    this.m_Protocol = (short) -9169;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.result);
    this.SyncEnd(true);
  }
}
