/*
 * Drives one row of the Facebook friend list. The bookmark checkbox reports to the nearest
 * GuiFriendFacebookManager above the row. The present button sends a friendship point request for
 * the row's serial and locks the screen with UIBlind. The setters fill the name, the checkbox and
 * the present button state.
 */
using UnityEngine;


public class GuiFriendFacebookSlot : MonoBehaviour 
{
	UICollection	facebookSlotUI;
	UIImageButton	PresentButton;
	
	public string FacebookUserSerial { get; set; }
	
	void Awake()
	{
		facebookSlotUI = GetComponent<UICollection>();
		
		// Starts empty until the manager assigns the serial of the friend shown in this row.
		FacebookUserSerial = string.Empty;
		if(facebookSlotUI != null)
		{
			PresentButton 	= facebookSlotUI.GetUIComponent<UIImageButton>("PresentButton");
		}
	}
	
	void OnCheckBox(bool check)
	{
		if(check == true)
		{
			NGUITools.FindInParents<GuiFriendFacebookManager>(gameObject).AddBookMarkData(FacebookUserSerial);
		}
		else
		{
			NGUITools.FindInParents<GuiFriendFacebookManager>(gameObject).RemoveBookMarkData(FacebookUserSerial);
		}
	}

	void OnPresent()
	{
        // The row keeps the Facebook serial as a string, so it is converted to a long for the
        // request.
        MonoSingleton<NetworkSession>.Instant.On_rq_send_friendship_point_facebook(System.Convert.ToInt64(FacebookUserSerial));

		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
	}

    public void SetLabelName(string text)
    {
		facebookSlotUI.SetLabel("txt_NickName", text);
    }

	public void CheckBookMark(bool sw)
	{
		UICheckbox checkbox = facebookSlotUI.GetUIComponent<UICheckbox>("ckb_Bookmark");

        if (checkbox)
        {
			checkbox.isChecked = sw;
        }
	}
	
	public void SetPresenetButton(bool Active)
	{
        // PresentButton is null when the row has no UICollection or no such button. In that case
        // the call does nothing.
        if (PresentButton == null)
            return;

		PresentButton.isEnabled = Active;
	}
}
