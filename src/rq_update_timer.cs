/// <summary>
/// Message with identifier -9207 that syncs a single int type by reference.
/// </summary>
public class rq_update_timer : XProtocol
{
  public int type;

  public rq_update_timer()
  {
    this.m_Protocol = (short) -9207;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.type);
    this.SyncEnd(true);
  }
}
