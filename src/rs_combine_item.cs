/// <summary>
/// Message with identifier -9208 that syncs a result int, a view int and an item description: ID,
/// index, amount, level, a long exp, element type and a long create time. The Sync calls follow the
/// order in which the fields are declared.
/// </summary>
public class rs_combine_item : XProtocol
{
  public int result;
  public int view;
  public int itemID;
  public int itemIndex;
  public int itemAmount;
  public int itemLevel;
  public long itemExp;
  public int itemElementType;
  public long itemCreateTime;

  public rs_combine_item()
  {
    this.m_Protocol = (short) -9208;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.result);
    this.Sync(ref this.view);
    this.Sync(ref this.itemID);
    this.Sync(ref this.itemIndex);
    this.Sync(ref this.itemAmount);
    this.Sync(ref this.itemLevel);
    this.Sync(ref this.itemExp);
    this.Sync(ref this.itemElementType);
    this.Sync(ref this.itemCreateTime);
    this.SyncEnd(true);
  }
}
