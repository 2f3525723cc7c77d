/*
 * Lists incoming friend requests from WaitingFriendList in a UIDragAdapter scroll view of
 * GuiFriendWaitingSlot rows. CreateItemList copies each Serial once, sets the adapter's total and
 * sorts the copies. InputItemData then fills the visible row range from the sorted list. Enabling
 * the object or the adapter's create event rebuilds everything, and scrolling refreshes only the
 * moved rows.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GuiFriendWaiting : MonoBehaviour
{
    /// <summary>
    /// Keeps the last flag passed to ReGernerater. Repositioning reads the parameter instead.
    /// </summary>
    private bool isUpMoving = false;
    private UIDragAdapter			adapter;
    
    /// <summary>
    /// Higher MonsterLevel comes first, and equal levels fall back to NickName order. For example,
    /// nicknames "b" and "a" at level 30 and one at level 12 sort as a(30), b(30), then the
    /// level-12 entry.
    /// </summary>
    private class FriendCompare : IComparer<FriendData>
    {
        public int Compare(FriendData A, FriendData B)
        {
            Int32 nResult = 0;
            if( A.MonsterLevel == B.MonsterLevel)
            {
				nResult = A.NickName.CompareTo(B.NickName);
            }
            else
            {
				nResult = ( A.MonsterLevel > B.MonsterLevel ) ? -1 : 1;
            }
			
            return nResult;
        }
    }

    private List<FriendData> itemList = new List<FriendData>();
    private Dictionary<long, int> itemIDToIndexDict = new Dictionary<long, int>();
    
    #region Game_Event
    private void Awake()
    {
        this.adapter = this.GetComponent<UIDragAdapter>();
        if(this.adapter != null)
        {
            this.adapter.OnCreateDragItem += new UIDragAdapter.CreateDragItem(this.CreateDragItem);
            this.adapter.OnMoveDragItem += new UIDragAdapter.MoveDragItem(this.MoveDragItem);
        }
    }
    private void OnDestory()
    {
        this.itemList.Clear();
        this.itemIDToIndexDict.Clear();
    }
	private void OnEnable()
	{
		this.ReGernerater();
	}
    #endregion
    
    /// <summary>
    /// Rows whose index is inside itemList are activated and filled, and the rest are hidden. For
    /// example, 2 requests with 4 visible rows starting at 0 fill rows 0 and 1 and hide rows 2 and
    /// 3.
    /// </summary>
    private void InputItemData(int startIndex, int size)
    {
        for(int i=0; i<size; ++i)
        {
        	int index = startIndex+i;
			GameObject itemObj = this.adapter.GetItemObject(index);
			
            if( index < this.itemList.Count )
            {
                FriendData itemData = this.itemList[index];
				itemObj.SetActive(true);
				
                GuiFriendWaitingSlot slotControl = itemObj.GetComponent<GuiFriendWaitingSlot>();

                slotControl.UserSerial = itemData.Serial;
                slotControl.SetNickName( itemData.NickName );
                slotControl.SetLastLoginInfo( itemData.LastLoginTime );
				slotControl.SetLeaderMonster( itemData.MonsterIndex, itemData.MonsterLevel, itemData.MonsterElementType );
            }
            else
            {
                itemObj.SetActive(false);
            }
        }
    }
    
    private void CreateItemList()
    {
        this.itemList.Clear();
        this.itemIDToIndexDict.Clear();
        
        Int32 nIndex = 0;
        Int32 nSize = MonoSingleton<NetworkSession>.Instant.Data.Account.WaitingFriendList.Count;
        for(int i=0; i<nSize; ++i)
        {
            FriendData mData = MonoSingleton<NetworkSession>.Instant.Data.Account.WaitingFriendList.GetDataByIndex(i);
            // Skips null entries and any later entry whose Serial was already added. Each
            // requester therefore appears once and the dictionary's Add cannot throw.
            if((mData != null) && (! this.itemIDToIndexDict.ContainsKey(mData.Serial)))
            {
                this.itemList.Add(mData);
                this.itemIDToIndexDict.Add(mData.Serial, nIndex ++ );
            }
        }
        // The total is the de-duplicated count, so 5 entries with one repeated Serial give 4.
        this.adapter.DragItem_MaxSize = this.itemList.Count;
        
        // The dictionary keeps the positions from before this sort.
        this.itemList.Sort(new FriendCompare());
    }
    
    public void ReInputData()
    {
        this.InputItemData( this.adapter.DragItem_FirstViewIndex, this.adapter.DragItem_ListSize );
    }
    
    public void ReGernerater()
    {
        this.ReGernerater( false );
    }
    
    public void ReGernerater( bool isUpMoving ) // 웬만하면 이거 쓰는 걸로
    {
		// With true, the adapter recomputes its height after the rows are filled.
		this.isUpMoving = isUpMoving;
		
        // With an inactive parent nothing happens now, and OnEnable rebuilds later.
        if( this.transform.parent.gameObject.activeSelf == true )
        {
            this.CreateItemList();
            this.ReInputData();
            
            if( isUpMoving == true )
            {
	            isUpMoving = false;
	            this.adapter.AdapterRepositionHeight();
            }
        }
    }

    #region Callback
    private void CreateDragItem()
    {
        this.ReGernerater();
    }
    private void MoveDragItem(int movingStartIndex, int repeat, UIDragAdapter.Direction dir)
    {
        // The direction is not used. Only the moved start index and count matter.
        this.InputItemData( movingStartIndex, repeat );
    }
    #endregion
}
