/*
 * Sets m_Protocol to RS_SPOT_RESULT and syncs an int endtype, then two candidate lists and three
 * selected lists, all of ints.
 */
using System.Collections.Generic;

public class rs_spot_result : XProtocol
{
    /// <summary>
    /// endtype is an int here, while rq_spot_result sends endType as an sbyte, so the two reach
    /// different Sync overloads.
    /// </summary>
    public int endtype;
    public List<int> candidateItemIndex;
    public List<int> candidateItemCount;
    public List<int> selectedItemIndex;
    public List<int> selectedItemCount;
    public List<int> selectedItemID;

    public rs_spot_result() { m_Protocol = (int)EProtocol.RS_SPOT_RESULT; }

    public override void Sync()
    {
        SyncBegin(true);
        Sync(ref endtype);
        Sync(ref candidateItemIndex);
        Sync(ref candidateItemCount);
        Sync(ref selectedItemIndex);
        Sync(ref selectedItemCount);
        Sync(ref selectedItemID);
        SyncEnd(true);
    }
}
