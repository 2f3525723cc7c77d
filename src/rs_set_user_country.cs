/// <summary>
/// Message with identifier -9165 that syncs an int result, then a country string, by reference.
/// </summary>
public class rs_set_user_country : XProtocol
{
  public int result;
  public string country;

  public rs_set_user_country()
  {
    this.m_Protocol = (short) -9165;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.result);
    this.Sync(ref this.country);
    this.SyncEnd(true);
  }
}
