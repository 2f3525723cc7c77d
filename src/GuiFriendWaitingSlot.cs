/*
 * Fills one row of the incoming friend request list and answers that request. Awake finds the name
 * label, last-login label and leader card slot through the UICollection, and GuiFriendWaiting then
 * sets UserSerial and calls the setters. Accept and refuse both call On_rq_accept_friend for
 * UserSerial with different FRIEND_RESPONSE values, then lock input with UIBlind.
 */
using UnityEngine;
using System;

public class GuiFriendWaitingSlot : MonoBehaviour
{
    //! Variable
    public long UserSerial { get; set; }
    private UICollection Collection = null;
    
    private UILabel           NickName = null;
    private UILabel           LastLoginInfo = null;
    private GuiItemSlotControl LeaderMonsterSlot = null;
    
    private System.TimeSpan LastLoginSpan = new System.TimeSpan();

//! Event     
    void Awake()
    {
        this.Collection = this.GetComponent<UICollection>();
        // Unity's object-to-bool check. Without a UICollection, every field stays null.
        if ( this.Collection == true )
        {
            this.NickName = this.Collection.GetLabel("txt_NickName");
            this.LastLoginInfo = this.Collection.GetLabel("txt_LastLoginInfo");
            GameObject SlotObject = this.Collection.GetUIGameObject("LeaderMonsterSlot");
            if ( SlotObject != null )
            {
                this.LeaderMonsterSlot = SlotObject.GetComponent<GuiItemSlotControl>();
            }    
        }
    }
    
    private void Update()
    {
    }
    
    /// <summary>
    /// A full friend list shows a message with no buttons and sends nothing. Otherwise the accept
    /// request goes out and the screen locks.
    /// </summary>
    private void OnAccept()
    {
        if( NetworkSession.Instant.Data.Account.FriendList.IsMaxCount == true )
        {
            MessageDlg.Instant.OpneMessageDlg( this.gameObject, string.Empty, string.Empty, "10173", MESSAGE_TYPE.TYPE_NO_BUTTON );
        }
        else
        {
            NetworkSession.Instant.On_rq_accept_friend( this.UserSerial, (int)FRIEND_RESPONSE.ACCEPT );
            GuiFrame.Instant.Component< UIBlind >().Lock();
        }
    }
    /// <summary>
    /// Refusing uses the same request with the DELETE response and skips the capacity check.
    /// </summary>
    private void OnRefuse()
    {
        NetworkSession.Instant.On_rq_accept_friend( this.UserSerial, (int)FRIEND_RESPONSE.DELETE );
        GuiFrame.Instant.Component< UIBlind >().Lock();
    }

    #region Public Function
    public void SetNickName( string NickName )
    {       
        // Null and empty both clear the label. The label must have been found in Awake, or this
        // throws.
        if ( string.IsNullOrEmpty( NickName ) == true )
        {
            this.NickName.text = string.Empty;
        }
        else
        {
            this.NickName.text = NickName;
        }
    }
    
    /// <summary>
    /// Converts seconds elapsed to the largest nonzero unit. For example, 200000 seconds has Days 2
    /// and shows "2" plus the day text, while 45 seconds, zero or negative input shows 1 minute.
    /// </summary>
    public void SetLastLoginInfo( long LastLoginTime )
    {
        string strResult = string.Empty;
        this.LastLoginSpan = System.TimeSpan.FromSeconds( LastLoginTime );
        
        if ( this.LastLoginSpan.Days > 0 )
        {
            strResult += ( this.LastLoginSpan.Days.ToString() + Localization.instance.Get( "10155" ) );             
        }
        else if ( this.LastLoginSpan.Hours > 0 )
        {
            strResult += ( this.LastLoginSpan.Hours.ToString() + Localization.instance.Get( "10156" ) ); 
        }
        else if ( this.LastLoginSpan.Minutes > 0 )
        {
            strResult += ( this.LastLoginSpan.Minutes.ToString() + Localization.instance.Get( "10157" ) );        
        }   
        else
        {
            strResult += ("1" + Localization.instance.Get( "10157" )); 
        }
        
        // The same trailing localized text is added in every case.
        strResult += Localization.instance.Get( "10181" );
        
        if( this.LastLoginInfo != null )
        {
            this.LastLoginInfo.text = strResult;
        }
    }
    
    /// <summary>
    /// Rows are reused while scrolling, so an unknown Index or a missing slot leaves the previous
    /// request's card visible.
    /// </summary>
    public void SetLeaderMonster( int Index, int Level, int ElementType  )
    {
        if ( this.LeaderMonsterSlot == null )
        {
            return;
        }

        BS_PET_CARD bs_card_data = MonoSingleton<Document>.Instant.Table.FindData<BS_PET_CARD>( Index );
        if( bs_card_data != null )
        {
            SoulCardData ItemData = new SoulCardData(bs_card_data, Level);
            // Overrides the table card's element with the requester's ElementType value.
            ItemData.Data.ChangeElementType((ElementTypes)ElementType);
            // GuiCardDataSet is read from the same GameObject as the slot control found in Awake.
            this.LeaderMonsterSlot.GetComponent<GuiCardDataSet>().AssignMonsterSlot(ItemData).SetStateNothing(false);
            
        }
    }
    #endregion

}
