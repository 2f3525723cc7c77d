/*
 * Runs a popup for moving account data to another device, showing one of three panels at a time.
 * In the load panel the user types two values, and OnDataLoadOk sends them in an account-info
 * request. ShowConfirmPopup then lists that account's nickname, currencies and characters, and
 * OnConfirmOk sends the same stored values to carry out the move and closes the popup. The
 * password panel shows a notice with an expiry date instead. Awake registers the popup and
 * OnDestroy releases it, so every close path that destroys the object cleans up.
 */
using System;
using UnityEngine;

public class GuiDeviceChangeDataPopup : GuiPopupBehaviour {
	UICollection				dcDataPopupUI							= null;
	/// <summary>
	/// Stops the input listeners from being added again when the load panel is shown more than
	/// once.
	/// </summary>
	bool registerWatchInput				= false;

	/// <summary>
	/// OnDataLoadOk fills these and OnConfirmOk reads them again, so the move request carries
	/// exactly the values that passed the check.
	/// </summary>
	string deviceChangeValue1 	= string.Empty;
	string deviceChangeValue2 	= string.Empty;

	void Awake() {
		this.dcDataPopupUI				= GetComponent<UICollection>();
		GuiPopupOpenEx();
	}

	void OnDestroy() {
		GuiPopupCloseEx();
	}

	protected override bool GuiPopupCancel()
	{
		OnDataPopupClose();
		return true;
	}
	public void OnDataPopupClose() {
		Destroy(this.gameObject);
	}

	void OnCompletePasswordOk(){
		OnDataPopupClose();
	}

	void OnDataLoadOk(){
		UIInputCustomMaxChar input_pass					= dcDataPopupUI.GetUIComponent<UIInputCustomMaxChar>("Input_Password");
		UIInputCustomMaxChar input_passConfirm			= dcDataPopupUI.GetUIComponent<UIInputCustomMaxChar>("Input_PasswordConfirm");
		
		// The first field needs any text and the second at least six characters; otherwise a
		// warning is shown and nothing is sent. The UI blind is locked before the request goes
		// out.
		if(input_pass.text.Length > 0 && input_passConfirm.text.Length >= 6)
		{
			deviceChangeValue1 = input_pass.text;
			deviceChangeValue2 = input_passConfirm.text;
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
			MonoSingleton<NetworkSession>.Instant.On_rq_move_account_info(deviceChangeValue1, deviceChangeValue2);
		}
		else
		{
			SetDataLoadWarnning(Localization.instance.Get("52052"));
		}
	}

	void OnConfirmOk()
	{
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
		// Sends the move request and destroys the popup straight away, without waiting for a
		// reply.
		MonoSingleton<NetworkSession>.Instant.On_rq_move_account(deviceChangeValue1, deviceChangeValue2);
		OnDataPopupClose();
	}

	void SetCredit(int gold, int dia, int ruby)
	{
		GameObject creditObj = dcDataPopupUI.GetUIGameObject("Object_Credits");
		if (creditObj != null)
		{
			creditObj.transform.FindChild("GoldInfo/txt_Gold").gameObject.GetComponent<UILabel>().text	= GlobalUtility.Add2Comma((double)gold);
			creditObj.transform.FindChild("DiaInfo/txt_Dia").gameObject.GetComponent<UILabel>().text	= GlobalUtility.Add2Comma((double)dia);
			creditObj.transform.FindChild("RubyInfo/txt_Ruby").gameObject.GetComponent<UILabel>().text	= GlobalUtility.Add2Comma((double)ruby);
		}
	}

	void SetUserInfo(int i, int classType, int level)
	{
		GameObject  userInfoObj = dcDataPopupUI.GetUIGameObject("Object_UserInfo");
		if (userInfoObj != null)
		{
			// Slot numbers start at 1, matching the children CharacterInfo1 to CharacterInfo3.
			Transform charInfo = userInfoObj.transform.FindChild("CharacterInfo" + i.ToString());
			if (charInfo != null)
			{
				charInfo.FindChild("JobIcon( Sprite )").gameObject.GetComponent<UISprite>().enabled = true;
				charInfo.FindChild("JobIcon( Sprite )").gameObject.GetComponent<UISprite>().spriteName = GetJobSprite(classType);
				charInfo.FindChild("txt_LvName").gameObject.GetComponent<UILabel>().enabled = true;
				charInfo.FindChild("txt_LvName").gameObject.GetComponent<UILabel>().text = ("Lv" + level + " " + GetJobName(classType));
			}
		}
	}

