/// <summary>
/// Message with identifier -9166 that syncs a single country string by reference.
/// </summary>
public class rq_set_user_country : XProtocol
{
  public string country;

  public rq_set_user_country()
  {
    this.m_Protocol = (short) -9166;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.country);
    this.SyncEnd(true);
  }
}
