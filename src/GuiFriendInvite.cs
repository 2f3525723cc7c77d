/*
 * Lists the account's recommended friends in a UIDragAdapter scroll view and sends invites by
 * typed nickname. CreateItemList copies the non-null entries of RecommendFriendList, gives the
 * adapter the count and sorts the copies by nickname. InputItemData then pushes the entries for
 * the visible row range into reused GuiFriendGameSmallSlot rows. OnEnable and the adapter's create
 * event rebuild the whole list, while the move event refreshes only the rows that scrolled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GuiFriendInvite : MonoBehaviour
{
    /// <summary>
    /// Holds the nickname to invite. OnInvite does nothing while this is unassigned.
    /// </summary>
    public UIInputCustomMaxChar		searchNickName;
    
    private UIDragAdapter			adapter;
    /// <summary>
    /// Keeps the last flag passed to ReGernerater. The repositioning branch reads the parameter,
    /// not this field.
    /// </summary>
    private bool isUpMoving = false;
	
    private List<FriendData>                        itemList = new List<FriendData>();
    private Dictionary<long, int> itemIDToIndexDict = new Dictionary<long,int>();
    
    /// <summary>
    /// Uses string CompareTo, which is culture-sensitive. A null NickName on A throws.
    /// </summary>
    private class CompareByNickName : IComparer<FriendData>
    {
        public int Compare(FriendData A, FriendData B)
        {
			return A.NickName.CompareTo(B.NickName);
        }
    }
    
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
    /// Refreshes the rows from startIndex through startIndex+size-1. A row whose index is inside
    /// itemList is activated and filled from that entry, and every other row is hidden. For
    /// example, 7 friends with start 5 and size 4 fill rows 5 and 6 and hide rows 7 and 8.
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
				
                GuiFriendGameSmallSlot slotControl = itemObj.GetComponent< GuiFriendGameSmallSlot >();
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
        
        // Counts only the entries actually added, so null entries do not use up an index.
        Int32 nIndex = 0;
        Int32 nSize = MonoSingleton<NetworkSession>.Instant.Data.Account.RecommendFriendList.Count;
        for( int i = 0 ; i < nSize; ++i )
        {
            FriendData mData = MonoSingleton<NetworkSession>.Instant.Data.Account.RecommendFriendList.GetDataByIndex(i);
            if( mData != null )
            {
                this.itemList.Add( mData );
                // Dictionary.Add throws if two recommended entries share a Serial.
                this.itemIDToIndexDict.Add( mData.Serial, nIndex ++ );
            }
        }
        // The adapter's total comes from the filtered count, so null source entries get no row.
        this.adapter.DragItem_MaxSize = this.itemList.Count;
        
        // Sorting does not change the count, so setting MaxSize first gives the same size.
        this.itemList.Sort(new CompareByNickName());
    }
    
    public void ReInputData()
    {
        this.InputItemData( this.adapter.DragItem_FirstViewIndex, this.adapter.DragItem_ListSize );
    }
    
    public void ReGernerater()
    {
        this.ReGernerater( false );
    }
    
    //! 생성 후처리, 리포지션은 마지막이다.
    public void ReGernerater( bool isUpMoving ) // 웬만하면 이거 쓰는 걸로
    {
        // Passing true also makes the adapter recompute its height, and that repositioning happens
        // only after the rows are filled.
        this.isUpMoving = isUpMoving;
        
        // With an inactive parent nothing is rebuilt or remembered. The next OnEnable rebuilds
        // instead.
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
    
    /// <summary>
    /// Checks run in order. A full friend list shows one message; a nickname equal to the player's
    /// own, compared ordinally and case-sensitively, shows another. Only then does a non-empty
    /// nickname send the invite, lock input and clear the field. An empty field that passes the
    /// first two checks does nothing.
    /// </summary>
    private void OnInvite()
    {
        if( searchNickName != null )
        {
            if( MonoSingleton<NetworkSession>.Instant.Data.Account.FriendList.IsMaxCount == true )
            {
                MonoSingleton<MessageDlg>.Instant.OpneMessageDlg( this.gameObject, string.Empty, string.Empty, "10173", MESSAGE_TYPE.TYPE_NO_BUTTON );
            }
            else if( this.searchNickName.text.Equals( MonoSingleton<NetworkSession>.Instant.Data.Account.Nickname ) == true )
            {
                MonoSingleton<MessageDlg>.Instant.OpneMessageDlg( this.gameObject, string.Empty, string.Empty, "50068", MESSAGE_TYPE.TYPE_NO_BUTTON );
            }
            else if( string.IsNullOrEmpty( this.searchNickName.text ) == false )
            {
                NetworkSession.Instant.On_rq_invite_friend_nickname( this.searchNickName.text );
                GuiFrame.Instant.Component< UIBlind >().Lock();
                
                this.searchNickName.text = string.Empty;
            }
        }
    }
    
    #region Callback
    private void CreateDragItem()
    {
        this.ReGernerater();
    }
    /// <summary>
    /// Refreshes only the rows the adapter reports as moved. The direction is not used.
    /// </summary>
    private void MoveDragItem(int movingStartIndex, int repeat, UIDragAdapter.Direction dir)
    {
        this.InputItemData( movingStartIndex, repeat );
    }
    #endregion
}
