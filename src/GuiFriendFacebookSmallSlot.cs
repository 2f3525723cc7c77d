/*
 * Drives one row of the invite list. Pressing invite sends a Facebook app request to the row's
 * serial and disables the button until the callback decides the outcome. If the response counts as
 * sent, the callback records the cooldown in the parent GuiFriendFacebookInvite and shows a
 * message. Otherwise it re-enables the button and shows a failure message.
 */
using UnityEngine;


using Facebook;
using LitJson;

public class GuiFriendFacebookSmallSlot : MonoBehaviour {
	UICollection facebookSmallSlotUI;

	public string FacebookUserSerial { get; set; }
	
	// Use this for initialization
	void Awake () {
		facebookSmallSlotUI = GetComponent<UICollection>();
	}

	void OnFacebookInvite()
	{
        FacebookWrapApi.AppRequest(FacebookUserSerial, AppRequestCallback);
		// 초대못하게 막아준다
		DisableInviteButton(false);
	}
	
	private void AppRequestCallback(FBResult response) 
    {
        if (response != null)
        {
            JsonReader reader = new JsonReader(response.Text);
            // The first Read enters the JSON object and the second reaches its first property
            // name. Value is therefore that key, not the key's value.
            reader.Read();
            reader.Read();

            // The invite counts as sent when the first key contains request or
            // updated_frictionless. Any other key, or no key, is treated as a failure.
            if (reader.Value != null && (((string)reader.Value).Contains("request") == true || ((string)reader.Value).Contains("updated_frictionless") == true))
            {
                NGUITools.FindInParents<GuiFriendFacebookInvite>(gameObject).AddInviteTimerData(FacebookUserSerial);

                MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, string.Empty, Localization.instance.Get("50038"), Localization.instance.Get("52061"), MESSAGE_TYPE.TYPE_OK);
            }
            else
            {
                FailCancelMessage();
            }
        }
        else
        {
            FailCancelMessage();
        }
	}
    
    private void FailCancelMessage()
    {
        // 초대 실패 시 취소에 대한 처리 추가
        DisableInviteButton(true);
        // The button is enabled again, so the friend can be invited after a failed or cancelled
        // request.
        MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, string.Empty, Localization.instance.Get("50038"), Localization.instance.Get("52062"), MESSAGE_TYPE.TYPE_OK);
    }
    
	public void SetLabelName(string text)
	{
		facebookSmallSlotUI.SetLabel("txt_NickName", text);
	}
	
	public void DisableInviteButton(bool sw)
	{
		facebookSmallSlotUI.GetImageButton("ibtn_Invite").isEnabled = sw;
	}
}