	void ReSetUserInfo()
	{
		GameObject  userInfoObj = dcDataPopupUI.GetUIGameObject("Object_UserInfo");
		if (userInfoObj != null)
		{
			// Hides the icon and label in all three slots, so slots the next account doesn't use
			// stay blank.
			for (int i = 1; i <= 3; i++)
			{
				Transform charInfo = userInfoObj.transform.FindChild("CharacterInfo" + i.ToString());
				if (charInfo != null)
				{
					charInfo.FindChild("JobIcon( Sprite )").gameObject.GetComponent<UISprite>().enabled = false;
					charInfo.FindChild("txt_LvName").gameObject.GetComponent<UILabel>().enabled = false;
				}
			}
		}
	}

	string GetJobSprite(int classType)
	{
		// Job types not listed here fall back to the warrior icon.
		string ret = "Jobicon_Warrior";
		if (AvatarData.GetJobType(classType) == AvatarData.JobType.Knight)
		{
			ret = "Jobicon_Warrior";
		}
		else if (AvatarData.GetJobType(classType) == AvatarData.JobType.Assassin)
		{
			ret = "Jobicon_Thief";
		}
		else if (AvatarData.GetJobType(classType) == AvatarData.JobType.Wizard)
		{
			ret = "Jobicon_Wizard";
		}
		return ret;
	}

	string GetJobName(int classType)
	{
		// Job types not listed here give an empty name. Known jobs are wrapped in a colour tag
		// that the "[-]" closes.
		string ret = string.Empty;
		if (AvatarData.GetJobType(classType) == AvatarData.JobType.Knight)
		{
			ret = "[" + "ff3f42" + "]" + Localization.instance.Get("10009") + "[-]";
		}
		else if (AvatarData.GetJobType(classType) == AvatarData.JobType.Assassin)
		{
			ret = "[" + "feae02" + "]" + Localization.instance.Get("10010") + "[-]";
		}
		else if (AvatarData.GetJobType(classType) == AvatarData.JobType.Wizard)
		{
			ret = "[" + "00b4ff" + "]" + Localization.instance.Get("10011") + "[-]";
		}
		return ret;
	}

	void SelectPasswordInput(GameObject go, bool sw)
	{
		// Only an empty field changes its hint: the hint shows while the field is unfocused and
		// hides while it is focused. Any warning is cleared as well.
		if (go.GetComponent<UIInputCustomMaxChar>().text.Length == 0)
		{
			SetDataLoadWarnning(string.Empty);
			go.transform.parent.FindChild("txt_comment").gameObject.SetActive(!sw);
		}
	}

	void WatchPasswordInput(GameObject go, string text)
	{
		SetDataLoadWarnning(string.Empty);
		ShowInputComment( go.GetComponent<UIInputCustomMaxChar>());
	}

	void ShowInputComment(UIInputCustomMaxChar inputControl)
	{
		bool hasText2 = false;

		// The hint shows only while the field is empty.
		if (inputControl.text.Length > 0)
			hasText2 = false;
		else
			hasText2 = true;

		inputControl.transform.parent.FindChild("txt_comment").gameObject.SetActive(hasText2);
	}

	bool SetMode(int mode)
	{
		base.gameObject.SetActive(true);
		// Only the panel that matches the mode stays active: PASSWORD shows
		// Object_CompletePassword, INPUT shows Object_Load and LOAD shows Object_Confirm. It
		// always returns true.
		dcDataPopupUI.GetUIGameObject("Object_CompletePassword").SetActive(mode == (int)eGUIDEVICE_DATAPOPUP.PASSWORD);
		dcDataPopupUI.GetUIGameObject("Object_Load").SetActive(mode == (int)eGUIDEVICE_DATAPOPUP.INPUT);
		dcDataPopupUI.GetUIGameObject("Object_Confirm").SetActive(mode == (int)eGUIDEVICE_DATAPOPUP.LOAD);
		return true;
	}

