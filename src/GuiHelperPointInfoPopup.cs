/*
 * Shows a popup about friend points. ShowFriendPointInfo fills the labels and then opens the
 * popup. The three context lines are only filled when the network session verifies. Closing
 * destroys the object, and OnDestroy then closes the popup.
 */
using System;
using UnityEngine;

public class GuiHelperPointInfoPopup : GuiPopupBehaviour
{
	private UICollection pointInfoPopup;

	private void Awake()
	{
		pointInfoPopup = GetComponent<UICollection>();
	}

	private void OnDestroy()
	{
		GuiPopupClose();
	}

	private void OnClickClose()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Cancelling closes the popup and reports that the cancel was handled.
	/// </summary>
	protected override bool GuiPopupCancel()
	{
		OnClickClose();
		return true;
	}

	public void ShowFriendPointInfo()
	{
		pointInfoPopup.SetLabel("Label_Title", Localization.instance.Get("50092"));
		pointInfoPopup.SetLabel("Label_Comment", Localization.instance.Get("50094"));
		if (MonoSingleton<NetworkSession>.Verify())
		{
			FriendPointInfoData friendPointInfoData = MonoSingleton<NetworkSession>.Instant.Data.FriendPointInfoData;
			Account account = MonoSingleton<NetworkSession>.Instant.Data.Account;
			string helperText = string.Format(Localization.instance.Get("50093"), friendPointInfoData.HelperCount);
			string acceptText = string.Format(Localization.instance.Get("51083"), friendPointInfoData.AcceptFriendPoint);
			string currentText = string.Format(Localization.instance.Get("51084"), friendPointInfoData.CurrentFriendPoint, account.FriendshipMax);
			pointInfoPopup.SetLabel("Label_Context1", helperText);
			pointInfoPopup.SetLabel("Label_Context2", acceptText);
			pointInfoPopup.SetLabel("Label_Context3", currentText);
			// The shared point data is cleared after its values have been shown.
			MonoSingleton<NetworkSession>.Instant.Data.FriendPointInfoData.Clear();
		}
		GuiPopupOpen();
	}
}
