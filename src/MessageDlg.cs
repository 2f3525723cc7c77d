/*
 * Singleton that owns three pieces of UI. The first is a modal notice dialog, one at a time
 * through isOpenDlg, whose result goes back to a caller object by SendMessage under a stored
 * callback name. The second is a short-lived error popup that Update destroys after
 * MessageDisplayTime. The third is a direct-buy popup built from NormalBuyPopup.prefab. Server
 * error codes are mapped to localization keys, and some shortage errors also show an instant-shop
 * button.
 */
using System;
using UnityEngine;

using DEFINE_MSG = DLG_EVENT;

public class MessageDlg : MonoSingleton<MessageDlg>
{
	/// <summary>
	/// Seconds an error popup stays on screen before Update removes it.
	/// </summary>
	readonly float MessageDisplayTime = 1.5f;
	private GameObject					dlg 			= null;

	private GameObject					currentMessageObject 	= null;
	/// <summary>
	/// A default DateTime, with zero ticks, means no error popup timer is running.
	/// </summary>
	private DateTime					messageDisplayTimerDate   = new DateTime();

	private string						callBackFunction= string.Empty;
	private GameObject					target			= null;
	/// <summary>
	/// Non-null blocks OpenDirectBuyItem from opening a second direct-buy popup; it is only
	/// assigned there.
	/// </summary>
	private GameObject					directBuyDlg	= null;

	private MESSAGE_TYPE				messageType		= MESSAGE_TYPE.TYPE_OK;

	/// <summary>
	/// Starts from a closed state with cleared callback fields.
	/// </summary>
	void Awake()
	{
		CloseDlg();
	}

	public GameObject DlgObject { get { return dlg; } }
	public bool isOpenDlg { get; private set; }
	public bool autoCloseDlg { get; set; }

	public void Initialize()
	{
	}

	/// <summary>
	/// Passes null button labels so SetDlgData falls back to the localized defaults.
	/// </summary>
	public bool OpneMessageDlg( GameObject obj, string callbackName, string title, string message, MESSAGE_TYPE type )
	{
		return OpneMessageDlg( obj, callbackName, title, message, type, null, null );
	}

	/// <summary>
	/// Returns false without changes if a dialog is already open. If the prefab fails to load, it
	/// resets state and returns false. Otherwise it places the dialog at z -110, stores the caller
	/// and fills the layout for the type.
	/// </summary>
	public bool OpneMessageDlg( GameObject obj, string callbackName, string title, string message, MESSAGE_TYPE type, string cancelBtnLabel, string okBtnLabel )
	{
		if( isOpenDlg ) return false;

		dlg = MonoSingleton<GuiFrame>.Instant.LoadGameObject("GUI/Popup/NoticePopup.prefab", true);
		if( dlg == null ) {
		    CloseDlg();
		    return false;
		}
        GuiNoticePopup gn = dlg.GetComponent<GuiNoticePopup>();
        if (gn != null)
        {
            // The popup's cancel event is routed here so that leaving the dialog follows the type
            // rules in HandleeventButtonCancel.
            gn.eventButtonCancel += HandleeventButtonCancel;
    	}
        isOpenDlg = true;
		dlg.transform.localPosition = new Vector3(0, 0, -110);
		dlg.transform.localScale = Vector3.one;
		dlg.SetActive(true);
		target = obj;
		callBackFunction = callbackName;
		messageType = type;
		SetDlgData( type, title, message, cancelBtnLabel, okBtnLabel );
		return true;
	}

    /// <summary>
    /// For an OK-only dialog, cancelling counts as OK and sends MESSAGE_OK; other types close
    /// without notifying the caller.
    /// </summary>
    void HandleeventButtonCancel()
    {
        if (messageType == MESSAGE_TYPE.TYPE_OK)
        {
            OkCallBackDlg(null);
        }
        else
        {
            CloseDlg();
        }
    }

