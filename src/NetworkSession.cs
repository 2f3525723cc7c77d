/*
 * Runs the client side of the game-server session as one Unity component. It owns the socket,
 * either a real ClientSocket or a simulated VirtualSocket, builds typed request packets and sends
 * them through SendPacket. Replies arrive through handlers that RegisterFunction binds to protocol
 * IDs. Each request that expects an answer records the expected reply ID with StartTimeOut, and
 * the matching handler calls EndTimeOut; Update turns unanswered requests into retries, dialogs
 * and a reconnect. Reply handlers update the shared NetworkData model before raising the matching
 * NetworkEvent callback, so listeners always see the new state. Packets needed before login are
 * queued and flushed on connect, and the same component runs keep-alive pings, pause and resume
 * notices, a periodic memory check and install-progress reporting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton MonoBehaviour that also implements the dialog, popup and socket manager interfaces.
/// Connect passes this object to the socket as its manager, and the confirm and notify dialogs
/// opened here call back into PushedDialogBoxConfirm and CreatedDialogBoxNotify. All protocol state
/// (pending timeouts, queued packets, login flags) lives in this one instance.
/// </summary>
public sealed class NetworkSession : MonoSingleton<NetworkSession>, GuiDialogBoxNotifyManager, GuiDialogBoxConfirmManager, GuiEventNoticePopupManager, NetworkSocketManager
{
    /// <summary>
    /// Created once by InitializeNetwork and replaced by Reset. IsConnected, Connect, Update's
    /// timeout path and every send dereference it without a null check, so Initialize or
    /// InitializeNetwork must have run before any of them.
    /// </summary>
    private NetworkSocket networkSocket;
    /// <summary>
    /// Only Normal enables Update's keep-alive and timeout checks and the automatic reconnect in
    /// Disconnected. ConnectSendPacket switches to PreLogin, which silences both until
    /// ConnectNormalMode sets Normal again.
    /// </summary>
    private ConnectModes connectMode = ConnectModes.Unknown;
    /// <summary>
    /// Receives connect, disconnect and reconnect notices; created together with the socket in
    /// InitializeNetwork and kept by Reset.
    /// </summary>
    public NetworkHandler Handler { get; private set; }
    /// <summary>
    /// Listeners subscribe here; every reply handler calls the matching Call_ method after Data has
    /// been updated.
    /// </summary>
    public NetworkEvent Event { get; private set; }
    /// <summary>
    /// Account, battle, map and ranking model shared with the rest of the client; reply handlers
    /// write into it and requests read IDs from it.
    /// </summary>
    public NetworkData Data { get; private set; }
    /// <summary>
    /// Link state as seen by this class. The move into Connected triggers the one-time queue flush,
    /// Connected back to Disconnected triggers the disconnect notice, and Reconnecting keeps
    /// StartReconnectEx from starting twice.
    /// </summary>
    private NetworkSession.ConnectTypes connectType = NetworkSession.ConnectTypes.Disconnected;
    /// <summary>
    /// Packets held for the next connection. Connected sends them in insertion order once
    /// connectType turns Connected and then empties the list.
    /// </summary>
    private List<MDPacket> _packetsToSendOnConnect = new List<MDPacket>();
    /// <summary>
    /// Combined with OR in ConnectSendPacket, so if any queued packet asks for it the link is
    /// dropped right after the flush; only the flush in Connected resets it.
    /// </summary>
    private bool _disconnectAfterSendQueuedPackets;
    private GuiEventNoticePopup eventNoticePopup;
    /// <summary>
    /// Set true by On_rq_uid_login and false by On_rq_login, whether or not the send itself
    /// succeeded.
    /// </summary>
    public bool UID_Login { get; private set; }
    /// <summary>
    /// Set by a successful login reply and cleared on disconnect, forced disconnect and logout.
    /// ChangePushAlarmState uses it to decide between sending now and deferring.
    /// </summary>
    public bool IsLogin { get; private set; }
    /// <summary>
    /// Delegates to the socket; it throws when no socket has been created yet.
    /// </summary>
    public bool IsConnected()
    {
        return networkSocket.IsConnected();
    }

    /// <summary>
    /// Does nothing before a socket exists. The resulting disconnect notice reaches Disconnected
    /// through the socket.
    /// </summary>
    public void Disconnect()
    {
        if (networkSocket != null)
        {
            networkSocket.Disconnect();
        }
    }

    /// <summary>
    /// Returns false when a link already exists; Connected(true) is then replayed so Handler and
    /// the keep-alive timer behave as after a fresh connect. Returns true when a new attempt was
    /// started, whose outcome arrives later through Connected or Disconnected.
    /// </summary>
    public bool ConnectNormalMode()
    {
        // Must come first so that Update treats the new link as a normal session. SetConnectMode
        // also stops the keep-alive timer, which Connected(true) restarts.
        SetConnectMode(ConnectModes.Normal);
        if (IsConnected())
        {
            Connected(true);
            return false;
        }
        else
        {
            Connect();
            return true;
        }
    }

    /// <summary>
    /// Reads the address from PlayerSetting. Outside the MobileDevice build type, a nonzero
    /// DevelopData.PORT and a non-empty DevelopData.IP each override their part separately, so one
    /// can override only the port and keep the configured IP.
    /// </summary>
    public void Connect()
    {
        short port = ScriptSingleton<PlayerSetting>.Instant.GetServerPort();
        string ip = ScriptSingleton<PlayerSetting>.Instant.GetServerIp();
        if (ScriptSingleton<DevelopData>.Instant.Type != DevelopData.Types.MobileDevice)
        {
            if (ScriptSingleton<DevelopData>.Instant.PORT != 0)
                port = ScriptSingleton<DevelopData>.Instant.PORT;

            if (!string.IsNullOrEmpty(ScriptSingleton<DevelopData>.Instant.IP))
                ip = ScriptSingleton<DevelopData>.Instant.IP;
        }
        // Passes this session as the manager object that later receives the connect and disconnect
        // notices.
        networkSocket.Connect(this, ip, port);
    }

    /// <summary>
    /// Builds the data model only on the first call, so a second call keeps the current account.
    /// Simulation uses a dummy account from DummyData, the tutorial one or the custom one.
    /// Otherwise it uses an empty NetworkData that server replies fill in. Network setup then goes
    /// through InitializeNetwork, which also runs only once.
    /// </summary>
    public void Initialize(bool simulation, bool tutorial)
    {
        if (this.Data == null)
        {
            if (simulation)
            {
                if (tutorial)
                    this.Data = new NetworkData(ScriptSingleton<DummyData>.Instant.GetTutorialAccount());
                else
                    this.Data = new NetworkData(ScriptSingleton<DummyData>.Instant.GetCustomAccount());
            }
            else
            {
                this.Data = new NetworkData();
            }
            // Enable to show ad
            Data.Account.HideFullBanner = false;
        }
        // Runs on every call, but InitializeNetwork returns at once after the first socket exists.
        InitializeNetwork(simulation);
    }

    /// <summary>
    /// Creates Event, Handler and the socket only while no socket exists, so repeated calls change
    /// nothing. The simulation flag picks VirtualSocket instead of ClientSocket as a component on
    /// this GameObject. RegisterFunction must follow, because the handlers live on that socket's
    /// PacketHandler.
    /// </summary>
    public void InitializeNetwork(bool simulation)
    {
        if (networkSocket == null)
        {
            Event = new NetworkEvent();
            Handler = new NetworkHandler();
            if (simulation)
            {
                networkSocket = AssetObject.InsertComponent<VirtualSocket>(base.gameObject);
            }
            else
            {
                networkSocket = AssetObject.InsertComponent<ClientSocket>(base.gameObject);
            }
            this.RegisterFunction();
        }
    }

    /// <summary>
    /// Unlike Initialize, always adds a new socket component and replaces Data, whatever existed
    /// before. Event and Handler are kept, so existing subscribers stay attached. Handlers are
    /// registered again because they belong to the new socket's PacketHandler.
    /// </summary>
    public void Reset(bool simulation, bool tutorial)
    {
        if (simulation)
        {
            networkSocket = AssetObject.InsertComponent<VirtualSocket>(base.gameObject);
            if (tutorial) 
                this.Data = new NetworkData(ScriptSingleton<DummyData>.Instant.GetTutorialAccount());
            else
                this.Data = new NetworkData(ScriptSingleton<DummyData>.Instant.GetCustomAccount());
        }
        else
        {
            networkSocket = AssetObject.InsertComponent<ClientSocket>(base.gameObject);
            this.Data = new NetworkData();
        }
        RegisterFunction();
    }

    /// <summary>
    /// Stopping the keep-alive timer here means a mode change always waits for the next
    /// Connected(true) before pings resume.
    /// </summary>
    public void SetConnectMode(NetworkSession.ConnectModes mode)
    {
        connectMode = mode;
        aliveTimer.Stop();
    }

    /// <summary>
    /// Gate checked at the start of Update; PreLogin and Unknown skip all timer work.
    /// </summary>
    public bool IsNormalMode()
    {
        return connectMode == ConnectModes.Normal;
    }

    /// <summary>
    /// Handles a connect notice. Queued packets are flushed only on the move into Connected. If a
    /// queued packet asked to disconnect, the link is dropped and the method returns without
    /// telling Handler or starting the keep-alive timer. Otherwise Handler hears the result, and
    /// any true result, including repeated Connected(true) calls from ConnectNormalMode, restarts
    /// the 60-second keep-alive timer.
    /// </summary>
    public void Connected(bool connected)
    {
        if (NetworkSession.ConnectTypes.Connected != connectType && connected)
        {
            connectType = NetworkSession.ConnectTypes.Connected;
            // With an empty queue the state only changes and the normal notice path below runs.
            if (_packetsToSendOnConnect.Count > 0)
            {
                foreach (var packet in _packetsToSendOnConnect)
                {
                    networkSocket.Send(packet);
                }
                // Clearing after the whole loop leaves the list unchanged while foreach walks it;
                // changing it inside the loop would throw.
                _packetsToSendOnConnect.Clear();
                if (_disconnectAfterSendQueuedPackets)
                {
                    // Reset before Disconnect so the next flush does not inherit this request.
                    _disconnectAfterSendQueuedPackets = false;
                    Disconnect();
                    // Returning here skips Handler.CallConnected, so a connection opened only to
                    // deliver queued packets is never reported as connected.
                    return;
                }
            }
        }

        // Null before InitializeNetwork has run.
        if (Handler != null)
            Handler.CallConnected(connected);

        if (connected)
        {
            aliveTimer.Start();
        }
    }

    /// <summary>
    /// Only a link that was Connected fires the handler notice, clears IsLogin and stops the
    /// keep-alive timer, so a repeated notice changes nothing in this block. The automatic
    /// reconnect runs only in Normal mode when PushedDialogBoxConfirm armed timeOutReconnect, and
    /// it consumes that flag once.
    /// </summary>
    public void Disconnected()
    {
        if (NetworkSession.ConnectTypes.Connected == connectType)
        {
            connectType = NetworkSession.ConnectTypes.Disconnected;
            IsLogin = false;
            aliveTimer.Stop();
            if (Handler != null)
                Handler.CallDisconnected();
        }

        // Skipped while a reconnect is already running, so StartReconnect is never started inside
        // another reconnect.
        if (NetworkSession.ConnectTypes.Reconnecting != connectType)
        {
            if (connectMode == ConnectModes.Normal && timeOutReconnect)
            {
                // Cleared before StartReconnect so a disconnect notice during the reconnect does
                // not start another one.
                timeOutReconnect = false;
                StartReconnect(true);
            }
        }
    }

    /// <summary>
    /// Clears FacebookWrapApi.isGetFriendList, notifies Handler and drops all timeouts recorded
    /// before the reconnect, which also stops GuiDelayRotation.
    /// </summary>
    public void Reconnected()
    {
        FacebookWrapApi.isGetFriendList = false;

        if (Handler != null)
            Handler.CallReconnected();

        ClearTimeOut();
    }

    /// <summary>
    /// Runs as a coroutine because NetworkRefresh may need several frames before it accepts the
    /// request.
    /// </summary>
    public void StartReconnect(bool showMessage)
    {
        StartCoroutine(StartReconnectEx(showMessage));
    }

    /// <summary>
    /// Enters Reconnecting once even if called again meanwhile. When no NetworkRefresh exists, one
    /// is created and StartReConnect is polled once per frame until it returns true. If creation
    /// fails, the state falls back to Disconnected so a later call can try again. When a
    /// NetworkRefresh already exists, only the state change happens. The request timeout timer is
    /// stopped at the end.
    /// </summary>
    private IEnumerator StartReconnectEx(bool showMessage)
    {
        if (NetworkSession.ConnectTypes.Reconnecting != connectType)
        {
            connectType = NetworkSession.ConnectTypes.Reconnecting;
            NetworkRefresh refresh = AssetObject.FindComponent<NetworkRefresh>();
            if (refresh == null)
            {
                refresh = AssetObject.CreateComponent<NetworkRefresh>();
                // The else belongs to this null check: the while loop is the whole body of the if.
                if (refresh != null)
                    while (refresh.StartReConnect(showMessage) == false)
                        yield return null;
                else
                    connectType = ConnectTypes.Disconnected;
            }
            // Reached only after the polling loop has finished, so the timer stops once the
            // reconnect request has been accepted.
            timeOutTimer.Stop();
        }
    }

    /// <summary>
    /// Wrapper used by nearly every request. A failed send starts a reconnect with a message and
    /// returns false, and callers then skip StartTimeOut so no timeout waits for a packet that
    /// never left.
    /// </summary>
    private bool SendPacket(MDPacket packet)
    {
        if (networkSocket.Send(packet))
        {
            return true;
        }
        StartReconnect(true);
        return false;
    }

    /// <summary>
    /// Queues a packet and opens a pre-login connection; Connected sends the packet once the link
    /// is up. PreLogin mode turns off Update's timeout handling, so no StartTimeOut is recorded for
    /// queued packets. Passing true for any one packet makes the whole flush end in a disconnect.
    /// </summary>
    public void ConnectSendPacket(MDPacket packet, bool disconnectOnSend)
    {
        _packetsToSendOnConnect.Add(packet);
        _disconnectAfterSendQueuedPackets |= disconnectOnSend;
        // Also stops the keep-alive timer, so a pre-login link sends no pings.
        SetConnectMode(ConnectModes.PreLogin);
        Connect();
    }

    /// <summary>
    /// Called by name from the message dialog opened in PushedEventCloseButton; pressing OK
    /// restarts the game through BattleSword.ReStart.
    /// </summary>
    private void CallBackCSMsg2(DLG_EVENT msg)
    {
        BattleSword.ReStart();
    }

    /// <summary>
    /// Hides the event notice popup and shows an OK-only message. The string argument names
    /// CallBackCSMsg2 on this GameObject, so renaming that method means changing the string too.
    /// </summary>
    public void PushedEventCloseButton()
    {
        eventNoticePopup.Show(false);
        eventNoticePopup.SetActiveTitleLabel(true);
        string message = Localization.instance.Get("50038");
        string title = Localization.instance.Get("10359");
        if (MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(base.gameObject, "CallBackCSMsg2", message, title, MESSAGE_TYPE.TYPE_OK))
        {
            // The depth component is added only when the dialog actually opened, since DlgObject
            // is used right after.
            MonoSingleton<MessageDlg>.Instant.DlgObject.AddComponent<UIAccumulatedDepth>().AdjustDepth(481);
        }
    }

    // Variables for TimeOut.
    private int timeOutCount = 0;
    /// <summary>
    /// With TimeOutTime 2.5 s and TimeOutCount 3, Update shows a timeout dialog after three
    /// expiries, about 7.5 s without the expected reply.
    /// </summary>
    private readonly int TimeOutCount = 3;
    private readonly float TimeOutTime = 2.5f;
    /// <summary>
    /// Interval between keep-alive requests sent from Update.
    /// </summary>
    private readonly float AliveUpdateTime = 60f;        // in seconds
    private readonly float NoInputTime = 900f;        // in seconds
    /// <summary>
    /// Runs while at least one expected reply is pending. Each new request and each retry step in
    /// Update restarts it.
    /// </summary>
    private SimpleTimer timeOutTimer = new SimpleTimer();
    /// <summary>
    /// Reply IDs still awaited, one entry per tracked request, as computed by GetReceiveID.
    /// Duplicates are kept, so two identical requests need two replies.
    /// </summary>
    private List<short> timeOutPacketList = new List<short>();
    /// <summary>
    /// True while a timeout confirm dialog is on screen, so ClearTimeOutDialogBox knows to close it
    /// when the reply finally arrives.
    /// </summary>
    private bool timeOutDialog;
    /// <summary>
    /// One-shot flag armed by confirming the second timeout dialog; Disconnected consumes it to
    /// start a reconnect.
    /// </summary>
    private bool timeOutReconnect;
    /// <summary>
    /// False for the first timeout dialog and true once the user chose to keep waiting. It decides
    /// which dialog Update shows and what confirming it does.
    /// </summary>
    private bool timeOutMoreWaiting;
    /// <summary>
    /// Set by ShowNoInputMessage so that confirming that dialog restarts the game instead of
    /// running the timeout branches.
    /// </summary>
    private bool isNoInputTerminate;
    private bool isIAPurching = false;
    /// <summary>
    /// Keep-alive timer: started by Connected(true), stopped by SetConnectMode and by Disconnected.
    /// </summary>
    private SimpleTimer aliveTimer = new SimpleTimer();

    /// <summary>
    /// Restarts the timer only when something is still pending; timeOutCount is left as it is.
    /// </summary>
    private void StartTimeOut()
    {
        if (0 < timeOutPacketList.Count)
        {
            timeOutTimer.Start();
        }
    }

    /// <summary>
    /// Records the reply ID this request expects and restarts the cycle from zero. Every other
    /// pending request therefore also gets a fresh 2.5-second window.
    /// </summary>
    private void StartTimeOut(short protocolID)
    {
        short respond = GetReceiveID(protocolID);

        timeOutPacketList.Add(respond);
        timeOutTimer.Start();
        timeOutCount = 0;
    }

    /// <summary>
    /// Called by reply handlers with the received protocol ID. It finds the first pending entry
    /// that CheckReceiveID accepts and removes one entry: the oldest one for an error reply,
    /// otherwise the matched ID. When the list becomes empty, the timer, GuiDelayRotation and any
    /// timeout dialog are cleared. The break means one reply clears at most one pending request,
    /// and it leaves the loop right after the list changed.
    /// </summary>
    private void EndTimeOut(short protocolID)
    {
        if (0 < timeOutPacketList.Count)
        {
            for (var i = 0; i < timeOutPacketList.Count; i++)
            {
                short respond;
                if (CheckReceiveID(timeOutPacketList[i], protocolID, out respond))
                {
                    // -27135 is the ID On_rs_error is registered under. An error reply is not tied
                    // to a specific entry here, so the oldest pending entry is the one dropped.
                    if (respond == -27135)
                    {
                        timeOutPacketList.RemoveAt(0);
                    }
                    else
                    {
                        // In this branch respond equals the matched pending entry, so Remove
                        // deletes its first occurrence.
                        if (timeOutPacketList.Contains(respond))
                        {
                            timeOutPacketList.Remove(respond);
                        }
                        else
                        {
                            ErrorTimeOut(timeOutPacketList[i], protocolID, -32767);
                        }
                    }

                    // Only the last outstanding reply stops the timer, so a screen that issued
                    // several requests stays blocked until all of them are answered.
                    if (timeOutPacketList.Count == 0)
                    {
                        timeOutTimer.Stop();
                        MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Stop(this);
                        ClearTimeOutDialogBox();
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Ignores its arguments and drops every pending timeout.
    /// </summary>
    private void ErrorTimeOut(short reserveID, short receiveID, short resultID)
    {
        ClearTimeOut();
    }

    /// <summary>
    /// Runs only in Normal mode. The keep-alive timer sends rq_alive every AliveUpdateTime seconds.
    /// The timeout timer retries twice by restarting and playing GuiDelayRotation. On the third
    /// expiry it shows one of two confirm dialogs, chosen by timeOutMoreWaiting.
    /// </summary>
    private void Update()
    {
        if (IsNormalMode() == false)
            return;

        if (aliveTimer.isPlaying && aliveTimer.IsExpired(AliveUpdateTime))
        {
            On_rq_alive();
            // Restarted right after the ping so the next one comes a full interval later.
            aliveTimer.Start();
        }

        if (timeOutTimer.isPlaying && timeOutTimer.IsExpired(TimeOutTime))
        {
            // Stopped first so the branches below decide whether it runs again.
            timeOutTimer.Stop();
            // Example: expiries 1 and 2 raise the count to 1 and 2, both below 3, so the timer
            // restarts; expiry 3 raises it to 3 and falls through to a dialog.
            if ((++timeOutCount) < TimeOutCount)
            {
                timeOutTimer.Start();
                MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Play(this);
            }
            else
            {  // if timeout count := 3

                // Second timeout after choosing to wait. Pending requests are dropped and the
                // socket is disconnected before the dialog appears, so confirming it leads to a
                // reconnect through PushedDialogBoxConfirm.
                if (timeOutMoreWaiting)
                {
                    ClearTimeOut();
                    networkSocket.Disconnect();
                    MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Stop(this);
                    // Input is unlocked so the dialog itself can be pressed.
                    MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
                    string message = Localization.instance.Get("10304");
                    string title = Localization.instance.Get("10305");
                    string confirm = Localization.instance.Get("10049");
                    MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxConfirm(this, message, title, confirm);
                    timeOutDialog = true;
                }
                else
                {
                    // First timeout. The connection and pending list are kept, so a late reply can
                    // still clear it through EndTimeOut, which also closes this dialog.
                    MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Stop(this);
                    MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
                    string message = Localization.instance.Get("10304");
                    string title = Localization.instance.Get("10307");
                    string confirm = Localization.instance.Get("10308");
                    MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxConfirm(this, message, title, confirm);
                    timeOutDialog = true;
                }
            }
        }
    }

    /// <summary>
    /// Ends the session after a forced disconnect or logout. It drops pending timeouts, disconnects
    /// and unlocks the blind, then shows a confirm whose button restarts the game because
    /// isNoInputTerminate is set first.
    /// </summary>
    private void ShowNoInputMessage()
    {
        ClearTimeOut();
        isNoInputTerminate = true;
        networkSocket.Disconnect();
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
        string message = Localization.instance.Get("50057");
        string title = Localization.instance.Get("10359");
        string confirm = Localization.instance.Get("10049");
        MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxConfirm(this, message, title, confirm);
    }

    /// <summary>
    /// Shared confirm handler for every confirm dialog this class opens, told apart by flags.
    /// No-input dialog: restart the game. Second timeout dialog: arm timeOutReconnect and run
    /// Disconnected, which starts the reconnect. First timeout dialog: lock input, reset the count
    /// and restart the timer for another three expiries with timeOutMoreWaiting set.
    /// </summary>
    public void PushedDialogBoxConfirm()
    {
        if (isNoInputTerminate)
        {
            BattleSword.ReStart();
        }
        else
        {
            if (timeOutMoreWaiting)
            {
                timeOutMoreWaiting = false;
                timeOutReconnect = true;
                // Called directly because the socket was already disconnected when this dialog
                // opened. The flag must be set first, since Disconnected reads and consumes it.
                Disconnected();
            }
            else
            {
                // Input stays locked through the extra wait, until EndTimeOut, the next dialog or
                // an error reply unlocks it.
                MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();

                timeOutCount = 0;
                timeOutMoreWaiting = true;
                MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Play(this);
                timeOutTimer.Start();
            }
            // Both timeout branches end with no dialog on screen.
            timeOutDialog = false;
        }
    }

    /// <summary>
    /// Acts only when a timeout dialog is flagged: it resets the wait state and asks GuiDialogBox
    /// to clear. Without the flag no dialog is closed.
    /// </summary>
    private void ClearTimeOutDialogBox()
    {
        if (timeOutDialog)
        {
            timeOutCount = 0;
            timeOutMoreWaiting = false;
            MonoSingleton<GuiDialogBox>.Instant.ClearDialog();
        }
    }

    /// <summary>
    /// Forgets every pending reply and stops the timer and GuiDelayRotation. It does not close a
    /// timeout dialog or reset timeOutMoreWaiting.
    /// </summary>
    public void ClearTimeOut()
    {
        timeOutCount = 0;
        timeOutTimer.Stop();
        timeOutPacketList.Clear();
        MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Stop(this);
    }

    // Variables for MemoryCheck.
    private readonly float MemoryCheckTime = 2f;
    /// <summary>
    /// Started at the top of each loop pass; its reading after the wait is only logged.
    /// </summary>
    private SimpleTimer memoryTimer = new SimpleTimer();
    /// <summary>
    /// Guards against starting the coroutine twice and is also the loop's exit condition.
    /// </summary>
    private bool isMemoryCheckLoop = false;

    /// <summary>
    /// Started by name so that MemoryCheckStop can stop it with StopCoroutine and the same string.
    /// </summary>
    private void MemoryCheckStart()
    {
        if (!isMemoryCheckLoop)
        {
            isMemoryCheckLoop = true;
            StartCoroutine("MemoryCheckLoop");
        }
    }

    /// <summary>
    /// Stopped by name, matching the string used in MemoryCheckStart; the flag is cleared after the
    /// stop.
    /// </summary>
    private void MemoryCheckStop()
    {
        if (isMemoryCheckLoop)
        {
            StopCoroutine("MemoryCheckLoop");
            isMemoryCheckLoop = false;
        }
    }

    /// <summary>
    /// Every MemoryCheckTime seconds, logs the timer reading and asks MemoryChecker to verify its
    /// checksum. A true result is treated as modified memory and reported with code 10 through
    /// DetectMemoryModified.
    /// </summary>
    private IEnumerator MemoryCheckLoop()
    {
        while (isMemoryCheckLoop)
        {
            memoryTimer.Start();
            yield return new WaitForSeconds(MemoryCheckTime);
            float delay = memoryTimer.GetTime();
            if (delay > 0)
            {
                Debug.Log("MemoryCheck : " + memoryTimer.GetTime());
            }
            // The loop keeps running after a detection, so the report can repeat every two seconds
            // until the app quits.
            if (MemoryChecker.Instant.CheckCRC())
            {
                DetectMemoryModified(10);
            }
        }
    }

    /// <summary>
    /// Reports the code to the server, locks input and shows a notify dialog. Opening that dialog
    /// calls CreatedDialogBoxNotify, which quits the app two seconds later.
    /// </summary>
    public void DetectMemoryModified(int value)
    {
        On_rq_memory_hack(value);
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
        string message = Localization.instance.Get("10310");
        string confirm = Localization.instance.Get("10311");
        MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxNotify(this, message, confirm);
    }

    /// <summary>
    /// Any notify dialog opened with this session as its manager leads to quitting; in this class
    /// only DetectMemoryModified opens one.
    /// </summary>
    public void CreatedDialogBoxNotify(GuiDialogBoxNotify dialogBox)
    {
        StartCoroutine(ExitProgram());
    }

    /// <summary>
    /// The two-second wait lets the notify message be seen and the report be sent before
    /// Application.Quit. Inside the Unity editor Quit has no effect.
    /// </summary>
    private IEnumerator ExitProgram()
    {
        yield return new WaitForSeconds(2f);
        Application.Quit();
    }

    /// <summary>
    /// Records whether the background notice was sent to a connected socket, so OnResume sends the
    /// foreground notice only to pair with it.
    /// </summary>
    private bool isNotifyAppState = false;

    /// <summary>
    /// Tells the server that the app went to background, but only while connected. If local push is
    /// on and no tutorial is playing, it also schedules a local alarm for when energy should be
    /// full, using the BS_LEVELUP row of the highest character level.
    /// </summary>
    private void OnPause()
    {
        if (networkSocket != null && networkSocket.IsConnected())
        {
            On_rq_enter_background();
            isNotifyAppState = true;
            UnityEngine.Debug.Log("OnPause: enter background notified\n");
        }
        else
        {
            isNotifyAppState = false;
            UnityEngine.Debug.Log("OnPause: not connected\n");
        }

        if (MonoSingleton<OptionData>.Verify() == true && MonoSingleton<OptionData>.Instant.LocalPushSwitch == true)
        {
            if (MonoSingleton<Tutorial>.Verify() == true &&
                MonoSingleton<Tutorial>.Instant.IsPlaying == false)
            {
                // sync local notification

                var dbLevelup = MonoSingleton<Document>.Instant.Table.FindData<BS_LEVELUP>(Data.Account.HighestCharLevel);

                // Only an energy value below the level's cap schedules an alarm; a full bar
                // schedules nothing.
                if (Data.Account.AvatarData.Energy < dbLevelup.charLVEnegy)
                {
                    int secsToReceivingEnergy = dbLevelup.charLVEnegy - Data.Account.AvatarData.Energy;
                    // The variable holds the missing energy points, turned into seconds at 300
                    // seconds per 3 points. Example: a cap of 30 with 24 energy gives 6, and 6 / 3
                    // * 300 = 600 seconds; CeilToInt rounds any fraction up, so 7 points give 700.
                    int localAlarmSecs = Mathf.CeilToInt(secsToReceivingEnergy / 3f * 300f);

                    NORDEVEXAndroidManager.Instance.SetLocalAlarm(localAlarmSecs,
                                                             Localization.instance.Get("10363"),
                                                             null,
                                                             "default",
                                                             true);
                }
            }
        }
    }

    /// <summary>
    /// Cancels any alarm from OnPause regardless of connection state, since the player is back in
    /// the app.
    /// </summary>
    private void OnResume()
    {
        Debug.Log("OnResume: reconnect = " + isNotifyAppState);
        // Requires both the earlier background notice and a link that is still up, so a session
        // lost in background gets no foreground notice.
        if (isNotifyAppState && networkSocket != null && networkSocket.IsConnected())
            On_rq_enter_foreground();

        NORDEVEXAndroidManager.Instance.CancelLocalAlarm();
    }

    /// <summary>
    /// Unity calls this with true when the app pauses and false when it resumes.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        Debug.Log("NetworkSession.OnApplicationPause");
        if (pause)
            OnPause();
        else
            OnResume();
    }


    // START PUSH ==============================================================================
    private bool bPendingPushEnabled;
    /// <summary>
    /// Set when a push change could not be sent; On_rs_login replays it with the stored values.
    /// </summary>
    private bool bUpdatePushStateOnLogin;
    private string pendingPushDeviceId = string.Empty;

    /// <summary>
    /// Sends register or unregister only when connected and logged in. Otherwise the latest request
    /// is stored, overwriting earlier ones, for On_rs_login to send.
    /// </summary>
    public void ChangePushAlarmState(bool enabled, string deviceid)
    {
        bool bconnected = (networkSocket != null && networkSocket.IsConnected());
        if (bconnected && IsLogin)
        {
            if (enabled)
                On_rq_registerpush(deviceid);
            else
                On_rq_unregisterpush();

            // Cleared so that a later login does not resend an outdated stored value.
            bUpdatePushStateOnLogin = false;
        }
        else
        {
            this.bPendingPushEnabled = enabled;
            this.pendingPushDeviceId = deviceid;
            bUpdatePushStateOnLogin = true;
        }
    }

    public bool IsShowAd { get; set; }
    // END PUSH ================================================================================

    private void AddDummyHelperPlayer()
    {
        // Appends one fixed helper after the real helper list. It uses serial -1, a leader chosen
        // from the four dummyPetIndex entries by Random.Range(0, 4), which yields 0 to 3, at level
        // 60, and an element from Random.Range(1, 5), which yields 1 to 4.
        int helperserial = -1;
        FriendData helper = new FriendData(helperserial, "GM", 0, dummyPetIndex[UnityEngine.Random.Range(0, 4)], 60, UnityEngine.Random.Range(1, 5), 0, 0, string.Empty, string.Empty, string.Empty, false);
        Data.Account.FriendList.Add(helper);
    }

    /// <summary>
    /// Candidate leader indexes for the helper built in AddDummyHelperPlayer; its length must stay
    /// 4 to match Random.Range(0, 4).
    /// </summary>
    private int[] dummyPetIndex = new int[4] { 8010, 8011, 8012, 8013 };

    public bool TowerNoticeMessageFlag { get; set; }
    public bool RankingNoticeMessageFlag { get; set; }
    public bool CardHuntingNoticeMessageFlag { get; set; }

    #region Rigister Network Common Function

    #region Notify

    /// <summary>
    /// Error codes that skip the error dialog; filled lazily on the first error reply.
    /// </summary>
    private List<int> exceptionList = new List<int>();

    /// <summary>
    /// Closes one pending timeout and unlocks input before anything else, so an error reply does
    /// not leave the UI blocked. Listed codes skip the dialog, but the event is raised for every
    /// error.
    /// </summary>
    public void On_rs_error(MDPacket Packet)
    {
        rs_error packet = new rs_error();

        packet.ProcessPacket(Packet);
        EndTimeOut(packet.ProtocolID);
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();

        if (exceptionList.Count == 0)
        {
            exceptionList.Add(32);
            exceptionList.Add(33);
            exceptionList.Add(63);
            exceptionList.Add(64);
            exceptionList.Add(65);
            exceptionList.Add(66);
        }

        if (exceptionList.Contains(packet.cmd) == false)
        {
            MonoSingleton<MessageDlg>.Instant.SetErrorMessageDlg(packet.cmd);
        }

        Event.Call_rs_error(packet);
    }

    /// <summary>
    /// Request pattern used throughout: fill the typed packet, serialize it into an MDPacket with
    /// ProcessPacket, send it, and only after a successful send register the expected reply with
    /// StartTimeOut.
    /// </summary>
    public void On_rq_char_create(int classType, sbyte gender)
    {
        rq_char_create packet = new rq_char_create();
        MDPacket Packet = new MDPacket();

        packet.classType = classType;
        packet.gender = gender;
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// On result 1, builds the new avatar and fills its inventories from lists indexed in parallel
    /// by i: view 1 items, 2 skills, 3 soul cards, 4 soul pieces; other view values are ignored.
    /// Equipment parts and monster slots are updated after every entry is in, so equipped items and
    /// cards already exist. The timeout and event run for failures too.
    /// </summary>
    public void On_rs_char_create(MDPacket Packet)
    {
        rs_char_create packet = new rs_char_create();
        packet.ProcessPacket(Packet);

        if (packet.result == 1)
        {
            AvatarData avatar = new AvatarData(Data.Account, packet.charID, string.Empty, packet.level, packet.gender, packet.classType, packet.exp, packet.skillPoint, packet.energy);
            Data.Account.InsertAvatarData(avatar);
            // Applies the new character's class and gender to the equipment before the item
            // entries below are inserted.
            Data.Account.SetEquipmentGender(packet.classType, packet.gender);
            for (var i = 0; i < packet.view.Count; i++)
            {
                switch (packet.view[i])
                {
                    case 1:
                        ItemInventoryInsert(packet.itemID[i], packet.itemIndex[i], packet.itemAmount[i], packet.elementType[i], packet.itemLevel[i], packet.itemExp[i], packet.itemCreateTime[i], packet.itemEquipSlot[i], 0);
                        break;
                    case 2:
                        // A skill is inserted only when both the factor and the skill object could
                        // be created; otherwise the entry is dropped silently.
                        SkillFactor skillfactor = Data.Account.AvatarData.SkillInventory.CraeteSkillFactor(packet.itemIndex[i], packet.itemLevel[i]);
                        if (skillfactor != null)
                        {
                            SkillData skillData = Data.Account.AvatarData.SkillInventory.CreateSkillData(packet.itemID[i], packet.itemIndex[i], skillfactor);
                            if (skillData != null)
                            {
                                Data.Account.AvatarData.SkillInventory.InsertData(skillData);
                            }
                        }
                        break;
                    case 3:
                        SoulCardData monData = Data.Account.MonsterInventory.CreateSoulCardData(packet.itemID[i], packet.itemIndex[i], packet.elementType[i], packet.itemCreateTime[i], packet.itemLevel[i], packet.itemExp[i], packet.itemEquipSlot[i]);
                        if (monData != null)
                        {
                            Data.Account.MonsterInventory.InsertData(monData);
                        }
                        break;
                    case 4:
                        SoulPieceInventoryInsert(packet.itemID[i], packet.itemIndex[i], packet.itemAmount[i], packet.elementType[i], packet.itemLevel[i], packet.itemExp[i], packet.itemCreateTime[i], packet.itemEquipSlot[i]);
                        break;
                }
            }
            // Runs once after the loop instead of per item, so parts are rebuilt from the complete
            // inventory.
            avatar.EquipmentSystem.UpdateParts();

            EquipMonster(avatar);
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_char_create(packet);
    }

    /// <summary>
    /// Walks the whole monster inventory and puts every card with EquipSlot above 0 into the avatar
    /// slot that GetMonsterSlot maps it to. Cards with slot 0 stay unequipped, and slots are only
    /// overwritten, never cleared here.
    /// </summary>
    private void EquipMonster(AvatarData avatar)
    {
        for (var i = 0; i < Data.Account.MonsterInventory.DataCount; ++i)
        {
            var soulCard = Data.Account.MonsterInventory.GetData(i);
            if (soulCard != null && soulCard.EquipSlot > 0)
            {
                var slot = AvatarData.GetMonsterSlot(soulCard.EquipSlot);
                avatar.SetSoulCardData(slot, soulCard);
            }
        }
    }

    /// <summary>
    /// Asks for every character of the account; the reply is handled by On_rs_char_load.
    /// </summary>
    public void On_rq_char_load()
    {
        rq_char_load packet = new rq_char_load();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Adds avatars only for character IDs not yet in the account, so repeated loads do not
    /// duplicate them and existing avatars keep their local values. Enchant bonuses come from the
    /// addStat lists at the same index.
    /// </summary>
    public void On_rs_char_load(MDPacket Packet)
    {
        rs_char_load packet = new rs_char_load();
        packet.ProcessPacket(Packet);

        for (var i = 0; i < packet.charID.Count; i++)
        {
            AvatarData avatar = Data.Account.FindAvatarDataByID(packet.charID[i]);
            if (avatar == null)
            {
                avatar = new AvatarData(Data.Account, packet.charID[i], string.Empty, packet.level[i], 2, packet.classType[i], packet.exp[i], packet.skillPoint[i], packet.energy[i]);
                avatar.BonusAbility.attackByEnchant = packet.addStatAtk[i];
                avatar.BonusAbility.defenceByEnchant = packet.addStatDef[i];
                avatar.BonusAbility.healthByEnchant = packet.addStatHp[i];
                avatar.BonusAbility.manaByEnchant = packet.addStatMp[i];

                Data.Account.InsertAvatarData(avatar);
                // Parts are updated after insertion so the equipment system sees the avatar in the
                // account.
                avatar.EquipmentSystem.UpdateParts();
                Data.Account.SetEquipmentGender(packet.classType[i], 2);
            }
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_char_load(packet);
    }


    /// <summary>
    /// Looks up the avatar by slot and sends its ID. An empty slot sends nothing and records no
    /// timeout.
    /// </summary>
    public void On_rq_char_select(int Slot)
    {
        rq_char_select packet = new rq_char_select();
        MDPacket Packet = new MDPacket();

        AvatarData avatar = Data.Account.GetAvatarData(Slot);
        if (avatar != null)
        {
            packet.charID = avatar.ID;
            packet.ProcessPacket(Packet);

            if (SendPacket(Packet))
            {
                StartTimeOut(packet.ProtocolID);
            }
        }
    }

    /// <summary>
    /// After selecting the character, initializes Google Play and logs in only when a login was
    /// saved earlier and is not already active.
    /// </summary>
    public void On_rs_char_select(MDPacket Packet)
    {
        rs_char_select packet = new rs_char_select();
        packet.ProcessPacket(Packet);
        MonoSingleton<NetworkSession>.Instant.Data.Account.SelectAvatarDataID(packet.charID);

        MonoSingleton<GooglePlay>.Instant.Initialize();
        if (MonoSingleton<GooglePlay>.Instant.IsSavedLoginState && !MonoSingleton<GooglePlay>.Instant.IsLogin)
        {
            MonoSingleton<GooglePlay>.Instant.Login();
        }

        // The timeout closes after the platform calls, which are only started here, not awaited.
        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_char_select(packet);
    }


    /// <summary>
    /// Reply handled by On_rs_stat_load, which only closes the timeout.
    /// </summary>
    public void On_rq_stat_load()
    {
        rq_stat_load packet = new rq_stat_load();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rs_stat_load(MDPacket Packet)
    {
        rs_stat_load packet = new rs_stat_load();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
    }

    /// <summary>
    /// Reply handled by On_rs_formal_load, which only closes the timeout.
    /// </summary>
    public void On_rq_formal_load()
    {
        rq_formal_load packet = new rq_formal_load();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rs_formal_load(MDPacket Packet)
    {
        rs_formal_load packet = new rs_formal_load();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
    }

    /// <summary>
    /// Sends charID 0 when no character is named; the two-argument overload sets it.
    /// </summary>
    public void On_rq_view_load(int View)
    {
        rq_view_load packet = new rq_view_load();
        MDPacket Packet = new MDPacket();
        packet.view = View;
        packet.charID = 0;
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Same request as the one-argument overload but for a given character ID.
    /// </summary>
    public void On_rq_view_load(int View, int CharID)
    {
        rq_view_load packet = new rq_view_load();
        MDPacket Packet = new MDPacket();
        packet.view = View;
        packet.charID = CharID;
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Handles one chunk of a view load. The item lists are parallel by index and packet.view picks
    /// the target: 1 items, 2 skills, 3 soul cards, 4 soul pieces, 5 cleared map spots, 8 tower
    /// floors. Work that needs the whole set, such as equipping monsters or choosing the tower
    /// floor, waits for On_rs_view_load_end.
    /// </summary>
    public void On_rs_view_load(MDPacket Packet)
    {
        rs_view_load packet = new rs_view_load();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);

        for (var i = 0; i < packet.itemID.Count; i++)
        {
            switch (packet.view)
            {
                case 1:
                    ItemInventoryInsert(packet.itemID[i], packet.itemIndex[i], packet.itemAmount[i], packet.elementType[i], packet.itemLevel[i], packet.itemExp[i], packet.itemCreateTime[i], packet.itemEquipSlot[i], 0);
                    break;
                case 2:
                    SkillFactor skillfactor = Data.Account.AvatarData.SkillInventory.CraeteSkillFactor(packet.itemIndex[i], packet.itemLevel[i]);
                    if (skillfactor != null)
                    {
                        SkillData skillData = Data.Account.AvatarData.SkillInventory.CreateSkillData(packet.itemID[i], packet.itemIndex[i], skillfactor);
                        if (skillData != null)
                        {
                            // This break leaves only the switch, so a skill of another job is
                            // skipped and the loop goes on with the next entry.
                            if (skillData.JobType != Data.Account.AvatarData.Job)
                                break;

                            Data.Account.AvatarData.SkillInventory.InsertData(skillData);
                            // An equip slot of 0 means the skill is owned but not placed in a
                            // slot.
                            if (0 != packet.itemEquipSlot[i])
                            {
                                AvatarData.SkillSlot slot = AvatarData.GetSkillSlot(packet.itemEquipSlot[i]);
                                Data.Account.AvatarData.SetSkillData(slot, skillData);
                            }
                        }
                    }
                    break;
                case 3:
                    SoulCardData monster = Data.Account.MonsterInventory.CreateSoulCardData(packet.itemID[i], packet.itemIndex[i], packet.elementType[i], packet.itemCreateTime[i], packet.itemLevel[i], packet.itemExp[i], packet.itemEquipSlot[i]);
                    if (monster != null)
                    {
                        Data.Account.MonsterInventory.InsertData(monster);
                    }
                    break;
                case 4:
                    SoulPieceInventoryInsert(packet.itemID[i], packet.itemIndex[i], packet.itemAmount[i], packet.elementType[i], packet.itemLevel[i], packet.itemExp[i], packet.itemCreateTime[i], packet.itemEquipSlot[i]);
                    break;
                case 5:
                    // Marks the spot cleared and turns each linked spot that is still Lock into
                    // New; spots already New or Clear keep their state.
                    SpotData spot = Data.WorldMapData.FindSpotDataToTableIndex(packet.itemIndex[i]);
                    if (spot != null)
                    {
                        spot.OpenType = OpenData.OpenTypes.Clear;
                        if (spot.OpenType == OpenData.OpenTypes.Clear)
                        {
                            foreach (var next in spot.OpenSpotIndex)
                            {
                                var spotData = Data.WorldMapData.FindSpotDataToTableIndex(next);
                                if (spotData != null && spotData.OpenType == OpenData.OpenTypes.Lock)
                                    spotData.OpenType = OpenData.OpenTypes.New;
                            }
                        }
                    }
                    break;
                case 8:
                    // Collected until On_rs_view_load_end picks the highest one.
                    _towerItemIndex.Add(packet.itemIndex[i]);
                    break;
            }
        }
    }

    /// <summary>
    /// Tower floor indexes gathered from view 8 chunks; setCurrentTowerEnterFloor reads and clears
    /// it.
    /// </summary>
    private List<int> _towerItemIndex = new List<int>();

    /// <summary>
    /// Finishes a view load: soul cards (view 3) are equipped and the tower entry floor (view 8) is
    /// chosen from the collected indexes before listeners are told.
    /// </summary>
    public void On_rs_view_load_end(MDPacket Packet)
    {
        rs_view_load_end packet = new rs_view_load_end();
        packet.ProcessPacket(Packet);
        if (packet.view == 3)
        {
            EquipMonster(Data.Account.AvatarData);
        }
        if (packet.view == 8)
        {
            setCurrentTowerEnterFloor();
        }
        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_view_load_end(packet);
    }

    /// <summary>
    /// Always targets the selected avatar. The reply decides whether equipItemID or closeItemID is
    /// applied.
    /// </summary>
    public void On_rq_equip_update(int view, int EquipItemID, int EquipSlot, int closeItemID)
    {
        rq_equip_update packet = new rq_equip_update();
        MDPacket Packet = new MDPacket();
        packet.charID = Data.Account.AvatarData.ID;
        packet.view = view;
        packet.equipItemID = EquipItemID;
        packet.equipSlot = EquipSlot;
        packet.closeItemID = closeItemID;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Closes the timeout first, but applies nothing and raises no event unless result is 1. View 1
    /// items: slot 0 removes closeItemID, any other slot equips equipItemID. View 2 skills: a
    /// nonzero equipItemID fills the slot, else closeItemID clears the slot of that skill's table
    /// index. View 3 cards: equip when the card is found, otherwise empty the slot if closeItemID
    /// names a card.
    /// </summary>
    public void On_rs_equip_update(MDPacket Packet)
    {
        rs_equip_update packet = new rs_equip_update();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);

        if (packet.result == 1)
        {
            switch (packet.view)
            {
                case 1:
                    if (packet.equipSlot == 0)
                    {
                        ItemData item = Data.Account.ItemInventory.FindDataByID(packet.closeItemID);
                        Data.Account.AvatarData.EquipmentSystem.RemoveParts((ItemEquipmentData)item);
                    }
                    else
                    {
                        ItemData item = Data.Account.ItemInventory.FindDataByID(packet.equipItemID);
                        Data.Account.AvatarData.EquipmentSystem.ChangeParts((ItemEquipmentData)item);
                    }

                    Event.Call_rs_equip_update(packet);
                    break;
                case 2:
                    if (packet.equipItemID != 0)
                    {
                        SkillData skill = Data.Account.AvatarData.SkillInventory.FindDataByID(packet.equipItemID);

                        AvatarData.SkillSlot slot = AvatarData.GetSkillSlot(packet.equipSlot);
                        Data.Account.AvatarData.SetSkillData(slot, skill);
                    }
                    else if (packet.closeItemID != 0)
                    {
                        var skill = Data.Account.AvatarData.SkillInventory.FindDataByID(packet.closeItemID);
                        Data.Account.AvatarData.ClearSkillSlot(skill.TableIndex);
                    }

                    Event.Call_rs_equip_update(packet);
                    break;
                case 3:
                    SoulCardData equipMonster = Data.Account.MonsterInventory.FindDataByID(packet.equipItemID);
                    if (equipMonster != null)
                    {
                        AvatarData.MonsterSlot slot = AvatarData.GetMonsterSlot(packet.equipSlot);
                        Data.Account.AvatarData.SetSoulCardData(slot, equipMonster);
                    }
                    else
                    {
                        SoulCardData uneqipMonster = Data.Account.MonsterInventory.FindDataByID(packet.closeItemID);
                        if (uneqipMonster != null)
                        {
                            AvatarData.MonsterSlot slot = AvatarData.GetMonsterSlot(packet.equipSlot);
                            Data.Account.AvatarData.SetSoulCardData(slot, null);
                        }
                    }

                    Event.Call_rs_equip_update(packet);
                    break;
            }
        }
    }


    /// <summary>
    /// Sends the spot index and the chosen helper's serial; the reply fills BattleData in
    /// On_rs_spot_join.
    /// </summary>
    public void On_rq_spot_join(LatestPoint latestPoint, long HelperUserSerial)
    {
        rq_spot_join packet = new rq_spot_join();
        MDPacket Packet = new MDPacket();

        packet.spotIndex = latestPoint.spotIndex;
        packet.helpUserSerial = HelperUserSerial;
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Resets battle data and stores the battle IDs that monster-kill requests consume one by one.
    /// vecBuffRate is read by position: index 1 exp, 2 gold, 3 speed, where any value above 0 means
    /// on; index 0 is not read. Missing positions give 0 or false; e.g. a list of length 2 sets
    /// expUp from index 1 and goldUp to 0.
    /// </summary>
    public void On_rs_spot_join(MDPacket Packet)
    {
        rs_spot_join packet = new rs_spot_join();
        packet.ProcessPacket(Packet);

        Data.BattleData.Clear();
        for (var i = 0; i < packet.battleID.Count; i++)
        {
            Data.BattleData.PushBattleID(packet.battleID[i]);
        }
        Data.BattleData.SpotIndex = packet.spotIndex;
        Data.BattleData.BattleCount = packet.battleID.Count;
        Data.LatestPoint.expUp = (packet.vecBuffRate.Count > 1 ? packet.vecBuffRate[1] : 0);
        Data.LatestPoint.goldUp = (packet.vecBuffRate.Count > 2 ? packet.vecBuffRate[2] : 0);
        Data.LatestPoint.speedUp = (packet.vecBuffRate.Count > 3 ? packet.vecBuffRate[3] > 0 : false);
        Data.BattleData.IsSpotRejoin = false;

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_spot_join(packet);
    }

    /// <summary>
    /// Each kill consumes one battle ID popped from BattleData. When none remain nothing is sent
    /// and false is returned.
    /// </summary>
    public bool On_rq_monster_kill(BattleMonsterKillPacket battlePacket)
    {
        bool result = false;
        int battleID = 0;
        if (Data.BattleData.PopBattleID(ref battleID))
        {
            rq_monster_kill packet = new rq_monster_kill();
            MDPacket Packet = new MDPacket();

            packet.charID = Data.Account.AvatarData.ID;
            packet.spotIndex = Data.BattleData.SpotIndex;
            packet.monsterIndex = battlePacket.monsterIndex;
            packet.monsterLevel = battlePacket.monsterLevel;
            packet.battleID = battleID;
            // The battle element type is converted to its index form for the packet.
            packet.monsterElementType = ElementData.GetElementIndex(battlePacket.elementType);
            packet.spotWaveIndex = battlePacket.spotWaveIndex;
            packet.turnCount = battlePacket.turnCount;
            packet.charDamage = battlePacket.charDamage;
            packet.leaderPetDamage = battlePacket.leaderPetDamage;
            packet.secondPetDamage = battlePacket.secondPetDamage;
            packet.thirdPetDamage = battlePacket.thirdPetDamage;
            packet.helperPetDamage = battlePacket.helperPetDamage;
            packet.ProcessPacket(Packet);
            result = SendPacket(Packet);

            if (result)
            {
                StartTimeOut(packet.ProtocolID);
            }
        }
        return result;
    }

    /// <summary>
    /// Reward IDs are looked up in inventories that earlier item packets already filled; IDs not
    /// found are skipped, and only found objects are pushed into BattleData. Exp and gold are
    /// pushed unconditionally.
    /// </summary>
    public void On_rs_monster_kill(MDPacket Packet)
    {
        rs_monster_kill packet = new rs_monster_kill();
        packet.ProcessPacket(Packet);

        for (var i = 0; i < packet.rewardItemID.Count; i++)
        {
            ItemData item = Data.Account.ItemInventory.FindDataByID(packet.rewardItemID[i]);
            if (item != null)
            {
                Data.BattleData.PushItemData(item);
            }
        }
        for (var i = 0; i < packet.rewardPetID.Count; i++)
        {
            SoulCardData monster = Data.Account.MonsterInventory.FindDataByID(packet.rewardPetID[i]);
            if (monster != null)
            {
                Data.BattleData.PushMonsterCard(monster);
            }
        }
        for (var i = 0; i < packet.rewardPieceID.Count; i++)
        {
            SoulPieceData piece = Data.Account.SoulPieceInventory.FindDataByID(packet.rewardPieceID[i]);
            if (piece != null)
            {
                Data.BattleData.PushMonsterPiece(piece);
            }
        }

        Data.BattleData.PushExp(packet.rewardExp);
        Data.BattleData.PushGold(packet.rewardGold);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_monster_kill(packet);
    }

    /// <summary>
    /// For soul pieces (view 4) the count is updated by ID only, because index 0 keeps
    /// SoulPieceInventoryInsert from creating a piece. A local chat message of type 99 with the
    /// item ID and amount is then raised as if it came from the server. There is no EndTimeOut call
    /// here.
    /// </summary>
    public void On_rs_item_changed(MDPacket Packet)
    {
        rs_item_changed packet = new rs_item_changed();
        packet.ProcessPacket(Packet);

        if (packet.view == 4)
        {
            SoulPieceInventoryInsert(packet.itemID, 0, packet.itemAmount, 0, 0, 0L, 0L, 0);

            rs_send_chat recvChat = new rs_send_chat();
            recvChat.chatType = 99;
            recvChat.chatIndex = 1;
            recvChat.intArgs = new List<int>();
            recvChat.intArgs.Add(packet.itemID);
            recvChat.intArgs.Add(packet.itemAmount);
            recvChat.strArgs = new List<string>();
            Event.Call_rs_send_chat(recvChat);
        }

        Event.Call_rs_item_changed(packet);
    }

    /// <summary>
    /// Reply handled by On_rs_item_create.
    /// </summary>
    public void On_rq_item_create(int view, int itemIndex, int charId)
    {
        rq_item_create packet = new rq_item_create();
        MDPacket Packet = new MDPacket();
        packet.view = view;
        packet.itemIndex = itemIndex;
        packet.charID = charId;
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Creates or updates one object chosen by packet.view: 1 item, 2 skill, 3 soul card, 4 soul
    /// piece, 5 opened map spot, 8 tower floor. Other views change nothing but still close the
    /// timeout and raise the event.
    /// </summary>
    public void On_rs_item_create(MDPacket Packet)
    {
        rs_item_create packet = new rs_item_create();
        packet.ProcessPacket(Packet);

        if (packet.view == 1)
        {
            ItemInventoryInsert(packet.itemID, packet.itemIndex, packet.itemAmount, packet.itemElementType, packet.itemLevel, packet.itemExp, packet.itemCreateTime, 0, packet.isNew);
        }
        else if (packet.view == 2)
        {
            SkillFactor skillfactor = Data.Account.AvatarData.SkillInventory.CraeteSkillFactor(packet.itemIndex, packet.itemLevel);
            if (skillfactor != null)
            {
                SkillData skillData = Data.Account.AvatarData.SkillInventory.CreateSkillData(packet.itemID, packet.itemIndex, skillfactor);
                if (skillData != null)
                {
                    Data.Account.AvatarData.SkillInventory.InsertData(skillData);
                    Data.Account.AvatarData.UpdateAbility();
                }
            }
        }
        else if (packet.view == 3)
        {
            // An existing card with amount 0 is removed. Otherwise the old level and exp are
            // recorded as an upgrade entry before ChangeLevel overwrites them, so that order must
            // stay.
            SoulCardData monster = Data.Account.MonsterInventory.FindDataByID(packet.itemID);
            if (monster != null)
            {
                if (packet.itemAmount == 0) // Monster Auto Sell
                {
                    Data.Account.MonsterInventory.RemoveData(monster);
                }
                else
                {
                    Data.BattleData.PushMonsterCardUpgrade(new MonsterCardUpgrade(packet.itemID, packet.itemIndex, monster.Data.Spec.level, monster.Spec.expPoint, monster.Spec.expCapacity));
                    monster.ChangeLevel(packet.itemLevel, packet.itemExp);
                }
            }
            else
            {
                // A new card carries the isNew flag, and only a new one is reported to BattleData.
                SoulCardData monsterCard = Data.Account.MonsterInventory.CreateSoulCardData(packet.itemID, packet.itemIndex, packet.itemElementType, packet.itemCreateTime, packet.itemLevel, packet.itemExp, 0, packet.isNew == 1 ? true : false);
                if (monsterCard != null)
                {
                    Data.Account.MonsterInventory.InsertData(monsterCard);
                    if (packet.isNew == 1)
                    {
                        Data.BattleData.SetNewMonsterCard(monsterCard);
                    }
                }
            }
        }
        else if (packet.view == 4)
        {
            SoulPieceInventoryInsert(packet.itemID, packet.itemIndex, packet.itemAmount, packet.itemElementType, packet.itemLevel, packet.itemExp, packet.itemCreateTime, 0);
        }
        else if (packet.view == 5)
        {
            var spot = Data.WorldMapData.FindSpotDataToTableIndex(packet.itemIndex);
            if (spot != null)
            {
                // Remembered so other code can tell which spot this reply opened.
                Data.OpenNextSpotIndex = packet.itemIndex;
                spot.OpenType = OpenData.OpenTypes.Clear;
                if (spot.OpenType == OpenData.OpenTypes.Clear)
                {
                    foreach (var next in spot.OpenSpotIndex)
                    {
                        var spotData = Data.WorldMapData.FindSpotDataToTableIndex(next);
                        if (spotData != null && spotData.OpenType == OpenData.OpenTypes.Lock)
                            spotData.OpenType = OpenData.OpenTypes.New;
                    }
                }
            }
        }
        else if (packet.view == 8)
        {
            // The next enterable floor is index + 1, set only when BS_TOWERSET has a row for the
            // index; e.g. index 4 with a row gives floor 5.
            var table = MonoSingleton<Document>.Instant.Table.FindData<BS_TOWERSET>(packet.itemIndex);
            if (null != table)
            {
                Data.Account.CurrentTowerEnterFloor = packet.itemIndex + 1;
            }
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_item_create(packet);
    }

    /// <summary>
    /// Sends both the object to upgrade and the material consumed; the reply carries the resulting
    /// levels and counts.
    /// </summary>
    public void On_rq_item_upgrade(int EquipView, int charId, int upgradeItemID, int MaterialView, int materialItemID, int materialItemCount)
    {
        rq_item_upgrade packet = new rq_item_upgrade();
        MDPacket Packet = new MDPacket();
        packet.upgradeItemView = EquipView;
        packet.charID = charId;
        packet.upgradeItemID = upgradeItemID;
        packet.materialItemView = MaterialView;
        packet.materialItemID = materialItemID;
        packet.materialItemCount = (uint)materialItemCount;
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Applies the new level and exp to the upgraded object, then sets the material's remaining
    /// count, removing it when the count is 0. Equipment (view 1) consumes equipment, soul cards
    /// (view 3) consume growth stones, and skills (view 2) only change level and refresh the
    /// avatar's abilities.
    /// </summary>
    public void On_rs_item_upgrade(MDPacket Packet)
    {
        rs_item_upgrade packet = new rs_item_upgrade();
        packet.ProcessPacket(Packet);

        if (packet.upgradeItemView == 1)
        {
            ItemData upgradeItem = Data.Account.ItemInventory.FindDataByID(packet.upgradeItemID);
            if (upgradeItem.ItemType == ItemData.ItemTypes.Equipment)
            {
                ItemEquipmentData equipment = (ItemEquipmentData)upgradeItem;
                equipment.Upgrade(packet.upgradeItemLevel, packet.upgradeItemExp);
            }

            ItemData materialItem = Data.Account.ItemInventory.FindDataByID(packet.materialItemID);
            if (materialItem.ItemType == ItemData.ItemTypes.Equipment)
            {
                ItemEquipmentData materialEquipment = (ItemEquipmentData)materialItem;
                if (packet.materialItemCount != 0)
                {
                    materialEquipment.Count = packet.materialItemCount;
                }
                else
                {
                    Data.Account.ItemInventory.RemoveData(materialItem);
                }
            }
        }
        else if (packet.upgradeItemView == 2)
        {
            SkillData updateSkill = Data.Account.AvatarData.SkillInventory.FindDataByID(packet.upgradeItemID);
            updateSkill.ChangeLevel(packet.upgradeItemLevel);

            Data.Account.AvatarData.SkillInventory.UpdateData(updateSkill);
            Data.Account.AvatarData.UpdateAbility();
        }
        else if (packet.upgradeItemView == 3)
        {
            SoulCardData monster = Data.Account.MonsterInventory.FindDataByID(packet.upgradeItemID);
            if (monster != null)
            {
                Data.Account.MonsterInventory.UpdateSoulCardData(monster.ID, monster.TableIndex, packet.upgradeItemLevel, packet.upgradeItemExp);
            }

            ItemData materialItem = Data.Account.ItemInventory.FindDataByID(packet.materialItemID);
            if (materialItem.ItemType == ItemData.ItemTypes.GrowthStone)
            {
                ItemGrowthStoneData materialGrowthStone = (ItemGrowthStoneData)materialItem;
                if (packet.materialItemCount != 0)
                {
                    materialGrowthStone.Count = packet.materialItemCount;
                }
                else
                {
                    Data.Account.ItemInventory.RemoveData(materialItem);
                }
            }
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_item_upgrade(packet);
    }

    #endregion

    /// <summary>
    /// Sends the OS type; the reply is passed on unchanged in On_rs_version.
    /// </summary>
    public void On_rq_version(int osType)
    {
        rq_version packet = new rq_version();
        MDPacket Packet = new MDPacket();
        packet.OSType = osType;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rs_version(MDPacket Packet)
    {
        rs_version packet = new rs_version();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_version(packet);
    }

    /// <summary>
    /// Packet can be null; the default packet object still supplies ProtocolID for EndTimeOut.
    /// IsLogin is cleared before the no-input dialog ends the session.
    /// </summary>
    public void On_rs_force_disconnect(MDPacket Packet)
    {
        rs_force_disconnect packet = new rs_force_disconnect();
        if (Packet != null)
        {
            packet.ProcessPacket(Packet);
        }

        EndTimeOut(packet.ProtocolID);
        IsLogin = false;
        ShowNoInputMessage();
        Event.Call_rs_force_disconnect(packet);
    }

    /// <summary>
    /// Client build numbers, country and device model are sent along with the credentials.
    /// </summary>
    public void On_rq_account_create(string account, string pw)
    {
        rq_account_create packet = new rq_account_create();
        MDPacket Packet = new MDPacket();
        packet.account = account;
        packet.pw = pw;
        packet.OSType = ScriptSingleton<PlayerSetting>.Instant.OperatingSystem;
        packet.country = ScriptSingleton<PlayerSetting>.Instant.GetISOCountryCode();
        packet.clientMajorVer = ScriptSingleton<PlayerSetting>.Instant.MajorVersion;
        packet.clientMinorVer = ScriptSingleton<PlayerSetting>.Instant.MinorVersion;
        packet.clientBuildVer = ScriptSingleton<PlayerSetting>.Instant.BuildVersion;
        packet.deviceModel = ScriptSingleton<PlayerSetting>.Instant.GetDeviceModel();

        packet.ProcessPacket(Packet);

        // Sent before any login, so it connects first when needed, as the other pre-login requests do.
        if (IsConnected())
        {
            if (SendPacket(Packet))
            {
                StartTimeOut(packet.ProtocolID);
            }
        }
        else
        {
            ConnectSendPacket(Packet, false);
        }
    }

    public void On_rs_account_create(MDPacket Packet)
    {
        rs_account_create packet = new rs_account_create();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_account_create(packet);
    }

    /// <summary>
    /// UID_Login is cleared even when the send fails.
    /// </summary>
    public void On_rq_login(string ID, string PW)
    {
        rq_login packet = new rq_login();
        MDPacket Packet = new MDPacket();
        packet.account = ID;
        packet.pw = PW;
        packet.reLogin = (sbyte)0;
        packet.country = ScriptSingleton<PlayerSetting>.Instant.GetISOCountryCode();
        packet.deviceModel = ScriptSingleton<PlayerSetting>.Instant.GetDeviceModel();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
        UID_Login = false;
    }

    /// <summary>
    /// On result 1, copies currency, inventory sizes and nickname, and decodes eventMask: bit 0
    /// sets ReviewReward and bit 1 marks the tutorial complete. It then requests the in-app code on
    /// Android, replays a deferred push change and sends device info. The timeout and event run for
    /// failures too.
    /// </summary>
    public void On_rs_login(MDPacket Packet)
    {
        rs_login packet = new rs_login();
        packet.ProcessPacket(Packet);

        if (packet.result == 1)
        {
            // Set first because ChangePushAlarmState below checks it and would otherwise defer
            // again.
            IsLogin = true;
            Data.Account.UserSerial = packet.userSerial;
            Data.Account.IsHungryUser = packet.hungryAppAuth == 1 ? true : false;
            Data.Account.Gold = packet.gold;
            Data.Account.Diamond = packet.dia;
            Data.Account.Ruby = packet.ruby;
            Data.Account.Friendship = packet.friendPoint;
            Data.Account.ItemInventory.SlotCount = packet.maxInvenItemCount;
            Data.Account.MonsterInventory.SlotCount = packet.maxPetCardCount;
            Data.Account.Nickname = packet.nickName;
            Data.Account.MaxCharCount = packet.maxCharCount;
            Data.Account.ReviewReward = EventCheckMask(packet.eventMask, 0);
            // Local device time, not a server value.
            Data.Account.CheckInTime = System.DateTime.Now;

            if (EventCheckMask(packet.eventMask, 1))
            {
                MonoSingleton<Tutorial>.Instant.Complete(true);
            }
            else
            {
                MonoSingleton<Tutorial>.Instant.Complete(false);
            }

            if (Application.platform == RuntimePlatform.Android)
            {
                On_rq_inappcode();
            }

            if (bUpdatePushStateOnLogin)
            {
                // IsLogin is already true here, so the stored change is sent now, provided the
                // socket is connected.
                ChangePushAlarmState(bPendingPushEnabled, pendingPushDeviceId);
            }

            SendDeviceInformation();
            Debug.Log("On_rs_login: success");
        }
        else
        {
            Debug.Log("On_rs_login: fail");
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_login(packet);
    }

    /// <summary>
    /// Stores the token that SendTutorialStep puts into its packets; no timeout is closed.
    /// </summary>
    public void On_rs_accesstoken(MDPacket Packet)
    {
        rs_access_token packet = new rs_access_token();
        packet.ProcessPacket(Packet);

        Data.Account.AccessToken = packet.token;
    }

    /// <summary>
    /// Tests bit N of A. Example: A = 5 (binary 101) gives true for N = 0 and false for N = 1.
    /// </summary>
    private bool EventCheckMask(int A, int N)
    {
        return !((A & (1 << N)) == 0);
    }

    /// <summary>
    /// If packets are queued, they are sent instead of a handshake and no timeout is recorded; the
    /// queue and the disconnect flag are not cleared here, only in Connected. With an empty queue a
    /// handshake request is sent and tracked.
    /// </summary>
    public void On_rq_handshake()
    {
        if (_packetsToSendOnConnect.Count > 0)
        {
            foreach (var packet in _packetsToSendOnConnect)
            {
                SendPacket(packet);
            }
            if (_disconnectAfterSendQueuedPackets)
            {
                Disconnect();
            }
        }
        else
        {
            rq_handshake packet = new rq_handshake();
            MDPacket Packet = new MDPacket();
            packet.ProcessPacket(Packet);
        
            if (SendPacket(Packet))
            {
                StartTimeOut(packet.ProtocolID);
            }
        }
    }

    public void On_rs_handshake(MDPacket Packet)
    {
        rs_handshake packet = new rs_handshake();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_handshake(packet);
    }

    /// <summary>
    /// Also reports the install tracking ID, which On_rs_start_install stored earlier.
    /// </summary>
    public void On_rq_regist_account()
    {
        rq_regist_account2 packet = new rq_regist_account2();
        MDPacket Packet = new MDPacket();
        packet.OSType = ScriptSingleton<PlayerSetting>.Instant.OperatingSystem;
        packet.country = ScriptSingleton<PlayerSetting>.Instant.GetISOCountryCode();
        packet.clientMajorVer = ScriptSingleton<PlayerSetting>.Instant.MajorVersion;
        packet.clientMinorVer = ScriptSingleton<PlayerSetting>.Instant.MinorVersion;
        packet.clientBuildVer = ScriptSingleton<PlayerSetting>.Instant.BuildVersion;
        packet.deviceModel = ScriptSingleton<PlayerSetting>.Instant.GetDeviceModel();
        packet.installTrackId = ScriptSingleton<PlayerSetting>.Instant.GetInstallTrackId();

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rs_regist_account(MDPacket Packet)
    {
        rs_regist_account packet = new rs_regist_account();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_regist_account(packet);
    }

    /// <summary>
    /// Shortcut with reLogin 0.
    /// </summary>
    public void On_rq_uid_login(List<sbyte> publicId, List<sbyte> privateId)
    {
        On_rq_uid_login(publicId, privateId, (sbyte)0);
    }

    /// <summary>
    /// Copies the ID lists into the packet, so later changes to the caller's lists do not alter it;
    /// null lists throw. UID_Login is set even when the send fails.
    /// </summary>
    public void On_rq_uid_login(List<sbyte> publicId, List<sbyte> privateId, sbyte reLogin)
    {
        rq_uid_login packet = new rq_uid_login();
        MDPacket Packet = new MDPacket();
        packet.publicId = new List<sbyte>(publicId);
        packet.privateId = new List<sbyte>(privateId);
        packet.reLogin = reLogin;
        packet.country = ScriptSingleton<PlayerSetting>.Instant.GetISOCountryCode();
        packet.deviceModel = ScriptSingleton<PlayerSetting>.Instant.GetDeviceModel();
        packet.OSType = (sbyte)ScriptSingleton<PlayerSetting>.Instant.OperatingSystem;
        packet.clientMajorVer = ScriptSingleton<PlayerSetting>.Instant.MajorVersion;
        packet.clientMinorVer = ScriptSingleton<PlayerSetting>.Instant.MinorVersion;
        packet.clientBuildVer = ScriptSingleton<PlayerSetting>.Instant.BuildVersion;
        packet.clientRevision = ScriptSingleton<PlayerSetting>.Instant.RevisionVersion;
        packet.language = ScriptSingleton<PlayerSetting>.Instant.GetLanguageCodeShort();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }

        UID_Login = true;
    }


    public void On_rq_piece_have_char_search(int PieceIndex)
    {
        rq_piece_have_char_search packet = new rq_piece_have_char_search();
        MDPacket Packet = new MDPacket();
        packet.pieceIndex = PieceIndex;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Replaces the arena's hunting list wholesale with the reply contents.
    /// </summary>
    public void On_rs_piece_have_char_search(MDPacket paket)
    {
        rs_piece_have_char_search packet = new rs_piece_have_char_search();
        packet.ProcessPacket(paket);

        Data.ArenaData.HuntingCharListData.Assign(new ArenaHuntingCharListData(packet));

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_piece_have_char_search(packet);
    }

    /// <summary>
    /// battleType 2 here; the revenge variant sends 4 with the same packet.
    /// </summary>
    public void On_rq_pvp_spot_join(int enemyCharID)
    {
        rq_pvp_spot_join packet = new rq_pvp_spot_join();
        MDPacket Packet = new MDPacket();
        packet.enemyCharID = enemyCharID;
        packet.battleType = 2;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Same request as On_rq_pvp_spot_join but with battleType 4.
    /// </summary>
    public void On_rq_pvp_spot_join_revenge(int enemyCharID)
    {
        rq_pvp_spot_join packet = new rq_pvp_spot_join();
        MDPacket Packet = new MDPacket();
        packet.enemyCharID = enemyCharID;
        packet.battleType = 4;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Rebuilds the opponent in EnermyAccount from scratch. Only table indexes arrive, so objects
    /// get made-up IDs: -10, -20, ... for equipment, -100, -200, ... for cards and 1, 2, ... for
    /// skills, which keeps them distinct inside the enemy account. Entries with an index or level
    /// of 0 or below are empty and skipped.
    /// </summary>
    public void On_rs_pvp_spot_join(MDPacket paket)
    {
        rs_pvp_spot_join packet = new rs_pvp_spot_join();
        packet.ProcessPacket(paket);
        var slot = 2;

        Data.EnermyAccount.ClearAccount();
        Data.EnermyAccount.Nickname = packet.charNickname;
        Data.EnermyAccount.LanguageCode = packet.language;
        Data.BattleData.BattleType = packet.battleType;

        for (var i = 0; i < packet.equipIndex.Count; ++i)
        {
            var equipIndex = packet.equipIndex[i];
            if (equipIndex > 0)
            {
                var elementIndex = packet.equipElementType[i];
                var factor = new ItemEquipmentFactor(0L, 1, elementIndex, packet.equipLevel[i], 0L, 1, false);
                // Example: i = 0 gives ID -10, i = 2 gives -30.
                var item = new ItemEquipmentData(-10 * (i + 1), equipIndex, factor);
                item.SetEquip(true);
                if (item.Verify())
                    Data.EnermyAccount.ItemInventory.InsertData(item);
            }
        }

        Data.BattleData.PvpBattleID = packet.battleID;
        // The battle ID doubles as the enemy avatar ID, and slot is passed where the loaders pass
        // gender.
        AvatarData avatar = new AvatarData(Data.EnermyAccount, packet.battleID, packet.charNickname, packet.charLevel, slot, packet.charClass, 0L, 0, 0);
        avatar.BonusAbility.attackByEnchant = packet.addAtk;
        avatar.BonusAbility.defenceByEnchant = packet.addDef;
        avatar.BonusAbility.healthByEnchant = packet.addHp;
        avatar.BonusAbility.manaByEnchant = packet.addMp;
        // Parts and gender are applied only if the account accepted the avatar.
        if (Data.EnermyAccount.InsertAvatarData(avatar))
        {
            avatar.EquipmentSystem.UpdateParts();
            Data.EnermyAccount.SetEquipmentGender(packet.charClass, slot);
        }

        for (var i = 0; i < packet.petIndex.Count; ++i)
        {
            // Card list position i fills monster slot i + 1; e.g. the first card goes to slot 1.
            var slotIndex = i + 1;
            var equipSlot = AvatarData.GetMonsterSlot(slotIndex);
            var petIndex = packet.petIndex[i];
            if (petIndex > 0)
            {
                var elementType = packet.petElementType[i];
                var card = Data.EnermyAccount.MonsterInventory.CreateSoulCardData(-100 * (i + 1), petIndex, elementType, 0L, packet.petLevel[i], 0L, slotIndex, false);
                if (card != null)
                {
                    Data.EnermyAccount.MonsterInventory.InsertData(card);
                    Data.EnermyAccount.AvatarData.SetSoulCardData(equipSlot, card);
                }
            }
        }

        int id = 0;
        for (var i = 0; i < packet.skillIndex.Count; i++)
        {
            int tableIndex = packet.skillIndex[i];
            if (0 >= tableIndex) continue;
            int tableLevel = packet.skillLevel[i];
            if (0 >= tableLevel) continue;
            SkillFactor factor = Data.EnermyAccount.AvatarData.SkillInventory.CraeteSkillFactor(tableIndex, tableLevel);
            if (factor == null) continue;
            SkillData skillData = Data.EnermyAccount.AvatarData.SkillInventory.CreateSkillData(++id, tableIndex, factor);
            if (skillData == null) continue;
            Data.EnermyAccount.AvatarData.SkillInventory.InsertData(skillData);
            if (0 != packet.skillEquipSlot[i])
            {
                AvatarData.SkillSlot slotIndex = AvatarData.GetSkillSlot(packet.skillEquipSlot[i]);
                Data.EnermyAccount.AvatarData.SetSkillData(slotIndex, skillData);
            }
        }

        Data.BattleData.IsSpotRejoin = false;

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_pvp_spot_join(packet);
    }

    /// <summary>
    /// Copies the battle statistics and sends them. No timeout is started; the result only says
    /// whether the send worked.
    /// </summary>
    public bool On_rq_pvp_result(BattlePvpResultPacket battlePacket)
    {
        rq_pvp_result packet = new rq_pvp_result();
        MDPacket Packet = new MDPacket();
        packet.result = battlePacket.Result;
        packet.battleID = Data.BattleData.PvpBattleID;
        packet.turnCount = battlePacket.turnCount;
        packet.ComboUseCount = battlePacket.ComboUseCount;
        packet.maxComboStep = battlePacket.maxComboStep;
        packet.playerCharDamage = battlePacket.playerDamage;
        packet.playerLeaderPetDamage = battlePacket.playerLeaderPetDamage;
        packet.playerSecondPetDamage = battlePacket.playerSecondPetDamage;
        packet.playerThirdPetDamage = battlePacket.playerThirdPetDamage;
        packet.EnemyCharDamage = battlePacket.enemyDamage;
        packet.EnemyLeaderPetDamage = battlePacket.enemyLeaderPetDamage;
        packet.EnemySecondPetDamage = battlePacket.enemySecondPetDamage;
        packet.EnemyThirdPetDamage = battlePacket.enemyThirdPetDamage;
        packet.ProcessPacket(Packet);
        bool result = SendPacket(Packet);

        return result;
    }

    /// <summary>
    /// Reply handled by On_rs_skill_clear, which wipes local skill data.
    /// </summary>
    public void On_rq_skill_clear(int CharId)
    {
        rq_skill_clear packet = new rq_skill_clear();
        MDPacket Packet = new MDPacket();
        packet.charID = CharId;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Clears all local skill information, then sets the returned skill points.
    /// </summary>
    public void On_rs_skill_clear(MDPacket paket)
    {
        rs_skill_clear packet = new rs_skill_clear();
        packet.ProcessPacket(paket);


        Data.Account.AvatarData.ClearSkillInformation();

        Data.Account.AvatarData.skillPoint = packet.skillPoint;

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_skill_clear(packet);
    }

    /// <summary>
    /// Ignored while the tutorial plays, without an account or avatar, or for a character other
    /// than the selected one; the timeout and event still run.
    /// </summary>
    public void On_rs_char_update(MDPacket paket)
    {
        rs_char_update packet = new rs_char_update();
        packet.ProcessPacket(paket);

        if ((MonoSingleton<Tutorial>.Instant.IsPlaying == false) && (Data.Account != null && Data.Account.AvatarData != null) && (packet.charID == Data.Account.AvatarData.ID))
        {
            Data.Account.AvatarData.SetLevel(packet.level);
            Data.Account.AvatarData.skillPoint = packet.skillPoint;
            Data.Account.AvatarData.experiencePoint = packet.exp;
            Data.Account.AvatarData.Energy = packet.energy;
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_char_update(packet);
    }

    /// <summary>
    /// Sets the new level and recalculates abilities of the selected avatar.
    /// </summary>
    public void On_rs_char_levelup(MDPacket paket)
    {
        rs_char_level_up packet = new rs_char_level_up();
        packet.ProcessPacket(paket);

        Data.Account.AvatarData.SetLevel(packet.level);
        Data.Account.AvatarData.UpdateAbility();

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_char_level_up(packet);
    }

    /// ////////////////////
    /// Item Management
    /// ////////////////////

    public void On_rq_item_sell(int View, int SellItemId, int Amount)
    {
        // Amount is cast to uint for the packet.
        rq_item_sell packet = new rq_item_sell();
        MDPacket Packet = new MDPacket();
        packet.view = View;
        packet.sellItemID = SellItemId;
        packet.sellItemAmount = (uint)Amount;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// View 1 removes the item when the remaining amount is 0 and otherwise updates its count. View
    /// 3 removes the card only at amount 0.
    /// </summary>
    public void On_rs_item_sell(MDPacket Packet)
    {
        rs_item_sell packet = new rs_item_sell();
        packet.ProcessPacket(Packet);

        if (packet.view == 1)
        {
            ItemData item = Data.Account.ItemInventory.FindDataByID(packet.sellItemID);
            if (packet.curSellItemAmount == 0)
            {
                Data.Account.ItemInventory.RemoveData(item);
            }
            else
            {
                if (item != null)
                    item.Count = packet.curSellItemAmount;
            }
        }
        else if (packet.view == 3)
        {
            SoulCardData monster = Data.Account.MonsterInventory.FindDataByID(packet.sellItemID);
            if (packet.curSellItemAmount == 0)
            {
                Data.Account.MonsterInventory.RemoveData(monster);
            }
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_item_sell(packet);
    }

    /// <summary>
    /// Amounts arrive as uint and are converted one by one to int for the packet; the ID list is
    /// passed on as is.
    /// </summary>
    public void On_rq_item_list_sell(int view, List<int> id, List<uint> amount)
    {
        rq_item_list_sell packet = new rq_item_list_sell();
        MDPacket Packet = new MDPacket();
        packet.view = view;
        packet.sellItemID = id;
        packet.sellItemAmount = new List<int>();
        foreach (uint at in amount)
            packet.sellItemAmount.Add((int)at);

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rs_item_list_sell(MDPacket Packet)
    {
        rs_item_list_sell packet = new rs_item_list_sell();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_item_list_sell(packet);
    }


    /// <summary>
    /// Uses the selected avatar's ID; the reply updates energy, counts and currencies.
    /// </summary>
    public void On_rq_item_use(int View, int itemId)
    {
        rq_item_use packet = new rq_item_use();
        MDPacket Packet = new MDPacket();
        packet.charID = Data.Account.AvatarData.ID;
        packet.itemID = itemId;
        packet.view = View;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Energy changes only for the matching character. Currencies are always overwritten with the
    /// server values.
    /// </summary>
    public void On_rs_item_use(MDPacket Packet)
    {
        rs_item_use packet = new rs_item_use();
        packet.ProcessPacket(Packet);

        if (Data.Account.AvatarData.ID == packet.charID)
        {
            Data.Account.AvatarData.Energy = packet.energy;
        }
        if (packet.view == 1)
        {
            ItemData sourceItem = Data.Account.ItemInventory.FindDataByID(packet.itemID);
            if (sourceItem != null)
            {
                // A count of 0 means the item is used up.
                if (packet.itemAmount == 0)
                {
                    Data.Account.ItemInventory.RemoveData(sourceItem);
                }
                else
                {
                    sourceItem.Count = packet.itemAmount;
                }
            }
        }
        else if (packet.view == 3)
        {
            SoulCardData monster = Data.Account.MonsterInventory.FindDataByID(packet.itemID);
            if (packet.itemAmount == 0)
            {
                Data.Account.MonsterInventory.RemoveData(monster);
            }
        }

        Data.Account.Diamond = packet.dia;
        Data.Account.Ruby = packet.ruby;
        Data.Account.Gold = packet.gold;
        Data.Account.Friendship = packet.friendPoint;

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_item_use(packet);
    }


    /// <summary>
    /// Overwrites currencies and inventory capacities with server values.
    /// </summary>
    public void On_rs_user_update(MDPacket Packet)
    {
        rs_user_update packet = new rs_user_update();
        packet.ProcessPacket(Packet);

        Data.Account.Diamond = packet.dia;
        Data.Account.Gold = packet.gold;
        Data.Account.Ruby = packet.ruby;
        Data.Account.Friendship = packet.friendPoint;

        Data.Account.ItemInventory.SlotCount = packet.maxInvenItemCount;
        Data.Account.MonsterInventory.SlotCount = packet.maxPetCardCount;

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_user_update(packet);
    }

    /// ////////////////////
    /// Shop Management
    /// ////////////////////

    public void On_rq_shop_buy_item(int shopIndex, List<int> paymentType, List<int> buyItemCount)
    {
        // The payment type and count lists are passed by reference into the packet.
        rq_shop_item_buy packet = new rq_shop_item_buy();
        MDPacket Packet = new MDPacket();
        packet.shopIndex = shopIndex;
        packet.paymentType = paymentType;
        packet.buyItemCount = buyItemCount;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Only currencies are updated here; purchased items arrive through other packets.
    /// </summary>
    public void On_rs_shop_item_buy(MDPacket Packet)
    {
        rs_shop_item_buy packet = new rs_shop_item_buy();
        packet.ProcessPacket(Packet);

        Data.Account.Diamond = packet.dia;
        Data.Account.Gold = packet.gold;
        Data.Account.Ruby = packet.ruby;
        Data.Account.Friendship = packet.friendPoint;

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_shop_item_buy(packet);
    }

    /// <summary>
    /// Keep-alive ping from Update. No timeout is tracked, and On_rs_alive only parses the reply. A
    /// failed send still starts a reconnect through SendPacket.
    /// </summary>
    public void On_rq_alive()
    {
        rq_alive packet = new rq_alive();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        SendPacket(Packet);
    }

    public void On_rs_alive(MDPacket Packet)
    {
        rs_alive packet = new rs_alive();
        packet.ProcessPacket(Packet);
    }

    /// <summary>
    /// A new piece is pushed to BattleData. When a card was made, the combination is recorded and
    /// each consumed piece gets its new amount.
    /// </summary>
    public void On_rs_combine_piece(MDPacket Packet)
    {
        rs_combine_piece packet = new rs_combine_piece();
        packet.ProcessPacket(Packet);

        if (packet.getPieceItemID > 0)
        {
            SoulPieceData combinePiece = Data.Account.SoulPieceInventory.FindDataByID(packet.getPieceItemID);
            if (combinePiece != null)
            {
                Data.BattleData.PushMonsterPiece(combinePiece);
            }
        }

        if (packet.combinePetItemID > 0)
        {
            Data.BattleData.PushMonsterCombine(new MonsterCardPieceCombine(packet.getPieceItemID, packet.combinePetItemID));

            for (var i = 0; i < packet.usePieceItemID.Count; i++)
            {
                SoulPieceData usePiece = Data.Account.SoulPieceInventory.FindDataByID(packet.usePieceItemID[i]);
                if (usePiece != null)
                {
                    usePiece.Update(packet.usePieceItemID[i], packet.usePieceItemAmount[i]);
                }
            }
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_combine_piece(packet);
    }

    /// <summary>
    /// Handled like a forced disconnect: Packet may be null, IsLogin is cleared and the no-input
    /// dialog ends the session.
    /// </summary>
    public void On_rs_logout(MDPacket Packet)
    {
        rs_logout packet = new rs_logout();
        if (Packet != null)
        {
            packet.ProcessPacket(Packet);
        }

        EndTimeOut(packet.ProtocolID);
        IsLogin = false;
        ShowNoInputMessage();
        Event.Call_rs_logout(packet);
    }

    /// ////////////////////
    /// Local Timer
    /// ////////////////////

    public void On_rq_update_timer(int Type)
    {
        // Asks for one timer kind; the reply is handled by On_rs_update_timer.
        rq_update_timer packet = new rq_update_timer();
        MDPacket Packet = new MDPacket();
        packet.type = Type;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Syncs one named UIGlobalTimer per type: 1 PVP, 2 Ruby, 3 Energy, 4 RankBattleEnergy with the
    /// challenge count, 5 Tower with the entry count. A timer is registered on first use and then
    /// set to the remaining time. For PVP and Energy, a non-repeating timer with time 0 or less is
    /// disabled instead. Other types change nothing.
    /// </summary>
    public void On_rs_update_timer(MDPacket Packet)
    {
        rs_update_timer packet = new rs_update_timer();
        packet.ProcessPacket(Packet);

        if (packet.type == 1)
        {
            if (MonoSingleton<UIGlobalTimer>.Instant.IsRegister("PVP") == false)
            {
                MonoSingleton<UIGlobalTimer>.Instant.RegisterTimer("PVP", 600, false);
            }
            if (MonoSingleton<UIGlobalTimer>.Instant.IsRepeat("PVP") == false && packet.time <= 0)
            {
                MonoSingleton<UIGlobalTimer>.Instant.DisableTimer("PVP");
            }
            else
            {
                MonoSingleton<UIGlobalTimer>.Instant.AdjustTimer("PVP", (int)packet.time);
            }
        }
        else if (packet.type == 2)
        {
            if (MonoSingleton<UIGlobalTimer>.Instant.IsRegister("Ruby") == false)
            {
                MonoSingleton<UIGlobalTimer>.Instant.RegisterTimer("Ruby", 2678400, true);
            }

            MonoSingleton<UIGlobalTimer>.Instant.AdjustTimer("Ruby", (int)packet.time);
        }
        else if (packet.type == 3)
        {
            if (MonoSingleton<UIGlobalTimer>.Instant.IsRegister("Energy") == false)
            {
                MonoSingleton<UIGlobalTimer>.Instant.RegisterTimer("Energy", 600, true);
            }
            if (MonoSingleton<UIGlobalTimer>.Instant.IsRepeat("Energy") == false && packet.time <= 0)
            {
                MonoSingleton<UIGlobalTimer>.Instant.DisableTimer("Energy");
            }
            else
            {
                MonoSingleton<UIGlobalTimer>.Instant.AdjustTimer("Energy", (int)packet.time);
            }
        }
        else if (packet.type == 4) //RankBattle
        {
            // Stored before the timer update so listeners of the event see both.
            Data.RankBattleData.RankBattleChallengeCount = packet.typeValue;

            if (MonoSingleton<UIGlobalTimer>.Instant.IsRegister("RankBattleEnergy") == false)
            {
                MonoSingleton<UIGlobalTimer>.Instant.RegisterTimer("RankBattleEnergy", 1800, true);
            }

            MonoSingleton<UIGlobalTimer>.Instant.AdjustTimer("RankBattleEnergy", (int)packet.time);
        }
        else if (packet.type == 5) // spatiotemporalTower Time
        {
            // Stored before the timer update so listeners of the event see both.
            Data.Account.CurrentTowerEnterCount = packet.typeValue;

            if (MonoSingleton<UIGlobalTimer>.Instant.IsRegister("Tower") == false)
            {
                MonoSingleton<UIGlobalTimer>.Instant.RegisterTimer("Tower", 600);
            }
            MonoSingleton<UIGlobalTimer>.Instant.AdjustTimer("Tower", (int)packet.time);
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_update_timer(packet);
    }

    public void On_rq_friend_list()
    {
        rq_friend_list packet = new rq_friend_list();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Paged: page 0 clears both lists and later pages append. Each row goes to the waiting list
    /// when its relation is Request and to the friend list when it is Accept.
    /// </summary>
    public void On_rs_friend_list(MDPacket Packet)
    {
        rs_friend_list packet = new rs_friend_list();
        packet.ProcessPacket(Packet);

        if (packet.pageIndex == 0)
        {
            Data.Account.FriendList.Clear();
            Data.Account.WaitingFriendList.Clear();
        }

        FriendList friendList = null;
        for (int i = 0; i < packet.userSerial.Count; i++)
        {
            switch ((FriendData.Relations)packet.waiting[i])
            {
                case FriendData.Relations.Request:
                    friendList = Data.Account.WaitingFriendList;
                    break;
                case FriendData.Relations.Accept:
                    friendList = Data.Account.FriendList;
                    break;
            }

            if (friendList == null)
                continue;

            FriendData player = new FriendData(packet.userSerial[i], packet.nickName[i], packet.lastLoginTime[i], packet.leaderMonsterIndex[i], packet.leaderMonsterLevel[i], packet.leaderMonsterElement[i], 0L, packet.lastPresentTime[i], string.Empty, string.Empty, string.Empty, false);
            friendList.Add(player);
        }

        // No event is raised per page; listeners hear only On_rs_friend_list_end.
        EndTimeOut(packet.ProtocolID);
    }

    /// <summary>
    /// Stores the friend capacity and raises the event that closes the paged load.
    /// </summary>
    public void On_rs_friend_list_end(MDPacket Packet)
    {
        rs_friend_list_end packet = new rs_friend_list_end();
        packet.ProcessPacket(Packet);

        Data.Account.FriendList.MaxCount = packet.maxfriendcount;

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_friend_list_end(packet);
    }

    /// <summary>
    /// Accept carries the caller's choice; the reply decides what happens to the waiting entry.
    /// </summary>
    public void On_rq_accept_friend(long UserSerial, int Accept)
    {
        rq_accept_friend packet = new rq_accept_friend();
        MDPacket Packet = new MDPacket();
        packet.userSerial = UserSerial;
        packet.accept = Accept;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// A result of 1 with Accept moves the waiting entry into FriendList. Results 1 and 2 both
    /// remove it from the waiting list. Unknown serials change nothing.
    /// </summary>
    public void On_rs_accept_friend(MDPacket Packet)
    {
        rs_accept_friend packet = new rs_accept_friend();
        packet.ProcessPacket(Packet);

        FriendData friendData = Data.Account.WaitingFriendList.GetData(packet.userSerial);
        if (friendData != null)
        {
            if (packet.result == 1 && packet.accept == (int)NetworkFriend.Acceptances.Accept)
            {
                Data.Account.FriendList.Add(friendData);
            }
            if (packet.result == 1 || packet.result == 2)
            {
                Data.Account.WaitingFriendList.Remove(packet.userSerial);
            }
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_accept_friend(packet);
    }

    public void On_rq_invite_friend_serial(long UserSerial)
    {
        rq_invite_friend_serial packet = new rq_invite_friend_serial();
        MDPacket Packet = new MDPacket();
        packet.userSerial = UserSerial;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Removes the invited user from the recommendations so they are not offered again.
    /// </summary>
    public void On_rs_invite_friend_serial(MDPacket Packet)
    {
        rs_invite_friend_serial packet = new rs_invite_friend_serial();
        packet.ProcessPacket(Packet);

        Data.Account.RecommendFriendList.Remove(packet.userSerial);
        
        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_invite_friend_serial(packet);
    }

    public void On_rq_invite_friend_nickname(string NickName)
    {
        rq_invite_friend_nickname packet = new rq_invite_friend_nickname();
        MDPacket Packet = new MDPacket();
        packet.nickName = NickName;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Same as the serial variant but removes by nickname.
    /// </summary>
    public void On_rs_invite_friend_nickname(MDPacket Packet)
    {
        rs_invite_friend_nickname packet = new rs_invite_friend_nickname();
        packet.ProcessPacket(Packet);

        Data.Account.RecommendFriendList.RemoveByNickName(packet.nickName);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_invite_friend_nickname(packet);
    }

    public void On_rq_remove_friend(long UserSerial)
    {
        rq_remove_friend packet = new rq_remove_friend();
        MDPacket Packet = new MDPacket();
        packet.userSerial = UserSerial;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rs_remove_friend(MDPacket Packet)
    {
        rs_remove_friend packet = new rs_remove_friend();
        packet.ProcessPacket(Packet);

        Data.Account.FriendList.Remove(packet.userSerial);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_remove_friend(packet);
    }

    public void On_rq_recommended_friend_list()
    {
        rq_recommended_friend_list packet = new rq_recommended_friend_list();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Clears the list, then adds rows while skipping serials already present, so a serial repeated
    /// in one reply appears once.
    /// </summary>
    public void On_rs_recommended_friend_list(MDPacket Packet)
    {
        rs_recommended_friend_list packet = new rs_recommended_friend_list();
        packet.ProcessPacket(Packet);

        Data.Account.RecommendFriendList.Clear();
        
        for (var i = 0; i < packet.userSerial.Count; i++)
        {
            if (Data.Account.RecommendFriendList.GetData(packet.userSerial[i]) == null)
            {
                FriendData friend = new FriendData(packet.userSerial[i], packet.nickName[i], packet.lastLoginTime[i]
                                                    , packet.leaderMonsterIndex[i], packet.leaderMonsterLevel[i], packet.leaderMonsterElement[i]
                                                    , 0, 0, String.Empty, String.Empty, String.Empty, false);

                Data.Account.RecommendFriendList.Add(friend);
            }
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_recommended_friend_list(packet);
    }

    public void On_rq_dashboard_info()
    {
        rq_dashboard_info packet = new rq_dashboard_info();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rs_dashboard_info(MDPacket Packet)
    {
        rs_dashboard_info packet = new rs_dashboard_info();
        packet.ProcessPacket(Packet);

        Data.Account.WaitFriendCount = packet.waitingFriendCount;
        Data.Account.NewMailCount = packet.mailCount;

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_dashboard_info(packet);
    }

    public void On_rq_helper_list()
    {
        rq_helper_list packet = new rq_helper_list();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Paged like the friend list, but helpers are written into FriendList itself; page 0 clears
    /// it, so loading helpers replaces the entries held there.
    /// </summary>
    public void On_rs_helper_list(MDPacket Packet)
    {
        rs_helper_list packet = new rs_helper_list();
        packet.ProcessPacket(Packet);


        if (packet.pageIndex == 0)
        {
            Data.Account.FriendList.Clear();
        }
        
        for (var i = 0; i < packet.userSerial.Count; i++)
        {
            FriendData helper = new FriendData(packet.userSerial[i], packet.nickName[i], packet.lastLoginTime[i], packet.leaderMonsterIndex[i], packet.leaderMonsterLevel[i], packet.leaderMonsterElement[i], packet.RemainHelperTime[i], 0, string.Empty, string.Empty, string.Empty, false);
            Data.Account.FriendList.Add(helper);
        }

        EndTimeOut(packet.ProtocolID);
    }

    /// <summary>
    /// The dummy helper is added after the last page and after the timeout is closed, but before
    /// listeners are told.
    /// </summary>
    public void On_rs_helper_list_end(MDPacket Packet)
    {
        rs_helper_list_end packet = new rs_helper_list_end();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);

        AddDummyHelperPlayer();

        Event.Call_rs_helper_list_end(packet);
    }

    public void On_rq_helper_history()
    {
        rq_helper_history packet = new rq_helper_history();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Stores the point summary. The account's friendship points are overwritten only when at least
    /// one helper use is reported.
    /// </summary>
    public void On_rs_helper_history(MDPacket Packet)
    {
        rs_helper_history packet = new rs_helper_history();
        packet.ProcessPacket(Packet);

        Data.FriendPointInfoData.Assign(packet.takenFriendShipPoint, packet.currentFriendShipPoint, packet.helperUseCount);
        if (0 < packet.helperUseCount)
        {
            Data.Account.Friendship = (int)packet.currentFriendShipPoint;
        }

        EndTimeOut(packet.ProtocolID);
    }

    public void On_rq_post_list()
    {
        rq_post_list packet = new rq_post_list();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Paged: page 0 clears the list and later pages append posts from lists parallel by index.
    /// </summary>
    public void On_rs_post_list(MDPacket Packet)
    {
        rs_post_list packet = new rs_post_list();
        packet.ProcessPacket(Packet);
        PostList postList = Data.Account.MyPostList;
        if (packet.pageIndex == 0)
        {
            postList.Clear();
        }
        for (var i = 0; i < packet.postSerial.Count; i++)
        {
            postList.Add(new PostData(packet.postSerial[i], packet.fromNickName[i], packet.leaderMonsterIndex[i], packet.message[i], packet.postType[i], packet.itemIndex[i], packet.itemAmount[i], packet.expireDate[i]));
        }

        EndTimeOut(packet.ProtocolID);
    }

    /// <summary>
    /// After the last page the new-mail count equals the number of posts held.
    /// </summary>
    public void On_rs_post_list_end(MDPacket Packet)
    {
        rs_post_list_end packet = new rs_post_list_end();
        packet.ProcessPacket(Packet);
        EndTimeOut(packet.ProtocolID);

        Data.Account.NewMailCount = Data.Account.MyPostList.Count;
        Event.Call_rs_post_list_end(packet);
    }

    public void On_rq_read_post(long PostSerial)
    {
        rq_read_post packet = new rq_read_post();
        MDPacket Packet = new MDPacket();
        packet.postSerial = PostSerial;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Removes the read post and recounts the new mail.
    /// </summary>
    public void On_rs_read_post(MDPacket Packet)
    {
        rs_read_post packet = new rs_read_post();
        packet.ProcessPacket(Packet);
        Data.Account.MyPostList.Remove(packet.postSerial);
        Data.Account.NewMailCount = Data.Account.MyPostList.Count;

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_read_post(packet);
    }

    public void On_rq_read_post_all(List<long> PostSerial)
    {
        rq_read_post_all packet = new rq_read_post_all();
        MDPacket Packet = new MDPacket();
        packet.postSerial = PostSerial;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Only posts whose result entry is 0 are removed; others stay in the list.
    /// </summary>
    public void On_rs_read_post_all(MDPacket Packet)
    {
        rs_read_post_all packet = new rs_read_post_all();
        packet.ProcessPacket(Packet);

        for (var i = 0; i < packet.postSerial.Count; i++)
        {
            if (packet.result[i] == 0)
            {
                Data.Account.MyPostList.Remove(packet.postSerial[i]);
            }
        }

        Data.Account.NewMailCount = Data.Account.MyPostList.Count;
        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_read_post_all(packet);
    }


    /// <summary>
    /// The reply is passed on unchanged in On_rs_check_nickname.
    /// </summary>
    public void On_rq_check_nickname(string Nickname)
    {
        rq_check_nickname packet = new rq_check_nickname();
        MDPacket Packet = new MDPacket();
        packet.nickName = Nickname;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }

    }

    public void On_rs_check_nickname(MDPacket Packet)
    {
        rs_check_nickname packet = new rs_check_nickname();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_check_nickname(packet);
    }

    public void On_rq_create_nickname(string Nickname)
    {
        rq_create_nickname packet = new rq_create_nickname();
        MDPacket Packet = new MDPacket();
        packet.nickName = Nickname;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Stores the nickname the server confirmed, not the one the client asked for.
    /// </summary>
    public void On_rs_create_nickname(MDPacket Packet)
    {
        rs_create_nickname packet = new rs_create_nickname();
        packet.ProcessPacket(Packet);

        Data.Account.Nickname = packet.nickName;

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_create_nickname(packet);
    }

    public void On_rq_set_user_country(string countryName)
    {
        rq_set_user_country packet = new rq_set_user_country();
        MDPacket Packet = new MDPacket();
        packet.country = countryName;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rs_set_user_country(MDPacket Packet)
    {
        rs_set_user_country packet = new rs_set_user_country();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_set_user_country(packet);
    }

    /// <summary>
    /// Builds the reward display from the spot result. Every candidate becomes a clear reward, then
    /// each selected entry is matched to a candidate by table index and count.
    /// </summary>
    public void On_rs_spot_result(MDPacket Packet)
    {
        rs_spot_result packet = new rs_spot_result();
        packet.ProcessPacket(Packet);

        // Candidates become local item objects made from table index and count with no element,
        // and all of them are pushed as clear rewards.
        List<ItemData> cachedItems = new List<ItemData>();

        for (var i = 0; i < packet.candidateItemIndex.Count; i++)
        {
            int amount = packet.candidateItemCount[i];
            int itemIndex = packet.candidateItemIndex[i];
            ElementTypes element = ElementData.GetElementType(ElementTypes.None);

            var item = Data.CreateLocalItem(itemIndex, element, amount);
            if (item != null)
            {
                Data.BattleData.PushClearItemCardData(item);
                cachedItems.Add(item);
            }
        }

        // Working copy from which matched items are removed, so two selected entries with the same
        // index and count pick two different candidates. The loop breaks right after any removal,
        // because changing a List during foreach would throw on the next step.
        List<ItemData> cachedItemDatas = new List<ItemData>(cachedItems);

        for (var i = 0; i < packet.selectedItemIndex.Count; i++)
        {
            int id = packet.selectedItemID[i];
            int amount = packet.selectedItemCount[i];
            int index = packet.selectedItemIndex[i];

            foreach (var cachedItem in cachedItemDatas)
            {
                if (cachedItem.TableIndex == index)
                {
                    // Candidates with another count are passed over; e.g. a selected entry with
                    // count 3 does not match a candidate with count 1 of the same index.
                    if (cachedItem.Count != amount)
                        continue;

                    // Money items need no inventory link and are simply taken out of the pool.
                    if (cachedItem as ItemMoneyData != null)
                    {
                        cachedItemDatas.Remove(cachedItem);
                    }

                    // Growth stones and equipment take the real inventory ID and element of the
                    // selected item. If the ID is not in the inventory, the candidate stays in the
                    // pool but is still pushed.
                    var growthStone = cachedItem as ItemGrowthStoneData;
                    if (growthStone != null)
                    {
                        var findItem = Data.Account.ItemInventory.FindDataByID(id);
                        if (findItem != null)
                        {
                            var item = findItem as ItemGrowthStoneData;
                            if (item != null)
                                growthStone.ChangeElement(item.ElementType);
                            growthStone.ChangeID(id);
                            cachedItemDatas.Remove(cachedItem);
                        }
                    }

                    var equipment = cachedItem as ItemEquipmentData;
                    if (equipment != null)
                    {
                        var findItem = Data.Account.ItemInventory.FindDataByID(id);
                        if (findItem != null)
                        {
                            var item = findItem as ItemEquipmentData;
                            if (item != null)
                                equipment.ChangeElement(item.ElementType);
                            equipment.ChangeID(id);
                            cachedItemDatas.Remove(cachedItem);
                        }
                    }

                    // Every matched candidate is pushed as selected, whatever its type.
                    Data.BattleData.PushSelectItemCardData(cachedItem);
                    break;
                }
            }
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_spot_result(packet);
    }

    public void On_rq_collection_list(int ViewType)
    {
        rq_collection_list packet = new rq_collection_list();
        MDPacket Packet = new MDPacket();
        packet.viewType = ViewType;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// View 1 updates item entries and view 3 soul card entries in PictorialCardBook; other views
    /// only close the timeout and raise the event.
    /// </summary>
    public void On_rs_collection_list(MDPacket Packet)
    {
        rs_collection_list packet = new rs_collection_list();
        packet.ProcessPacket(Packet);

        if (packet.viewType == 1)
        {
            for (var i = 0; i < packet.itemIndex.Count; i++)
            {
                ScriptSingleton<PictorialCardBook>.Instant.UpdateItemCardData(ElementData.GetElementType(packet.elementType[i]), packet.itemIndex[i], packet.level[i], packet.exp[i]);
            }
        }
        else if (packet.viewType == 3)
        {
            for (var i = 0; i < packet.itemIndex.Count; i++)
            {
                ScriptSingleton<PictorialCardBook>.Instant.UpdateSoulCardData(ElementData.GetElementType(packet.elementType[i]), packet.itemIndex[i], packet.level[i], packet.exp[i], packet.destroyType[i], packet.maxLv[i]);
            }
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_collection_list(packet);
    }

    public void On_rs_collection_list_end(MDPacket Packet)
    {
        rs_collection_list_end packet = new rs_collection_list_end();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_collection_list_end(packet);
    }

    /// <summary>
    /// For cards (view 3) the sell price is handed to the card itself; other views change nothing.
    /// </summary>
    public void On_rs_auto_sell(MDPacket Packet)
    {
        rs_auto_sell packet = new rs_auto_sell();
        packet.ProcessPacket(Packet);

        if (packet.view == 3)
        {
            SoulCardData monster = Data.Account.MonsterInventory.FindDataByID(packet.itemID);
            if (monster != null)
            {
                monster.AutoSellReward(packet.cost);
            }
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_auto_sell(packet);
    }

    /// <summary>
    /// The Facebook IDs go as one string per page; replies come back page by page.
    /// </summary>
    public void On_rq_facebook_friend_list(int PageIndex, string FacebookIDList)
    {
        rq_facebook_friend_list packet = new rq_facebook_friend_list();
        MDPacket Packet = new MDPacket();
        packet.pageIndex = PageIndex;
        packet.userIDList = FacebookIDList;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rq_facebook_friend_list_end()
    {
        rq_facebook_friend_list_end packet = new rq_facebook_friend_list_end();
        MDPacket Packet = new MDPacket();

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Only entries already in FacebookFriendList, matched by Facebook ID as text, receive game
    /// data; unknown IDs are ignored.
    /// </summary>
    public void On_rs_facebook_friend_list(MDPacket Packet)
    {
        rs_facebook_friend_list packet = new rs_facebook_friend_list();
        packet.ProcessPacket(Packet);

        FriendList fbFriends = MonoSingleton<NetworkSession>.Instant.Data.Account.FacebookFriendList;

        for (var i = 0; i < packet.facebookID.Count; i++)
        {
            FriendData fbFriend = fbFriends.GetDataByFBSerial(packet.facebookID[i].ToString());
            if (fbFriend != null)
            {
                fbFriend.AssignGameData(packet.userSerial[i], packet.nickName[i], packet.lastLoginTime[i], packet.leaderMonsterIndex[i], packet.leaderMonsterLevel[i], packet.leaderMonsterElement[i], packet.remainHelperTime[i], packet.lastPresentTime[i]);
            }
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_facebook_friend_list(packet);
    }

    public void On_rs_facebook_friend_list_end(MDPacket Packet)
    {
        rs_facebook_friend_list_end packet = new rs_facebook_friend_list_end();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_facebook_friend_list_end(packet);
    }

    public void On_rq_update_facebook_id(long FacebookID)
    {
        rq_update_facebook_id packet = new rq_update_facebook_id();
        MDPacket Packet = new MDPacket();
        packet.facebookID = FacebookID;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rs_update_facebook_id(MDPacket Packet)
    {
        rs_update_facebook_id packet = new rs_update_facebook_id();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_update_facebook_id(packet);
    }

    /// <summary>
    /// Sent without a timeout.
    /// </summary>
    public void On_rq_remove_facebook_id()
    {
        rq_remove_facebook_id packet = new rq_remove_facebook_id();
        MDPacket Packet = new MDPacket();

        packet.ProcessPacket(Packet);

        SendPacket(Packet);
    }

    public void On_rq_send_friendship_point(long ToUserSerial)
    {
        rq_send_friendship_point packet = new rq_send_friendship_point();
        MDPacket Packet = new MDPacket();
        packet.toUserSerial = ToUserSerial;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Stamps the last send time on the friend, if still present, from the server value.
    /// </summary>
    public void On_rs_send_friendship_point(MDPacket Packet)
    {
        rs_send_friendship_point packet = new rs_send_friendship_point();
        packet.ProcessPacket(Packet);

        FriendData friend = Data.Account.FriendList.GetData(packet.toUserSerial);
        if (friend != null)
        {
            friend.SetLastSendTime(packet.lastPresentTime);
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_send_friendship_point(packet);
    }

    public void On_rq_send_friendship_point_facebook(long ToFacebookSerial)
    {
        rq_send_friendship_point_facebook packet = new rq_send_friendship_point_facebook();
        MDPacket Packet = new MDPacket();
        packet.toFacebookSerial = ToFacebookSerial;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Same as the plain variant but finds the friend by Facebook ID as text.
    /// </summary>
    public void On_rs_send_friendship_point_facebook(MDPacket Packet)
    {
        rs_send_friendship_point_facebook packet = new rs_send_friendship_point_facebook();
        packet.ProcessPacket(Packet);

        FriendData friend = Data.Account.FacebookFriendList.GetDataByFBSerial(packet.toFacebookSerial.ToString());
        if (friend != null)
        {
            friend.SetLastSendTime(packet.lastPresentTime);
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_send_friendship_point_facebook(packet);
    }

    /// <summary>
    /// All purchase details are sent as given; the reply is passed on unchanged in
    /// On_rs_purchase_item.
    /// </summary>
    public void On_rq_purchase_item(int ShopIndex, int PaymentType, int ChoiceGachaIndex, int saleIndex, long itemCost)
    {
        rq_purchase_item packet = new rq_purchase_item();
        MDPacket Packet = new MDPacket();

        packet.index = ShopIndex;
        packet.paymentType = PaymentType;
        packet.choiceGachaIndex = ChoiceGachaIndex;
        packet.saleIndex = saleIndex;
        packet.itemCost = itemCost;
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rs_purchase_item(MDPacket Packet)
    {
        rs_purchase_item packet = new rs_purchase_item();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_purchase_item(packet);
    }

    #region SALE_ITEM_INFO

    public void On_rq_item_sale_data()
    {
        rq_item_sale_data packet = new rq_item_sale_data();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Disables all sale timers first, then rebuilds them unless the tutorial is playing. Period
    /// items get a period timer and, with a display rate below 100, also a sale timer and updated
    /// event prices. Other items always get both. Each timer is registered on first use and set to
    /// the remaining time or disabled.
    /// </summary>
    public void On_rs_item_sale_data(MDPacket Packet)
    {
        rs_item_sale_data packet = new rs_item_sale_data();
        packet.ProcessPacket(Packet);

        MonoSingleton<UIGlobalTimer>.Instant.DisableAllSalePeriodTimer();

        if (MonoSingleton<Tutorial>.Instant.IsPlaying == false)
        {
            for (var i = 0; i < packet.index.Count; i++)
            {
                List<string> timerNameList = new List<string>();

                ShopItem items = ScriptSingleton<ShopCatalog>.Instant.GetShopItemByIndex(packet.index[i]);
                // endDate counts seconds from the fixed base DateTime built here. Its difference
                // to DateTime.Now in ticks gives the remaining span; e.g. an end 3600 seconds
                // ahead gives 3600 and a past end gives a negative span.
                DateTime dt = new DateTime(1970, 1, 1, 9, 0, 0);
                dt = dt.AddSeconds(packet.endDate[i]);
                Int64 retVal = dt.Ticks - DateTime.Now.Ticks;
                TimeSpan dateSpan = new TimeSpan(retVal);

                if (items.isPeriod)
                {
                    // period item indicator
                    timerNameList.Add(MonoSingleton<UIGlobalTimer>.Instant.PeriodItemPrefix + packet.index[i].ToString());

                    // A display rate below 100 turns the period item into a sale too.
                    if (100 > packet.displaySaleRate[i])
                    {
                        timerNameList.Add(MonoSingleton<UIGlobalTimer>.Instant.SaleItemPrefix + packet.index[i].ToString());

                        // update temporary event payment
                        ScriptSingleton<ShopCatalog>.Instant.UpdateEventSalePayment(packet.index[i]
                                                                                   , packet.displaySaleRate[i]
                                                                                   , packet.salePrice0[i]
                                                                                   , packet.salePrice1[i]);
                    }
                }
                else
                {
                    timerNameList.Add(MonoSingleton<UIGlobalTimer>.Instant.SaleItemPrefix + packet.index[i].ToString());

                    // update temporary event payment
                    ScriptSingleton<ShopCatalog>.Instant.UpdateEventSalePayment(packet.index[i]
                                                                               , packet.displaySaleRate[i]
                                                                               , packet.salePrice0[i]
                                                                               , packet.salePrice1[i]);
                }

                for (int j = 0; j < timerNameList.Count; ++j)
                {
                    if (MonoSingleton<UIGlobalTimer>.Instant.IsRegister(timerNameList[j]) == false)
                    {
                        MonoSingleton<UIGlobalTimer>.Instant.RegisterTimer(timerNameList[j], 86400);
                    }

                    // A non-repeating timer whose end has passed is disabled instead of set to a
                    // negative time.
                    if (MonoSingleton<UIGlobalTimer>.Instant.IsRepeat(timerNameList[j]) == false && dateSpan.TotalSeconds <= 0)
                    {
                        MonoSingleton<UIGlobalTimer>.Instant.DisableTimer(timerNameList[j]);
                    }
                    else
                    {
                        MonoSingleton<UIGlobalTimer>.Instant.AdjustTimer(timerNameList[j], (int)dateSpan.TotalSeconds);
                    }
                }

                timerNameList.Clear();
            }
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_item_sale_data(packet);
    }

    #endregion

    public void On_rq_attendence_list()
    {
        rq_attendance_list packet = new rq_attendance_list();
        MDPacket Packet = new MDPacket();

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// The list is passed on unchanged to listeners.
    /// </summary>
    public void On_rs_attendance_list(MDPacket Packet)
    {
        rs_attendance_list packet = new rs_attendance_list();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_attendance_list(packet);
    }

    public void On_rq_register_attendance()
    {
        rq_register_attendance packet = new rq_register_attendance();
        MDPacket Packet = new MDPacket();

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Stores the login bonus before listeners run.
    /// </summary>
    public void On_rs_register_attendance(MDPacket Packet)
    {
        rs_register_attendance packet = new rs_register_attendance();
        packet.ProcessPacket(Packet);

        Data.LoginBonusData.Assign(packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_register_attendance(packet);
    }

    public void On_rq_channel_info()
    {
        rq_channel_info packet = new rq_channel_info();
        MDPacket Packet = new MDPacket();

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rs_channel_info(MDPacket Packet)
    {
        rs_channel_info packet = new rs_channel_info();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_channel_info(packet);
    }

    /// <summary>
    /// Sent without a timeout.
    /// </summary>
    public void On_rq_join_channel(int channel)
    {
        rq_join_channel packet = new rq_join_channel();
        MDPacket Packet = new MDPacket();
        packet.uid = channel;

        packet.ProcessPacket(Packet);

        SendPacket(Packet);
    }

    public void On_rs_join_channel(MDPacket Packet)
    {
        rs_join_channel packet = new rs_join_channel();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_join_channel(packet);
    }

    public void On_rq_send_chat(string text)
    {
        rq_send_chat packet = new rq_send_chat();
        MDPacket Packet = new MDPacket();
        packet.message = text;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Received chat lines go straight to listeners; On_rs_item_changed also raises this event with
    /// a local message.
    /// </summary>
    public void On_rs_send_chat(MDPacket Packet)
    {
        rs_send_chat packet = new rs_send_chat();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_send_chat(packet);
    }

    public void On_rq_combine_item(int userSerial, int view, int destItemID1, int destItemID2)
    {
        rq_combine_item packet = new rq_combine_item();
        MDPacket Packet = new MDPacket();
        packet.userSerial = userSerial;
        packet.view = view;
        packet.destItemID1 = destItemID1;
        packet.destItemID2 = destItemID2;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rs_combine_item(MDPacket Packet)
    {
        rs_combine_item packet = new rs_combine_item();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_combine_item(packet);
    }

    /// <summary>
    /// Sets the gender on the avatar and applies it to equipment of the avatar's job.
    /// </summary>
    public void On_rs_change_gender(MDPacket Packet)
    {
        rs_change_gender packet = new rs_change_gender();
        packet.ProcessPacket(Packet);

        Data.Account.AvatarData.SetGender(packet.gender);
        Data.Account.SetEquipmentGender(AvatarData.GetJobIndex(Data.Account.AvatarData.Job), packet.gender);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_change_gender(packet);
    }

    /// <summary>
    /// Nickname of the last user-info request, used as a fallback when the reply has none;
    /// overlapping requests share this one field.
    /// </summary>
    private string rq_user_info_name;

    public void On_rq_user_info(string Nickname)
    {
        rq_user_info_name = Nickname;
        rq_user_info packet = new rq_user_info();
        MDPacket Packet = new MDPacket();
        packet.nickName = Nickname;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Fills in a missing nickname with the requested one before listeners run.
    /// </summary>
    public void On_rs_user_info(MDPacket Packet)
    {
        rs_user_info packet = new rs_user_info();
        packet.ProcessPacket(Packet);

        if (string.IsNullOrEmpty(packet.nickName))
        {
            packet.nickName = rq_user_info_name;
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_user_info(packet);
    }

    /// <summary>
    /// extraStat is positional: 0 attack, 1 defence, 2 health, 3 mana. A shorter list leaves the
    /// rest unchanged, and an unknown character ID is ignored.
    /// </summary>
    public void On_rs_update_extra_stat(MDPacket Packet)
    {
        rs_update_extra_stat packet = new rs_update_extra_stat();
        packet.ProcessPacket(Packet);

        AvatarData avatar = Data.Account.FindAvatarDataByID(packet.charID);
        if (avatar != null)
        {
            if (packet.extraStat.Count > 0)
                avatar.BonusAbility.attackByEnchant = packet.extraStat[0];
            if (packet.extraStat.Count > 1)
                avatar.BonusAbility.defenceByEnchant = packet.extraStat[1];
            if (packet.extraStat.Count > 2)
                avatar.BonusAbility.healthByEnchant = packet.extraStat[2];
            if (packet.extraStat.Count > 3)
                avatar.BonusAbility.manaByEnchant = packet.extraStat[3];

            avatar.UpdateAbility();
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_update_extra_stat(packet);
    }

    public void On_rq_buff_list()
    {
        rq_buff_list packet = new rq_buff_list();
        MDPacket Packet = new MDPacket();

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Each buff type gets a timer named by prefix and type, registered with 86400 on first use,
    /// then set to the remaining time or disabled when it is non-repeating and expired.
    /// </summary>
    public void On_rs_buff_list(MDPacket Packet)
    {
        rs_buff_list packet = new rs_buff_list();
        packet.ProcessPacket(Packet);

        for (var i = 0; i < packet.buffSerial.Count; i++)
        {
            string buffItemName = MonoSingleton<UIGlobalTimer>.Instant.BuffItemPrefix + ShopBuff.GetTypes(packet.index[i]).ToString();

            if (MonoSingleton<UIGlobalTimer>.Instant.IsRegister(buffItemName) == false)
            {
                MonoSingleton<UIGlobalTimer>.Instant.RegisterTimer(buffItemName, 86400);
            }

            if (MonoSingleton<UIGlobalTimer>.Instant.IsRepeat(buffItemName) == false && packet.remainTime[i] <= 0)
            {
                MonoSingleton<UIGlobalTimer>.Instant.DisableTimer(buffItemName);
            }
            else
            {
                MonoSingleton<UIGlobalTimer>.Instant.AdjustTimer(buffItemName, (int)packet.remainTime[i]);
            }
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_buff_list(packet);
    }

    /// <summary>
    /// Same timer handling as On_rs_buff_list for one new buff.
    /// </summary>
    public void On_rs_create_buff(MDPacket Packet)
    {
        rs_create_buff packet = new rs_create_buff();
        packet.ProcessPacket(Packet);

        string buffItemName = MonoSingleton<UIGlobalTimer>.Instant.BuffItemPrefix + ShopBuff.GetTypes(packet.index).ToString();

        if (MonoSingleton<UIGlobalTimer>.Instant.IsRegister(buffItemName) == false)
        {
            MonoSingleton<UIGlobalTimer>.Instant.RegisterTimer(buffItemName, 86400);
        }

        if (MonoSingleton<UIGlobalTimer>.Instant.IsRepeat(buffItemName) == false && packet.remainTime <= 0)
        {
            MonoSingleton<UIGlobalTimer>.Instant.DisableTimer(buffItemName);
        }
        else
        {
            MonoSingleton<UIGlobalTimer>.Instant.AdjustTimer(buffItemName, (int)packet.remainTime);
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_create_buff(packet);
    }

    public void On_rq_open_char_slot(int slotIndex)
    {
        rq_open_char_slot packet = new rq_open_char_slot();
        MDPacket Packet = new MDPacket();
        packet.slotIndex = slotIndex;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rs_open_char_slot(MDPacket Packet)
    {
        rs_open_char_slot packet = new rs_open_char_slot();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_open_char_slot(packet);
    }

    public void On_rq_set_event(int eventID)
    {
        rq_set_event packet = new rq_set_event();
        MDPacket Packet = new MDPacket();
        packet.eventId = eventID;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Only on result 1 is ReviewReward refreshed from bit 0 of the mask.
    /// </summary>
    public void On_rs_set_event(MDPacket Packet)
    {
        rs_set_event packet = new rs_set_event();
        packet.ProcessPacket(Packet);

        if (packet.result == 1)
        {
            Data.Account.ReviewReward = EventCheckMask(packet.eventMask, 0);
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_set_event(packet);
    }

    public void On_rq_spot_rejoin()
    {
        rq_spot_rejoin packet = new rq_spot_rejoin();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Like On_rs_spot_join, but a nonzero stageCount overrides the battle count and IsSpotRejoin
    /// becomes true; with stageCount 0 the number of battle IDs is used.
    /// </summary>
    public void On_rs_spot_rejoin(MDPacket Packet)
    {
        rs_spot_rejoin packet = new rs_spot_rejoin();
        packet.ProcessPacket(Packet);

        Data.BattleData.Clear();
        for (var i = 0; i < packet.battleID.Count; i++)
        {
            Data.BattleData.PushBattleID(packet.battleID[i]);
        }
        Data.BattleData.SpotIndex = packet.spotIndex;
        if (packet.stageCount == 0) Data.BattleData.BattleCount = packet.battleID.Count;
        else Data.BattleData.BattleCount = packet.stageCount;
        Data.LatestPoint.expUp = (packet.vecBuffRate.Count > 1 ? packet.vecBuffRate[1] : 0);
        Data.LatestPoint.goldUp = (packet.vecBuffRate.Count > 2 ? packet.vecBuffRate[2] : 0);
        Data.LatestPoint.speedUp = (packet.vecBuffRate.Count > 3 ? packet.vecBuffRate[3] > 0 : false);

        Data.BattleData.IsSpotRejoin = true;

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_spot_rejoin(packet);
    }
    /// <summary>
    /// Sends endType 1 for a clear and 0 otherwise. No timeout is started.
    /// </summary>
    public bool On_rq_spot_result(BattleSpotResultPacket battlePacket)
    {
        rq_spot_result packet = new rq_spot_result();
        MDPacket Packet = new MDPacket();
        packet.endType = (sbyte)(battlePacket.clear ? 1 : 0);
        packet.helperMonsterUse = battlePacket.helperMonsterUse;
        packet.helperMonsterIndex = battlePacket.helperMonsterIndex;
        packet.helperMonsterLevel = battlePacket.helperMonsterLevel;
        packet.helperMonsterElementType = battlePacket.helperMonsterElementType;
        packet.turnCount = battlePacket.turnCount;
        packet.ComboUseCount = battlePacket.ComboUseCount;
        packet.maxComboStep = battlePacket.maxComboStep;
        packet.ProcessPacket(Packet);
        bool result = SendPacket(Packet);

        return result;
    }

    /// <summary>
    /// Requested from On_rs_login on Android.
    /// </summary>
    public void On_rq_inappcode()
    {
        rq_inappcode packet = new rq_inappcode();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Initializes billing with the server's code before raising the event, then hands saved
    /// receipts to IAPReceiptSafe.Process.
    /// </summary>
    public void On_rs_inappcode(MDPacket Packet)
    {
        rs_inappcode packet = new rs_inappcode();
        packet.ProcessPacket(Packet);

        NORDEVEXAndroidManager.Instance.InitBillingService(packet.inappcode);
        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_inappcode(packet);

        ScriptSingleton<IAPReceiptSafe>.Instant.Process();
    }

    /// <summary>
    /// Closes one pending wait using 15368, the ID On_rs_purchase_item is registered under, and
    /// clears the blind. If a saved receipt is pending, that receipt is processed and the new
    /// transaction is neither parsed nor started. Otherwise the native purchase starts for the
    /// transaction ID and market product ID.
    /// </summary>
    public void On_rs_open_transaction(MDPacket Packet)
    {
        EndTimeOut(15368);
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();

        if (ScriptSingleton<IAPReceiptSafe>.Instant.CheckPendingReceipt())
        {
            UnityEngine.Debug.Log("On_rs_open_transaction : pending receipt exists");
            ScriptSingleton<IAPReceiptSafe>.Instant.Process();
            return;
        }

        rs_open_transaction packet = new rs_open_transaction();
        packet.ProcessPacket(Packet);

        isIAPurching = true;

        NORDEVEXAndroidManager.Instance.PurchaseItem(packet.tranid, packet.marketpid);
        Event.Call_rs_open_transaction(packet);
    }

    /// <summary>
    /// Saves the receipt before sending, so it stays stored if the send fails or no reply comes.
    /// On_rs_confirm_inapp_result later confirms it.
    /// </summary>
    public void On_rq_confirm_inapp(int market, int tranid, string marketpid, string receipt, string signature)
    {
        ScriptSingleton<IAPReceiptSafe>.Instant.Save(market, tranid, marketpid, receipt, signature);

        MDPacket Packet = new MDPacket();
        rq_confirm_inapp_google packet = new rq_confirm_inapp_google();
        packet.market = (sbyte)market;
        packet.tranid = tranid;
        packet.marketpid = marketpid;
        packet.receipt = receipt;
        packet.signature = signature;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rs_confirm_inapp_result(MDPacket Packet)
    {
        rs_confirm_inapp_result packet = new rs_confirm_inapp_result();
        packet.ProcessPacket(Packet);

        switch (packet.result)
        {
            case 0:
                UnityEngine.Debug.Log(string.Format("rs_confirm_inapp_result: dia {0}, itemcode {1} added.\n", packet.gemcount, packet.marketpid));
                break;
            case 1:
                UnityEngine.Debug.Log(string.Format("rs_confirm_inapp_result: invalid transaction for itemcode {0} added.\n", packet.marketpid));
                break;
            case 2:
                UnityEngine.Debug.Log(string.Format("rs_confirm_inapp_result: invalid item for itemcode {0} added.\n", packet.marketpid));
                break;
        }

        // Results 0 and 1 confirm the saved receipt; result 2 and any other value keep it stored.
        if (packet.result == 0 || packet.result == 1)
            ScriptSingleton<IAPReceiptSafe>.Instant.Confirm();

        EndTimeOut(packet.ProtocolID);

        Event.Call_rs_confirm_inapp_result(packet);
    }

    /// <summary>
    /// Passes the signed data to the native purchase confirmation and closes the purchase UI.
    /// </summary>
    public void On_rs_confirm_inapp_google(MDPacket Packet)
    {
        rs_confirm_inapp_google packet = new rs_confirm_inapp_google();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        NORDEVEXAndroidManager.Instance.ConfirmPurchase(packet.signeddata);
        NORDEVEXAndroidManager.Instance.CloseIAP();

        Event.Call_rs_confirm_inapp_google(packet);
    }

    /// <summary>
    /// Sent without a timeout; the purchase flag is cleared right after the send attempt.
    /// </summary>
    public void On_rq_close_transaction(int tranid, int result)
    {
        rq_close_transaction packet = new rq_close_transaction();
        MDPacket Packet = new MDPacket();
        packet.tranid = tranid;
        packet.resultcode = (sbyte)result;

        packet.ProcessPacket(Packet);

        SendPacket(Packet);

        isIAPurching = false;
    }

    /// <summary>
    /// osType carries a per-platform code for Android, iPhone or any other platform. No timeout is
    /// started here.
    /// </summary>
    public void On_rq_registerpush(string pushid)
    {
        rq_register_push packet = new rq_register_push();
        MDPacket Packet = new MDPacket();
        packet.registeredId = pushid;

        if (Application.platform == RuntimePlatform.Android)
        {
            packet.osType = 0x64;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            packet.osType = -0x38;
        }
        else
        {
            packet.osType = 0x00;
        }
        packet.ProcessPacket(Packet);

        SendPacket(Packet);
    }

    public void On_rq_unregisterpush()
    {
        rq_unregister_push packet = new rq_unregister_push();
        MDPacket Packet = new MDPacket();

        packet.ProcessPacket(Packet);

        SendPacket(Packet);
    }

    /// <summary>
    /// Closes a wait by its own registered ID, 23298; the packet is not parsed.
    /// </summary>
    public void On_rs_registerpush(MDPacket Packet)
    {
        EndTimeOut(23298);
    }

    /// <summary>
    /// Closes a wait by its own registered ID, 23300; the packet is not parsed.
    /// </summary>
    public void On_rs_unregisterpush(MDPacket Packet)
    {
        EndTimeOut(23300);
    }

    /// <summary>
    /// Sent after every successful login, without a timeout; OSVersion is the OperatingSystem value
    /// formatted as text.
    /// </summary>
    public void On_rq_device_info()
    {
        rq_device_info packet = new rq_device_info();
        MDPacket Packet = new MDPacket();
        packet.OSType = ScriptSingleton<PlayerSetting>.Instant.OperatingSystem;
        packet.country = ScriptSingleton<PlayerSetting>.Instant.GetISOCountryCode();
        packet.clientMajorVer = ScriptSingleton<PlayerSetting>.Instant.MajorVersion;
        packet.clientMinorVer = ScriptSingleton<PlayerSetting>.Instant.MinorVersion;
        packet.clientBuildVer = ScriptSingleton<PlayerSetting>.Instant.BuildVersion;
        packet.deviceModel = ScriptSingleton<PlayerSetting>.Instant.GetDeviceModel();
        packet.email = ScriptSingleton<PlayerSetting>.Instant.GetMailAddress();
        packet.phoneNumber = ScriptSingleton<PlayerSetting>.Instant.GetPhoneNumber();
        packet.OSVersion = string.Format("{0}", ScriptSingleton<PlayerSetting>.Instant.OperatingSystem);

        packet.ProcessPacket(Packet);

        SendPacket(Packet);
    }

    public void On_rs_notice_data(MDPacket Packet)
    {
        rs_notice_data packet = new rs_notice_data();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_notice_data(packet);
    }

    /// <summary>
    /// Passes the coupon result on; there is no EndTimeOut call.
    /// </summary>
    public void On_rs_use_coupon(MDPacket Packet)
    {
        rs_use_coupon packet = new rs_use_coupon();
        packet.ProcessPacket(Packet);

        Event.Call_rs_use_coupon(packet);
    }

    /// <summary>
    /// Joins the three numbers with dots; e.g. 1, 2 and 3 give 1.2.3.
    /// </summary>
    public void On_rs_latestappversion(MDPacket Packet)
    {
        rs_latest_appversion packet = new rs_latest_appversion();
        packet.ProcessPacket(Packet);

        string version = string.Format("{0}.{1}.{2}", packet.major, packet.minor, packet.buildno);
        ScriptSingleton<PlayerSetting>.Instant.SetLatestVersion(version);
    }

    /// <summary>
    /// The password is hashed with MD5.Encryption before it is put in the packet.
    /// </summary>
    public void On_rq_create_backupkey(string password)
    {
        string hashed = MD5.Encryption(password);
        rq_create_backupkey packet = new rq_create_backupkey();
        MDPacket Packet = new MDPacket();
        packet.password = hashed;
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rs_create_backupkey(MDPacket Packet)
    {
        rs_create_backupkey packet = new rs_create_backupkey();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);

        // 60 * 60 * 24 * 14 = 1,209,600 seconds of validity from now.
        setBackupKey(packet.backupkey, 60 * 60 * 24 * 14);

        Event.Call_rs_create_backupkey(packet);
    }

    /// <summary>
    /// Hashes the password the same way as On_rq_create_backupkey, so both must keep using
    /// MD5.Encryption.
    /// </summary>
    public void On_rq_move_account(string backupkey, string password)
    {
        string hashed = MD5.Encryption(password);
        rq_move_account packet = new rq_move_account();
        MDPacket Packet = new MDPacket();
        packet.backupkey = backupkey;
        packet.password = hashed;
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rs_move_account(MDPacket Packet)
    {
        rs_move_account packet = new rs_move_account();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);

        Event.Call_rs_move_account(packet);
    }

    /// <summary>
    /// Same inputs as On_rq_move_account, but it asks for account details instead of moving.
    /// </summary>
    public void On_rq_move_account_info(string backupkey, string password)
    {
        string hashed = MD5.Encryption(password);
        rq_move_account_info packet = new rq_move_account_info();
        MDPacket Packet = new MDPacket();
        packet.backupkey = backupkey;
        packet.password = hashed;
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rs_move_account_info(MDPacket Packet)
    {
        rs_move_account_info packet = new rs_move_account_info();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_move_account_info(packet);
    }

    /// <summary>
    /// Stores the key with the validity the server reports.
    /// </summary>
    public void On_rs_get_backupkey(MDPacket Packet)
    {
        rs_get_backupkey packet = new rs_get_backupkey();
        packet.ProcessPacket(Packet);
        
        EndTimeOut(packet.ProtocolID);

        setBackupKey(packet.backupkey, packet.expiresec);
    }

    public void On_rq_hungryapp_auth_check()
    {
        rq_hungryapp_auth_check packet = new rq_hungryapp_auth_check();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Result 1 marks the account as IsHungryUser.
    /// </summary>
    public void On_rs_hungryapp_auth_check(MDPacket Packet)
    {
        rs_hungryapp_auth_check packet = new rs_hungryapp_auth_check();
        packet.ProcessPacket(Packet);

        Data.Account.IsHungryUser = packet.result == 1 ? true : false;
        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_hungryapp_auth_check(packet);
    }

    /// <summary>
    /// Stores the key and an absolute expiry in seconds since the fixed base DateTime plus
    /// remainsec. Example: a now of 1,000,000 seconds and remainsec 1,209,600 store 2,209,600. The
    /// sum is held in an int.
    /// </summary>
    private void setBackupKey(string key, int remainsec)
    {
        System.TimeSpan diff = DateTime.Now - new DateTime(1970, 1, 1, 9, 0, 0);
        int expiretime = (int)diff.TotalSeconds + remainsec;

        ScriptSingleton<PlayerSetting>.Instant.SetString("backupkey", key);
        ScriptSingleton<PlayerSetting>.Instant.SetInt("backupkeyexpiretime", expiretime);
    }

    public void On_rq_rb_startmatch()
    {
        rq_rb_startmatch packet = new rq_rb_startmatch();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Remembers the opponent serial and rank for the tease message and result screens.
    /// </summary>
    public void On_rs_rb_startmatch(MDPacket Packet)
    {
        rs_rb_startmatch packet = new rs_rb_startmatch();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);

        Data.RankBattleData.lastBattlePartner = packet.oppUserSerial;
        Data.EnermyAccount.Rank = packet.rank;

        Event.Call_rs_rb_startmatch(packet);
    }

    public void On_rq_rankbattle_mystatus()
    {
        rq_rb_mystatus packet = new rq_rb_mystatus();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Writes the player's own rank into the account.
    /// </summary>
    void On_rs_rb_mystatus(MDPacket Packet)
    {
        rs_rb_mystatus packet = new rs_rb_mystatus();
        packet.ProcessPacket(Packet);

        MonoSingleton<NetworkSession>.Instant.Data.Account.Rank = packet.rank;

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_rb_mystatus(packet);
    }

    /// <summary>
    /// Start and count are narrowed to the packet's ushort and sbyte fields.
    /// </summary>
    public void On_rq_rb_ranklist(int startindex, int count)
    {
        rq_rb_ranklist packet = new rq_rb_ranklist();
        MDPacket Packet = new MDPacket();
        packet.start = (ushort)startindex;
        packet.count = (sbyte)count;
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rq_revenge_list()
    {
        rq_rb_revenge_list packet = new rq_rb_revenge_list();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Hands the list to RankBattleData and stores the local hour and day of this refresh under
    /// keys such as RankListRenewTimeHour followed by the list type.
    /// </summary>
    void On_rs_rankbattle_list(MDPacket Packet)
    {
        rs_rb_ranklist packet = new rs_rb_ranklist();
        packet.ProcessPacket(Packet);

        MonoSingleton<NetworkSession>.Instant.Data.RankBattleData.OnRankList(packet);

        string keystr = "RankListRenewTimeHour" + packet.listtype.ToString();
        ScriptSingleton<PlayerSetting>.Instant.SetInt(keystr, DateTime.Now.Hour);
        keystr = "RankListRenewTimeDay" + packet.listtype.ToString();
        ScriptSingleton<PlayerSetting>.Instant.SetInt(keystr, DateTime.Now.Day);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_rb_ranklist(packet);
    }

    public void On_rq_rb_friend_ranks()
    {
        On_rq_rb_friend_ranks(null);
    }

    /// <summary>
    /// A null list sends an empty user list.
    /// </summary>
    public void On_rq_rb_friend_ranks(List<long> friends)
    {
        rq_rb_friend_ranks packet = new rq_rb_friend_ranks();
        MDPacket Packet = new MDPacket();
        packet.users = new List<long>();

        if (null != friends)
            packet.users = friends;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Sends the message ID and text for the current PvP battle.
    /// </summary>
    public void On_rq_send_teasemsg(long receiverId, int msgID, string message)
    {
        rq_send_teasemsg packet = new rq_send_teasemsg();
        MDPacket Packet = new MDPacket();

        packet.receiver = Data.RankBattleData.lastBattlePartner;
        packet.battleID = Data.BattleData.PvpBattleID;
        packet.receiver = receiverId;
        packet.msgid = msgID;
        packet.message = message;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    void On_rs_send_teasemsg(MDPacket Packet)
    {
        rs_send_teasemsg packet = new rs_send_teasemsg();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_send_teasemsg(packet);
    }

    /// <summary>
    /// iswin goes as 1 or 0 together with the current PvP battle ID.
    /// </summary>
    public void On_rq_rb_revgenge_result(int revengeid, bool iswin)
    {
        rq_rb_revenge_result packet = new rq_rb_revenge_result();
        MDPacket Packet = new MDPacket();

        packet.battleID = Data.BattleData.PvpBattleID;
        packet.revengeid = revengeid;
        packet.iswin = (sbyte)(iswin ? 1 : 0);
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    void On_rs_rb_revenge_result(MDPacket Packet)
    {
        rs_rb_revenge_result packet = new rs_rb_revenge_result();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_rb_revenge_result(packet);
    }

    public void On_rq_rb_weekresult()
    {
        rq_rb_weekresult packet = new rq_rb_weekresult();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    public void On_rq_rb_confirm_weekresult(int roundid)
    {
        rq_rb_confirm_weekresult packet = new rq_rb_confirm_weekresult();
        MDPacket Packet = new MDPacket();
        packet.roundid = roundid;
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Unlocks input before parsing, then stores the week result.
    /// </summary>
    void On_rs_rb_weekresult(MDPacket Packet)
    {
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();

        rs_rb_weekresult packet = new rs_rb_weekresult();
        packet.ProcessPacket(Packet);

        MonoSingleton<NetworkSession>.Instant.Data.RankBattleData.OnWeekResult(packet);

        EndTimeOut(packet.ProtocolID);

        Event.Call_rs_rb_weekresult(packet);
    }

    /// <summary>
    /// Unlocks input and marks the week result as confirmed locally.
    /// </summary>
    void On_rs_rb_confirm_weekresult(MDPacket Packet)
    {
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();

        rs_rb_confirm_weekresult packet = new rs_rb_confirm_weekresult();
        packet.ProcessPacket(Packet);

        MonoSingleton<NetworkSession>.Instant.Data.RankBattleData.ConfirmWeekResult();

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_rb_confirm_weekresult(packet);
    }

    public void On_rq_pvp_userinfo(long charSerial)
    {
        rq_pvp_userinfo packet = new rq_pvp_userinfo();
        MDPacket Packet = new MDPacket();
        packet.charSerial = charSerial;
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    void On_rs_pvp_userinfo(MDPacket Packet)
    {
        rs_pvp_userinfo packet = new rs_pvp_userinfo();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);

        Event.Call_rs_pvp_userinfo(packet);
    }

    public void On_rq_pvp_battle_search()
    {
        rq_pvp_battle_search packet = new rq_pvp_battle_search();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    void On_rs_pvp_battle_search(MDPacket Packet)
    {
        rs_pvp_battle_search packet = new rs_pvp_battle_search();
        packet.ProcessPacket(Packet);
        EndTimeOut(packet.ProtocolID);

        Event.Call_rs_pvp_battle_search(packet);
    }

    /// <summary>
    /// Stores the match ID and slot, and copies the character orders into the existing
    /// PvpCharOrders array by index, so that array must be at least as long as the received list.
    /// </summary>
    void On_rs_pvp_battle_matched(MDPacket Packet)
    {
        rs_pvp_battle_matched packet = new rs_pvp_battle_matched();
        packet.ProcessPacket(Packet);

        Data.BattleData.PvpMatchID = packet.matchid;
        Data.BattleData.PvpSlot = (int)packet.slot;

        for (int i = 0; i < packet.charoders.Count; i++)
        {
            Data.BattleData.PvpCharOrders[i] = packet.charoders[i];
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_pvp_battle_matched(packet);
    }

    /// <summary>
    /// Match ID and slot come from On_rs_pvp_battle_matched; the other values are narrowed to the
    /// packet's field types.
    /// </summary>
    public void On_rq_pvp_spot_cmd(int cmd, int turncount, int currentcharindex, int targetcharindex, uint flags, float criticalRatio, int itemindex)
    {
        rq_pvp_spot_cmd packet = new rq_pvp_spot_cmd();
        MDPacket Packet = new MDPacket();

        packet.matchid = Data.BattleData.PvpMatchID;
        packet.slot = (Byte)(Data.BattleData.PvpSlot);
        packet.cmd = (Byte)cmd;
        packet.turncount = (UInt16)turncount;
        packet.currentcharindex = (SByte)currentcharindex;
        packet.targetcharindex = (SByte)targetcharindex;
        packet.flags = flags;
        packet.criticalRatio = criticalRatio;
        packet.itemindex = itemindex;
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    void On_rs_pvp_spot_cmd(MDPacket Packet)
    {
        rs_pvp_spot_cmd packet = new rs_pvp_spot_cmd();
        packet.ProcessPacket(Packet);
        EndTimeOut(packet.ProtocolID);

        Event.Call_rs_pvp_spot_cmd(packet);
    }

    /// <summary>
    /// Unlike On_rq_spot_result, this request is tracked with a timeout.
    /// </summary>
    public bool On_rq_spot_dead(BattleSpotResultPacket battlePacket)
    {
        rq_spot_dead packet = new rq_spot_dead();
        MDPacket Packet = new MDPacket();

        packet.helperMonsterUse = battlePacket.helperMonsterUse;
        packet.helperMonsterIndex = battlePacket.helperMonsterIndex;
        packet.helperMonsterLevel = battlePacket.helperMonsterLevel;
        packet.helperMonsterElementType = battlePacket.helperMonsterElementType;
        packet.turnCount = battlePacket.turnCount;
        packet.ComboUseCount = battlePacket.ComboUseCount;
        packet.maxComboStep = battlePacket.maxComboStep;
        packet.ProcessPacket(Packet);

        bool result = SendPacket(Packet);
        if (result)
        {
            StartTimeOut(packet.ProtocolID);
        }

        return result;
    }

    void On_rs_spot_dead(MDPacket Packet)
    {
        rs_spot_dead packet = new rs_spot_dead();
        packet.ProcessPacket(Packet);
        EndTimeOut(packet.ProtocolID);

        Event.Call_rs_spot_dead(packet);
    }

    /// <summary>
    /// Shortcut that reports code 0.
    /// </summary>
    public void On_rq_memory_hack()
    {
        On_rq_memory_hack(0);
    }

    /// <summary>
    /// Sent without a timeout; the code is narrowed to short.
    /// </summary>
    public void On_rq_memory_hack(int index)
    {
        rq_memory_hack packet = new rq_memory_hack();
        MDPacket Packet = new MDPacket();
        packet.hackidx = (short)index;

        packet.ProcessPacket(Packet);

        SendPacket(Packet);
    }

    /// <summary>
    /// Calls networkSocket.Send directly rather than SendPacket, so a failed send does not start a
    /// reconnect while the app is going to background.
    /// </summary>
    public void On_rq_enter_background()
    {
        rq_enter_background packet = new rq_enter_background();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        networkSocket.Send(Packet);
    }

    /// <summary>
    /// Also bypasses SendPacket; OnResume calls it only while connected.
    /// </summary>
    public void On_rq_enter_foreground()
    {
        rq_enter_foreground packet = new rq_enter_foreground();
        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        networkSocket.Send(Packet);
    }

    /// <summary>
    /// Disables both boost timers and zeroes both rates, then re-applies the entries in the packet:
    /// type 0 for exp, type 1 for gold. A boost missing from the reply therefore ends.
    /// </summary>
    public void On_rs_boost_event_status(MDPacket Packet)
    {
        rs_boost_event_status packet = new rs_boost_event_status();
        packet.ProcessPacket(Packet);

        string expTimerKey = "EventExpBoost";
        string goldTimerKey = "EventGoldBoost";

        MonoSingleton<UIGlobalTimer>.Instant.DisableTimer(expTimerKey);
        MonoSingleton<UIGlobalTimer>.Instant.DisableTimer(goldTimerKey);
        Data.EventExpBooster = 0;
        Data.EventGoldBooster = 0;

        for (int i = 0; i < packet.boosttype.Count; i++)
        {
            if (packet.boosttype[i] == 0)
            {
                if (MonoSingleton<UIGlobalTimer>.Instant.IsRegister(expTimerKey) == false)
                {
                    MonoSingleton<UIGlobalTimer>.Instant.RegisterTimer(expTimerKey, 86400);
                }
                if (MonoSingleton<UIGlobalTimer>.Instant.IsRepeat(expTimerKey) == false && packet.remainsec[i] <= 0)
                {
                    MonoSingleton<UIGlobalTimer>.Instant.DisableTimer(expTimerKey);
                }
                else
                {
                    MonoSingleton<UIGlobalTimer>.Instant.AdjustTimer(expTimerKey, packet.remainsec[i]);
                }

                Data.EventExpBooster = packet.boostrate[i];
            }
            else if (packet.boosttype[i] == 1)
            {
                if (MonoSingleton<UIGlobalTimer>.Instant.IsRegister(goldTimerKey) == false)
                {
                    MonoSingleton<UIGlobalTimer>.Instant.RegisterTimer(goldTimerKey, 86400);
                }
                if (MonoSingleton<UIGlobalTimer>.Instant.IsRepeat(goldTimerKey) == false && packet.remainsec[i] <= 0)
                {
                    MonoSingleton<UIGlobalTimer>.Instant.DisableTimer(goldTimerKey);
                }
                else
                {
                    MonoSingleton<UIGlobalTimer>.Instant.AdjustTimer(goldTimerKey, packet.remainsec[i]);
                }
                
                Data.EventGoldBooster = packet.boostrate[i];
            }
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_boost_event_status(packet);
    }

    /// <summary>
    /// Sets AmorbreakerServerControl from the platform alone: false on Android, true everywhere
    /// else. The parsed packet values are not read.
    /// </summary>
    void On_rs_server_features(MDPacket Packet)
    {
        rs_server_features packet = new rs_server_features();
        packet.ProcessPacket(Packet);

        if (Application.platform == RuntimePlatform.Android)
        {
            Data.AmorbreakerServerControl = false;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Data.AmorbreakerServerControl = true;
        }
        else
        {
            Data.AmorbreakerServerControl = true;
        }
    }

    #region Unknown
    /// <summary>
    /// Sends both slots for a swap on the selected avatar.
    /// </summary>
    public void On_rq_equip_exchange_update(int view, int equipID_A, int equipSlot_A, int equipID_B, int equipSlot_B)
    {
        rq_equip_exchange_update packet = new rq_equip_exchange_update();
        MDPacket Packet = new MDPacket();

        packet.charID = Data.Account.AvatarData.ID;
        packet.view = view;
        packet.firstEquipItemID = equipID_A;
        packet.firstEquipSlot = equipSlot_A;
        packet.secondEquipItemID = equipID_B;
        packet.secondEquipSlot = equipSlot_B;

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Only view 3 changes local state, and only when both cards exist; views 1 and 2 are accepted
    /// without change.
    /// </summary>
    void On_rs_equip_exchange_update(MDPacket Packet)
    {
        rs_equip_exchange_update packet = new rs_equip_exchange_update();
        packet.ProcessPacket(Packet);

        if (packet.result == 1)
        {
            switch (packet.view)
            {
                case 1:
                case 2:
                    break;
                case 3:
                    SoulCardData monster_A = Data.Account.MonsterInventory.FindDataByID(packet.firstEquipItemID);
                    SoulCardData monster_B = Data.Account.MonsterInventory.FindDataByID(packet.secondEquipItemID);
                    if (monster_A != null && monster_B != null)
                    {
                        AvatarData.MonsterSlot slot_A = AvatarData.GetMonsterSlot(packet.firstEquipSlot);
                        AvatarData.MonsterSlot slot_B = AvatarData.GetMonsterSlot(packet.secondEquipSlot);
                        Data.Account.AvatarData.SoulCardEquipExchange(slot_A, monster_A, slot_B, monster_B);
                    }
                    break;
            }
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_equip_exchange_update(packet);
    }
    #endregion

    #region Tower
    /// <summary>
    /// IsGoldRoom is set before the send, so it is set even when the send fails.
    /// </summary>
    public void On_rq_tower_join(int floorIndex, bool isLoopRoom)
    {
        rq_tower_join packet = new rq_tower_join();
        MDPacket Packet = new MDPacket();

        packet.towerIndex = floorIndex;
        packet.towerType = (sbyte)(isLoopRoom ? E_Floor_Type.Loop : E_Floor_Type.Normal);
        Data.BattleData.IsGoldRoom = isLoopRoom;
        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Prepares BattleData for one tower battle and points LatestPoint at the tower's world and
    /// area index. Buff rates are read by position as in On_rs_spot_join.
    /// </summary>
    void On_rs_tower_join(MDPacket Packet)
    {
        rs_tower_join packet = new rs_tower_join();
        packet.ProcessPacket(Packet);

        Data.BattleData.Clear();
        Data.BattleData.SpotIndex = packet.spotIndex;
        Data.BattleData.PushBattleID(packet.battleID);
        Data.LatestPoint.worldIndex = WorldMapData.SpatiotemporalTowerIndex;
        Data.LatestPoint.AreaIndex = WorldMapData.SpatiotemporalTowerIndex;
        Data.LatestPoint.spotIndex = packet.spotIndex;
        Data.BattleData.IsTowerJoin = true;
        Data.LatestPoint.expUp = (packet.vecBuffRate.Count > 1 ? packet.vecBuffRate[1] : 0);
        Data.LatestPoint.goldUp = (packet.vecBuffRate.Count > 2 ? packet.vecBuffRate[2] : 0);
        Data.LatestPoint.speedUp = (packet.vecBuffRate.Count > 3 ? packet.vecBuffRate[3] > 0 : false);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_tower_join(packet);
    }

    /// <summary>
    /// endType is ClearFloor on a clear and GiveUpFloor otherwise.
    /// </summary>
    public bool On_rq_tower_result(BattleTowerResultPacket battlePacket)
    {
        rq_tower_result packet = new rq_tower_result();
        MDPacket Packet = new MDPacket();

        packet.endType = (sbyte)(battlePacket.clear ? BattleData.BattleTowerClear.ClearFloor : BattleData.BattleTowerClear.GiveUpFloor);
        packet.turnCount = battlePacket.turnCount;
        packet.ComboUseCount = battlePacket.ComboUseCount;
        packet.maxComboStep = battlePacket.maxComboStep;
        packet.ProcessPacket(Packet);

        bool result = SendPacket(Packet);
        if (result)
        {
            StartTimeOut(packet.ProtocolID);
        }

        return result;
    }

    /// <summary>
    /// Stores the whole reply as the tower reward for later display.
    /// </summary>
    void On_rs_tower_result(MDPacket Packet)
    {
        rs_tower_result packet = new rs_tower_result();
        packet.ProcessPacket(Packet);

        Data.BattleData.TowerReward = packet;

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_tower_result(packet);
    }

    public void On_rq_tower_friend_list()
    {
        rq_friend_list_tower packet = new rq_friend_list_tower();
        MDPacket Packet = new MDPacket();

        packet.ProcessPacket(Packet);

        if (SendPacket(Packet))
        {
            StartTimeOut(packet.ProtocolID);
        }
    }

    /// <summary>
    /// Clears FriendList on every packet, so only the last packet's rows remain.
    /// </summary>
    void On_rs_tower_friend_list(MDPacket Packet)
    {
        rs_friend_list_tower packet = new rs_friend_list_tower();
        packet.ProcessPacket(Packet);

        FriendList friendList = null;
        Data.Account.FriendList.Clear();
        friendList = Data.Account.FriendList;

        for (int i = 0; i < packet.userSerial.Count; i++)
        {
            FriendData player = new FriendData(packet.userSerial[i], packet.charSerial[i], packet.nickName[i], packet.charLv[i], packet.classType[i], packet.towerFloor[i]);
            friendList.Add(player);
        }

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_friend_list_tower(packet);
    }

    void On_rs_tower_friend_list_end(MDPacket Packet)
    {
        rs_friend_list_tower_end packet = new rs_friend_list_tower_end();
        packet.ProcessPacket(Packet);

        EndTimeOut(packet.ProtocolID);
        Event.Call_rs_friend_list_tower_end(packet);
    }
    #endregion

    #endregion

    /// <summary>
    /// Carries the access token from On_rs_accesstoken. When offline, the step is queued and the
    /// link is dropped again right after the flush, since disconnectOnSend is true.
    /// </summary>
    public void SendTutorialStep(int step)
    {
        rq_log_tutorial_step packet = new rq_log_tutorial_step();
        packet.token = Data.Account.AccessToken;
        packet.step = step;

        MDPacket Packet = new MDPacket();
        packet.ProcessPacket(Packet);

        if (IsConnected())
        {
            SendPacket(Packet);
        }
        else
        {
            ConnectSendPacket(Packet, true);
        }
    }

    /// <summary>
    /// Stores the track ID, then replays states buffered while it was missing. The buffer is copied
    /// and cleared before the replay, so the loop does not walk a list that
    /// NotifyUpdateInstallProgress writes to. With a track ID now saved, the replayed states are
    /// sent rather than buffered again.
    /// </summary>
    void On_rs_start_install(MDPacket Packet)
    {
        rs_start_install packet = new rs_start_install();
        packet.ProcessPacket(Packet);

        ScriptSingleton<PlayerSetting>.Instant.InstallTrackingId = string.Format("{0}", packet.trackId);

        if (null != installProgressList)
        {
            if (installProgressList.Count > 0)
            {
                List<INSTALL_PROGRESS> pendingStates = new List<INSTALL_PROGRESS>();
                installProgressList.ForEach(item => { pendingStates.Add(item); });
                installProgressList.Clear();

                foreach (var pendingState in pendingStates)
                {
                    NotifyUpdateInstallProgress(pendingState);
                }
                pendingStates = null;
            }
        }

        Event.Call_rs_start_install(packet);
    }

    void On_rs_new_post(MDPacket Packet)
    {
        rs_new_post packet = new rs_new_post();
        packet.ProcessPacket(Packet);

        Data.Account.HasNewMail = true;
        Event.Call_rs_new_post(packet);
    }

    /// <summary>
    /// Install states reported by NotifyUpdateInstallProgress; the cast to int sends these values
    /// as is.
    /// </summary>
    public enum INSTALL_PROGRESS
    {
        ERROR_VERSIONINFO = -1,
        ERROR_DISKCAPACITY = -2,
        ERROR_MAINTENANCE = -3,
        ERROR_PATCH_CONNECTION = -4,
        ERROR_GOTO_APPSTORE = -5,
        ERROR_PROMPT_PATCHRETRY = -10,
        ERROR_PATCH_RETRY = -11,
        ERROR_PATCH_ABORT_RETRY = -12,
        ERROR_PATCH_ABORT_CAPACITY = -13,
        ERROR_DOWNLOADCANCEL = -14,
        CHECK_APPUPDATE = 1,
        PROMPT_APPUPDATE = 2,
        INSTALL_STEP1 = 20,
        INSTALL_STEP2 = 21,
        INSTALL_STEP3 = 22,
        INSTALL_STEP4 = 23,
        INSTALL_STEP5 = 24,
        INSTALL_STEP6 = 25,
        INSTALL_STEP7 = 26,
        INSTALL_STEP8 = 27,
        INSTALL_STEP9 = 28,
    };
    
    /// <summary>
    /// Runs only while no track ID is saved. It queues rq_start_install on a pre-login connection
    /// and creates installProgressList, which buffers states until On_rs_start_install supplies the
    /// ID.
    /// </summary>
    public void NotifyStartInstall()
    {
        long trackId = ScriptSingleton<PlayerSetting>.Instant.GetInstallTrackId();
        
        if (0 == trackId)
        {
            rq_start_install packet = new rq_start_install();
            MDPacket Packet = new MDPacket();

            packet.OSType = ScriptSingleton<PlayerSetting>.Instant.OperatingSystem;
            packet.country = ScriptSingleton<PlayerSetting>.Instant.GetISOCountryCode();
            packet.clientMajorVer = ScriptSingleton<PlayerSetting>.Instant.MajorVersion;
            packet.clientMinorVer = ScriptSingleton<PlayerSetting>.Instant.MinorVersion;
            packet.clientBuildVer = ScriptSingleton<PlayerSetting>.Instant.BuildVersion;
            packet.deviceModel = ScriptSingleton<PlayerSetting>.Instant.GetDeviceModel();
            packet.email = ScriptSingleton<PlayerSetting>.Instant.GetMailAddress();
            packet.ProcessPacket(Packet);
            ConnectSendPacket(Packet, false);

            installProgressList = new List<INSTALL_PROGRESS>();
        }
    }
    
    /// <summary>
    /// Null until NotifyStartInstall has run.
    /// </summary>
    private List<INSTALL_PROGRESS> installProgressList = null;
    
    /// <summary>
    /// With a saved track ID, sends the state now or on a new pre-login connection. Without one the
    /// state is buffered, which needs NotifyStartInstall to have created the list first.
    /// </summary>
    public void NotifyUpdateInstallProgress(INSTALL_PROGRESS state)
    {
        long trackId = ScriptSingleton<PlayerSetting>.Instant.GetInstallTrackId();
        
        if (0 != trackId)
        {
            rq_update_install_progress packet = new rq_update_install_progress();
            MDPacket Packet = new MDPacket();

            packet.trackId = trackId;
            packet.state = (int)state;
            packet.userSerial = 0;
            packet.ProcessPacket(Packet);

            if (IsConnected())
            {
                SendPacket(Packet);
            }
            else
            {
                ConnectSendPacket(Packet, false);
            }
        }
        else
        {
            installProgressList.Add(state);
        }
    }

    #region MonoBehaviour Methods
    /// <summary>
    /// Hides the object, starts the memory check and calls Ready; networking is set up later
    /// through Initialize.
    /// </summary>
    private void Awake()
    {
        this.HideInHierarchy();
        this.MemoryCheckStart();
        this.Ready();
    }

    /// <summary>
    /// Stops the memory check before Destroy.
    /// </summary>
    private void OnDestroy()
    {
        this.MemoryCheckStop();
        this.Destroy();
    }
    #endregion

    #region Private Methods


    /// <summary>
    /// Binds each reply protocol ID to its handler on the current socket's PacketHandler. The IDs
    /// must match what GetReceiveID computes for the matching requests, or EndTimeOut will not
    /// clear their timeouts. Ready is called again at the end.
    /// </summary>
    private void RegisterFunction()
    {
        ///////////////////////////////////
        // Network Common Function
        ///////////////////////////////////
        networkSocket.PacketHandler.AddFunction(-14334, On_rs_char_create);
        networkSocket.PacketHandler.AddFunction(-14332, On_rs_char_load);
        networkSocket.PacketHandler.AddFunction(-14329, On_rs_char_select);
        ///////////////////////////////////
        // Authentication
        ///////////////////////////////////
        networkSocket.PacketHandler.AddFunction(25602, On_rs_version);
        networkSocket.PacketHandler.AddFunction(25603, On_rs_force_disconnect);
        networkSocket.PacketHandler.AddFunction(25605, On_rs_account_create);
        networkSocket.PacketHandler.AddFunction(25607, On_rs_login);
        networkSocket.PacketHandler.AddFunction(25630, On_rs_accesstoken);
        networkSocket.PacketHandler.AddFunction(25611, On_rs_handshake);
        networkSocket.PacketHandler.AddFunction(-253, On_rs_regist_account);
        networkSocket.PacketHandler.AddFunction(-14321, On_rs_view_load);
        networkSocket.PacketHandler.AddFunction(-14320, On_rs_view_load_end);
        networkSocket.PacketHandler.AddFunction(-14318, On_rs_equip_update);
        networkSocket.PacketHandler.AddFunction(-14307, On_rs_spot_join);
        networkSocket.PacketHandler.AddFunction(-14285, On_rs_spot_rejoin);
        networkSocket.PacketHandler.AddFunction(-14313, On_rs_monster_kill);
        networkSocket.PacketHandler.AddFunction(-14311, On_rs_item_create);
        networkSocket.PacketHandler.AddFunction(-14282, On_rs_item_changed);
        networkSocket.PacketHandler.AddFunction(-14300, On_rs_skill_clear);
        networkSocket.PacketHandler.AddFunction(-14298, On_rs_char_update);
        networkSocket.PacketHandler.AddFunction(-14291, On_rs_char_levelup);
        networkSocket.PacketHandler.AddFunction(-14305, On_rs_item_upgrade);
        networkSocket.PacketHandler.AddFunction(-14309, On_rs_item_sell);
        networkSocket.PacketHandler.AddFunction(-14302, On_rs_item_list_sell);
        networkSocket.PacketHandler.AddFunction(-14296, On_rs_item_use);
        networkSocket.PacketHandler.AddFunction(-14294, On_rs_user_update);
        networkSocket.PacketHandler.AddFunction(15362, On_rs_shop_item_buy);
        networkSocket.PacketHandler.AddFunction(-9214, On_rs_piece_have_char_search);
        networkSocket.PacketHandler.AddFunction(-9212, On_rs_pvp_spot_join);
        // The same ID is special-cased by CheckReceiveID and EndTimeOut.
        networkSocket.PacketHandler.AddFunction(-27135, On_rs_error);
        networkSocket.PacketHandler.AddFunction(-9210, On_rs_combine_piece);
        networkSocket.PacketHandler.AddFunction(-14292, On_rs_alive);
        networkSocket.PacketHandler.AddFunction(25609, On_rs_logout);
        networkSocket.PacketHandler.AddFunction(-9206, On_rs_update_timer);
        networkSocket.PacketHandler.AddFunction(-9204, On_rs_friend_list);
        networkSocket.PacketHandler.AddFunction(-9203, On_rs_friend_list_end);
        networkSocket.PacketHandler.AddFunction(-9201, On_rs_accept_friend);
        networkSocket.PacketHandler.AddFunction(-9199, On_rs_invite_friend_serial);
        networkSocket.PacketHandler.AddFunction(-9197, On_rs_invite_friend_nickname);
        networkSocket.PacketHandler.AddFunction(-9195, On_rs_remove_friend);
        networkSocket.PacketHandler.AddFunction(-9193, On_rs_recommended_friend_list);
        networkSocket.PacketHandler.AddFunction(-9191, On_rs_dashboard_info);
        networkSocket.PacketHandler.AddFunction(-9189, On_rs_helper_list);
        networkSocket.PacketHandler.AddFunction(-9188, On_rs_helper_list_end);
        networkSocket.PacketHandler.AddFunction(-9186, On_rs_helper_history);
        networkSocket.PacketHandler.AddFunction(-9169, On_rs_check_nickname);
        networkSocket.PacketHandler.AddFunction(-9167, On_rs_create_nickname);
        networkSocket.PacketHandler.AddFunction(-9165, On_rs_set_user_country);
        networkSocket.PacketHandler.AddFunction(-14283, On_rs_spot_result);
        networkSocket.PacketHandler.AddFunction(-9163, On_rs_collection_list);
        networkSocket.PacketHandler.AddFunction(-9162, On_rs_collection_list_end);
        networkSocket.PacketHandler.AddFunction(-9151, On_rs_auto_sell);
        networkSocket.PacketHandler.AddFunction(-9156, On_rs_facebook_friend_list);
        networkSocket.PacketHandler.AddFunction(-9155, On_rs_facebook_friend_list_end);
        networkSocket.PacketHandler.AddFunction(-9153, On_rs_update_facebook_id);
        networkSocket.PacketHandler.AddFunction(-9184, On_rs_post_list);
        networkSocket.PacketHandler.AddFunction(-9183, On_rs_post_list_end);
        networkSocket.PacketHandler.AddFunction(-9181, On_rs_read_post);
        networkSocket.PacketHandler.AddFunction(-9177, On_rs_read_post_all);
        networkSocket.PacketHandler.AddFunction(-9149, On_rs_send_friendship_point);
        networkSocket.PacketHandler.AddFunction(-9147, On_rs_send_friendship_point_facebook);
        // On_rs_open_transaction also passes this ID to EndTimeOut.
        networkSocket.PacketHandler.AddFunction(15368, On_rs_purchase_item);
        networkSocket.PacketHandler.AddFunction(15369, On_rs_item_sale_data);
        networkSocket.PacketHandler.AddFunction(-9144, On_rs_attendance_list);
        networkSocket.PacketHandler.AddFunction(-9171, On_rs_send_chat);
        networkSocket.PacketHandler.AddFunction(-9173, On_rs_join_channel);
        networkSocket.PacketHandler.AddFunction(-9208, On_rs_combine_item);
        networkSocket.PacketHandler.AddFunction(-9139, On_rs_change_gender);
        networkSocket.PacketHandler.AddFunction(-9159, On_rs_user_info);
        networkSocket.PacketHandler.AddFunction(-9146, On_rs_update_extra_stat);
        networkSocket.PacketHandler.AddFunction(-9136, On_rs_buff_list);
        networkSocket.PacketHandler.AddFunction(-9138, On_rs_create_buff);
        networkSocket.PacketHandler.AddFunction(-9142, On_rs_register_attendance);
        networkSocket.PacketHandler.AddFunction(-14289, On_rs_open_char_slot);
        networkSocket.PacketHandler.AddFunction(-14287, On_rs_set_event);
        
        networkSocket.PacketHandler.AddFunction(28161, On_rs_inappcode);
        networkSocket.PacketHandler.AddFunction(28163, On_rs_open_transaction);
        networkSocket.PacketHandler.AddFunction(28165, On_rs_confirm_inapp_result);
        networkSocket.PacketHandler.AddFunction(28171, On_rs_confirm_inapp_google);

        networkSocket.PacketHandler.AddFunction(23298, On_rs_registerpush);
        networkSocket.PacketHandler.AddFunction(23300, On_rs_unregisterpush);
        networkSocket.PacketHandler.AddFunction(-252, On_rs_latestappversion);
        networkSocket.PacketHandler.AddFunction(23308, On_rs_create_backupkey);
        networkSocket.PacketHandler.AddFunction(23312, On_rs_move_account);
        networkSocket.PacketHandler.AddFunction(23314, On_rs_move_account_info);
        networkSocket.PacketHandler.AddFunction(23310, On_rs_get_backupkey);
        networkSocket.PacketHandler.AddFunction(25615, On_rs_hungryapp_auth_check);
        networkSocket.PacketHandler.AddFunction(25612, On_rs_notice_data);
        networkSocket.PacketHandler.AddFunction(28181, On_rs_use_coupon);

        networkSocket.PacketHandler.AddFunction(-8958, On_rs_rb_mystatus);
        networkSocket.PacketHandler.AddFunction(-8952, On_rs_rb_startmatch);
        networkSocket.PacketHandler.AddFunction(-8954, On_rs_rankbattle_list);
        networkSocket.PacketHandler.AddFunction(-8949, On_rs_send_teasemsg);
        networkSocket.PacketHandler.AddFunction(-14272, On_rs_pvp_battle_search);
        networkSocket.PacketHandler.AddFunction(-14271, On_rs_pvp_battle_matched);
        networkSocket.PacketHandler.AddFunction(-14274, On_rs_pvp_spot_cmd);
        networkSocket.PacketHandler.AddFunction(-8947, On_rs_rb_weekresult);
        networkSocket.PacketHandler.AddFunction(-8945, On_rs_rb_confirm_weekresult);
        networkSocket.PacketHandler.AddFunction(-8939, On_rs_pvp_userinfo);
        networkSocket.PacketHandler.AddFunction(-8937, On_rs_rb_revenge_result);
        networkSocket.PacketHandler.AddFunction(-14276, On_rs_spot_dead);
        networkSocket.PacketHandler.AddFunction(25618, On_rs_boost_event_status);
        networkSocket.PacketHandler.AddFunction(25619, On_rs_server_features);
        networkSocket.PacketHandler.AddFunction(-14316, On_rs_equip_exchange_update);

        networkSocket.PacketHandler.AddFunction(-14269, On_rs_tower_join);
        networkSocket.PacketHandler.AddFunction(-14267, On_rs_tower_result);
        networkSocket.PacketHandler.AddFunction(-9131, On_rs_tower_friend_list);
        networkSocket.PacketHandler.AddFunction(-9130, On_rs_tower_friend_list_end);

        networkSocket.PacketHandler.AddFunction(-245, On_rs_start_install);
        networkSocket.PacketHandler.AddFunction(30218, On_rs_new_post);

        this.Ready();
    }

    /// <summary>
    /// Returns true once the inventory reflects the given item. An existing non-equipment item only
    /// takes the new count. Existing equipment marked NotAutoReinforce takes the count, the equip
    /// slot if not yet equipped, and loses its new mark. Other existing equipment below level 6
    /// records an upgrade entry before Upgrade applies level, exp and slot; at 6 or above it takes
    /// count and slot. Unknown IDs create a new item, flagged new when isNew is 1.
    /// </summary>
    public bool ItemInventoryInsert(int id, int index, int amount, int elementIndex, int level, long exp, long time, int equipSlot, byte isNew)
    {
        ItemData item = this.Data.Account.ItemInventory.FindDataByID(id);
        if (item != null)
        {
            if (item.ItemType != ItemData.ItemTypes.Equipment)
            {
                item.Count = amount;
                return true;
            }
            else if (item as ItemEquipmentData != null)
            {
                var equip = item as ItemEquipmentData;
                if (equip.NotAutoReinforce)
                {
                    item.Count = amount;

                    if (equip.IsEquip == false)
                    {
                        equip.SetEquip(equipSlot);
                    }

                    equip.NewItemInstant = false;
                    
                    return true;
                }
                // Example: a level 5 item records an upgrade entry with its old level and exp; a
                // level 6 item skips to the plain update.
                if (equip.Spec.level < 6)          // not full
                {
                    ItemCardUpgrade upgrade = new ItemCardUpgrade(id, index, equip.Spec.level, equip.Spec.expPoint, equip.Spec.expCapacity);
                    Data.BattleData.PushItemCardUpgrade(upgrade);
                    equip.Upgrade(level, exp, equipSlot);
                    return true;
                }
                else
                {
                    item.Count = amount;
                    equip.SetEquip(equipSlot);
                    equip.NewItemInstant = false;
                    return true;
                }
            }
        }
        else
        {
            ItemFactor itemFactor = this.Data.Account.ItemInventory.CreateItemFactor(index, time, amount, elementIndex, level, exp, equipSlot, isNew == 1 ? true : false);
            if (itemFactor != null)
            {
                ItemData itemData = this.Data.Account.ItemInventory.CreateItemData(id, index, itemFactor);
                if (itemData != null)
                {
                    this.Data.Account.ItemInventory.InsertData(itemData);
                    if (isNew == 1)
                    {
                        Data.BattleData.SetNewItemData(itemData);
                    }

                    return true;
                }
            }
        }

        // Reached when the factor or the item object could not be created.
        return false;
    }

    /// <summary>
    /// Updates by ID first, then by table index when index is nonzero, and otherwise creates a
    /// piece. With index 0 and an unknown ID nothing changes and false is returned.
    /// </summary>
    public bool SoulPieceInventoryInsert(int id, int index, int amount, int elementIndex, int level, long exp, long time, int equipSlot)
    {
        SoulPieceData pieceData = this.Data.Account.SoulPieceInventory.FindDataByID(id);
        if (pieceData != null)
        {
            pieceData.Update(id, amount);

            return true;
        }
        else
        {
            if (index != 0)
            {
                pieceData = this.Data.Account.SoulPieceInventory.FindDataByTableIndex(index);
                if (pieceData != null)
                {
                    pieceData.Update(id, amount);

                    return true;
                }
                else
                {
                    var piece = this.Data.Account.SoulPieceInventory.CreateSoulPieceData(id, index, amount, time, level);
                    if (piece != null)
                    {
                        this.Data.Account.SoulPieceInventory.InsertData(piece);
                    }
                    Data.BattleData.SetNewMonsterPiece(piece);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Accepts a received ID equal to the expected one or one less and returns the expected one, or
    /// the error ID -27135, which it returns unchanged. Example: expected 25607 accepts 25607 and
    /// 25606. Any other ID gives false and 0.
    /// </summary>
    private bool CheckReceiveID(short reserveID, short receiveID, out short resultID)
    {
        if (receiveID == reserveID)
        {
            resultID = reserveID;
            return true;
        }
        else if (receiveID == reserveID - 1)
        {
            resultID = reserveID;
            return true;
        }
        else if (receiveID == -27135)
        {
            resultID = -27135;
            return true;
        }
        else
        {
            resultID = 0;
            return false;
        }
    }

    /// <summary>
    /// Maps a request ID to the reply ID the timeout list waits for. Most replies use the next
    /// number, e.g. 100 maps to 101. The listed requests map to fixed IDs, such as -255 to 25607,
    /// bound to On_rs_login, and -8957, -8956 and -8955 all to -8954, bound to
    /// On_rs_rankbattle_list.
    /// </summary>
    private short GetReceiveID(short protocolID)
    {
        if (protocolID == -255)
        {
            return 25607;
        }
        else if (protocolID == 15370)
        {
            return 15369;
        }
        else if (protocolID == -9158)
        {
            return -9156;
        }
        else if (protocolID == -9157)
        {
            return -9155;
        }
        else if (protocolID == 28167)
        {
            return 28171;
        }
        else if (protocolID == 28168)
        {
            return 28165;
        }
        else if (protocolID == -14279)
        {
            return -14276;
        }
        else if (protocolID == -8957 || protocolID == -8956 || protocolID == -8955)
        {
            return -8954;
        }
        else if (protocolID == -254 || protocolID == -510)
        {
            return -253;
        }
        else
        {
            return (short)(protocolID + 1);
        }
    }

    /// <summary>
    /// Called from On_rs_login after every successful login.
    /// </summary>
    private void SendDeviceInformation()
    {
        On_rq_device_info();
    }

    /// <summary>
    /// Takes the highest collected index, e.g. [3, 7, 5] gives 7, and sets the entry floor to 8
    /// when BS_TOWERSET has a row for 7. The list is cleared in every case; an empty list looks up
    /// index 0.
    /// </summary>
    private void setCurrentTowerEnterFloor()
    {
        int currentFloor = 0;
        for (var i = 0; i < _towerItemIndex.Count; i++)
        {
            if (currentFloor <= _towerItemIndex[i])
            {
                currentFloor = _towerItemIndex[i];
            }
        }
        _towerItemIndex.Clear();

        var towerFloorTable = MonoSingleton<Document>.Instant.Table.FindData<BS_TOWERSET>(currentFloor);
        if (null != towerFloorTable)
        {
            Data.Account.CurrentTowerEnterFloor = currentFloor + 1;
        }
    }
    #endregion

    /// <summary>
    /// Chosen by SetConnectMode; only Normal enables the timers in Update.
    /// </summary>
    public enum ConnectModes
    {
        Unknown,
        PreLogin,
        Normal,
    };

    /// <summary>
    /// Starts as Disconnected through the field initializer.
    /// </summary>
    public enum ConnectTypes
    {
        Connected,
        Disconnected,
        Reconnecting,
    }
}
