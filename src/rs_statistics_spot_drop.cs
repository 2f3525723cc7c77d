/*
 * Message with identifier -11774 that syncs a spot index and a group index, then four group lists:
 * item indices and probabilities, and gold amounts and probabilities. These are followed by
 * totalProbs and three candidate lists, a selected count, and two selected lists.
 */
using System.Collections.Generic;

public class rs_statistics_spot_drop : XProtocol
{
  public int spotIndex;
  public int groupIndex;
  public List<int> groupItemIndexes;
  public List<int> groupItemProbs;
  public List<int> groupGoldAmounts;
  public List<int> groupGoldProbs;
  public List<int> totalProbs;
  public List<int> candidateProbs;
  public List<int> candidateIsMoney;
  public List<int> candidateIndexes;
  /// <summary>
  /// This is the only scalar between list groups, and it is synced before the two selected lists.
  /// </summary>
  public int selectedCount;
  public List<int> selectedIndexes;
  public List<int> selectedIsMoney;

  public rs_statistics_spot_drop()
  {
    this.m_Protocol = (short) -11774;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.spotIndex);
    this.Sync(ref this.groupIndex);
    this.Sync(ref this.groupItemIndexes);
    this.Sync(ref this.groupItemProbs);
    this.Sync(ref this.groupGoldAmounts);
    this.Sync(ref this.groupGoldProbs);
    this.Sync(ref this.totalProbs);
    this.Sync(ref this.candidateProbs);
    this.Sync(ref this.candidateIsMoney);
    this.Sync(ref this.candidateIndexes);
    this.Sync(ref this.selectedCount);
    this.Sync(ref this.selectedIndexes);
    this.Sync(ref this.selectedIsMoney);
    this.SyncEnd(true);
  }
}
