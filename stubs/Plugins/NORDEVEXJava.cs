// Stands in for the Java side of the NORDEVEX Android plug-in, which NORDEVEXAndroidManager reaches through
// AndroidJavaClass and which answers through UnitySendMessage. Billing answers unpaid (a purchase fails as
// "billing unavailable"; only a test's SetPaid makes it complete), video ads are never ready, Google Play is not
// signed in, local alarms are kept in memory, the device is online.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[AndroidJavaStandIn("net.zenvezagames.soulheart.NORDEVEX")]
public static class NORDEVEXJava
{
	const string Manager = "NORDEVEXAndroidManager", VideoAds = "VideoAdsManager";
	const int BillingUnavailable = 3;

	static bool paid;
	static int orders;
	// Local alarms set and not cancelled: seconds, message, picture, sound, vibrate.
	public static readonly List<object[]> Alarms = new List<object[]>();
	public static string BillingKey { get; private set; }

	// For tests only: whether the store takes payment for the purchases that follow.
	public static void SetPaid(bool value) { paid = value; }

	public static void StartService() { }
	public static bool IsOnline() { return true; }
	public static void InitBillingService(string inappKey) { BillingKey = inappKey; }
	public static void RegisterPushAlarm() { }
	public static void UnregisterPushAlarm() { }

	public static void PurchaseItem(int tranid, string itemcode)
	{
		if (!paid) { EngineHost.SendMessageToObject(Manager, "NORDEVEXAndroid_NotifyIAPFail", tranid + "&" + itemcode + "&" + BillingUnavailable); return; }
		string receipt = "{\"orderId\":\"standin." + (++orders) + "\",\"productId\":\"" + itemcode + "\",\"developerPayload\":\"" + tranid + "\",\"purchaseState\":0}";
		EngineHost.SendMessageToObject(Manager, "NORDEVEXAndroid_NotifyIAPSuccess", receipt + "&standin-signature");
	}

	public static void PurchaseTStoreItem(string appId, string itemcode, int tranid)
	{
		if (!paid) { EngineHost.SendMessageToObject(Manager, "NORDEVEXAndroid_NotifyTStorePurchaseFail", tranid + "&" + itemcode + "&" + BillingUnavailable); return; }
		EngineHost.SendMessageToObject(Manager, "NORDEVEXAndroid_NotifyTStorePurchaseComplete", tranid + "&standin-tstore." + (++orders) + "&" + appId + "&" + itemcode);
	}

	public static void ConfirmPurchase(string signeddata) { }
	public static void CloseInApp() { }

	public static void SetLocalAlarm(int remainsec, string message, string picture, string soundname, bool vibrate)
	{
		Alarms.Add(new object[] { remainsec, message, picture, soundname, vibrate });
	}
	public static void CancelLocalAlarm() { Alarms.Clear(); }

	// Reports "internalTotal/internalFree/externalTotal/externalFree" in bytes, from the disk of the data folder.
	public static void UpdateDeviceCapacity()
	{
		DriveInfo d = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(Application.persistentDataPath)));
		string s = d.TotalSize + "/" + d.AvailableFreeSpace;
		EngineHost.SendMessageToObject(Manager, "NORDEVEXAndroid_NotifyDeviceCapacity", s + "/" + s);
	}

	public static void SetImmersiveModeByUnity(bool hasFocus) { }

	public static void GPGSignIn() { EngineHost.SendMessageToObject(Manager, "NORDEVEXAndroid_NotifyGPGSignResult", "fail"); }
	public static void GPGSignOut() { }
	public static bool GPGIsSigned() { return false; }
	public static void GPGUnlockAchievement(string tag) { }
	public static void GPGAddAchievementScore(string tag, int score) { }
	public static void GPGSubmitLeaderBoardScore(string tag, int score) { }
	public static void GPGOpenAchievements() { }
	public static void GPGOpenLeaderBoards() { }

	public static void updateVideoAdReadyMask() { EngineHost.SendMessageToObject(VideoAds, "NativeVideoAdReadyMask", ""); }
	public static bool showVideoAds(int mask) { return false; }
}
