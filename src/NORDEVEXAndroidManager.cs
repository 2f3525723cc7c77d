/*
 * Connects Unity to the native NORDEVEX Java class. The first StartService on Android creates the
 * shared class handle. It then starts the native service, re-registers the push alarm and clears
 * local alarms. It also keeps this object alive across scenes, adds a VideoAdsManager child and
 * reads the online state. Outgoing calls go through the NORDEVEX property, which calls
 * StartService if the handle is still missing. Native notify messages update GooglePlay,
 * PlayerSetting and NetworkSession. The market type sets the OS code and the purchase route.
 */
using System;
using UnityEngine;

/// <summary>
/// Bridge between Unity and the native Java class; the NORDEVEXAndroid_* methods are receivers for
/// messages sent from the native side by method name.
/// </summary>
public class NORDEVEXAndroidManager : MonoBehaviour
{
    private const int    ANDROID_MARKET_GOOGLE = 1;
    private const int    ANDROID_MARKET_TSTORE = 2;
    private const int    ANDROID_MARKET_NSTORE = 3;

    private const string TStoreAppId = "YOUR_TSTORE_APP_ID";

    /// <summary>
    /// Cached by Instance and never cleared here.
    /// </summary>
    private static NORDEVEXAndroidManager _instance;

    private       string AndroidJavaNORDEVEXClass = "net.zenvezagames.soulheart.NORDEVEX";
    private static AndroidJavaClass nordevexJava;
    /// <summary>
    /// Static so the market chosen by the native notify survives across instances; defaults to
    /// Google until NORDEVEXAndroid_NotifyMarketType arrives.
    /// </summary>
    private static int marketType = ANDROID_MARKET_GOOGLE;

    // Returns OS type of device by market
    public int GetOSType()
    {
        // Mapping: TStore gives 102, NStore gives 103, and Google or anything else gives 100.
        if ( marketType == ANDROID_MARKET_TSTORE ) {
            return 102;
        }
        if ( marketType == ANDROID_MARKET_NSTORE ) {
            return 103;
        }
        return 100;
    }

    // Network state
    public bool IsNetworkConnected { get; set; }

    // Video Ads
    public VideoAdsManager VideoAds { get; private set; }

    /// <summary>
    /// Instances made after the class handle exists skip all setup, so their VideoAds stays null.
    /// </summary>
    private void Awake() {
        StartService();
    }

    public void StartService() {
        // On other platforms nordevexJava stays null, so every later NORDEVEX call goes back
        // through here and returns early.
        if ( Application.platform != RuntimePlatform.Android ) {
            return;
        }

        // nordevexJava is static, so only the first instance on Android runs this setup.
        if ( nordevexJava == null ) {
            nordevexJava = new AndroidJavaClass( AndroidJavaNORDEVEXClass );
            if ( nordevexJava == null ) {
                throw new MissingReferenceException(string.Format("NORDEVEXAndroidManager failed to load {0} class", AndroidJavaNORDEVEXClass));
            }

            // nordevexJava is assigned before these calls, so the alarm calls pass through
            // NORDEVEX without re-entering StartService.
            nordevexJava.CallStatic("StartService");

            // CancelLocalAlarm after corresponding Android Service is created
            RegisterPushAlarm();
            CancelLocalAlarm();

            // The manager that started the service keeps it, and its video ads, for the process.
            DontDestroyOnLoad(gameObject);

            // Create Video Ads Manager
            var obj = new GameObject("VideoAdsManager");
            // The ads manager is parented here, so it lives as long as this persistent object.
            VideoAds = obj.AddComponent<VideoAdsManager>();
            VideoAds.transform.parent = transform;

            // Check network state
            IsNetworkConnected = nordevexJava.CallStatic<bool>("IsOnline");
            // Read once at startup; later updates come only through the public setter.
            Debug.Log("IsOnline - " + IsNetworkConnected);
        }
    }

    /// <summary>
    /// On Android this ensures setup has run. On other platforms StartService returns early, so
    /// this returns null.
    /// </summary>
    private AndroidJavaClass NORDEVEX {
        get {
            if ( nordevexJava == null ) {
                Debug.Log("NORDEVEXAndroidManager: calling StartService through NORDEVEX");
                // StartService() should've been called from Awake() above
                StartService(); 
            }
            return nordevexJava;
        }
    }

