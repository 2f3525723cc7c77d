/// <summary>
/// Message with identifier -9174 that syncs a single int uid by reference.
/// </summary>
public class rq_join_channel : XProtocol
{
  public int uid;

  public rq_join_channel()
  {
    this.m_Protocol = (short) -9174;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.uid);
    this.SyncEnd(true);
  }
}
