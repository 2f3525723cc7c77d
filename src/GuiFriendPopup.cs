/*
 * Runs the friend popup's four tabs and its Facebook login. Awake finds the four tab content
 * components and tab checkboxes by name, allows each checkbox to be unchecked, and writes the
 * Facebook user id into a label. OnEnable and OnDisable open and close the popup through the
 * GuiPopupBehaviour base. Login goes from OnFBLogin, which starts an init timer and initialises
 * the wrapper, to InitCallBack, which closes the popup and logs in, to ReceiveCallBack, which
 * sends the id to the server and listens for one reply.
 */
using UnityEngine;
using System;
using System.Collections;
using Facebook;

public class GuiFriendPopup : GuiPopupBehaviour
{
    /// <summary>
    /// Set through SetManager. Close requests are ignored until it is set.
    /// </summary>
    private GuiFriendPopupManager	manager = null;
    
    private UICollection Collection = null;
    private GameObject      IconNewTab4 = null;
    
    #region Component
    public GuiFriendFacebookManager	FriendFacebook = null;
    public GuiFriendGame				FriendGame = null;
    public GuiFriendInvite			FriendInvite = null;
    public GuiFriendWaiting			FriendWaiting = null;
    
    /// <summary>
    /// Indexes 0 to 3 match TabBtn_1 to TabBtn_4. SelectTab needs all four to be filled in Awake.
    /// </summary>
    private UICheckbox[]          checkBoxes = new UICheckbox[ 4 ];
    #endregion
	
    
    #region Game_Event
    private void Awake()
    {
        this.Collection = this.GetComponent<UICollection>();
        if( this.Collection == true )
        {
            this.IconNewTab4 = this.Collection.GetUIGameObject("icon_TabBtn4_New" );
            
            this.FriendFacebook = this.Collection.GetUIComponent<GuiFriendFacebookManager>("Object_Tab1_Grid");
            this.FriendGame     = this.Collection.GetUIComponent<GuiFriendGame>("Object_Tab2_Grid");
            this.FriendInvite   = this.Collection.GetUIComponent<GuiFriendInvite>("Object_Tab3_Grid");
            this.FriendWaiting  = this.Collection.GetUIComponent<GuiFriendWaiting>("Object_Tab4_Grid");
            
            
            // Transform.FindChild returns null for a missing path, so each of these lines throws
            // if the prefab lacks that child.
            this.checkBoxes[ 0 ] = this.transform.FindChild( "TabBtn_1/ckb_FriendTab" ).GetComponent< UICheckbox >();
            this.checkBoxes[ 1 ] = this.transform.FindChild( "TabBtn_2/ckb_FriendTab" ).GetComponent< UICheckbox >();
            this.checkBoxes[ 2 ] = this.transform.FindChild( "TabBtn_3/ckb_FriendTab" ).GetComponent< UICheckbox >();
            this.checkBoxes[ 3 ] = this.transform.FindChild( "TabBtn_4/ckb_FriendTab" ).GetComponent< UICheckbox >();
     
            // optionCanBeNone allows a tab to end up unchecked, which SelectTab relies on when it
            // clears every tab but one.
            this.checkBoxes[ 0 ].optionCanBeNone = true;
            this.checkBoxes[ 1 ].optionCanBeNone = true;
            this.checkBoxes[ 2 ].optionCanBeNone = true;
            this.checkBoxes[ 3 ].optionCanBeNone = true;
            // FB.UserId is read only here, so a login made later from this popup does not update
            // the label.
            this.transform.FindChild( "Page_Tab1/txt_Temp_Facebook_Name" ).GetComponent< UILabel >().text = FB.UserId.ToString();
        }
    }
    
    private void OnEnable()
    {
        // The tab 4 new-icon reflects whether the waiting list had entries at the moment the popup
        // was enabled.
        this.UpdateNewIcon( NetworkSession.Instant.Data.Account.WaitingFriendList.Exist );
        this.GuiPopupOpen();
    }
    private void OnDisable()
    {
        this.GuiPopupClose();
    }
    #endregion
    
