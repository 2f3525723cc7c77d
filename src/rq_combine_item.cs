/// <summary>
/// Message with identifier -9209 that syncs a user serial, a view int and two destination item IDs,
/// in that order.
/// </summary>
public class rq_combine_item : XProtocol
{
  public long userSerial;
  public int view;
  public int destItemID1;
  public int destItemID2;

  public rq_combine_item()
  {
    this.m_Protocol = (short) -9209;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.userSerial);
    this.Sync(ref this.view);
    this.Sync(ref this.destItemID1);
    this.Sync(ref this.destItemID2);
    this.SyncEnd(true);
  }
}
