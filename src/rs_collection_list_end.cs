/// <summary>
/// Message with identifier -9162 that syncs one int view type by reference.
/// </summary>
public class rs_collection_list_end : XProtocol
{
  public int viewType;

  public rs_collection_list_end()
  {
    this.m_Protocol = (short) -9162;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.viewType);
    this.SyncEnd(true);
  }
}
