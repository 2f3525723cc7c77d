/*
 * Static helpers around the Facebook SDK: initialization with a callback delivered through Unity
 * SendMessage, login and logout, app requests, Graph API friend queries, and saving friend
 * identities in PlayerSetting. Init stores a callback object and method name that OnFBInitComplete
 * and the retry dialog use later, so Init must run before InitTimer. InsertFriendList turns a
 * friends response into FriendData entries. CheckFriendList then sends the installed ones to the
 * game server in batches. SaveData and LoadData write and read a compact copy of the list.
 */
using Facebook;
using LitJson;
using System;
using System.Collections;
using UnityEngine;

public class FacebookWrapApi : ScriptableObject
{
	static GameObject initCallBackObject;
    static string userID = "FACEBOOK_USER_ID_PLACEHOLDER";
    static string token = "&access_token=" +
        "FACEBOOK_ACCESS_TOKEN_PLACEHOLDER";
	static string initCallBackFunction = string.Empty;
    /// <summary>
    /// Only OnFBInitComplete sets this. Init and InitRetryDialog check it.
    /// </summary>
    public static bool IsInitComplete { get; private set; }
	public static int requestLimitNum;
    public static bool isGetFriendList;

    // Login Flag
    public static bool IsLogined
    {
        // The flag is read from and written to PlayerSetting under one key rather than kept in a
        // field. It defaults to false.
        get
        {
			return ScriptSingleton<PlayerSetting>.Instant.GetBool("FacebookLogined", false);
        }
        set
        {
			ScriptSingleton<PlayerSetting>.Instant.SetBool("FacebookLogined", value);
        }
    }

	public static void Init(GameObject callBackObject, string CallBackFunction)
	{
        // Before init completes, the callback is stored for OnFBInitComplete and a message box
        // without buttons is shown. After completion, the callback is sent at once. A second call
        // before completion overwrites the stored callback and calls FB.Init again.
        if(false == IsInitComplete)
        {
			initCallBackObject = callBackObject;
			initCallBackFunction = CallBackFunction;

			FB.Init(
				OnFBInitComplete, // onInitComplete,
				OnHideUnity, // onHideUnity,
				null);
			MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(callBackObject, string.Empty, string.Empty, Localization.instance.Get("10317"), MESSAGE_TYPE.TYPE_NO_BUTTON);
        }
        else
		callBackObject.SendMessage(CallBackFunction, SendMessageOptions.DontRequireReceiver);
	}

    public static void FacebookInitReset()
    {
        FB.isInitCalled = false;
        //Destroy Facebook Plugin	
		GameObject pluginObj = AssetObject.FindGameObject("UnityFacebookSDKPlugin");
		if(pluginObj != null)
			Destroy(pluginObj);
    }

	/// <summary>
	/// Coroutine. After five seconds it offers a retry dialog if init has still not completed. The
	/// dialog targets the object stored by Init.
	/// </summary>
	public static IEnumerator InitTimer(string initTimerCallBack)
	{
		yield return new WaitForSeconds(5.0f);
		InitRetryDialog(initTimerCallBack);
	}
    static void InitRetryDialog(string initTimerCallBack)
    {
        if (false == IsInitComplete)
        {
            MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
			MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(initCallBackObject, initTimerCallBack, string.Empty, Localization.instance.Get("10318"), MESSAGE_TYPE.TYPE_OK_CANCLE);
        }
    }

