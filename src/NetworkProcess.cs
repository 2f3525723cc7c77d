/*
 * Handles the login result codes and the server check used by the reconnect flow. ReceiveLogin
 * turns an rs_login result into either success or a message dialog. Each dialog's button is wired
 * by name to one of three Handlers_ methods, which open a page and restart the game. CheckServer
 * runs a coroutine that requests a check page and reports back to the given NetworkProcessManager
 * through ServerOnLine, or opens a notice popup whose callback restarts the game or retries the
 * check. StartSpotRejoinErrorProcess fades the screen out and returns to avatar creation or
 * selection.
 */
using UnityEngine;
using System.Collections;

public sealed class NetworkProcess : MonoSingleton<NetworkProcess> {
	public enum MessageTypes {
		Unknown = 0,
		WrongID,
		WrongPW,
		AppPatch,
		AppUpdate,
		AccountBlock
	}
	NetworkProcessManager manager = null;
	GameObject messageBox;

	/// <summary>
	/// Only result 1 returns true, and the caller continues loading only then. Result 12 resets
	/// player settings and requests account registration. Every other code opens a dialog and
	/// returns false. Example: result 3 shows the WrongPW dialog and returns false.
	/// </summary>
	public bool ReceiveLogin(rs_login Protocol)
	{
		if (Protocol.result == 1) {
			return true;	//ok네요~
		}

		//근데 ok가 아니에요~
		if (Protocol.result == 2)
			ShowMessageBox(MessageTypes.WrongID);
		else if (Protocol.result == 3)
			ShowMessageBox(MessageTypes.WrongPW);
		else if (Protocol.result == 9)
			ShowMessageBox(MessageTypes.AppPatch);
		else if (Protocol.result == 10)
			ShowMessageBox(MessageTypes.AppUpdate);
		else if (Protocol.result == 11)
			ShowMessageBox(MessageTypes.AccountBlock);
		else if (Protocol.result == 12) {	//정상회원으로 돌아오셨네요~
			ScriptSingleton<PlayerSetting>.Instant.Reset();
			MonoSingleton<NetworkSession>.Instant.On_rq_regist_account();
		} else
			ShowMessageBox(MessageTypes.Unknown);

		return false;
	}

