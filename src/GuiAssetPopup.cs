/*
 * Fills three labels from the session's account each time the strip is enabled; SetLabelMoney can
 * also be called to refresh them.
 */
using UnityEngine;

/// <summary>
/// Money strip of a shop: the account's diamonds, gold and rubies.
/// </summary>
public class GuiAssetPopup : MonoBehaviour
{
	void OnEnable()
	{
		SetLabelMoney();
	}

	public void SetLabelMoney()
	{
		// Without a session or its data, the labels keep their previous text.
		if (MonoSingleton<NetworkSession>.Verify() && MonoSingleton<NetworkSession>.Instant.Data != null)
		{
			Account account = MonoSingleton<NetworkSession>.Instant.Data.Account;
			SetText("txt_Dia", account.Diamond);
			SetText("txt_Gold", account.Gold);
			SetText("txt_Ruby", account.Ruby);
		}
	}

	private void SetText(string labelName, long value)
	{
		UILabel label = AssetObject.FindComponent<UILabel>(gameObject, labelName);
		if (label != null)
		{
			label.text = GlobalUtility.Add2Comma((double)value);
		}
	}
}
