/*
 * Sets m_Protocol to RS_ITEM_LIST_SELL and syncs an int view and three int lists, then a long
 * curGold.
 */
using System.Collections.Generic;

public class rs_item_list_sell : XProtocol
{
    public int view;
    /// <summary>
    /// result is a list here, unlike the single int in rs_item_sell, and its length is not tied to
    /// the other lists.
    /// </summary>
    public List<int> result;
    public List<int> sellItemID;
    public List<int> curSellItemAmount;
    public long curGold;

    public rs_item_list_sell() { m_Protocol = (int)EProtocol.RS_ITEM_LIST_SELL; }

    public override void Sync()
    {
        SyncBegin(true);
        Sync(ref view);
        Sync(ref result);
        Sync(ref sellItemID);
        Sync(ref curSellItemAmount);
        Sync(ref curGold);
        SyncEnd(true);
    }
}
