/*
 * Drives the friend popup from one button. OpenFriendList locks the screen blind and subscribes to
 * the friend list reply. It then either asks the server for both lists or, within the 10 second
 * window, raises the reply event locally so the lists already held are reused. The reply handler
 * may first page in Facebook friends and wait for their end reply; only then does OpenPopup build
 * or reuse the popup. While the popup is shown, a second set of handlers redraws it after each
 * friend action reply. UpdateTimer must be polled for the window to end.
 */
using UnityEngine;

/// <summary>
/// Friend button of the dashboard and the helper popup: asks the server for the friend lists
/// (kept fresh for 10 seconds), then opens the friend popup on the game friends tab.
/// </summary>
public class GuiFriendListButton
{
    /// <summary>
    /// Loaded once through the GuiFrame cache, then kept in friendPopup and reused on later
    /// openings.
    /// </summary>
    private const string friendPopupPath = "GUI/FriendPopup.prefab";

    private MonoBehaviour parent = null;
    private GuiFriendPopup friendPopup = null;
    private SimpleTimer simpleTimerFriend = new SimpleTimer();
    /// <summary>
    /// True from a server request until the timer expires or is stopped; while it is true, opening
    /// reuses the lists already held instead of asking again.
    /// </summary>
    private bool reNewTimerFriend = false;
    /// <summary>
    /// These guards keep each handler set subscribed at most once, so repeated openings never stack
    /// duplicate handlers.
    /// </summary>
    private bool isActiveFriendEvent = false;
    private bool isActivePopupEvent = false;

    /// <summary>
    /// The parent receives the popup's close button (GuiFriendPopupManager) and OnUpdateFriendsIcon.
    /// </summary>
    public void SetParent(MonoBehaviour parent)
    {
        this.parent = parent;
    }

    public void OpenFriendList()
    {
        // The blind blocks input until OpenPopup or CloseFriendList clears it.
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
        // Subscribing before the request means the reply cannot arrive unheard.
        AttachFriendEvent();
        if (!reNewTimerFriend)
        {
            MonoSingleton<NetworkSession>.Instant.On_rq_friend_list();
            MonoSingleton<NetworkSession>.Instant.On_rq_recommended_friend_list();
            reNewTimerFriend = true;
            simpleTimerFriend.Start();
        }
        else
        {
            // An empty end reply raised locally runs the same path as a real server answer, so the
            // popup opens at once with the cached lists.
            MonoSingleton<NetworkSession>.Instant.Event.Call_rs_friend_list_end(new rs_friend_list_end());
        }
    }

    public void CloseFriendList()
    {
        DettachFriendEvent();
        AttachPopupEvent(false);
        if (friendPopup != null)
        {
            friendPopup.gameObject.SetActive(false);
        }
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
        MonoSingleton<JukeBox>.Instant.Play("UI_17");
    }

    public void UpdateTimer()
    {
        // Once the timer reports 10 seconds, the flag clears and the next OpenFriendList asks the
        // server again.
        if (simpleTimerFriend.IsExpired(10.0f))
        {
            StopFriendTimer();
        }
    }

    /// <summary>
    /// Lists may have changed while disconnected: they are asked again and an open popup closes.
    /// </summary>
    public void NetworkReconnected()
    {
        StopFriendTimer();
        // The popup counts as open both while the list reply is awaited and while its object is
        // shown.
        if (isActiveFriendEvent || (friendPopup != null && friendPopup.gameObject.activeSelf))
        {
            CloseFriendList();
        }
    }

    public void Destroy()
    {
        // Unhooks both handler sets and drops the popup reference, so a later opening looks the
        // popup up again.
        DettachFriendEvent();
        AttachPopupEvent(false);
        StopFriendTimer();
        if (friendPopup != null)
        {
            friendPopup.gameObject.SetActive(false);
            friendPopup = null;
        }
    }

    private void StopFriendTimer()
    {
        simpleTimerFriend.Stop();
        reNewTimerFriend = false;
    }

