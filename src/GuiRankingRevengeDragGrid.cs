/*
 * Fills a dragable revenge list from the session's rank data at list index 2, one adapter item per
 * entry. On first enable, Init copies the data, puts a drag handle on each item's button and fills
 * the items. Later enables call ReGernerater. Items beyond the data are hidden, and the parent
 * revenge popup shows its no-user comment when the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiRankingRevengeDragGrid : UIAdapterManager, UIAdapterInterface
{	
    // rankData
    private BetterList<RBRankData> rankList = new BetterList<RBRankData>();
    
    /// <summary>
    /// Session list index read by CreateItemList.
    /// </summary>
    private int listTypeIndex = 2; // 복수 선수단

    #region Unity 함수

    public override void Awake()
    {
        base.Awake();
        SetInterface(this);
    }

    public void OnDestory()
    {
        rankList.Clear();
    }
    
    public void OnEnable()
    {
        // Varify is set only by a successful Init, so a failed Init is retried on the next enable.
        if (Varify == false)
        {
            Init();
        }
        else
        {
            ReGernerater();
        }
    }

    #endregion

    #region UIAdapterInterface

    public void Init()
    {
        if (adapter.Verify == true)
        {
            CreateItemList();

            // Each item's drag component is moved from the item itself onto its Btn_RankList
            // child.
            for (int loop = 0; loop < adapter.DragItem_ListSize; ++loop)
            {
                UIDragPanelContents con = adapter.GetItemObject(loop).GetComponent<UIDragPanelContents>();
                if (con != null)
                {
                    Object.Destroy(con);
                }
                adapter.GetItemObject(loop).transform.FindChild("Btn_RankList").gameObject.AddComponent<UIDragPanelContents>();  
                // Item objects are indexed by the same position as the data, so item n shows
                // rankList entry n.
                InputItemData(loop, 1);
            }

            Varify = true;
        }
    }

    public void InputItemData(int startIndex, int size)
    {
        for (int loop = 0; loop < size; ++loop)
        {
            int dataIndex = startIndex + loop;            
            // Items with no matching entry are hidden rather than cleared.
            if (dataIndex < rankList.size)
            {
                adapter.GetItemObject(dataIndex).SetActive(true);
				
                RBRankData rankData = rankList[dataIndex];
                adapter.GetItemObject(dataIndex).transform.FindChild("Btn_RankList").gameObject.GetComponent<GuiRankingUserListItem>().SetRankData(rankData);
                
                // Revenged entries show the success mark; the others show the revenge start
                // button.
                adapter.GetItemObject(dataIndex).transform.FindChild("RevengeSuccess").gameObject.SetActive(rankData.revenged);
                adapter.GetItemObject(dataIndex).transform.FindChild("Btn_RevengeStart").gameObject.SetActive(!rankData.revenged);
            }
            else
            {
                adapter.GetItemObject(dataIndex).SetActive(false);
            }
        }
    }

    public void CreateItemList()
    {
        rankList.Clear();
        
		// With no session data the list stays empty and the no-user comment is shown.
		if(MonoSingleton<NetworkSession>.Instant.Data != null)
		{
	        List<RBRankData> svLists = MonoSingleton<NetworkSession>.Instant.Data.RankBattleData.GetListData(listTypeIndex);
	        for (int i = 0; i < svLists.Count; i++)
	        {
	            RBRankData rankData = svLists[i];
	            rankList.Add(rankData);
	        }
		}

        // The adapter's maximum item count follows the copied entry count.
        adapter.DragItem_MaxSize = rankList.size;
        if (rankList.size == 0)
        {
            SetActiveNoRevnegeComment(true);
        }
        else
        {
            SetActiveNoRevnegeComment(false);
        }

    }

    private void SetActiveNoRevnegeComment(bool sw)
    {
        // Requires a GuiRankingRevengePopup among the parents.
        GuiRankingRevengePopup rankingRevegePopup = NGUITools.FindInParents<GuiRankingRevengePopup>(this.gameObject);
        rankingRevegePopup.SetActiveNoUserComment(sw);
    }

    #endregion

    #region Method

    public void Reposition()
    {
        if (adapter != null)
        {
            adapter.AdapterPositionResetInstant();
        }
    }

    #endregion
}