    /// <summary>
    /// Uses an existing manager in the scene if one is found; otherwise creates one, and
    /// AddComponent runs its Awake, which starts the service.
    /// </summary>
    public static NORDEVEXAndroidManager Instance {
        get {
            if ( _instance == null )
            {
                _instance = (NORDEVEXAndroidManager)FindObjectOfType(typeof(NORDEVEXAndroidManager));
                if ( _instance == null ) {
                    var obj = new GameObject("NORDEVEXAndroidManager");
                    _instance = obj.AddComponent<NORDEVEXAndroidManager>();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Calls a static Java method on the NORDEVEX class by name.
    /// </summary>
    public void CallJavaFunc(string name)
    {
        NORDEVEX.CallStatic(name);
    }

    public void CallJavaFunc<T>(string name, params object[] list)
    {
        NORDEVEX.CallStatic<T>(name, list);
    }

    public void InitBillingService(string inappKey)
    {
        Debug.Log("NORDEVEXAndroidManager: InitBillingService, inappKey = " + inappKey);

        // Unlike most methods here, this one checks the platform itself before touching NORDEVEX.
        if ( Application.platform != RuntimePlatform.Android ) {
            return;
        }

        NORDEVEX.CallStatic("InitBillingService", inappKey);

        Debug.Log("NORDEVEXAndroidManager: InitBillingService done");
    }

    public void RegisterPushAlarm()
    {
        Debug.Log("NORDEVEXAndroidManager: RegisterPushAlarm");
        NORDEVEX.CallStatic("RegisterPushAlarm");
    }

    public void UnregisterPushAlarm()
    {
        Debug.Log("NORDEVEXAndroidManager: UnregisterPushAlarm");
        NORDEVEX.CallStatic("UnregisterPushAlarm");
    }

    /// <summary>
    /// TStore purchases go through PurchaseTStoreItem, which passes the app id, item code and
    /// transaction id in that order; all other markets call PurchaseItem with the transaction id
    /// first.
    /// </summary>
    public void PurchaseItem(int tranid, string itemcode)
    {
        Debug.Log("NORDEVEXAndroidManager: PurchaseItem = " + itemcode);

        if ( marketType == ANDROID_MARKET_TSTORE ) {
            PurchaseTStoreItem( tranid, itemcode );
        } else {
            NORDEVEX.CallStatic("PurchaseItem", tranid, itemcode);
        }
    }

    public void ConfirmPurchase(string signeddata)
    {
        Debug.Log("NORDEVEXAndroidManager: ConfirmPurchase = " + signeddata);
        NORDEVEX.CallStatic("ConfirmPurchase", signeddata);
    }

    public void CloseIAP()
    {
        NORDEVEX.CallStatic("CloseInApp");
    }

    /// <summary>
    /// remainsec is the delay in seconds, passed unchanged with the other alarm settings.
    /// </summary>
    public void SetLocalAlarm(int remainsec/*seconds*/, string message, string picture, string soundname, bool vibrate)
    {
        NORDEVEX.CallStatic("SetLocalAlarm", remainsec, message, picture, soundname, vibrate);
    }

    public void CancelLocalAlarm()
    {
        NORDEVEX.CallStatic("CancelLocalAlarm");
    }

    public void UpdateDeviceCapacity()
    {
        NORDEVEX.CallStatic("UpdateDeviceCapacity");
    }

    public void SetImmersiveModeByUnity(bool hasFocus)
    {
        NORDEVEX.CallStatic("SetImmersiveModeByUnity", hasFocus);
    }

    public void GPG_SignIn()
    {
        NORDEVEX.CallStatic("GPGSignIn");
    }

    public void GPG_SignOut()
    {
        NORDEVEX.CallStatic("GPGSignOut");
    }

    public bool GPG_IsSigned()
    {
        return NORDEVEX.CallStatic<bool>("GPGIsSigned");
    }

    public void GPG_UnlockAchievement(string tag)
    {
        NORDEVEX.CallStatic("GPGUnlockAchievement", tag);
    }

    public void GPG_AddAchievementScore(string tag, int score)
    {
        NORDEVEX.CallStatic("GPGAddAchievementScore", tag, score);
    }

    public void GPG_SubmitLeaderBoardScore(string tag, int score)
    {
        NORDEVEX.CallStatic("GPGSubmitLeaderBoardScore", tag, score);
    }

    public void GPG_OpenAchievements()
    {
        NORDEVEX.CallStatic("GPGOpenAchievements");
    }

    public void GPG_OpenLeaderBoards()
    {
        NORDEVEX.CallStatic("GPGOpenLeaderBoards");
    }

    /// <summary>
    /// Any result containing "success" saves the signed-in state; every other result clears it.
    /// </summary>
    public void NORDEVEXAndroid_NotifyGPGSignResult(string result/*success, fail*/)
    {
        if ( result.Contains("success") ) {
            MonoSingleton<GooglePlay>.Instant.IsSavedLoginState = true;
        } else {
            MonoSingleton<GooglePlay>.Instant.IsSavedLoginState = false;
        }
    }

    /// <summary>
    /// Only the exact lowercase strings "tstore" and "nstore" select those markets; any other value
    /// falls back to Google.
    /// </summary>
    public void NORDEVEXAndroid_NotifyMarketType(string market)
    {
        if ( market == "tstore" ) {
            marketType = ANDROID_MARKET_TSTORE;
        } else if ( market == "nstore" ) {
            marketType = ANDROID_MARKET_NSTORE;
        } else {
            marketType = ANDROID_MARKET_GOOGLE;
        }

        Debug.Log("NORDEVEXAndroidManager: NotifyMarketType, market = " + market);
    }

    /// <summary>
    /// An empty message turns the push state off; any other message turns it on and is passed
    /// along.
    /// </summary>
    public void NORDEVEXAndroid_NotifyPushAlarmState(string message)
    {
        Debug.Log("NORDEVEXAndroidManager: NotifyPushAlarmState, result = " + message);
        if ( message == string.Empty ) {
            MonoSingleton<NetworkSession>.Instant.ChangePushAlarmState(false, string.Empty);
        } else {
            MonoSingleton<NetworkSession>.Instant.ChangePushAlarmState(true, message);
        }
    }

    public void NORDEVEXAndroid_NotifyEmailAddress(string message)
    {
        Debug.Log("NORDEVEXAndroidManager: NotifyEmailAddress, result = " + message);
        ScriptSingleton<PlayerSetting>.Instant.SetMailAddress(message);
    }

    public void NORDEVEXAndroid_NotifyPhoneNumber(string message)
    {
        Debug.Log("NORDEVEXAndroidManager: NotifyPhoneNumber, result = " + message);
        ScriptSingleton<PlayerSetting>.Instant.SetPhoneNumber(message);
    }

    public void NORDEVEXAndroid_NotifyLanguageCode(string message)
    {
        Debug.Log("NORDEVEXAndroidManager: NotifyLanguageCode, result = " + message);
        ScriptSingleton<PlayerSetting>.Instant.SetLanguageCodeShort(message);
    }

    public void NORDEVEXAndroid_NotifyISOCountryCode(string code)
    {
        Debug.Log("NORDEVEXAndroidManager: NotifyISOCountryCode, result = " + code);
        ScriptSingleton<PlayerSetting>.Instant.SetISOCountryCode(code);
    }

    public void NORDEVEXAndroid_NotifyDeviceCapacity(string message)
    {
        Debug.Log("NORDEVEXAndroidManager: NotifyDeviceCapacity, result = " + message);
        ScriptSingleton<PlayerSetting>.Instant.SetDeviceCapacity(message);
    }

    /// <summary>
    /// Expects at least two '&amp;'-separated fields. Example: "a&amp;b" calls
    /// On_rq_confirm_inapp(1, 0, "", "a", "b"); a message without '&amp;' is ignored.
    /// </summary>
    public void NORDEVEXAndroid_NotifyIAPSuccess(string message)
    {
        Debug.Log("NORDEVEXAndroidManager: NotifyIAPSuccess, result = " + message);
        string[] ret = message.Split('&');
        if ( ret.Length > 1 ) {
            MonoSingleton<NetworkSession>.Instant.On_rq_confirm_inapp(1, 0, string.Empty, ret[0], ret[1]);
        }
    }

    /// <summary>
    /// Needs at least three fields. ret[0] is the transaction id, and a third field of 1 passes 1
    /// while any other number passes 2. Example: "12&amp;x&amp;0" closes transaction 12 with 2.
    /// Convert.ToInt32 throws on a non-numeric field.
    /// </summary>
    public void NORDEVEXAndroid_NotifyIAPFail(string message)
    {
        Debug.Log("NORDEVEXAndroidManager: NotifyIAPFail, result = " + message);
        string[] ret = message.Split('&');
        if ( ret.Length > 2 ) {
            int state = Convert.ToInt32(ret[2]);
            MonoSingleton<NetworkSession>.Instant.On_rq_close_transaction(Convert.ToInt32(ret[0]), (state==1)?1:2);
        }
    }

    public void NORDEVEXAndroid_IAPCallback(string message)
    {
        if ( message == "connectfail" ) {

        }
    }

    public void PurchaseTStoreItem(int tranid, string itemcode)
    {
        NORDEVEX.CallStatic("PurchaseTStoreItem", TStoreAppId, itemcode, tranid);
    }

    /// <summary>
    /// Needs at least four fields. Example: "7&amp;sig&amp;a&amp;b" calls On_rq_confirm_inapp(3, 7,
    /// "sig", "a", "b").
    /// </summary>
    public void NORDEVEXAndroid_NotifyTStorePurchaseComplete(string message)
    {
        Debug.Log("NORDEVEXAndroidManager: NotifyTStorePurchaseComplete, result = " + message);
        string[] ret = message.Split('&');
        if ( ret.Length >= 4 ) {
            int tranid = Convert.ToInt32(ret[0]);
            string signdata = ret[1];
            MonoSingleton<NetworkSession>.Instant.On_rq_confirm_inapp(3, tranid, signdata, ret[2], ret[3]);
        }
    }

    /// <summary>
    /// Parsed the same way as NORDEVEXAndroid_NotifyIAPFail.
    /// </summary>
    public void NORDEVEXAndroid_NotifyTStorePurchaseFail(string message)
    {
        Debug.Log("NORDEVEXAndroidManager: NotifyTStorePurchaseFail, result = " + message);
        string[] ret = message.Split('&');
        if ( ret.Length > 2 ) {
            int state = Convert.ToInt32(ret[2]);
            MonoSingleton<NetworkSession>.Instant.On_rq_close_transaction(Convert.ToInt32(ret[0]), (state==1)?1:2);
        }
    }
}
