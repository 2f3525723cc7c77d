using UnityEngine;

/// <summary>
/// Keeps the last purchase receipt on the device until the server confirms it, so that a receipt
/// lost with the connection is sent again for the server to check.
/// </summary>
public sealed class IAPReceiptSafe : ScriptSingleton<IAPReceiptSafe>
{
	public void Save(int market, int tranid, string marketpid, string receipt, string signature)
	{
		PlayerPrefs.SetInt("IAP_Market", market);
		PlayerPrefs.SetInt("IAP_TranID", tranid);
		PlayerPrefs.SetString("IAP_MarketPID", marketpid);
		PlayerPrefs.SetString("IAP_Signature", signature);
		PlayerPrefs.SetString("IAP_Receipt", receipt);
	}

	public bool CheckPendingReceipt()
	{
		return PlayerPrefs.HasKey("IAP_Receipt");
	}

	/// <summary>
	/// Sends the kept receipt to the server again.
	/// </summary>
	public void Process()
	{
		if (CheckPendingReceipt())
		{
			MonoSingleton<NetworkSession>.Instant.On_rq_confirm_inapp(PlayerPrefs.GetInt("IAP_Market"), PlayerPrefs.GetInt("IAP_TranID"),
				PlayerPrefs.GetString("IAP_MarketPID"), PlayerPrefs.GetString("IAP_Receipt"), PlayerPrefs.GetString("IAP_Signature"));
		}
	}

	/// <summary>
	/// The server has the receipt: it is forgotten.
	/// </summary>
	public void Confirm()
	{
		PlayerPrefs.DeleteKey("IAP_Receipt");
	}
}