	private void SetDlgData( MESSAGE_TYPE type, string title, string message, string cancelBtnLabel, string okBtnLabel )
	{
		// A null or empty label falls back to the localized default OK or cancel text.
		okBtnLabel		= string.IsNullOrEmpty(okBtnLabel) ? Localization.instance.Get("10049") : okBtnLabel;
		cancelBtnLabel	= string.IsNullOrEmpty(cancelBtnLabel) ? Localization.instance.Get("10050") : cancelBtnLabel;

		// TYPE_INPUT configures nothing.
		if( type == MESSAGE_TYPE.TYPE_INPUT )
		{

		}
		else if( type == MESSAGE_TYPE.TYPE_OK )
		{
			MonoSingleton<JukeBox>.Instant.Play("UI_16");

			GameObject dlgBase;
			GameObject btnBase;
			GameObject btn;
			GameObject labelBase;
			UILabel label;

			// The OK layout hides the no-button panel and shows only the centre button, whose
			// click handler name is set to OnOkClickDlg.
			dlg.transform.FindChild("NoBtnPopup").gameObject.SetActive(false);
			dlgBase	= dlg.transform.FindChild("BtnPopup").FindChild("Forward_Object").gameObject;
			dlgBase.SetActive(true);
			btnBase	= dlgBase.transform.FindChild("PopupButton").FindChild("ibtn_ButtonCenter").gameObject;
			btnBase.SetActive(true);
			btn	= btnBase;
			UIButtonMessage msg;
			btn.GetComponentInChildren<UILabel>().text	= okBtnLabel;
			msg	= btn.GetComponent<UIButtonMessage>();
			msg.functionName = "OnOkClickDlg";

			labelBase	= dlgBase.transform.FindChild("Normal_Label").gameObject;
			label		= labelBase.transform.FindChild("Label_BtnPopup_Title").GetComponent<UILabel>();
			label.text	= title;
			label		= labelBase.transform.FindChild("Label_BtnPopup_Notice").GetComponent<UILabel>();
			label.text	= message;
		} 
		else if( type == MESSAGE_TYPE.TYPE_OK_CANCLE )
		{
			MonoSingleton<JukeBox>.Instant.Play("UI_16");


			// The OK/cancel layout shows two buttons wired to OnOkClickDlg and OnCancelClickDlg,
			// each with its own label.
			dlg.transform.FindChild("NoBtnPopup").gameObject.SetActive(false);
			GameObject dlgBase	= dlg.transform.FindChild("BtnPopup").FindChild("Forward_Object").gameObject;
			dlgBase.SetActive(true);
			UIButtonMessage msg;
			
			GameObject btnBase1		= dlgBase.transform.FindChild("PopupButton").FindChild("ibtn_ButtonOk").gameObject;
			btnBase1.SetActive(true);
			GameObject btn1			= btnBase1;
			btn1.GetComponentInChildren<UILabel>().text		= okBtnLabel;

			GameObject btnBase2		= dlgBase.transform.FindChild("PopupButton").FindChild("ibtn_ButtonCancel").gameObject;
			btnBase2.SetActive(true);
			GameObject btn2			= btnBase2;
			btn2.GetComponentInChildren<UILabel>().text		= cancelBtnLabel;

			msg	= btn1.GetComponent<UIButtonMessage>();
			msg.functionName = "OnOkClickDlg";
			
			msg	= btn2.GetComponent<UIButtonMessage>();
			msg.functionName = "OnCancelClickDlg";

			GameObject labelBase	= dlgBase.transform.FindChild("Normal_Label").gameObject;
			UILabel label;
			label					= labelBase.transform.FindChild("Label_BtnPopup_Title").GetComponent<UILabel>();
			label.text				= title;
			label					= labelBase.transform.FindChild("Label_BtnPopup_Notice").GetComponent<UILabel>();
			label.text				= message;
		}
		else if( type == MESSAGE_TYPE.TYPE_NO_BUTTON )
		{
            // The no-button layout hides the button panel, and tapping the background sprite goes
            // to OnOkClickDlg.
            dlg.transform.FindChild("BtnPopup").gameObject.SetActive(false);
            GameObject dlgBase = dlg.transform.FindChild("NoBtnPopup").gameObject;
            dlgBase.SetActive(true);
            UILabel tlabel = dlgBase.transform.FindChild("Label_NoBtnPopup_Title").GetComponent<UILabel>();
            UILabel mlabel = dlgBase.transform.FindChild("Label_NoBtnPopup_Notice").GetComponent<UILabel>();
            tlabel.text = title;
            mlabel.text = message;
            dlgBase.transform.FindChild("PopupBack ( Sprite )").GetComponent<UIButtonMessage>().functionName = "OnOkClickDlg";

            GuiNoticePopup gn = dlg.GetComponent<GuiNoticePopup>();
            // CloseDlg resets autoCloseDlg to true, so a caller that wants a no-button dialog to
            // stay must set it to false before each open.
            if (autoCloseDlg)
            {
                gn.CloseTimeDlg();
            }
		}

    }

	/// <summary>
	/// Resets the open flag and caller fields, then destroys the dialog object; isOpenDlg alone
	/// decides whether a new dialog may open.
	/// </summary>
	public void CloseDlg()
	{
		isOpenDlg	= false;
        autoCloseDlg = true;
        callBackFunction = string.Empty;
        target = null;
		GameObject.Destroy(dlg);
	}

