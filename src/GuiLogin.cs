/*
 * Runs the login screen. It restores the saved ID and PW into the input fields, validates them on
 * login or account creation, and starts a connection whose outcome arrives through
 * NetworkConnected. A successful connection sends the login request with the ID and PW captured
 * when the button was pressed. A failed one stops the wait indicator, unlocks the blind and shows
 * an error. Status messages go to LogText and are cleared three seconds later. Network events are
 * registered in Awake and unregistered in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class GuiLogin : NetworkBehaviour
{
	/// <summary>
	/// Assigned only in Start. Methods guarded by if (Collection) do nothing before then, and
	/// IsReady reports whether Start has run.
	/// </summary>
	private UICollection Collection;
	
	private string ID = string.Empty;
	private string PW = string.Empty;

	private void Awake()
	{
		RegisterNetworkEvent();
	}//Awake

	private void Start()
	{
		Collection = gameObject.GetComponent<UICollection>();
		
		// Persisted values are read with empty-string defaults.
		ID = ScriptSingleton<PlayerSetting>.Instant.GetString("Login_ID", string.Empty);
		PW = ScriptSingleton<PlayerSetting>.Instant.GetString("Login_PW", string.Empty);
		
		Collection.GetUIComponent<UIInput>("ID").text = ID;
		Collection.GetUIComponent<UIInput>("PW").text = PW;
		
		SetActiveNotice( false );
	}//Start

	private void OnDestroy()
	{
		UnregisterNetworkEvent();
		
		StopCoroutine("ClearLogText");
	}//OnDestroy

	public void WriteAccountInfo()
	{
		ScriptSingleton<PlayerSetting>.Instant.SetString("Login_ID", ID);
		ScriptSingleton<PlayerSetting>.Instant.SetString("Login_PW", PW);
	}//WriteAccountInfo

	public void SetLogText( string Text )
	{
		if( Collection )
		{
			Collection.GetUIComponent<UILabel>("LogText").text = Text;
		}
		
		// Only a non-empty message schedules clearing, so the clearing call itself starts no
		// further coroutine.
		if( Text != string.Empty )
		{
			StartCoroutine(ClearLogText());
		}
	}//SetLogText

	public void SetActiveNotice( bool Active )
	{
		if( Collection )
		{
			Collection.GetUIGameObject("Notice").SetActive(Active);
		}
	}//SetActiveNotice

	public void SetNoticeText( string Text )
	{
		if( Collection )
		{
			Collection.GetUIComponent<UILabel>("NoticeText").text = Text;
		}
	}//SetNoticeText

	public bool IsReady()
	{
		return Collection != null;
	}//IsReady

	
	public void OnLogin( GameObject ButtonObject )
	{
		if( Collection ) {
			ID = Collection.GetUIComponent<UIInput>("ID").text;
			PW = Collection.GetUIComponent<UIInput>("PW").text;
		}
		
		if(!CheckLoginInfo(ID, PW)){
			return;
		}
		
		// An ID different from the stored Login_ID sets Switch_ID; the stored ID itself is updated
		// only by WriteAccountInfo.
		if( !ID.Equals( ScriptSingleton<PlayerSetting>.Instant.GetString("Login_ID", string.Empty) ) ){
			ScriptSingleton<PlayerSetting>.Instant.SetBool("Switch_ID", true);
		}

		// The login request is not sent here. NetworkConnected sends it once the connection
		// succeeds, using these ID and PW fields.
		MonoSingleton<NetworkSession>.Instant.ConnectNormalMode();
		SetLogText( Localization.instance.Get("50029") );
	}//OnLogin

	private void OnCreateAccount( GameObject ButtonObject )
	{
		if( Collection ) {
			ID = Collection.GetUIComponent<UIInput>("ID").text;
			PW = Collection.GetUIComponent<UIInput>("PW").text;
		}
		
		// Account creation checks the ID for wrong characters before the empty checks, so that
		// message takes precedence.
		if( GlobalUtility.ContainsWrongChar(ID) ){
			SetLogText( Localization.instance.Get("50039") );
			return;
		}
		
		if(!CheckLoginInfo(ID, PW)){
			return;
		}

		MonoSingleton<NetworkSession>.Instant.On_rq_account_create( ID, PW );
	}//OnCreateAccount

	private bool CheckLoginInfo( string ID, string PW )
	{
		bool result = true;
		
		// The ID is checked first, so only one message appears even when both fields are empty.
		if(ID == string.Empty){
			SetLogText( Localization.instance.Get("50032") );
			result = false;
		}else if(PW == string.Empty){
			SetLogText( Localization.instance.Get("50033") );
			result = false;
		}
		
		return result;
	}//CheckLoginInfo

	public void ClearAccountInfo()
	{
		// Uses Collection without a guard, so it expects Start to have run.
		Collection.GetUIComponent<UIInput>("ID").text = string.Empty;
		Collection.GetUIComponent<UIInput>("PW").text = string.Empty;
	}//ClearAccountInfo

	private IEnumerator ClearLogText()
	{
		yield return new WaitForSeconds(3);
		SetLogText( string.Empty );
	}//ClearLogText

	protected override void NetworkConnected( bool connected )
	{
		if( connected ) {
			MonoSingleton<NetworkSession>.Instant.On_rq_login(ID, PW);
		}
		else {
			MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Stop(this);
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();

			SetLogText( Localization.instance.Get("10099") );
		}
	}
}