    #region BUTTON_EVENTS
    private void OnCloseButton()
    {
        if( this.manager != null )
        {
            this.manager.PushedFriendCloseButton();
        }
    }
    #endregion

    public void SetManager( GuiFriendPopupManager manager )
    {
    	this.manager = manager;
    }
    
    /// <summary>
    /// Back or cancel goes through the same close path as the close button.
    /// </summary>
    protected override bool GuiPopupCancel()
    {
        this.OnCloseButton();
        
        return true;
    }

    private void OnFBLogin()
    {
        // InitTimer is given the name of InitTimerCallBack, which takes a dialog result.
        this.StartCoroutine(FacebookWrapApi.InitTimer( "InitTimerCallBack" ));
        FacebookWrapApi.Init(this.gameObject, "InitCallBack");
    }

    private void InitCallBack()
    {
        this.OnCloseButton();
        FacebookWrapApi.Login( string.Empty, this.ReceiveCallBack );
    }
        
    /// <summary>
    /// OK retries the whole init. Any other result logs out of Facebook.
    /// </summary>
    private void InitTimerCallBack( DLG_EVENT msg )
    {
        if ( msg == DLG_EVENT.MESSAGE_OK )
        { 
            this.StartCoroutine(InitReTry());
        }
        else
        {
            FacebookWrapApi.Logout(true);
        } 
    }
    
    /// <summary>
    /// Resets the wrapper, waits 0.1 seconds, then calls OnFBLogin again, so each OK starts a fresh
    /// timer and init.
    /// </summary>
    private IEnumerator InitReTry()
    {
        FacebookWrapApi.FacebookInitReset();

        yield return new WaitForSeconds(0.1f);
        this.OnFBLogin();
    }

    private void ReceiveCallBack(FBResult result)
    {
        // Success needs both a logged-in state and a non-empty user id. Convert.ToInt64 throws if
        // the id is not numeric.
        if (FB.IsLoggedIn == true && !string.IsNullOrEmpty(FB.UserId))
        {
            FacebookWrapApi.IsLogined = true;
            // The handler is added just before the request and removed on its first reply, so each
            // successful login listens for exactly one answer.
            NetworkSession.Instant.Event.rs_update_facebook_id_event += new NetworkEvent.__rs_update_facebook_id(this.On_rs_Update_facebook_id);
            NetworkSession.Instant.On_rq_update_facebook_id( Convert.ToInt64(FB.UserId) );
        }
        else
        {
            FacebookWrapApi.Logout();
        }       
    }

    private void On_rs_Update_facebook_id( rs_update_facebook_id Protocol )
    {
        // Removing with a new delegate works because delegate equality compares target and method.
        NetworkSession.Instant.Event.rs_update_facebook_id_event -= new NetworkEvent.__rs_update_facebook_id(this.On_rs_Update_facebook_id);
        // Success needs no more work here. Any other result logs out and shows error dialog 52.
        if ( Protocol.result == (int)RESULT.SUCCEED )
        {
        }
        else
        {
            FacebookWrapApi.Logout();
            MonoSingleton<MessageDlg>.Instant.SetErrorMessageDlg( 52 );
        }
    }
    
    #region PublicFunction
    public void UpdateNewIcon( bool Active )
    {
        if( this.IconNewTab4 )
        {
            this.IconNewTab4.SetActive( Active );
        }
    }
    
    /// <summary>
    /// Checks only the tab whose index equals tab and unchecks the others. A value outside 0 to 3
    /// unchecks all four.
    /// </summary>
    public void SelectTab(int tab)
    {
        for( int i = 0 ; i < 4; i++ )
        {
            this.checkBoxes[ i ].isChecked = ( tab == i );
        }
    }
    #endregion
}