	public void ShowSetCompletePasswordPopup()
	{
		if (SetMode((int)eGUIDEVICE_DATAPOPUP.PASSWORD))
		{
			string comment1 = Localization.instance.Get("52043") + "\n\n" +
			Localization.instance.Get("52044") + "\n\n" +
			Localization.instance.Get("52045");

			dcDataPopupUI.SetLabel("Label_PasswordComment", comment1);

			//{0}년 {1}월 {2}일 {3}시 {4}분
			string year				= Localization.instance.Get("52047");
			string month			= Localization.instance.Get("52063");
			string day				= Localization.instance.Get("10155");
			string hour				= Localization.instance.Get("52068");
			string minute			= Localization.instance.Get("10157");

			string comment2			= Localization.instance.Get("52046") + "\n";
			DateTime dt				= DateTime.Now;
			// 1209600 seconds is 14 days, so the expiry shown is two weeks after the current local
			// time, written as year, month, day, hour and minute with localized unit words.
			dt						= dt.AddSeconds(1209600);
			comment2				= comment2 + dt.Year + year + " " + dt.Month + month + " " + dt.Day + day + " " + dt.Hour + hour + " " + dt.Minute + minute;

			dcDataPopupUI.SetLabel("Label_ExpirDate", comment2);
		}
	}

	public void ShowDataLoadPopup()
	{
		// Listeners are added and the fields reset only the first time; later calls just switch
		// panels and keep whatever text is there.
		if(SetMode((int)eGUIDEVICE_DATAPOPUP.INPUT) && registerWatchInput == false)
		{
			// Set callback of Input
			UIInputCustomMaxChar input_inpass = dcDataPopupUI.GetUIComponent<UIInputCustomMaxChar>("Input_Password");
			UIInputCustomMaxChar input_inpassConfirm = dcDataPopupUI.GetUIComponent<UIInputCustomMaxChar>("Input_PasswordConfirm");

			UIEventListener.Get(input_inpass.gameObject).onInput		+= WatchPasswordInput;
			UIEventListener.Get(input_inpass.gameObject).onSelect	+= SelectPasswordInput;
			UIEventListener.Get(input_inpassConfirm.gameObject).onSelect	+= SelectPasswordInput;
			UIEventListener.Get(input_inpassConfirm.gameObject).onInput		+= WatchPasswordInput;

			registerWatchInput = true;


			// Both fields start empty, so both hints are shown.
			input_inpass.text = string.Empty;
			input_inpassConfirm.text = "";
			ShowInputComment(input_inpass);
			ShowInputComment(input_inpassConfirm);
		}
	}

	public void ShowConfirmPopup(rs_move_account_info Protocol)
	{
		if(SetMode((int)eGUIDEVICE_DATAPOPUP.LOAD))
		{
			// All slots are cleared first. Slots are then filled from 1 for each class type, with
			// the level taken from the same position in levels.
			ReSetUserInfo();
			dcDataPopupUI.SetLabel("Label_NickName", Protocol.nickname);
			SetCredit(Protocol.gold, Protocol.dia, Protocol.ruby);

			for(int i = 0; i < Protocol.classTypes.Count; i++)
			{
				SetUserInfo(i + 1, Protocol.classTypes[i], Protocol.levels[i]);
			}
		}
	}

	public void SetDataLoadWarnning(string text)
	{
		// A warning is written only while the load panel is active, so calls made in the other
		// modes do nothing.
		if(dcDataPopupUI.GetUIGameObject("Object_Load").activeSelf)
		{
			dcDataPopupUI.SetLabel("Label_DataLoadWarinning", text);
		}
	}
}
/// <summary>
/// Values start at 1, and SetMode compares the mode against them cast to int.
/// </summary>
public enum eGUIDEVICE_DATAPOPUP {
	PASSWORD = 1 ,
	INPUT ,
	LOAD ,
};