    private void AttachFriendEvent()
    {
        // Subscribes only when the session singleton verifies and no handlers are attached yet.
        if (MonoSingleton<NetworkSession>.Verify() && isActiveFriendEvent == false)
        {
            MonoSingleton<NetworkSession>.Instant.Event.rs_friend_list_end_event += new NetworkEvent.__rs_friend_list_end(On_rs_friend_list_end_event);
            MonoSingleton<NetworkSession>.Instant.Event.rs_facebook_friend_list_end_event += On_rs_facebook_friend_list_end_event;
            isActiveFriendEvent = true;
        }
    }

    private void DettachFriendEvent()
    {
        if (MonoSingleton<NetworkSession>.Verify() && isActiveFriendEvent == true)
        {
            MonoSingleton<NetworkSession>.Instant.Event.rs_friend_list_end_event -= new NetworkEvent.__rs_friend_list_end(On_rs_friend_list_end_event);
            MonoSingleton<NetworkSession>.Instant.Event.rs_facebook_friend_list_end_event -= On_rs_facebook_friend_list_end_event;
            isActiveFriendEvent = false;
        }
    }

    /// <summary>
    /// Facebook friends not yet fetched come before the popup opens: its invite list keeps the saved invite timers of
    /// the friends it knows.
    /// </summary>
    private void On_rs_friend_list_end_event(rs_friend_list_end Protocol)
    {
        // When logged in to Facebook and the list is not yet fetched, the stored list is cleared
        // and paging restarts with requestLimitNum 0. The popup then opens from OnFacebookFriends
        // on error, or from the Facebook list end reply.
        if (FB.IsLoggedIn && !FacebookWrapApi.isGetFriendList)
        {
            MonoSingleton<NetworkSession>.Instant.Data.Account.FacebookFriendList.Clear();
            FacebookWrapApi.requestLimitNum = 0;
            // Runs on the parent because this class is not a MonoBehaviour and cannot start
            // coroutines itself.
            parent.StartCoroutine(FacebookWrapApi.RequestFriend(OnFacebookFriends));
        }
        else
            OpenPopup();
    }