	/// <summary>
	/// Sends MESSAGE_OK under the stored callback name if a caller is set, then plays the close
	/// sound and closes.
	/// </summary>
	public void OkCallBackDlg( GameObject obj )
	{
		if( target != null ) {
			target.SendMessage( callBackFunction, DEFINE_MSG.MESSAGE_OK, SendMessageOptions.DontRequireReceiver );
		}

		MonoSingleton<JukeBox>.Instant.Play("UI_17");
		CloseDlg();
	}

	/// <summary>
	/// Same as OkCallBackDlg but sends MESSAGE_CANCEL.
	/// </summary>
	public void CancelCallBackDlg( GameObject obj )
	{
		if( target != null ) {
			target.SendMessage( callBackFunction, DEFINE_MSG.MESSAGE_CANCEL, SendMessageOptions.DontRequireReceiver );
		}

		MonoSingleton<JukeBox>.Instant.Play("UI_17");
		CloseDlg();
	}

    /// <summary>
    /// Shows the error popup for a localization key given directly.
    /// </summary>
    public void ShowErrorMessageDlg( string key )
	{
        AttachErrorMessageDlg( key );
	}

	/// <summary>
	/// Maps a server error code to a localization key. Several codes map to an empty key, and any
	/// unlisted code falls to the default case. It then shows the popup and checks whether an
	/// instant-shop button applies.
	/// </summary>
	public void SetErrorMessageDlg( int cmd )
	{
        string		key	= string.Empty;
        switch ((ERROR_CMD)cmd) {
			case ERROR_CMD.ERROR_NONE:							key =	string.Empty;							break;
			case ERROR_CMD.ERROR_LEVEL_NOT_ENOUGH:				key =	"50002";								break;
			case ERROR_CMD.ERROR_GOLD_NOT_ENOUGH:				key =	"50003";								break;
			case ERROR_CMD.ERROR_RUBY_NOT_ENOUGH:				key =	"50004";								break;
			case ERROR_CMD.ERROR_DIA_NOT_ENOUGH:				key =	"50005";								break;
			case ERROR_CMD.ERROR_ENERGY_NOT_ENOUGH:				key	=	"50006";								break;
			case ERROR_CMD.ERROR_FRIENDPOINT_NOT_ENOUGH:		key =	"50007";								break;
			case ERROR_CMD.ERROR_SKILLPOINT_NOT_ENOUGH:			key =	"50008";								break;
			case ERROR_CMD.ERROR_MAXIMUM_LEVEL:					key =	"50009";								break;
			case ERROR_CMD.ERROR_CHAR_LACK_SLOT:				key =	"50010";								break;
			case ERROR_CMD.ERROR_CHAR_CREATE_FAIL:				key =	"50011";								break;
			case ERROR_CMD.ERROR_CHAR_DELETE_FAIL:				key =	"50012";								break;
			case ERROR_CMD.ERROR_CHAR_NOT_EXIST:				key =	"50013";								break;
			case ERROR_CMD.ERROR_NOT_ADMIN:						key =	"50014";								break;
			case ERROR_CMD.ERROR_SPOT_NOT_EXIST:				key =	"50015";								break;
			case ERROR_CMD.ERROR_MOB_NOT_EXIST:					key =	"50016";								break;
			case ERROR_CMD.ERROR_ITEM_NOT_DEVELOPMENT:			key =	"50017";								break;
			case ERROR_CMD.ERROR_ITEM_NOT_UPGRADE:				key =	"50018";								break;
			case ERROR_CMD.ERROR_SKILL_NOT_EXIST:				key =	"50019";								break;
			case ERROR_CMD.ERROR_CLASS_DIFFERENCE:				key =	"50020";								break;
			case ERROR_CMD.ERROR_ITEM_NOT_EXIST:				key =	"50021";								break;
			case ERROR_CMD.ERROR_SKILL_NOT_REQ_SKILL:			key =	"50022";								break;
			case ERROR_CMD.ERROR_SKILL_REQ_SKILL_LEVEL_ENOUGH:	key =	"50023";								break;
			case ERROR_CMD.ERROR_CHAR_LEVEL_ENOUGH:				key =	"50024";								break;
			case ERROR_CMD.ERROR_SPOT_NOT_JOIN:					key =	"50025";								break;
			case ERROR_CMD.ERROR_CHAR_NICKNAME_CREATE_FAIL:		key =	"52000";								break;
			case ERROR_CMD.ERROR_CHAR_CLASSTYPE_CREATE_FAIL:	key =	"52001";								break;
			case ERROR_CMD.ERROR_NOT_EQUIP_SKILL:				key =	"50048";								break;
            case ERROR_CMD.ERROR_ITEM_CLASS_DIFFERENCE:			key =	"50049";								break;
            case ERROR_CMD.ERROR_ITEM_BUY_FAIL:					key =	"50050";							break;
            case ERROR_CMD.ERROR_ITEM_RES_EEROR:				key =	"50055";							break;
            case ERROR_CMD.ERROR_PET_RES_EEROR:					key =	"50056";							break;
			case ERROR_CMD.ERROR_ITEM_OVER_COUNT:				key =	string.Empty;							break;
			case ERROR_CMD.ERROR_PET_OVER_COUNT:				key =	string.Empty;							break;
            case ERROR_CMD.ERROR_ITEM_NOT_SELL:                 key =   "50058";                                break;
            case ERROR_CMD.ERROR_ITEM_MATERIAL_OVER_COUNT:      key =   "50059";                                break;
            case ERROR_CMD.ERROR_ITEM_EQUIP_ALREADY:            key =   "50060";                                break;

            case ERROR_CMD.ERROR_PVP_NEED_WAITING:              key =   "10170";                                break;
			case ERROR_CMD.ERROR_INVALID_FRIEND_SERIAL:			key =	"10172";								break;
			case ERROR_CMD.ERROR_INVALID_FRIEND_NICKNAME:		key =	"10171";								break;
			case ERROR_CMD.ERROR_INVALID_USER_SERIAL:			key =	"52002";								break;
			case ERROR_CMD.ERROR_MAX_FRIEND_LIST_USER:			key =	"10173";								break;
			case ERROR_CMD.ERROR_MAX_FRIEND_LIST_FRIEND:		key =	"50075";								break;
			case ERROR_CMD.ERROR_ALREADY_FRIEND:				key =	"10174";								break;
			case ERROR_CMD.ERROR_ALREADY_APPLY_FRIEND:			key =	"10175";								break;
			case ERROR_CMD.ERROR_CANT_INVITE_MYSELF:			key =	"50068";								break;
			case ERROR_CMD.ERROR_MAX_DELETE_FRIEND:				key =	"10176";								break;
			case ERROR_CMD.ERROR_WAITING_HELP_TIME:				key =	"50083";								break;
			case ERROR_CMD.ERROR_INVALID_HELPER_SERIAL:			key =	"50084";								break;
			case ERROR_CMD.ERROR_MAX_CHANNEL_USER:				key =	"52003";								break;
			case ERROR_CMD.ERROR_INVALID_POST_SERIAL:			key =	"50087";								break;
			case ERROR_CMD.ERROR_WRONG_SPOT_CLEAR_REWARD:		key =	"50078";								break;
			case ERROR_CMD.ERROR_INVALID_FACEBOOK_ID:			key =	"50079";								break;
			case ERROR_CMD.ERROR_INVALID_COLLECTION_TYPE:		key =	"50080";								break;
			case ERROR_CMD.ERROR_NOT_ENOUGH_FRIENDSHIP_POINT:	key =	"50081";								break;
			case ERROR_CMD.ERROR_INVALID_BATTLE_ID:				key =	"52004";								break;
			case ERROR_CMD.ERROR_INVALID_GAME_DB:				key =	"52005";								break;
			case ERROR_CMD.ERROR_FRIENDSHIP_POINT_PRESENT_WAITING:	key	=	"50088";							break;
			case ERROR_CMD.ERROR_ITEM_NOT_SELLING:				key =	"52006";								break;
			case ERROR_CMD.ERROR_FULL_DAILY_FRIENDSHIP_POINT:	key	=	"50089";							break;
			case ERROR_CMD.ERROR_FULL_FRIENDSHIP_POINT:			key =	"50090";								break;
			case ERROR_CMD.ERROR_INVALID_PAYMENT_TYPE:			key =	"52007";								break;
			case ERROR_CMD.ERROR_INVALID_NICKNAME:				key =	"52008";								break;
			case ERROR_CMD.ERROR_DIFFRENT_SALE_PRICE:			key	=	string.Empty;							break;
			case ERROR_CMD.ERROR_NOT_A_SALE_ITEM:				key =	string.Empty;							break;
			case ERROR_CMD.ERROR_NOT_IN_SALE_PERIOD:			key =	string.Empty;							break;
			case ERROR_CMD.ERROR_EXPIRED_POST:					key =	string.Empty;							break;

			case ERROR_CMD.ERROR_ENERGY_SPACE_NOT_ENOUGH:		key =   Localization.instance.Get("52010");             break;

			case ERROR_CMD.ERROR_MANA_NOT_ENOUGH:				key	=	"50061";							break;
			
		    case ERROR_CMD.ERROR_MANA_FULL: key =  "50074";		break;
		    case ERROR_CMD.ERROR_HEALTH_FULL: key =  "50073";    break;
		    case ERROR_CMD.ERROR_WIN_MESSAGE_NOT_ENOUGH_LEVEL: key = "10403"; break;
		    case ERROR_CMD.ERROR_MIX_SELL_POPUP_NO_MORE_SELECT: key = "10419"; break;
            case ERROR_CMD.ERROR_HEALTH_POTION_NOT_ENOUGH:      key = "680101";  break;
            case ERROR_CMD.ERROR_MANA_POTION_NOT_ENOUGH:        key = "680102";  break;

            default: key = "50067"; break; //Unknown Error
		}

		AttachErrorMessageDlg( key );
		CheckOpenInstantShop((ERROR_CMD)cmd);
	}

