/*
 * Message with identifier -11773 that syncs a combine index, an item index list and a probability
 * list. It then syncs three ints: total probability, selected probability and selected index.
 */
using System.Collections.Generic;

public class rs_statistics_combine : XProtocol
{
  public int combineIndex;
  public List<int> itemIndexes;
  /// <summary>
  /// This list is synced directly after itemIndexes and before any of the scalar totals.
  /// </summary>
  public List<int> itemProbs;
  public int totalProb;
  public int selectedProb;
  public int selectedIndex;

  public rs_statistics_combine()
  {
    this.m_Protocol = (short) -11773;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.combineIndex);
    this.Sync(ref this.itemIndexes);
    this.Sync(ref this.itemProbs);
    this.Sync(ref this.totalProb);
    this.Sync(ref this.selectedProb);
    this.Sync(ref this.selectedIndex);
    this.SyncEnd(true);
  }
}
