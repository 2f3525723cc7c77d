/*
 * Runs the editor login screen. Awake hooks the account, login, view-load-end and character-load
 * replies, and Start loads the login UI, plays music and, for the LoginFast and LoginMobile
 * develop types, starts a login by itself once the UI is ready. A successful login requests view 1
 * after half a second; the end of that view load requests the characters, and the character reply
 * sets up the tutorial and picks the next scene.
 */
using UnityEngine;
using System.Collections;

public class LoginEditorScene : NormalSceneBehaviour
{
	GuiLogin				Login;

	#region MonoBehaviour interface
	void OnDestroy()
	{
		if( MonoSingleton<NetworkSession>.Verify() == true )
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_account_create_event -= On_rs_account_create_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_login_event -= On_rs_login_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_view_load_end_event -= On_rs_view_load_end_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_char_load_event -= On_rs_char_load_event;
		}
	}

	void Awake()
	{
		// Returns before hooking events if scene initialization fails.
		if( BattleSword.Initialize(BattleSword.Scene.LoginEditorScene) == false )
			return;

		if( MonoSingleton<NetworkSession>.Verify() == true )
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_account_create_event += On_rs_account_create_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_login_event += On_rs_login_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_view_load_end_event += On_rs_view_load_end_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_char_load_event += On_rs_char_load_event;
		}
	}

	IEnumerator Start()
	{
		Destroy(AssetObject.FindGameObject("TitlePage"));

		string loginUIPath = "GUI/Login.prefab";

		Login = MonoSingleton<GuiFrame>.Instant.LoadComponent<GuiLogin>(loginUIPath, true);
		
		MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Clear();

		MonoSingleton<JukeBox>.Instant.PlayBgm("BGM_01", true);
		
		if( ScriptSingleton<DevelopData>.Instant.Type == DevelopData.Types.LoginFast ||
			ScriptSingleton<DevelopData>.Instant.Type == DevelopData.Types.LoginMobile )
		{
			// Waits one frame at a time until the login UI reports it is ready.
			while( Login.IsReady() == false )
				yield return null;

			Login.OnLogin(null);
		}
	}
	#endregion

	#region Network event handler
	public void On_rs_account_create_event(rs_account_create Protocol)
	{
		string errmsg = string.Empty;
		
		switch( Protocol.result )
		{
			// Known result codes become localization keys; any other code makes a text that is
			// passed to Get in the same way.
			case 1	:		errmsg = "50034";		break;
			case 2	/*COMMON_ERROR.COMMON_INVALID_ID*/ :			errmsg = "50028"; 		break;

			default: errmsg = "Unknown error" + Protocol.result.ToString();             break;
		}

		if( Login )
		{
			Login.ClearAccountInfo();
			Login.SetLogText( Localization.instance.Get(errmsg) );
		}
	}

	public void On_rs_login_event( rs_login Protocol )
	{
		// A login that ReceiveLogin rejects disconnects the session.
		if( MonoSingleton<NetworkProcess>.Instant.ReceiveLogin( Protocol ) == true )
		{
			if( Login != null )
			{
				Login.ClearAccountInfo();
				Login.SetLogText( Localization.instance.Get("50027") );	
			}
			
			Login.WriteAccountInfo();

			StartCoroutine(ReceiveCharacterInfo());
		}
		else
		{
			MonoSingleton<NetworkSession>.Instant.Disconnect();
		}
	}

	private void On_rs_view_load_end_event( rs_view_load_end Protocol )
	{
		switch( Protocol.view )
		{
			// Only view 1 leads on to the character load; other views are ignored.
			case 1:
				MonoSingleton<NetworkSession>.Instant.On_rq_char_load();
				break;
		}
	}
	
	private void On_rs_char_load_event( rs_char_load Protocol )
	{
		if( MonoSingleton<Tutorial>.Instant.Initialize() == true )
		{
			MonoSingleton<Tutorial>.Instant.LoadTable();
			
			// The current tutorial step is applied only when the account already has avatars.
			if( MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarDataCount() != 0 )
			{
				MonoSingleton<Tutorial>.Instant.ApplyCurrentStep();
			}
		}

		if( Login )
		{
			Login.ClearAccountInfo();
		}
		
		MonoSingleton<GuiFrame>.Instant.Clear();
		
		// A continuable battle goes to BattleContinueScene and OverCount goes to avatar select.
		// Otherwise an account with no avatars goes to avatar create and one with avatars goes to
		// avatar select.
		BattleMemory.ResultTypes resultType = MonoSingleton<BattleMemory>.Instant.Check();
		if( resultType == BattleMemory.ResultTypes.Continue )
		{
			MonoSingleton<BattleLogData>.Instant.Initialize();
			ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.BattleContinueScene);
		}
		else if( resultType == BattleMemory.ResultTypes.OverCount )
		{
			MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.AvatarSelectScene);
		}
		else
		{
			if( MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarDataCount() == 0 )
			{
				MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.AvatarCreateScene);
			}
			else
			{
				MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.AvatarSelectScene);
			}
		}
	}
	#endregion

	private IEnumerator ReceiveCharacterInfo()
	{
		Login.SetLogText(Localization.instance.Get("50027"));	

		// After half a second, view 1 is requested; its end event triggers the character load.
		yield return new WaitForSeconds(0.5f);

		MonoSingleton<NetworkSession>.Instant.On_rq_view_load( 1 );
		Login.SetLogText(Localization.instance.Get("50035"));	
		
		yield break;
	}
}
