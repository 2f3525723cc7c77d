/// <summary>
/// Message with identifier -9151 that syncs three ints in order: view, item ID and cost.
/// </summary>
public class rs_auto_sell : XProtocol
{
  public int view;
  public int itemID;
  public int cost;

  public rs_auto_sell()
  {
    this.m_Protocol = (short) -9151;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.view);
    this.Sync(ref this.itemID);
    this.Sync(ref this.cost);
    this.SyncEnd(true);
  }
}