	/// <summary>
	/// Picks the title, body and handler name for each type. handlerName travels as a string with
	/// gameObject, so it must match one of the public Handlers_ methods below.
	/// </summary>
	void ShowMessageBox(MessageTypes messageType)
	{
		string title = null;
		string label = null;
		string handlerName = null;

		if(messageType == MessageTypes.WrongID)
		{
			title = Localization.instance.Get("52065");
			label = Localization.instance.Get("52066");
			handlerName = "Handlers_CallDownloadClient3";
		}
		else if(messageType == MessageTypes.WrongPW)
		{
			title = Localization.instance.Get("52065");
			label = Localization.instance.Get("52066");
			handlerName = "Handlers_CallDownloadClient3";
		}
		else if (messageType == MessageTypes.AppUpdate)
		{
			title = MonoSingleton<PrologueData>.Instant.GetData("10300");
			label = MonoSingleton<PrologueData>.Instant.GetData("10301");
			handlerName = "Handlers_CallDownloadClient1";
		}
		else if(messageType == MessageTypes.AppPatch)
		{
			title = Localization.instance.Get("51087");
			label = Localization.instance.Get("51088");
			handlerName = "Handlers_CallDownloadClient2";
		}
		//로그인 정지 회원
		else if(messageType == MessageTypes.AccountBlock)
		{
			title = Localization.instance.Get("52065");
			label = Localization.instance.Get("52066");
			handlerName = "Handlers_CallDownloadClient3";
		}
		else
		{
			title = Localization.instance.Get("51087");
			label = Localization.instance.Get("51088");
			handlerName = "Handlers_CallDownloadClient3";
		}

		// Closes any open dialog first, so only one message dialog exists. The depth component is
		// added only when opening succeeds.
		MonoSingleton<MessageDlg>.Instant.CloseDlg();
		if(MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, handlerName, title, label, MESSAGE_TYPE.TYPE_OK))
			MonoSingleton<MessageDlg>.Instant.DlgObject.AddComponent<UIAccumulatedDepth>().AdjustDepth(481);
	}

	/// <summary>
	/// On Android this opens a store page chosen by StoreType, and other store types open nothing.
	/// On any platform the game restarts afterwards.
	/// </summary>
	public void Handlers_CallDownloadClient1(DLG_EVENT msg)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.Undefined)
				Application.OpenURL("market://details?id=com.example.game");
			else if(ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.TStore)
				Application.OpenURL("http://tsto.re/0000668329");
		}
		BattleSword.ReStart();
	}

	public void Handlers_CallDownloadClient2(DLG_EVENT msg)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.Undefined)
				Application.OpenURL("market://details?id=com.example.game");
			else if(ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.TStore)
				Application.OpenURL("http://tsto.re/0000668329");
		}
		BattleSword.ReStart();
	}

	/// <summary>
	/// The help page address is the BBS "help" address with the session's network parameters
	/// appended.
	/// </summary>
	public void Handlers_CallDownloadClient3(DLG_EVENT msg)
	{
		string address = ScriptSingleton<PlayerSetting>.Instant.GetBBSAddress("help") + MonoSingleton<NetworkSession>.Instant.Data.GetNetworkParameter();
		Application.OpenURL(address);
		BattleSword.ReStart();
	}

	public void CheckServer(NetworkProcessManager manager)
	{
		StartCoroutine(CheckServerEx(manager));
	}

	/// <summary>
	/// An empty check address is treated as online without sending any request.
	/// </summary>
	IEnumerator CheckServerEx(NetworkProcessManager manager)
	{
		string checkAddress = ScriptSingleton<PlayerSetting>.Instant.GetCheckPageAddress();
		if (string.IsNullOrEmpty(checkAddress))
		{
			manager.ServerOnLine();
			yield break;
		}
		
		WWW www = new WWW(checkAddress);
		yield return www;
		
		// Stored here so that CallBackConnectError can rerun the check with the same manager.
		this.manager = manager;
		if (string.IsNullOrEmpty(www.error))
		{
			if(www.text.Contains("off")
				|| Application.platform == RuntimePlatform.WindowsEditor
				)
			{
				manager.ServerOnLine();
			}
			else
			{
				string title = Localization.instance.Get("50115");
				string label = Localization.instance.Get("10049");
				OpenMessageBox(CallBackMaintance, title, label);
			}
		}
		else
		{
			string title = MonoSingleton<PrologueData>.Instant.GetData("10021");
			string label = MonoSingleton<PrologueData>.Instant.OkLabel;
			OpenMessageBox(CallBackConnectError, title, label);
		}
	}
	
	void CallBackMaintance(string title, GameObject target)
	{
		BattleSword.ReStart();
	}
	
	/// <summary>
	/// Destroys the previous popup before checking again, so repeated failures do not stack popups.
	/// </summary>
	void CallBackConnectError(string title, GameObject target)
	{
		if (messageBox != null)
		{
			Destroy(messageBox);
			messageBox = null;
		}

		StartCoroutine(CheckServerEx(manager));
	}
	
	/// <summary>
	/// A short form that uses an empty title and a blind alpha of 0.
	/// </summary>
	void OpenMessageBox(GuiNoticePopup.PopupButtonClick callBack, string context, string okLabel)
	{
		OpenMessageBox(callBack, string.Empty, context, okLabel, 0.0f);
	}
	
	void OpenMessageBox(GuiNoticePopup.PopupButtonClick callBack, string title, string context, string okLabel, float alpha)
	{
		messageBox = AssetObject.CreateGameObject("GUI/Popup/NoticePopup.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, Vector3.one);

		// Removes every UILocalizeEX in the popup, including inactive children, so the text set
		// below is the only text the popup shows.
		UILocalizeEX[] component = messageBox.GetComponentsInChildren<UILocalizeEX>(true);
		foreach (UILocalizeEX cmp in component)
			Destroy(cmp);

		GuiNoticePopup popup = messageBox.GetComponent<GuiNoticePopup>();
		popup.SetBliendAlpha(alpha);
		popup.CallNoticePopup(title, context, GuiNoticePopup.BtnCount.One);
		popup.ChangeButtonLabel(GuiNoticePopup.BtnType.Center, okLabel);
		// messageBox keeps only the latest popup, which is the one CallBackConnectError destroys.
		popup.eventButtonClick += callBack;
	}

	public void StartSpotRejoinErrorProcess()
	{
		StartCoroutine(StartSpotRejoinErrorProcessEx());
	}

	public IEnumerator StartSpotRejoinErrorProcessEx()
	{
		// Waits for the duration returned by FadeOut before changing scene. With zero avatars it
		// goes to the creation scene, otherwise to the selection scene.
		float time = MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().FadeOut();
		yield return new WaitForSeconds(time);

		if (MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarDataCount() == 0)
			ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.AvatarCreateScene);
		else
			ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.AvatarSelectScene);
	}
}
