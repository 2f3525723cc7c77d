/// <summary>
/// Message with identifier -9181 that syncs a long post serial, then four ints: post type, item ID,
/// item index and item amount.
/// </summary>
public class rs_read_post : XProtocol
{
  public long postSerial;
  public int postType;
  public int itemID;
  public int itemIndex;
  public int itemAmount;

  public rs_read_post()
  {
    this.m_Protocol = (short) -9181;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.postSerial);
    this.Sync(ref this.postType);
    this.Sync(ref this.itemID);
    this.Sync(ref this.itemIndex);
    this.Sync(ref this.itemAmount);
    this.SyncEnd(true);
  }
}
