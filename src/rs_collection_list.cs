/*
 * Message with identifier -9163 that syncs a view type and a page index, then six lists passed
 * whole, one after another, in declared order.
 */
using System.Collections.Generic;

public class rs_collection_list : XProtocol
{
  public int viewType;
  public int pageIndex;
  public List<int> itemIndex;
  public List<int> elementType;
  public List<int> level;
  public List<long> exp;
  /// <summary>
  /// Element types differ per list: sbyte here, long for exp, and int for the rest.
  /// </summary>
  public List<sbyte> destroyType;
  public List<int> maxLv;

  public rs_collection_list()
  {
    this.m_Protocol = (short) -9163;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.viewType);
    this.Sync(ref this.pageIndex);
    this.Sync(ref this.itemIndex);
    this.Sync(ref this.elementType);
    this.Sync(ref this.level);
    this.Sync(ref this.exp);
    this.Sync(ref this.destroyType);
    this.Sync(ref this.maxLv);
    this.SyncEnd(true);
  }
}
