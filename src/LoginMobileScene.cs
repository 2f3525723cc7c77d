/*
 * Logs in with the stored ID and password as soon as the scene starts. A successful login moves on
 * to LoginUpdateScene. A successful account registration stores the new ID and password and calls
 * Start again to send the login once more.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginMobileScene : NormalSceneBehaviour
{
	void Awake()
	{
		if( BattleSword.Initialize(BattleSword.Scene.LoginMobileScene) == true && 
			MonoSingleton<NetworkSession>.Verify() == true )
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_login_event += Handlers_login_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_regist_account_event += Handlers_regist_account_event;
		}
	}

	void OnDestroy()
	{
		if( MonoSingleton<NetworkSession>.Verify() == true )
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_login_event -= Handlers_login_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_regist_account_event -= Handlers_regist_account_event;
		}
	}

	void Start()
	{
		List<sbyte> id = MonoSingleton<NetworkSession>.Instant.Data.GetID();
		List<sbyte> pw = MonoSingleton<NetworkSession>.Instant.Data.GetPW();
		
		MonoSingleton<NetworkSession>.Instant.On_rq_uid_login( id, pw );
	}

	#region Network Event Handler
	private void Handlers_login_event( rs_login Protocol )
	{
		// A login that ReceiveLogin rejects does nothing here.
		if( MonoSingleton<NetworkProcess>.Instant.ReceiveLogin(Protocol) == true )
		{
			ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.LoginUpdateScene);
		}
	}
	private void Handlers_regist_account_event( rs_regist_account Protocol )
	{
		// Only result 1 stores the new credentials and resends the login.
		if( Protocol.result == 1/*COMMON_ERROR.COMMON_OK*/ )
		{
			MonoSingleton<NetworkSession>.Instant.Data.SetID(Protocol.publicId);
			MonoSingleton<NetworkSession>.Instant.Data.SetPW(Protocol.privateId);
			
			Start();
		}
	}
	#endregion
}