    private void OpenPopup()
    {
        // The list end handlers come off first, so a later list reply does not open the popup
        // again.
        DettachFriendEvent();
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
        if (friendPopup == null)
        {
            friendPopup = MonoSingleton<GuiFrame>.Instant.LoadComponent<GuiFriendPopup>(GuiFrame.Types.Cache, friendPopupPath, false);
            // Position and depth are set only when the popup is first loaded; later openings reuse
            // them.
            friendPopup.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -370.0f);
            friendPopup.gameObject.AddComponent<UIAccumulatedDepth>().AdjustDepth(185);
        }
        // The manager is set on every opening; the cast gives null when the parent is not a
        // GuiFriendPopupManager.
        friendPopup.SetManager(parent as GuiFriendPopupManager);
        friendPopup.gameObject.SetActive(true);
        AttachPopupEvent(true);
        friendPopup.SelectTab(1);
        if (friendPopup.FriendGame != null)
        {
            // Only the game and waiting lists are redrawn on opening; RefreshPopup redraws all
            // four.
            friendPopup.FriendGame.ReGernerater();
        }
        if (friendPopup.FriendWaiting != null)
        {
            friendPopup.FriendWaiting.ReGernerater();
        }
        MonoSingleton<JukeBox>.Instant.Play("UI_16");
        if (parent != null)
        {
            // DontRequireReceiver lets a parent without OnUpdateFriendsIcon ignore the message.
            parent.SendMessage("OnUpdateFriendsIcon", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// While the popup is open, the replies to its requests draw the lists again and take the blind off.
    /// </summary>
    private void AttachPopupEvent(bool attach)
    {
        // Returning when the state already matches keeps each handler subscribed once and makes a
        // second detach harmless.
        if (!MonoSingleton<NetworkSession>.Verify() || isActivePopupEvent == attach)
            return;
        NetworkEvent networkEvent = MonoSingleton<NetworkSession>.Instant.Event;
        if (attach)
        {
            networkEvent.rs_accept_friend_event += On_rs_accept_friend_event;
            networkEvent.rs_invite_friend_serial_event += On_rs_invite_friend_serial_event;
            networkEvent.rs_invite_friend_nickname_event += On_rs_invite_friend_nickname_event;
            networkEvent.rs_remove_friend_event += On_rs_remove_friend_event;
            networkEvent.rs_send_friendship_point_event += On_rs_send_friendship_point_event;
            networkEvent.rs_send_friendship_point_facebook_event += On_rs_send_friendship_point_facebook_event;
        }
        else
        {
            networkEvent.rs_accept_friend_event -= On_rs_accept_friend_event;
            networkEvent.rs_invite_friend_serial_event -= On_rs_invite_friend_serial_event;
            networkEvent.rs_invite_friend_nickname_event -= On_rs_invite_friend_nickname_event;
            networkEvent.rs_remove_friend_event -= On_rs_remove_friend_event;
            networkEvent.rs_send_friendship_point_event -= On_rs_send_friendship_point_event;
            networkEvent.rs_send_friendship_point_facebook_event -= On_rs_send_friendship_point_facebook_event;
        }
        isActivePopupEvent = attach;
    }

    private void On_rs_accept_friend_event(rs_accept_friend Protocol) { RefreshPopup(); }
    private void On_rs_remove_friend_event(rs_remove_friend Protocol) { RefreshPopup(); }
    private void On_rs_send_friendship_point_event(rs_send_friendship_point Protocol) { RefreshPopup(); }
    private void On_rs_send_friendship_point_facebook_event(rs_send_friendship_point_facebook Protocol) { RefreshPopup(); }
    private void On_rs_invite_friend_serial_event(rs_invite_friend_serial Protocol) { Invited(); }
    private void On_rs_invite_friend_nickname_event(rs_invite_friend_nickname Protocol) { Invited(); }

    private void Invited()
    {
        RefreshPopup();
        // Invite replies also show a buttonless message over the popup after the redraw.
        MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(friendPopup.gameObject, string.Empty, string.Empty, Localization.instance.Get("10179"), MESSAGE_TYPE.TYPE_NO_BUTTON);
    }

    private void RefreshPopup()
    {
        // Clearing the blind here releases input once a reply arrives.
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
        friendPopup.FriendGame.ReGernerater();
        friendPopup.FriendWaiting.ReGernerater();
        friendPopup.FriendInvite.ReGernerater();
        friendPopup.FriendFacebook.ReGernerater();
        // The new icon follows whether any friend request is waiting.
        friendPopup.UpdateNewIcon(MonoSingleton<NetworkSession>.Instant.Data.Account.WaitingFriendList.Exist);
        parent.SendMessage("OnUpdateFriendsIcon", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Facebook friends come a hundred a page; then the server is asked which of them play. Without them the popup
    /// opens as it is.
    /// </summary>
    private void OnFacebookFriends(FBResult result)
    {
        // On an error, paging stops and the pages inserted so far stay in the list.
        if (!string.IsNullOrEmpty(result.Error))
        {
            OpenPopup();
            return;
        }
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(result.Text);
        FacebookWrapApi.InsertFriendList(data);
        // With 230 friends, two full pages raise requestLimitNum to 100 and then 200, and the page
        // of 30 ends paging. A total that is an exact multiple of 100 needs one more, empty page
        // to stop.
        if (data["data"].Count == 100)
        {
            FacebookWrapApi.requestLimitNum += 100;
            parent.StartCoroutine(FacebookWrapApi.RequestFriend(OnFacebookFriends));
        }
        else
            FacebookWrapApi.CheckFriendList();
    }

    private void On_rs_facebook_friend_list_end_event(rs_facebook_friend_list_end Protocol)
    {
        // With the flag set, later openings skip the Facebook fetch.
        FacebookWrapApi.isGetFriendList = true;
        FacebookWrapApi.SaveData();
        OpenPopup();
    }
}
