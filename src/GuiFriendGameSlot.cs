/*
 * Fills one row of the game-friend list and sends requests for the friend in that row. Awake finds
 * the row's labels, leader card slot, bookmark checkbox and present button by name through the
 * attached UICollection, and the public setters then fill them from one friend's data. UserSerial
 * identifies the friend for every outgoing request and bookmark change. The present action and a
 * confirmed delete each send a network request for that serial and then lock the UIBlind overlay.
 */
using UnityEngine;
using System;

public class GuiFriendGameSlot : MonoBehaviour
{
    //! Variable
    public long UserSerial {get; set;}
    /// <summary>
    /// Used only in Awake to find the row's children by name. If it is missing, every UI field
    /// below stays null.
    /// </summary>
    private UICollection Collection = null;
    
    private UILabel			NickName = null;
    private UILabel			LastLoginInfo = null;
    private GuiItemSlotControl		LeaderMonsterSlot = null;
    private UICheckbox          BookMark = null;
    private UIImageButton       PresentButton = null;
    
    /// <summary>
    /// Written by SetLastLoginInfo and read only inside that same call.
    /// </summary>
    private System.TimeSpan LastLoginSpan = new System.TimeSpan();
    
   
    

    
    
    
    
    
//! Event     
    void Awake()
    {
        this.Collection = this.GetComponent< UICollection >();
        // Uses Unity's object-to-bool conversion, so a missing or destroyed UICollection skips
        // every lookup.
        if ( this.Collection == true )
        {
            this.NickName = this.Collection.GetLabel("txt_NickName");
            this.LastLoginInfo = this.Collection.GetLabel("txt_LastLoginInfo");
            GameObject SlotObject = this.Collection.GetUIGameObject("LeaderMonsterSlot");
            if ( SlotObject != null )
            {
                this.LeaderMonsterSlot = SlotObject.GetComponent<GuiItemSlotControl>();
            }    
            
            this.BookMark = this.Collection.GetUIComponent<UICheckbox>("BookMark");
            this.PresentButton = this.Collection.GetUIComponent<UIImageButton>("PresentButton");
        }
    }
    
    
    /// <summary>
    /// Sends a friendship point request for this row's UserSerial, then locks the UIBlind overlay.
    /// </summary>
    private void OnPresent()
    {
        NetworkSession.Instant.On_rq_send_friendship_point(this.UserSerial);
        GuiFrame.Instant.Component< UIBlind >().Lock();
    }
    private void OnDelete()
    {
        string strTitle = Localization.instance.Get( "50116" );
        string strMessage = Localization.instance.Get( "50117" );
        // Passes this GameObject and the callback name as a string, so renaming OnDeleteCallback
        // would break the dialog's reply.
        MessageDlg.Instant.OpneMessageDlg( this.gameObject, "OnDeleteCallback", strTitle, strMessage, MESSAGE_TYPE.TYPE_OK_CANCLE );
    }
    private void OnDeleteCallback( DLG_EVENT msg )
    {
        // Only OK removes the friend. Cancel or any other result does nothing.
        if ( msg == DLG_EVENT.MESSAGE_OK )
        {
            NetworkSession.Instant.On_rq_remove_friend( this.UserSerial );
            GuiFrame.Instant.Component< UIBlind >().Lock();
        }
    }

    #region Public Function
    public void SetNickName( string NickName )
    {       
        // Null and empty input both clear the label. The label itself is not null-checked, so
        // Awake must have found txt_NickName.
        if ( string.IsNullOrEmpty( NickName )== true )
        {
            this.NickName.text = string.Empty;
        }
        else
        {
            this.NickName.text = NickName;
        }
    }
    
    /// <summary>
    /// LastLoginTime is taken as seconds elapsed, and only the largest nonzero unit among days,
    /// hours and minutes is shown. For example, 90000 seconds is 1 day 1 hour, so it shows "1" plus
    /// the day text, and 3599 seconds shows 59 minutes. Anything under a minute, including zero or
    /// negative values, shows 1 minute.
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
        
        // The same trailing localized text follows every branch.
        strResult += Localization.instance.Get( "10181" );
        
        if ( this.LastLoginInfo != null )
        {
            this.LastLoginInfo.text = strResult;
        }
    }
    
    /// <summary>
    /// Rows can be refilled with a new friend, so an unknown Index or a missing slot leaves the
    /// previous card visible.
    /// </summary>
    public void SetLeaderMonster( int Index, int Level, int ElementType )
    {
        if ( this.LeaderMonsterSlot == null )
        {
            return;
        }

        BS_PET_CARD bs_card_data = MonoSingleton<Document>.Instant.Table.FindData<BS_PET_CARD>( Index );
        if( bs_card_data != null )
        {
            SoulCardData ItemData = new SoulCardData(bs_card_data, Level);
            // Replaces the table card's element with the friend's own ElementType value.
            ItemData.Data.ChangeElementType((ElementTypes)ElementType);
            // GuiCardDataSet is fetched from the same GameObject as the slot control found in
            // Awake.
            this.LeaderMonsterSlot.GetComponent<GuiCardDataSet>().AssignMonsterSlot(ItemData).SetStateNothing(false);
            
        }
    }
    
    /// <summary>
    /// Does nothing when the checkbox was not found in Awake.
    /// </summary>
    public void CheckBookMark( bool sw )
    {
        if ( this.BookMark )
        {
            this.BookMark.isChecked = sw;
        }
    }
    
    /// <summary>
    /// Forwards the checkbox state to the nearest GuiFriendGame above this row, which adds or
    /// removes UserSerial from its bookmarks. The row must sit under a GuiFriendGame, or the call
    /// dereferences null.
    /// </summary>
    void OnCheckBox( bool check )
    {
        if ( check == true )
            NGUITools.FindInParents<GuiFriendGame>( this.gameObject ).AddBookMarkData( UserSerial );
        else
            NGUITools.FindInParents<GuiFriendGame>( this.gameObject ).RemoveBookMarkData( UserSerial );
    }
    
    /// <summary>
    /// Turns the button's interaction on or off. Nothing happens if the button was not found.
    /// </summary>
    public void SetPresenetButton( bool Active )
    {
        if ( null == this.PresentButton )
        {
            return;
        }
        
        this.PresentButton.isEnabled = Active;
    }
    #endregion

}
