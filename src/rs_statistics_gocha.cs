/*
 * Sets m_Protocol to RS_STATISTICS_GOCHA and syncs two similar sets of fields. The first is a case
 * index and case total, two case lists, and a selected case index and prob. The second is a total,
 * two item lists, and a selected index and prob.
 */
using System.Collections.Generic;

public class rs_statistics_gocha : XProtocol
{
    public int caseIndex;
    public int caseTotalProb;
    /// <summary>
    /// All four lists hold ints and start null; nothing here checks that each index list matches
    /// its prob list in length.
    /// </summary>
    public List<int> caseItemIndexes;
    public List<int> caseItemProbs;
    public int selectedCaseIndex;
    public int selectedCaseProb;
    public int totalProb;
    public List<int> itemIndexes;
    public List<int> itemProbs;
    public int selectedIndex;
    public int selectedProb;

    public rs_statistics_gocha() { m_Protocol = (int)EProtocol.RS_STATISTICS_GOCHA; }

    public override void Sync()
    {
        SyncBegin(true);
        Sync(ref caseIndex);
        Sync(ref caseTotalProb);
        Sync(ref caseItemIndexes);
        Sync(ref caseItemProbs);
        Sync(ref selectedCaseIndex);
        Sync(ref selectedCaseProb);
        Sync(ref totalProb);
        Sync(ref itemIndexes);
        Sync(ref itemProbs);
        Sync(ref selectedIndex);
        Sync(ref selectedProb);
        SyncEnd(true);
    }
}