	/// <summary>
	/// Gold shortage gives shop type 3, dia shortage 1, and mana potion, health potion or energy
	/// shortage 4; any other code gives 0, which shows no button.
	/// </summary>
	public void CheckOpenInstantShop( ERROR_CMD cmd )
	{
		int		instantShopType = 0;
		if( cmd == ERROR_CMD.ERROR_GOLD_NOT_ENOUGH ) {
			instantShopType = 3;
		}else if( cmd == ERROR_CMD.ERROR_DIA_NOT_ENOUGH ) {
			instantShopType = 1;
		}else if( cmd == ERROR_CMD.ERROR_MANA_POTION_NOT_ENOUGH  ||
                    cmd == ERROR_CMD.ERROR_ENERGY_NOT_ENOUGH     ||
                    cmd == ERROR_CMD.ERROR_HEALTH_POTION_NOT_ENOUGH ) {
			instantShopType = 4;
		}
		
		if( instantShopType != 0 ) {
			MonoSingleton<GuiFrame>.Instant.ShowInstantShopButton( instantShopType );
		}
	}

	/// <summary>
	/// Any existing error popup is destroyed and its timer cleared first, so only one is shown at a
	/// time. The new popup is named after the key, its label is localized with it and the timer
	/// starts. If loading fails the timer stays cleared.
	/// </summary>
	public void AttachErrorMessageDlg( string key )
	{
		if( currentMessageObject != null ) {
			messageDisplayTimerDate = new DateTime();	//No Time
			DestroyMessageObject();
		}

	    currentMessageObject = MonoSingleton<GuiFrame>.Instant.LoadGameObject("GUI/Popup/ErrorMessagePopup.prefab", true);
        if( currentMessageObject != null ) {
				currentMessageObject.SetActive(true);
				currentMessageObject.name	= key;
				UILocalizeEX localize	= currentMessageObject.transform.FindChild("ErrorMessageLabel").GetComponent<UILocalizeEX>();
				if( localize != null ) {
					localize.key			= key;
				}
				messageDisplayTimerDate = DateTime.Now;
        }
	}
	
