using UnityEngine;

/// <summary>
/// Friend button of the dashboard and the helper popup: asks the server for the friend lists
/// (kept fresh for 10 seconds), then opens the friend popup on the game friends tab.
/// </summary>
public class GuiFriendListButton
{
    private const string friendPopupPath = "GUI/FriendPopup.prefab";

    private MonoBehaviour parent = null;
    private GuiFriendPopup friendPopup = null;
    private SimpleTimer simpleTimerFriend = new SimpleTimer();
    private bool reNewTimerFriend = false;
    private bool isActiveFriendEvent = false;

    /// <summary>
    /// The parent receives the popup's close button (GuiFriendPopupManager) and OnUpdateFriendsIcon.
    /// </summary>
    public void SetParent(MonoBehaviour parent)
    {
        this.parent = parent;
    }

    public void OpenFriendList()
    {
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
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
            MonoSingleton<NetworkSession>.Instant.Event.Call_rs_friend_list_end(new rs_friend_list_end());
        }
    }

    public void CloseFriendList()
    {
        DettachFriendEvent();
        if (friendPopup != null)
        {
            friendPopup.gameObject.SetActive(false);
        }
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
        MonoSingleton<JukeBox>.Instant.Play("UI_17");
    }

    public void UpdateTimer()
    {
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
        if (isActiveFriendEvent || (friendPopup != null && friendPopup.gameObject.activeSelf))
        {
            CloseFriendList();
        }
    }

    public void Destroy()
    {
        DettachFriendEvent();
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
        if (MonoSingleton<NetworkSession>.Verify() && isActiveFriendEvent == false)
        {
            MonoSingleton<NetworkSession>.Instant.Event.rs_friend_list_end_event += new NetworkEvent.__rs_friend_list_end(On_rs_friend_list_end_event);
            isActiveFriendEvent = true;
        }
    }

    private void DettachFriendEvent()
    {
        if (MonoSingleton<NetworkSession>.Verify() && isActiveFriendEvent == true)
        {
            MonoSingleton<NetworkSession>.Instant.Event.rs_friend_list_end_event -= new NetworkEvent.__rs_friend_list_end(On_rs_friend_list_end_event);
            isActiveFriendEvent = false;
        }
    }

    private void On_rs_friend_list_end_event(rs_friend_list_end Protocol)
    {
        DettachFriendEvent();
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
        if (friendPopup == null)
        {
            friendPopup = MonoSingleton<GuiFrame>.Instant.LoadComponent<GuiFriendPopup>(GuiFrame.Types.Cache, friendPopupPath, false);
            friendPopup.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -370.0f);
            friendPopup.gameObject.AddComponent<UIAccumulatedDepth>().AdjustDepth(185);
        }
        friendPopup.SetManager(parent as GuiFriendPopupManager);
        friendPopup.gameObject.SetActive(true);
        friendPopup.SelectTab(1);
        if (friendPopup.FriendGame != null)
        {
            friendPopup.FriendGame.ReGernerater();
        }
        if (friendPopup.FriendWaiting != null)
        {
            friendPopup.FriendWaiting.ReGernerater();
        }
        MonoSingleton<JukeBox>.Instant.Play("UI_16");
        if (parent != null)
        {
            parent.SendMessage("OnUpdateFriendsIcon", SendMessageOptions.DontRequireReceiver);
        }
    }
}
