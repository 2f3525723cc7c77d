/// <summary>
/// Message with identifier -9164 that syncs a single int view type by reference.
/// </summary>
public class rq_collection_list : XProtocol
{
  public int viewType;

  public rq_collection_list()
  {
    this.m_Protocol = (short) -9164;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.viewType);
    this.SyncEnd(true);
  }
}