	/// <summary>
	/// If the popup was shown at time t, the first frame at t plus 1.5 seconds or later clears the
	/// timer and destroys it.
	/// </summary>
	void Update()
	{
		if( messageDisplayTimerDate.Ticks > 0 )	//No Time over for 0
		{
			if( (DateTime.Now-messageDisplayTimerDate).TotalSeconds >= MessageDisplayTime )
			{
				messageDisplayTimerDate = new DateTime();
				DestroyMessageObject();
			}
		}
	}

	private void DestroyMessageObject()
	{
		if( currentMessageObject != null ) {
			Destroy(currentMessageObject);
			currentMessageObject		= null;
		}
	}

	/// <summary>
	/// Loads NormalBuyPopup.prefab at z -90 and raises its draw depth by 100. It then adds
	/// DirectBuyPopup, whose Awake needs the prefab's GuiNormalBuyPopup, and passes the caller,
	/// callback and type to it.
	/// </summary>
	public void OpenDirectBuyItem( GameObject obj, string callbackName, ShopDirectBuy.Types type )
	{
		if( directBuyDlg != null ) return;

		directBuyDlg		= MonoSingleton<GuiFrame>.Instant.LoadGameObject("GUI/Popup/NormalBuyPopup.prefab", true);
		
		directBuyDlg.transform.localPosition	= new Vector3(0, 0, -90);
		directBuyDlg.AddComponent<UIAccumulatedDepth>().AdjustDepth(100);

		DirectBuyPopup		dirBuy	= directBuyDlg.AddComponent<DirectBuyPopup>();
		dirBuy.SetBuyItemData( obj, callbackName, type );
	}
}
