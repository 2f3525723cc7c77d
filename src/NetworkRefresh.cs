/*
 * Runs one reconnect attempt and destroys its own GameObject when the attempt ends. Start asks
 * NetworkProcess to check the server. ServerOnLine saves the state needed to restore the session,
 * subscribes to session responses and, after 0.5 seconds, lets StartReConnect work. A reconnect
 * resets the session and connects under a 5-second timer. Once connected, logging in sets off a
 * chain of requests, each sent from the previous response: login, view 1, character load,
 * character select or spot rejoin, views 2 to 5, version, and possibly view 8. EndReConnect then
 * finishes. A failed connection shows a retry question instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class NetworkRefresh : NetworkBehaviour, GuiDialogBoxNotifyManager, GuiDialogBoxQuestionManager, NetworkProcessManager {
	/// <summary>
	/// Saved before reconnecting and written back to BattleData when the attempt finishes, because
	/// the session reset would otherwise lose it.
	/// </summary>
	private int battleID;
	private int sexIndex;
	private int jobIndex;
	private int slotIndex;
	/// <summary>
	/// Stays false until Next finishes, and StartReConnect does nothing before then.
	/// </summary>
	private bool reset = false;
	private bool uidLogin = false;
	private bool avatarScene = false;
	/// <summary>
	/// Tracks whether a MessageDlg opened by this class is on screen, so it can be replaced and a
	/// success message shown at the end.
	/// </summary>
	private bool openDialogBox = false;
	/// <summary>
	/// Set only while the retry question is up, so a button push is handled once.
	/// </summary>
	private bool isRetryBox = false;
	private readonly float ConnectTime = 5.0f;
	private SimpleTimer connectTimer = new SimpleTimer();
	/// <summary>
	/// Remembered so that RetryConnect reconnects with the same choice the caller made.
	/// </summary>
	private bool showBox = true;
	/// <summary>
	/// The timeout notice, kept so it can be cleared once the connection result arrives.
	/// </summary>
	private GuiDialogBoxNotify connectBox = null;

	void Start()
	{
		DisconnectButton.Active = false;

		MonoSingleton<NetworkProcess>.Instant.CheckServer(this);
	}

	public void ServerOnLine()
	{
		StartCoroutine(Next());
	}

	IEnumerator Next()
	{
		//아바타 구축 정보.
		bool avatarCreate = ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(BattleSword.Scene.AvatarCreateScene);
		bool avatarSelect = ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(BattleSword.Scene.AvatarSelectScene);
		if(avatarCreate || avatarSelect)
		{
			// On avatar scenes there is no avatar or battle to restore, so the chain stops after
			// the character load.
			avatarScene = true;
			MonoSingleton<NetworkSession>.Instant.ClearTimeOut();
		}
		else
		{
			avatarScene = false;

			//재연결에 필요한 정보.
			battleID = MonoSingleton<NetworkSession>.Instant.Data.BattleData.PvpBattleID;
			AvatarData avatar = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData;
			if(avatar != null)
			{
				sexIndex = AvatarData.GetSexIndex(avatar.Sex);
				jobIndex = AvatarData.GetJobIndex(avatar.Job);
			}
			slotIndex = MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarDataIndex();
			MonoSingleton<NetworkSession>.Instant.ClearTimeOut();
		}
		uidLogin = MonoSingleton<NetworkSession>.Instant.UID_Login;

		if(MonoSingleton<NetworkSession>.Verify())
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_handshake_event += Handlers_handshake_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_login_event += Handlers_login_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_char_load_event += Handlers_char_load_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_view_load_event += Handlers_view_load_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_view_load_end_event += Handlers_view_load_end_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_char_select_event += On_rs_char_select;
			MonoSingleton<NetworkSession>.Instant.Event.rs_spot_rejoin_event += On_rs_spot_rejoin;
			MonoSingleton<NetworkSession>.Instant.Event.rs_version_event += On_rs_version;
		}

		// Both subscription sets must match OnDestroy, which removes the same handlers.
		RegisterNetworkEvent();

		// The 0.5-second wait delays the point from which StartReConnect accepts calls.
		yield return new WaitForSeconds(0.5f);

		reset = true;

		yield break;
	}

	void OnDestroy()
	{
		if(MonoSingleton<NetworkSession>.Verify())
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_handshake_event -= Handlers_handshake_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_login_event -= Handlers_login_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_char_load_event -= Handlers_char_load_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_view_load_event -= Handlers_view_load_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_view_load_end_event -= Handlers_view_load_end_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_char_select_event -= On_rs_char_select;
			MonoSingleton<NetworkSession>.Instant.Event.rs_spot_rejoin_event -= On_rs_spot_rejoin;
			MonoSingleton<NetworkSession>.Instant.Event.rs_version_event -= On_rs_version;
		}

		UnregisterNetworkEvent();
	}

	/// <summary>
	/// Returns false and does nothing until Next has set reset. Otherwise it optionally shows a
	/// waiting dialog, resets and reconnects the session, and starts the timeout timer.
	/// </summary>
	public bool StartReConnect(bool showBox)
	{
		if(reset == true)
		{
			if(showBox == true)
			{
				string Message = Localization.instance.Get("10305");
				ShowDialogBox(Message);
			}

			this.showBox = showBox;
			MonoSingleton<NetworkSession>.Instant.Reset(false, false);
			MonoSingleton<NetworkSession>.Instant.Connect();
			connectTimer.Start();
			return true;
		}
		return false;
	}

	void Update()
	{
		// After 5 seconds without a connection result, a notice box opens. CreatedDialogBoxNotify
		// hands that box back so NetworkConnected can clear it.
		if(connectTimer.isPlaying && connectTimer.IsExpired(ConnectTime))
		{
			connectTimer.Stop();

			string message = Localization.instance.Get("10408");
			string sub_message = null;

			MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxNotify(this, message, sub_message);
		}
	}

	public void CreatedDialogBoxNotify(GuiDialogBoxNotify dialogBox)
	{
		connectBox = dialogBox;
	}

	protected override void NetworkConnected(bool connected)
	{
		// Without a notice box the timer is still running, so stopping it keeps the notice from
		// opening after the result has arrived.
		if (connectBox != null)
		{
			connectBox.Clear();
			connectBox = null;
		}
		else
			connectTimer.Stop();	//공식 서버일 경우 dialogbox 출력까지 5초가 넘는 경우를 위해

		if(connected == true)
		{
			// A UID session logs in again through a handshake. Otherwise the stored ID and
			// password are sent, but only when account data exists.
			if(uidLogin == true)
				MonoSingleton<NetworkSession>.Instant.On_rq_handshake();	//계정재로그인
			else
			{
				if(!MonoSingleton<NetworkSession>.Instant.Data.IsEmptyAccount())
				{
					//서비스 인증.
					string id = ScriptSingleton<PlayerSetting>.Instant.GetString("Login_ID", string.Empty);
					string pw = ScriptSingleton<PlayerSetting>.Instant.GetString("Login_PW", string.Empty);
					MonoSingleton<NetworkSession>.Instant.On_rq_login(id, pw);
				}
			}
		}
		else
			ShowRetryDialogBox();
	}

	void Handlers_handshake_event(rs_handshake Protocol)
	{
		if(MonoSingleton<NetworkSession>.Instant.Data.IsEmptyAccount())
			return;
		// The key from the handshake is stored before the UID login is sent with the saved ID and
		// password.
		MonoSingleton<NetworkSession>.Instant.Data.SetKey(Protocol.key);

		List<sbyte>	id = MonoSingleton<NetworkSession>.Instant.Data.GetID();
		List<sbyte>	pw = MonoSingleton<NetworkSession>.Instant.Data.GetPW();
		MonoSingleton<NetworkSession>.Instant.On_rq_uid_login(id, pw);
	}

	void Handlers_login_event(rs_login Protocol)
	{
		// Loading continues with view 1 only when ReceiveLogin accepts the result.
		if (MonoSingleton<NetworkProcess>.Instant.ReceiveLogin(Protocol))
			MonoSingleton<NetworkSession>.Instant.On_rq_view_load(1);
	}

	void Handlers_view_load_event(rs_view_load Protocol)
	{
	}

	void Handlers_view_load_end_event(rs_view_load_end Protocol)
	{
		// Each finished view requests the next step: 1 loads characters, 2 to 4 request the
		// following view, 5 asks for the version, and 8 finishes. Any other view number does
		// nothing here.
		if(Protocol.view == 1)
		{
			MonoSingleton<NetworkSession>.Instant.On_rq_char_load();
		}
		else if(Protocol.view == 2)
		{
			MonoSingleton<NetworkSession>.Instant.On_rq_view_load(3);
		}
		else if(Protocol.view == 3)
		{
			MonoSingleton<NetworkSession>.Instant.On_rq_view_load(4);
		}
		else if(Protocol.view == 4)
		{
			// World data is regenerated before view 5 is requested with the current avatar's ID.
			MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.ReGerneraterWorldData();
			MonoSingleton<NetworkSession>.Instant.On_rq_view_load(5, MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID);
		}
		else if(Protocol.view == 5)
		{
			MonoSingleton<NetworkSession>.Instant.On_rq_version(ScriptSingleton<PlayerSetting>.Instant.OperatingSystem);
		}
		else if(Protocol.view == 8)
		{
			// Spot 0 is skipped. LatestPoint is updated only when GetCurrentSpotAreaWorld finds
			// the spot and fills both ref values.
			if(MonoSingleton<NetworkSession>.Instant.Data.BattleData.SpotIndex != 0)
			{
				int spot = MonoSingleton<NetworkSession>.Instant.Data.BattleData.SpotIndex;
				int area_index = 0;
				int world_index = 0;
				if(MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.GetCurrentSpotAreaWorld(spot, ref area_index, ref world_index))
				{
					MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.worldIndex = world_index;
					MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.AreaIndex = area_index;
					MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.spotIndex = spot;
				}
			}

			//pvp battle id
			MonoSingleton<NetworkSession>.Instant.Data.BattleData.PvpBattleID = battleID;
			StartCoroutine(EndReConnect(true));
		}
	}

	void On_rs_version(rs_version Protocol)
	{
		// An empty build version list finishes the reconnect at once. Otherwise view 8 is loaded
		// first and finishes the same way.
		if(Protocol.clientBuildVer.Count == 0)
		{
			if(MonoSingleton<NetworkSession>.Instant.Data.BattleData.SpotIndex != 0)
			{
				int spot = MonoSingleton<NetworkSession>.Instant.Data.BattleData.SpotIndex;
				int area_index = 0;
				int world_index = 0;
				if(MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.GetCurrentSpotAreaWorld(spot, ref area_index, ref world_index))
				{
					MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.worldIndex = world_index;
					MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.AreaIndex = area_index;
					MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.spotIndex = spot;
				}
			}

			//pvp battle id
			MonoSingleton<NetworkSession>.Instant.Data.BattleData.PvpBattleID = battleID;
			StartCoroutine(EndReConnect(true));
		}
		else
		{
			MonoSingleton<NetworkSession>.Instant.On_rq_view_load(8);
		}
	}

	void Handlers_char_load_event(rs_char_load Protocol)
	{
		// Outside avatar scenes, a spot battle scene rejoins the spot, and any other scene selects
		// the saved slot.
		if (avatarScene)
			StartCoroutine(EndReConnect(true));
		else
		{
			if (ScriptSingleton<SceneGuide>.Instant.IsSpotBattleScene())
			    MonoSingleton<NetworkSession>.Instant.On_rq_spot_rejoin();
			else
				MonoSingleton<NetworkSession>.Instant.On_rq_char_select(slotIndex);
		}
	}
	
	void On_rs_spot_rejoin(rs_spot_rejoin protocol)
	{
		// On result 1 this handler does nothing further. Any other result clears battle memory and
		// logs and then returns to the avatar scenes.
		if (protocol.result == 1)
		{
			return;
		}
		
		MonoSingleton<BattleMemory>.Instant.Reset();
		MonoSingleton<BattleLogData>.Instant.Clear(true);
		
		MonoSingleton<NetworkProcess>.Instant.StartSpotRejoinErrorProcess();
	}
	
	void On_rs_char_select(rs_char_select Protocol)
	{
		// When the saved slot cannot be selected, the skills of the current avatar are cleared.
		// View 2 is requested either way.
		if(!MonoSingleton<NetworkSession>.Instant.Data.Account.SelectAvatarData(slotIndex))
			MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ClearSkillInformation();

		MonoSingleton<NetworkSession>.Instant.On_rq_view_load(2, MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID);
	}

	void ShowDialogBox(string message)
	{
		// The screen blind is unlocked first. An open dialog is closed and replaced. Because it
		// has no button, it stays until EndReConnect closes it.
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();

		string title = Localization.instance.Get("10304");
		if(openDialogBox == true)
		{
			MonoSingleton<MessageDlg>.Instant.CloseDlg();
			openDialogBox = MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, string.Empty, title, message, MESSAGE_TYPE.TYPE_NO_BUTTON);
		}
		else
			openDialogBox = MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, string.Empty, title, message, MESSAGE_TYPE.TYPE_NO_BUTTON);
	}

	IEnumerator EndReConnect(bool success)
	{
		if(success == true)
		{
			MonoSingleton<NetworkSession>.Instant.Reconnected();
			if(openDialogBox == true)
			{
				string message = Localization.instance.Get("10306");
				ShowDialogBox(message);

				// WaitForSeconds runs on scaled time, so it is skipped while the game is paused to
				// avoid waiting forever.
				if(Time.timeScale != 0.0f)
				{
					yield return new WaitForSeconds(1.0f);
				}
			}

			MonoSingleton<MessageDlg>.Instant.CloseDlg();
		}
		
		// Destroy is deferred, so the button is still re-enabled on the next line. A failed
		// attempt skips Reconnected and the dialog handling.
		Destroy(gameObject);
		DisconnectButton.Active = true;
		yield break;
	}

	void ShowRetryDialogBox()
	{
		// Clears any timeout notice and closes the message dialog, so the question is the only box
		// on screen.
		if (connectBox != null)
		{
			connectBox.Clear();
			connectBox = null;
		}

		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();

		string title = Localization.instance.Get("10304");
		string message = Localization.instance.Get("10307");
		string left = Localization.instance.Get("10308");
		string right = Localization.instance.Get("10309");

		MonoSingleton<MessageDlg>.Instant.CloseDlg();
		MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxQuestion(this, title, message, left, right);

		isRetryBox = true;
	}

	public void PushedDialogBoxQuestion(bool ok)
	{
		if(isRetryBox == false)
			return;
		isRetryBox = false;

		MonoSingleton<GuiDialogBox>.Instant.ClearDialog();

		if(ok == true)
		{
			StartCoroutine(RetryConnect());
		}
		else
		{
			// Declining destroys this object and re-enables the disconnect button before the game
			// restarts.
			StartCoroutine(EndReConnect(false));	//SolveError rq_logout땜에 중복발생되므로 이전단계로 돌림.
			BattleSword.ReStart();
		}
	}

	public void PushedDialogBoxQuestionCancel()
	{
		PushedDialogBoxQuestion(false);
	}

	IEnumerator RetryConnect()
	{
		MonoSingleton<GuiFrame>.Instant.Lock();
		// Blocks GUI input for 0.3 seconds, skipped while paused, before reconnecting. reset is
		// still true at this point, so StartReConnect runs again.
		if(Time.timeScale != 0.0f)
			yield return new WaitForSeconds(0.3f);
		MonoSingleton<GuiFrame>.Instant.Unlock();

		StartReConnect(showBox);
	}
}
