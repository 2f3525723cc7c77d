/*
 * Fills one row of the recommended-friend list and sends an invite for that friend. Awake finds
 * the nickname label, last-login label and leader card slot through the UICollection.
 * GuiFriendInvite then sets UserSerial and calls the setters each time the row is filled while
 * scrolling.
 */
using UnityEngine;
using System;

public class GuiFriendGameSmallSlot : MonoBehaviour
{
    //! Variable
    public long UserSerial {get; set;}
    private UICollection Collection = null;
    
    private UILabel			NickNameComponent = null;
    private UILabel			LastLoginInfo = null;
    private GuiItemSlotControl		LeaderMonsterSlot = null;

    private System.TimeSpan LastLoginSpan = new System.TimeSpan();
    
   
    

    
    
    
    
//! Event     
    void Awake()
    {
        this.Collection = this.GetComponent<UICollection>();
        // Unity's object-to-bool check. Without a UICollection, every field stays null and
        // SetNickName will throw.
        if ( this.Collection == true )
        {
            this.NickNameComponent = this.Collection.GetLabel("txt_NickName");

            this.LastLoginInfo = this.Collection.GetLabel( "txt_LastLoginInfo" );
            GameObject SlotObject = this.Collection.GetUIGameObject("LeaderMonsterSlot");
            if(  SlotObject != null )
            {
                this.LeaderMonsterSlot = SlotObject.GetComponent<GuiItemSlotControl>();
            }
        }
    }
    
    /// <summary>
    /// Invites the friend in this row by UserSerial, then locks the UIBlind overlay. UserSerial
    /// must already have been set by the list, since it defaults to 0.
    /// </summary>
    private void OnInvite()
    {
        NetworkSession.Instant.On_rq_invite_friend_serial(this.UserSerial);
        GuiFrame.Instant.Component< UIBlind >().Lock();
    }

    #region Public Function
    public void SetNickName( string NickName )
    {       
        if ( string.IsNullOrEmpty( NickName ) == true )
        {
            this.NickNameComponent.text = string.Empty;
        }
        else
        {
            this.NickNameComponent.text = NickName;
        }
    }
    
    /// <summary>
    /// Reads the label back instead of keeping a copy. It returns what SetNickName wrote, which is
    /// empty for null input, or empty when the label is missing.
    /// </summary>
    public string GetNickName()
    {
        string strRetrun = string.Empty;
        
        if ( this.NickNameComponent )
        {
            strRetrun = this.NickNameComponent.text;
        }
        
        return strRetrun;
    }
    
    /// <summary>
    /// Converts seconds elapsed to the largest nonzero unit of days, hours or minutes. For example,
    /// 7200 seconds gives Hours 2 and shows "2" plus the hour text. Under one minute, including
    /// zero or negative input, shows 1 minute.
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
        
        // The same trailing localized text is added to every result.
        strResult += Localization.instance.Get( "10181" );
        
        if ( this.LastLoginInfo != null )
        {
            this.LastLoginInfo.text = strResult;
        }
    }
    
    /// <summary>
    /// Looks Index up in the BS_PET_CARD table and shows that card at Level with the friend's
    /// element. Rows are reused while scrolling, so an unknown index or a missing slot leaves the
    /// previous friend's card in place.
    /// </summary>
    public void SetLeaderMonster( int Index, int Level, int ElementType  )
    {
        if ( this.LeaderMonsterSlot == null )
        {
            return;
        }

        BS_PET_CARD bs_card_data = MonoSingleton<Document>.Instant.Table.FindData<BS_PET_CARD>( Index );
        if ( bs_card_data != null )
        {
            SoulCardData ItemData = new SoulCardData( bs_card_data, Level );
            ItemData.Data.ChangeElementType(( ElementTypes )ElementType);
            this.LeaderMonsterSlot.GetComponent<GuiCardDataSet>().AssignMonsterSlot( ItemData ).SetStateNothing( false );
            
        }
    }
    #endregion

}
