/*
 * Sets m_Protocol to RQ_ITEM_LIST_SELL and syncs an int view, then two int lists of IDs and
 * amounts.
 */
using System.Collections.Generic;

public class rq_item_list_sell : XProtocol
{
    public int view;
    /// <summary>
    /// Both lists start null, and nothing here keeps their lengths equal.
    /// </summary>
    public List<int> sellItemID;
    public List<int> sellItemAmount;

    public rq_item_list_sell() { m_Protocol = (int)EProtocol.RQ_ITEM_LIST_SELL; }

    public override void Sync()
    {
        SyncBegin(true);
        Sync(ref view);
        Sync(ref sellItemID);
        Sync(ref sellItemAmount);
        SyncEnd(true);
    }
}