	private static void OnFBInitComplete()
	{
		// If the Switch_ID flag is set, it is cleared and triggers a full logout. This happens
		// before init is marked complete and the callback is sent.
		if(ScriptSingleton<PlayerSetting>.Instant.GetBool("Switch_ID", false))
		{
			ScriptSingleton<PlayerSetting>.Instant.SetBool("Switch_ID", false);
			Logout();
		}

		FB.PublishInstall(null);
        IsInitComplete = true;

        initCallBackObject.SendMessage(initCallBackFunction, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Stops game time while the SDK hides the game and restores normal speed when the game is
	/// shown again.
	/// </summary>
	private static void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
			Time.timeScale = 0;
        else
            Time.timeScale = 1;
	}

    public static void Login(string scope, FacebookDelegate receiveCallBack)
	{
		FB.Login(scope, receiveCallBack);
	}

    public static void Logout()
    {
        Logout(false);
    }

    /// <summary>
    /// Clears the local login state and the stored identities. When a network session exists, it
    /// also clears the cached friend list and asks the server to remove the linked id. FB.Logout is
    /// skipped when isInitFail is true.
    /// </summary>
    public static void Logout(bool isInitFail)
	{
		isGetFriendList = false;
		IsLogined = false;
		ScriptSingleton<PlayerSetting>.Instant.SetString("FacebookSlotBookMark", string.Empty);
		ScriptSingleton<PlayerSetting>.Instant.SetString("FacebookIdentify", string.Empty);

        if(MonoSingleton<NetworkSession>.Verify())
        {
            MonoSingleton<NetworkSession>.Instant.Data.Account.FacebookFriendList.Clear();
            MonoSingleton<NetworkSession>.Instant.On_rq_remove_facebook_id();
        }

        if(!isInitFail)
            FB.Logout();
	}

    public static void AppRequest(string serial, FacebookDelegate AppRequestCallback)
    {
        FB.AppRequest(
            Localization.instance.Get("10187"),
            new string[] { serial },
            string.Empty,
            null,
            null,
            string.Empty,
            string.Empty,
            AppRequestCallback);
    }

    public static IEnumerator RequestFriend(FacebookDelegate FriendCallback)
    {
        // Asks for up to 100 friends starting at offset requestLimitNum. Nothing in this class
        // advances that offset.
        FB.API("/me/friends?fields=name,installed,picture.type(square)&limit=100&offset=" + requestLimitNum,
            Facebook.HttpMethod.GET, FriendCallback);
        yield return null;
    }

    public static void InsertFriendList(JsonData jdata)
    {
        FriendList friendList = MonoSingleton<NetworkSession>.Instant.Data.Account.FacebookFriendList;
		for(int i = 0; i < jdata["data"].Count; ++i)
        {
            // The last argument is false for an entry with exactly three fields and true for any
            // other field count. With the fields requested in RequestFriend, an extra field such
            // as installed makes it true.
            FriendData addData = new FriendData(0, string.Empty, 0, 0, 0, 0, 0, 0, (string)jdata["data"][i]["id"], 
                (string)jdata["data"][i]["name"], (string)jdata["data"][i]["picture"]["data"]["url"], jdata["data"][i].Count == 3 ? false : true);
            friendList.Add(addData);
        }
    }

    public static void CheckFriendList()
    {
        FriendList friendList = MonoSingleton<NetworkSession>.Instant.Data.Account.FacebookFriendList;
		int sequence = 0;
		int fetchNum = 20;
		int count = 0;
		string serials = string.Empty;

        // Sends installed friends in batches of 20. Each batch is a comma-terminated serial list
        // with a rising sequence number. Example: 45 installed friends give batches 0, 1 and 2
        // holding 20, 20 and 5, followed by the end request.
        for (int i = 0; i < friendList.Count; i++)
        {
            FriendData friendData = friendList.GetDataByIndex(i);

		    if(friendData.FBInstaled)
            {
		        serials += friendData.FBSerial;
		        serials += ",";
		        count++;
            }

		    if(count == fetchNum)
		    {
		        MonoSingleton<NetworkSession>.Instant.On_rq_facebook_friend_list(sequence, serials);

		        count = 0;
		        serials = string.Empty;
				
		        sequence++;
            }
        }

		if(count > 0)
		{
		    MonoSingleton<NetworkSession>.Instant.On_rq_facebook_friend_list(sequence, serials);

		    count = 0;
		    serials = string.Empty;
			
		    sequence++;
        }

		// With no installed friends no request is sent, so the end response is raised locally to
		// finish the same flow.
		if(sequence > 0)
		{
		    MonoSingleton<NetworkSession>.Instant.On_rq_facebook_friend_list_end();
        }
		else
		{
			MonoSingleton<NetworkSession>.Instant.Event.Call_rs_facebook_friend_list_end(new rs_facebook_friend_list_end());
        }
    }

    public static void SaveData()
    {
        if (MonoSingleton<NetworkSession>.Verify())
        {
            FriendList friendList = MonoSingleton<NetworkSession>.Instant.Data.Account.FacebookFriendList;
            if (friendList.Count > 0)
            {
                string data = string.Empty;
                for (int i = 0; i < friendList.Count; i++)
                {
                    FriendData friendData = friendList.GetDataByIndex(i);
                    // Stores only friends with a positive serial, as "serial,name|" for each
                    // friend.
                    if (friendData.Serial > 0)
                    {
                        data = data + friendData.Serial + ",";
                        data = data + friendData.FBName + "|";
                    }
                }

				ScriptSingleton<PlayerSetting>.Instant.SetString("FacebookIdentify", data);
            }
        }
    }

    public static void LoadData()
    {
        if (MonoSingleton<NetworkSession>.Verify())
        {
			string data = ScriptSingleton<PlayerSetting>.Instant.GetString("FacebookIdentify", string.Empty);
            if (false == string.IsNullOrEmpty(data))
            {
                string[] tempList = data.Split('|');
                FriendList friendList = MonoSingleton<NetworkSession>.Instant.Data.Account.FacebookFriendList;
                // The list is replaced only when stored data exists. The trailing '|' leaves an
                // empty last piece, which the length check skips.
                friendList.Clear();

                for (int i = 0; i < tempList.Length; i++)
                {
                    string[] key = tempList[i].Split(',');
                    if (key.Length > 1)
                    {
						friendList.Add(new FriendData(Convert.ToInt64(key[0]), string.Empty, 0, 0, 0, 0, 0, 0, string.Empty, key[1], string.Empty, false));
                    }
                }
            }
        }
    }
}
