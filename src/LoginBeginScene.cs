/*
 * Opens the first server connection and handles the handshake. Start asks the session to connect
 * and starts a timer, and Update shows a notice if no result comes within ConnectTime seconds.
 * NetworkConnected closes that notice or stops the timer, then sends the handshake on success or
 * shows a retry question on failure. The handshake reply stores the key and either registers a new
 * account or goes on to LoginMobileScene, as a successful registration also does. Answering yes to
 * the retry question shows a wait message and calls Start again after a short delay; answering no
 * restarts the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginBeginScene : NetworkSceneBehaviour, GuiDialogBoxNotifyManager, GuiDialogBoxQuestionManager
{
	private GuiDialogBoxNotify connectBox;

	private bool openDialogBox = false;

	/// <summary>
	/// Seconds to wait for a connect result before showing the notice.
	/// </summary>
	private readonly float ConnectTime = 5f;

	private SimpleTimer connectTimer = new SimpleTimer();

	void Awake()
	{
		// Network events are hooked only when scene initialization succeeds.
		if( BattleSword.Initialize(BattleSword.Scene.LoginBeginScene) == true )
		{
			DisconnectButton.Active = false;
			RegisterNetworkEvent();

			if( MonoSingleton<NetworkSession>.Verify() == true )
			{
				MonoSingleton<NetworkSession>.Instant.Event.rs_handshake_event += Handlers_handshake_event;
				MonoSingleton<NetworkSession>.Instant.Event.rs_regist_account_event += Handlers_regist_account_event;
			}
		}
	}

	void OnDestroy()
	{
		UnregisterNetworkEvent();

		if( MonoSingleton<NetworkSession>.Verify() == true )
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_handshake_event -= Handlers_handshake_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_regist_account_event -= Handlers_regist_account_event;
		}
	}

	void Start()
	{
		// The timer starts only if the connect call reports true, so otherwise no timeout notice
		// appears.
		if( MonoSingleton<NetworkSession>.Instant.ConnectNormalMode() == true )
		{
			connectTimer.Start();
		}
	}

	void Update()
	{
		if( connectTimer.isPlaying == true && 
			connectTimer.IsExpired(ConnectTime) == true )
		{
			// Stopping the timer first makes the notice show once per attempt.
			connectTimer.Stop();

			string message = Localization.instance.Get("10408");
			string memo = null;
			
			MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxNotify(this, message, memo);
		}
	}

	#region GuiDialogBoxNotifyManager
	public void CreatedDialogBoxNotify(GuiDialogBoxNotify dialogBox)
	{
		// Kept so that NetworkConnected can close the notice when the result arrives.
		connectBox = dialogBox;
	}
	#endregion

	protected override void NetworkConnected(bool connected)
	{
		// If the notice was shown, Update has already stopped the timer; otherwise it is stopped
		// here so the notice cannot appear after the result.
		if( connectBox != null )
		{
			connectBox.Clear();
			connectBox = null;
		}
		else
		{
			connectTimer.Stop();
		}

		if( connected == true )
		{
			MonoSingleton<MessageDlg>.Instant.CloseDlg();
			
			MonoSingleton<NetworkSession>.Instant.On_rq_handshake();
		}
		else
		{
			ShowRetryDialogBox();
		}
	}

	#region Network Event Handler
	private void Handlers_handshake_event( rs_handshake Protocol )
	{
		MonoSingleton<NetworkSession>.Instant.Data.SetKey(Protocol.key);

		// Once the key is stored, an empty account goes to registration and an existing one goes
		// straight to the next scene.
		if( MonoSingleton<NetworkSession>.Instant.Data.IsEmptyAccount() == true )
		{
			MonoSingleton<NetworkSession>.Instant.On_rq_regist_account();
		}
		else
		{
			ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.LoginMobileScene);
		}
	}

	private void Handlers_regist_account_event( rs_regist_account Protocol )
	{
		// Any other result leaves the scene where it is.
		if( Protocol.result == 1/*COMMON_ERROR.COMMON_OK*/ )
		{
			MonoSingleton<NetworkSession>.Instant.Data.SetID(Protocol.publicId);
			MonoSingleton<NetworkSession>.Instant.Data.SetPW(Protocol.privateId);
			
			ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.LoginMobileScene);
		}
	}
	#endregion

	#region Show DialogBox
	private void ShowDialogBox(string message)
	{
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();

		string ok_message = Localization.instance.Get("10304");

		// A message box this scene opened earlier is closed before the new one opens; the open
		// call's return value is kept for next time.
		if ( openDialogBox )
		{
			MonoSingleton<MessageDlg>.Instant.CloseDlg();
			openDialogBox = MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject,
			                                                                 string.Empty, ok_message, message, MESSAGE_TYPE.TYPE_NO_BUTTON);
		}
		else openDialogBox = MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject,
		                                                                      string.Empty, ok_message, message, MESSAGE_TYPE.TYPE_NO_BUTTON);
	}

	private void ShowRetryDialogBox()
	{
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();

		string title = Localization.instance.Get("10304");			//연결 실패

		string message = Localization.instance.Get("10307");		//게임 서버에 접속 할 수 없습니다.
																	//다시 시도하시겠습니까?

		string yes_message = Localization.instance.Get("10308");	//다시 시도
		string no_message = Localization.instance.Get("10309");  	//앱종료
		
		MonoSingleton<MessageDlg>.Instant.CloseDlg();
		
		MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxQuestion(this, title, message, yes_message, no_message);
	}
	#endregion

	public override bool PushedAndroidBackButton()
	{
		// The back button is ignored while the tutorial is playing.
		if( MonoSingleton<Tutorial>.Instant.IsPlaying == true )
			return false;

		return base.PushedAndroidBackButton();
	}

	#region GuiDialogBoxQuestionManager
	public override void PushedDialogBoxQuestion(bool ok)
	{
		// Answers that arrive once connected are ignored.
		if( MonoSingleton<NetworkSession>.Instant.IsConnected() == true )
			return;

		if( IsPushedAndroidBackButton() == true )
		{
			base.PushedDialogBoxQuestion(ok);
		}
		else if( ok == true )
		{
			string wait_message = Localization.instance.Get("10305");	//재시도 중
			ShowDialogBox(wait_message);

			StartCoroutine(ReTry());
		}
		else
		{
			BattleSword.ReStart();
		}
	}
	#endregion

	IEnumerator ReTry()
	{
		// After a short pause, Start reconnects and restarts the timeout timer.
		yield return new WaitForSeconds(0.3f);

		Start();
	}
}
