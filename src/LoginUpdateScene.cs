/*
 * Loads the account data after login. Start requests view 1, and when that view finishes loading,
 * the characters are requested. The character reply sets up the tutorial, checks the battle memory
 * and avatar count to choose the next scene, then turns the disconnect button back on.
 */
using UnityEngine;

public class LoginUpdateScene : NormalSceneBehaviour
{
	void Awake()
	{
		if( BattleSword.Initialize(BattleSword.Scene.LoginUpdateScene) == true &&
			MonoSingleton<NetworkSession>.Verify() == true )
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_char_load_event += Handlers_char_load_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_view_load_event += Handlers_view_load_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_view_load_end_event += Handlers_view_load_end_event;
		}
	}

	void OnDestroy()
	{
		if( MonoSingleton<NetworkSession>.Verify() == true )
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_char_load_event -= Handlers_char_load_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_view_load_event -= Handlers_view_load_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_view_load_end_event -= Handlers_view_load_end_event;
		}
	}

	void Start()
	{
		MonoSingleton<NetworkSession>.Instant.On_rq_view_load(1);

		string wait_message = Localization.instance.Get("50035");	//업데이트 중
	}

	#region Network Event Handler
	private void Handlers_view_load_event( rs_view_load Protocol )
	{
	}
	private void Handlers_view_load_end_event( rs_view_load_end Protocol )
	{
		// Other view numbers do not request the characters, so the flow stops there.
		if( Protocol.view == 1 )
		{
			MonoSingleton<NetworkSession>.Instant.On_rq_char_load();
		}
		else
		{
			string text = string.Format("receive wrong view load({0})", Protocol.view);
		}
	}
	private void Handlers_char_load_event( rs_char_load Protocol )
	{
		// Tutorial
		if( MonoSingleton<Tutorial>.Instant.Initialize() == true )
		{
			MonoSingleton<Tutorial>.Instant.LoadTable();

			// The current tutorial step is applied only when the account already has avatars.
			if( MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarDataCount() != 0 )
			{
				MonoSingleton<Tutorial>.Instant.ApplyCurrentStep();
			}
		}
		
		// 배틀로그 체크
		BattleMemory.ResultTypes resultType = MonoSingleton<BattleMemory>.Instant.Check();
		// A continuable battle goes to BattleContinueScene; otherwise the avatar count chooses
		// between avatar create and avatar select.
		if( resultType == BattleMemory.ResultTypes.Continue )
		{
			MonoSingleton<BattleLogData>.Instant.Initialize();
			ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.BattleContinueScene);
		}
		else
		{
			if( resultType == BattleMemory.ResultTypes.OverCount )
			{
				ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.AvatarSelectScene);
			}
			
			if( MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarDataCount() == 0 )
			{
				ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.AvatarCreateScene);
			}
			else
			{
				ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.AvatarSelectScene);
			}
		}

		// Runs after any branch, turning back on the button that LoginBeginScene turned off.
		DisconnectButton.Active = true;
	}
	#endregion
}
