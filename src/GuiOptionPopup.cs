/*
 * Runs the options popup. Tab checkboxes route to per-tab setup methods that read OptionData and
 * set checkbox, slider and button states. Checkbox, slider and button callbacks write each change
 * straight into OptionData and JukeBox as it happens. OK saves those values to prefs, while cancel
 * or close reloads prefs and reapplies them, undoing the live edits. Backup-key and auth responses
 * come back through NetworkSession events that are subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements GuiHungryAppAuthPopupManager so the auth popup opened from the etc tab can report its
/// close back to this popup.
/// </summary>
public class GuiOptionPopup : GuiPopupBehaviour, GuiHungryAppAuthPopupManager
{
    UICollection optionUI;
    /// <summary>
    /// Set only by OpenHungryAppAuthPupup; PushedHungryAppCloseButton destroys its game object.
    /// </summary>
    GuiHungryAppAuthPopup hungryAppCtrl;
	/// <summary>
	/// Collection for the device-change tab, looked up and cached on first use by GetDCCollection.
	/// </summary>
	UICollection dcUI;
	/// <summary>
	/// Keeps the password input listeners from being added again each time the device-change tab is
	/// shown.
	/// </summary>
	bool registerWatchInput = false;
    /// <summary>
    /// True when the set-password field holds at least 6 characters; the next switch does the same
    /// for the confirm field, and both must be true to enable the set-password button.
    /// </summary>
    bool setPasswordSwitch1 = false;
    bool setPasswordSwitch2 = false;

	void Awake()
	{
		optionUI = GetComponent<UICollection>();

        // Pairs with GuiPopupClose in OnDestroy.
        GuiPopupOpen();
    }

    void Start()
    {
        // event handler 
        if (MonoSingleton<NetworkSession>.Verify())
        {
            // If no NetworkSession exists yet, nothing is subscribed, and backup-key and auth
            // responses never reach this popup.
            MonoSingleton<NetworkSession>.Instant.Event.rs_create_backupkey_event += new NetworkEvent.__rs_create_backupkey(On_rs_create_backupkey);
            MonoSingleton<NetworkSession>.Instant.Event.rs_hungryapp_auth_check_event += new NetworkEvent.__rs_hungryapp_auth_check(On_rs_hungryApp_auth);
        }
    }

	void OnEnable()
	{
		// Each enable resets the tab selection to the game tab.
		if( optionUI != null && optionUI.Varify )
		{
			optionUI.GetUIComponent<UICheckbox>("Check_GameTab").isChecked = true;
		}
	}

    void OnDestroy()
    {
        GuiPopupClose();

        if (MonoSingleton<NetworkSession>.Verify())
        {
            // Removing with a new delegate works because delegates compare equal by target and
            // method.
            MonoSingleton<NetworkSession>.Instant.Event.rs_create_backupkey_event -= new NetworkEvent.__rs_create_backupkey(On_rs_create_backupkey);
            MonoSingleton<NetworkSession>.Instant.Event.rs_hungryapp_auth_check_event -= new NetworkEvent.__rs_hungryapp_auth_check(On_rs_hungryApp_auth);
        }
    }

    /// <summary>
    /// Cancel is handled like the close button: prefs are reloaded and the popup is destroyed, then
    /// true is returned.
    /// </summary>
    protected override bool GuiPopupCancel()
    {
        OnOptionClose();
        return true;
    }

	#region [ Option ] Ok & Close
	/// <summary>
	/// Edits made while the popup was open were already pushed into OptionData and JukeBox, so
	/// reloading prefs and applying them is what discards those edits.
	/// </summary>
	void OnOptionClose()
	{
		if( MonoSingleton<OptionData>.Verify() )
		{
			MonoSingleton<OptionData>.Instant.LoadPrefsValue();
			MonoSingleton<OptionData>.Instant.ApplyOption();
		}
		
		// Destroy takes effect at the end of the frame, so the sound below still plays.
		GameObject.Destroy(gameObject);

		MonoSingleton<JukeBox>.Instant.Play("UI_17",false);
	}

	/// <summary>
	/// Persists the live edits; the global push setting is taken from game option 5 at save time.
	/// </summary>
	void OnOptionOk()
	{
		if( MonoSingleton<OptionData>.Verify() )
		{
			MonoSingleton<OptionData>.Instant.SavePrefsValue();

			MonoSingleton<OptionData>.Instant.SetGlobalPush( MonoSingleton<OptionData>.Instant.GetGameOptionOther(5) );
		}
		
		GameObject.Destroy(gameObject);

		MonoSingleton<JukeBox>.Instant.Play("UI_17",false);
	}
	#endregion

	void OnOptonTab(UICheckbox checkbox)
	{
		// Only the newly checked tab reacts; the uncheck event of the previous tab is ignored, and
		// an unknown name does nothing.
		if( checkbox != null && checkbox.isChecked )
		{
			if( checkbox.name.Equals("ckb_GameTab") )
			{
				SetGameOptionTab();
				Debug.Log("Select GameTab");
			}
			else if( checkbox.name.Equals("ckb_SoundTab") )
			{
				SetSoundOptionTab();
				Debug.Log("Select SoundTab");
			}
			else if( checkbox.name.Equals("ckb_EtcTab") )
			{
				SetEtcOptionTab();
				Debug.Log("Select EtcTab");
			}
			else if (checkbox.name.Equals("ckb_DeviceChangeTab"))
			{
				SetDeviceChangeOption();
				Debug.Log("Select DeviceChangeTab");
			}
		}
	}	

	#region [ Game Option ]
	/// <summary>
	/// Refreshes every row of the game tab from OptionData. Rows are looked up by the names
	/// OptionList_1 up to the child count, so each index must have a matching child.
	/// </summary>
	void SetGameOptionTab()
	{
		GameObject um = optionUI.GetUIGameObject("Object_GameOption");

		if( um != null )
		{
			for( int i = 1; i <= um.transform.childCount; ++i )
			{
				Transform btnTransform = um.transform.FindChild( "OptionList_" + i );

				if( btnTransform.name.Equals("OptionList_1") )
				{
					string name = string.Empty;

					int quality = MonoSingleton<OptionData>.Instant.GetGameOptionGraphic();

					// Row 1 is the graphic quality radio group: 2 checks high, 1 checks middle,
					// and any other value checks low.
					if( quality == 2 )
					{
						name = "1.ckb_CheckHigh";
					}
					else if( quality == 1 )
					{
						name = "2.ckb_CheckMiddle";
					}
					else
					{
						name = "3.ckb_CheckLow";
					}

					btnTransform.FindChild( name ).GetComponent<UICheckbox>().isChecked = true;
				}
				else if (btnTransform.name.Equals("OptionList_7"))	// 리뷰중
				{
					// Row 7 is hidden when a session exists and AmorbreakerServerControl is false;
					// with no session, or with the flag set, it shows option 7.
					if (MonoSingleton<NetworkSession>.Verify() && !MonoSingleton<NetworkSession>.Instant.Data.AmorbreakerServerControl)
					{
						btnTransform.gameObject.SetActive(false);
					}
					else
					{
						var s = MonoSingleton<OptionData>.Instant.GetGameOptionOther( 7 );
						btnTransform.gameObject.SetActive(true);
						btnTransform.FindChild("ckb_CheckOn").GetComponent<UICheckbox>().isChecked = s;
						btnTransform.FindChild("ckb_CheckOff").GetComponent<UICheckbox>().isChecked = !s;
					}
				}
				else if( btnTransform.name.Equals( "OptionList_" + i ) )
				{
					// Every other row is an on/off pair; for row 3, ckb_CheckOn is checked when
					// GetGameOptionOther(3) is true and ckb_CheckOff otherwise.
					bool sw = MonoSingleton<OptionData>.Instant.GetGameOptionOther( i );

					btnTransform.FindChild("ckb_CheckOn").GetComponent<UICheckbox>().isChecked = sw;
					btnTransform.FindChild("ckb_CheckOff").GetComponent<UICheckbox>().isChecked = !sw;
				}
			}
		}
	}

	// Graphic 체크 액션
	void OnCheckGraphic(UICheckbox checkbox)
	{
		if( checkbox != null && checkbox.isChecked )
		{
			// Defaults to 0, so a checkbox with an unexpected name selects low quality.
			int quality = 0;

			if( checkbox.name.Equals("1.ckb_CheckHigh") )
			{
				quality = 2;
			}
			else if(  checkbox.name.Equals("2.ckb_CheckMiddle") )
			{
				quality = 1;
			}
			else if(  checkbox.name.Equals("3.ckb_CheckLow") )
			{
				quality = 0;
			}

			// Stored live; only OnOptionOk saves it to prefs.
			MonoSingleton<OptionData>.Instant.SetGameOptionGraphic( quality );

			Debug.Log(quality + " " + checkbox.name);
		}
	}

	// 그래픽을 제외한 다른 옵션 체크 액션
	void OnCheckAnotherGameOption(UICheckbox checkbox)
	{
		if( checkbox != null && checkbox.isChecked )
		{
			// The id comes from the parent row name: OptionList_6 splits into OptionList and 6,
			// giving 6. Parent rows must follow that pattern.
			int id = System.Convert.ToInt32( checkbox.transform.parent.name.Split('_')[1] );
			
			bool sw = false;
			
			if( checkbox.name.Equals("ckb_CheckOn") )
			{
				sw = true;
			}
			else if( checkbox.name.Equals("ckb_CheckOff") )
			{
				sw = false;
			}

			// Every id is stored; ids 2, 4, 6, 7 and 8 also apply the change right away through
			// their own setter.
			MonoSingleton<OptionData>.Instant.SetGameOptionOther( id, sw );

			if( id == 2 )
			{
				// 화면 끄지 않기
				MonoSingleton<OptionData>.Instant.ScreenSleepTimeOut( sw );
			}
			else if( id == 4 )
			{
				// 지역 푸시
				MonoSingleton<OptionData>.Instant.SetSwitchLocalPush( sw );
			}
			else if( id == 6 )
			{
				// 진동
				MonoSingleton<OptionData>.Instant.SetSwitchVibration( sw );
			}
			else if( id == 7)	// 리뷰중
			{
				// 앰버 브레이커 사용
				MonoSingleton<OptionData>.Instant.SetSwitchAmorBreak(sw);
			}
			else if( id == 8)	// 리뷰중
			{
				// 앰버 브레이커 8방향 사용
				MonoSingleton<OptionData>.Instant.SetSwitchAmorBreakDirectionShort(sw);
			}
			
			// 그 외 옵션(항목 일치여부 중요)
			Debug.Log(id + " " + checkbox.name);
		}
	}
	#endregion

	#region [ Sound Option ]
	/// <summary>
	/// Rows 1 and 2 map to BGM and effects, as in OnCheckSound and the slider handlers. Missing
	/// rows are skipped, and a muted row has its slider greyed out and locked.
	/// </summary>
	void SetSoundOptionTab()
	{
		GameObject um = optionUI.GetUIGameObject("Object_SoundOption");

		if( um != null )
		{
			for( int i = 1; i <= um.transform.childCount; ++i )
			{
				Transform btnTransform = um.transform.FindChild( "OptionList_" + i );

				if( btnTransform != null )
				{
					bool sw = MonoSingleton<OptionData>.Instant.GetSoundOptionMute( i );
					float sliderValue = MonoSingleton<OptionData>.Instant.GetSoundOptionVolume( i );

					btnTransform.FindChild("1.ckb_CheckMute").GetComponent<UICheckbox>().isChecked = sw;
					
					UISlider slider = btnTransform.FindChild( "2.sld_Amount_Progress" ).GetComponent<UISlider>();

					if( slider != null )
					{
						slider.sliderValue = sliderValue;
						
						ChangeSoundSliderColor( slider, !sw );
					}
				}
			}
		}
	}

	/// <summary>
	/// True restores white sprites and turns the collider on so the slider takes input. False greys
	/// the sprites and turns the collider off.
	/// </summary>
	void ChangeSoundSliderColor(UISlider slider, bool enable)
	{
		if(enable)
		{
			slider.collider.enabled = enable;
			
			UISprite foreground = slider.transform.FindChild("sld_AmountProgress_foreground ( Foreground )").GetComponent<UISprite>();
			UISprite thumb = slider.transform.FindChild("sld_AmountProgress_thumb ( Thumb )").GetComponent<UISprite>();
			
			foreground.color = new Color(1f, 1f, 1f);
			thumb.color = new Color(1f, 1f, 1f);
		}
		else
		{
			slider.collider.enabled = enable;
			
			UISprite foreground = slider.transform.FindChild("sld_AmountProgress_foreground ( Foreground )").GetComponent<UISprite>();
			UISprite thumb = slider.transform.FindChild("sld_AmountProgress_thumb ( Thumb )").GetComponent<UISprite>();
			
			foreground.color = new Color(0.286f, 0.286f, 0.286f);
			thumb.color = new Color(0.31f, 0.31f, 0.31f);
		}
	}
	
	// Sound Mute 체크 액션
	void OnCheckSound(UICheckbox checkbox)
	{
		// Unlike the other handlers, this one runs on both check and uncheck, since unchecking
		// mute must re-enable the slider.
		if( checkbox != null )
		{
			int id = System.Convert.ToInt32( checkbox.transform.parent.name.Split('_')[1] );

			GameObject um = optionUI.GetUIGameObject("Object_SoundOption");

			if( um != null )
			{
				Transform btnTransform = um.transform.FindChild( "OptionList_" + id );

				UISlider slider = btnTransform.FindChild( "2.sld_Amount_Progress" ).GetComponent<UISlider>();
				
				// A checked mute box disables the slider, and an unchecked one enables it.
				ChangeSoundSliderColor( slider , !checkbox.isChecked );
			
				MonoSingleton<OptionData>.Instant.SetSoundOptionMute( id, checkbox.isChecked );

				// Id 1 mutes BGM and id 2 mutes effects in JukeBox immediately.
				if( id == 1 )
				{
					MonoSingleton<JukeBox>.Instant.SetBgmMute( checkbox.isChecked );
				}
				else if( id == 2 )
				{
					MonoSingleton<JukeBox>.Instant.SetEffectMute( checkbox.isChecked );
				}
			}

			Debug.Log(id + " " + checkbox.name + " " + checkbox.isChecked );
		}
	}

	// BGM Amount 변경 액션
	void OnBGMSliderChange(float value)
	{
		// Applied live and stored under sound id 1, the BGM row.
		MonoSingleton<OptionData>.Instant.SetSoundOptionVolume( 1, value );
		MonoSingleton<JukeBox>.Instant.SetBgmVolume( value );
		Debug.Log("BGM : " + value);
	}

	// Effect Amount 변경 액션
	void OnEffectSliderChange(float value)
	{
		// Applied live and stored under sound id 2, the effects row.
		MonoSingleton<OptionData>.Instant.SetSoundOptionVolume( 2, value );
		MonoSingleton<JukeBox>.Instant.SetEffectVolume( value );
		Debug.Log("Effect : " + value);
	}
	#endregion

	#region [ Etc Option ]
	/// <summary>
	/// Fills the version label and sets button states. The Facebook logout button is enabled only
	/// while logged in, and the HungryApp button only while the account is not a HungryApp user.
	/// </summary>
	void SetEtcOptionTab()
	{
		GameObject um = optionUI.GetUIGameObject("Object_EtcOption");

		if( um != null )
		{
			um.transform.FindChild("OptionList_1/txt_VersionInfo").GetComponent<UILabel>().text = ScriptSingleton<PlayerSetting>.Instant.GetVersion();

			UIImageButton logoutButton = um.transform.FindChild("ibtn_LogoutFacebook").GetComponent<UIImageButton>();
			DisableButton( logoutButton, FacebookWrapApi.IsLogined );

            UIImageButton hungryButton = um.transform.FindChild("ibtn_HungryAuth").GetComponent<UIImageButton>();
            DisableButton(hungryButton, !MonoSingleton<NetworkSession>.Instant.Data.Account.IsHungryUser);
        }
	}

	void OnButtonEtc(GameObject target)
	{
		// Dispatches on the clicked object's name. Web links append the session's network
		// parameter to the configured address, and txt_GameOut does nothing.
		if( target.name.Equals("ibtn_BeginnerGuide") )
		{
			string url = ScriptSingleton<PlayerSetting>.Instant.GetBBSListAddress("faq") + MonoSingleton<NetworkSession>.Instant.Data.GetNetworkParameter();
			OpenWebViewStyle_1(url);
		}
		else if( target.name.Equals("ibtn_CustomerCenter") )
		{
			string url = ScriptSingleton<PlayerSetting>.Instant.GetBBSAddress("help") + MonoSingleton<NetworkSession>.Instant.Data.GetNetworkParameter();
			OpenWebViewStyle_1(url);
		}
		else if( target.name.Equals("ibtn_LogoutFacebook") )
		{
			OnClickFacebookLogout();
		}
		else if( target.name.Equals("ibtn_PublicCafe") )
		{
			string url = ScriptSingleton<PlayerSetting>.Instant.GetCafeAddress();
			OpenWebViewStyle_1(url);
		}
		else if( target.name.Equals("txt_GameOut") )
		{
			
		}
		else if( target.name.Equals("txt_Police") )
		{
			// Opens the access terms prefab in review mode.
			var accessTerms = MonoSingleton<GuiFrame>.Instant.LoadComponent<GuiAccessTerms>( "GUI/AccessTerms.prefab", false );

			accessTerms.transform.localPosition = new Vector3( 0f, 0f, -385f );
			accessTerms.OpenReviewMode();
			accessTerms.gameObject.AddComponent<UIAccumulatedDepth>().AdjustDepth(120);
		}
        else if (target.name.Equals("ibtn_HungryAuth"))
        {
            OpenHungryAppAuthPupup();
        }

        Debug.Log(target.name);
	}

	void OnClickFacebookLogout()
	{
        // Starts a timeout coroutine and the Facebook init together. Callbacks are given by method
        // name, so these strings must stay in step with InitTimerCallBack and
        // OnFacebookInitCallback.
        StartCoroutine(FacebookWrapApi.InitTimer("InitTimerCallBack"));

        FacebookWrapApi.Init(gameObject, "OnFacebookInitCallback");
	}

    void InitTimerCallBack(DLG_EVENT msg)
    {
        // On MESSAGE_OK the init is reset and the whole logout flow is retried after 0.1 s; other
        // results are ignored.
        switch (msg)
        {
            case DLG_EVENT.MESSAGE_OK:
                {
                    StartCoroutine(InitReTry());
                }
                break;
            default:
                {
                }
                break;
        }
    }

    IEnumerator InitReTry()
    {
        FacebookWrapApi.FacebookInitReset();
        yield return new WaitForSeconds(0.1f);
        OnClickFacebookLogout();
    }

    void OnFacebookInitCallback()
	{
		StartCoroutine( ShowLogoutDialog() );
	}

	IEnumerator ShowLogoutDialog()
	{
		// Waits briefly after init, then opens an OK/Cancel dialog whose answer comes back to
		// OnFacebookPopupCallback by name.
		yield return new WaitForSeconds(0.1f);

		MonoSingleton<MessageDlg>.Instant.OpneMessageDlg( gameObject, "OnFacebookPopupCallback", 
							Localization.instance.Get("10337"),
							Localization.instance.Get("10467"),
							MESSAGE_TYPE.TYPE_OK_CANCLE );
	}

	void OnFacebookPopupCallback( DLG_EVENT dlgEvent )
	{
		// Logout happens only on OK and only if init completed; the logout button is then disabled
		// to match the logged-out state.
		if( dlgEvent == DLG_EVENT.MESSAGE_OK )
		{
			if( FacebookWrapApi.IsInitComplete )
			{
				FacebookWrapApi.Logout();
				GameObject um = optionUI.GetUIGameObject("Object_EtcOption");

				if( um != null )
				{
					UIImageButton logoutButton = um.transform.FindChild("ibtn_LogoutFacebook").GetComponent<UIImageButton>();
					DisableButton( logoutButton, false );
				}
			}
		}
	}
	#endregion

    // 한게임 어뷰징 리더보드 인증 리스트관련 호출함수
    public void PushedHungryAppCloseButton()
    {
        // Called by the auth popup through the manager interface. It asks the server to re-check
        // auth so On_rs_hungryApp_auth can refresh the button, then destroys the popup, which must
        // have been opened by OpenHungryAppAuthPupup.
        MonoSingleton<NetworkSession>.Instant.On_rq_hungryapp_auth_check();

        GameObject.Destroy(hungryAppCtrl.gameObject);
    }

    void OpenHungryAppAuthPupup()
    {
        string path = "GUI/EventNoticePopup.prefab";
        GameObject clone = MonoSingleton<GuiFrame>.Instant.LoadGameObject(path, false);
        // The event notice prefab is reused: its own behaviour is removed and
        // GuiHungryAppAuthPopup is added in its place, with this popup as manager.
        GameObject.Destroy(clone.GetComponent<GuiEventNoticePopup>());

        hungryAppCtrl = clone.AddComponent<GuiHungryAppAuthPopup>();
        hungryAppCtrl.gameObject.transform.localPosition = new Vector3(0f, 0f, -631f);

        hungryAppCtrl.SetManager(this);
        hungryAppCtrl.SetActiveTitleLabel(false);
        hungryAppCtrl.Show(true);
    }

    void On_rs_hungryApp_auth(rs_hungryapp_auth_check Protocol)
    {
        // Reached through the auth-check event; the button stays enabled only while the account is
        // not a HungryApp user.
        GameObject um = optionUI.GetUIGameObject("Object_EtcOption");

        if (um != null)
        {
            UIImageButton hungryButton = um.transform.FindChild("ibtn_HungryAuth").GetComponent<UIImageButton>();
            DisableButton(hungryButton, !MonoSingleton<NetworkSession>.Instant.Data.Account.IsHungryUser);
        }
    }

    void OpenWebViewStyle_1(string url)
	{
		string path = "GUI/WebViewStyle_1.prefab";
		
		// The web view is parented to GuiFrame's anchor rather than to this popup.
		GameObject clone = AssetObject.CreateGameObject( path, MonoSingleton<GuiFrame>.Instant.Anchor.transform, Vector3.one );
		clone.transform.localPosition = new Vector3( 0f, 0f, -638f );
		
		var guiWebViewStyle = AssetObject.FindComponent<GuiWebViewStyle_1>( clone );
		guiWebViewStyle.Open( url );
	}

	#region [ Backup_Key Set]
	/// <summary>
	/// Looks up and caches the device-change collection on the first call; later calls return true
	/// without checking again. Returns false if the tab object or its UICollection is missing.
	/// </summary>
	bool GetDCCollection()
	{
		if (dcUI == null)
		{
			GameObject um = optionUI.GetUIGameObject("Object_DeviceChangeOption");

			if (um != null)
			{
				dcUI = um.GetComponent<UICollection>();
				return dcUI != null ? true : false;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Shows the stored backup key while it is still valid and placeholder text otherwise, then
	/// empties both password fields and disables the set button.
	/// </summary>
	void SetDeviceChangeOption()
	{
		if (GetDCCollection())
		{
			string backupkey = ScriptSingleton<PlayerSetting>.Instant.GetString("backupkey", string.Empty);

			// (시간초가 0일때 or 음수인 경우), 초기상태인 경우 or 시간 만료된 경우
			int backupkeyexpiretime = ScriptSingleton<PlayerSetting>.Instant.GetInt("backupkeyexpiretime",0);
			// Expiry is compared in seconds counted from 1970-01-01 09:00 on the local clock. With
			// the default expiry of 0 the elapsed count is already larger, so the placeholder
			// label shows.
			System.TimeSpan elapsed = System.DateTime.Now - new System.DateTime(1970, 1, 1, 9, 0, 0);
			if (elapsed.TotalSeconds < backupkeyexpiretime)
			{
				dcUI.SetLabel("Label_ID", backupkey);
			}
			else
			{
				dcUI.SetLabel("Label_ID", Localization.instance.Get("52036"));
			}

			// input control text 초기화, comment 보이기
			UIInputCustomMaxChar objInputCtrlSetpw = dcUI.GetUIComponent<UIInputCustomMaxChar>("Input_SetPassword");
			UIInputCustomMaxChar objInputCtrlPwConfirm = dcUI.GetUIComponent<UIInputCustomMaxChar>("Input_PasswordConfirm");
			// Listeners are added only once per popup, since this setup runs every time the tab is
			// selected.
			if (!registerWatchInput)
			{
				UIEventListener.Get(objInputCtrlSetpw.gameObject).onInput += WatchPasswordInput;
				UIEventListener.Get(objInputCtrlSetpw.gameObject).onSelect += SelectPasswordInput;
				UIEventListener.Get(objInputCtrlPwConfirm.gameObject).onSelect += SelectPasswordInput;
				UIEventListener.Get(objInputCtrlPwConfirm.gameObject).onInput += WatchPasswordInput;
                registerWatchInput = true;
			}
			objInputCtrlSetpw.text = objInputCtrlPwConfirm.text = string.Empty;
			ShowInputComment(objInputCtrlSetpw);
			ShowInputComment(objInputCtrlPwConfirm);

			// set password 버튼 disable
			DisableButton(dcUI.GetImageButton("Button_SetPassword"), false);
		}
	}

	/// <summary>
	/// When an empty field is selected its comment hides, and the comment returns on deselect; a
	/// field with text leaves the comment as it is.
	/// </summary>
	void SelectPasswordInput(GameObject go, bool sw)
	{
		// comment 보이기
		if (go.GetComponent<UIInputCustomMaxChar>().text.Length == 0)
		{
			go.transform.parent.FindChild("txt_comment").gameObject.SetActive(!sw);
		}
	}
	/// <summary>
	/// The set-password field is recognised by the name txt_Label_Password, and any other sender
	/// counts as the confirm field. Six or more characters sets that field's switch, so "abc12"
	/// gives false and "abc123" gives true.
	/// </summary>
	void WatchPasswordInput(GameObject go, string text)
	{
		// weak password switch 확인
		if (go.name.Equals("txt_Label_Password"))
		{
			if (go.GetComponent<UIInputCustomMaxChar>().text.Length >= 6)
			{
				setPasswordSwitch1 = true;
			}
			else
			{
				setPasswordSwitch1 = false;
			}
		}
		else
		{
			if (go.GetComponent<UIInputCustomMaxChar>().text.Length >= 6)
			{
				setPasswordSwitch2 = true;
			}
			else
			{
				setPasswordSwitch2 = false;
			}
		}

		// comment 보이기
		ShowInputComment(go.GetComponent<UIInputCustomMaxChar>());

		// 버튼 disable 확인
		CheckSetPasswordButtonActive();
	}
	/// <summary>
	/// Enables the button only when both fields have at least 6 characters, and clears any old
	/// warning on each keystroke.
	/// </summary>
	void CheckSetPasswordButtonActive()
	{
		if (GetDCCollection())
		{
			if (setPasswordSwitch1 && setPasswordSwitch2)
			{
				DisableButton(dcUI.GetImageButton("Button_SetPassword"), true);
			}
			else
			{
				DisableButton(dcUI.GetImageButton("Button_SetPassword"), false);
			}

			// warnning Label 삭제
			dcUI.SetLabel("Label_Warnning", string.Empty);
		}
	}

	/// <summary>
	/// The hint label next to the input is visible only while the input is empty.
	/// </summary>
	void ShowInputComment(UIInputCustomMaxChar inputControl)
	{
		bool comment;

		if (inputControl.text.Length > 0)
		{
			comment = false;
		}
		else
		{
			comment = true;
		}
		
		inputControl.transform.parent.FindChild("txt_comment").gameObject.SetActive(comment);
	}

	/// <summary>
	/// Matching fields lock the screen with UIBlind and send the password to the server, and
	/// On_rs_create_backupkey clears the blind. Mismatched fields only show a warning.
	/// </summary>
	void OnOptionSetPassword()
	{
		if (GetDCCollection())
		{
			UIInputCustomMaxChar uiInputCustomMaxChar_Password = dcUI.GetUIComponent<UIInputCustomMaxChar>("Input_SetPassword");
			UIInputCustomMaxChar uiInputCustomMaxChar_RetypePassword = dcUI.GetUIComponent<UIInputCustomMaxChar>("Input_PasswordConfirm");

			if (uiInputCustomMaxChar_Password.text == uiInputCustomMaxChar_RetypePassword.text)
			{
				MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();

				MonoSingleton<NetworkSession>.Instant.On_rq_create_backupkey(uiInputCustomMaxChar_Password.text);
				return;
			}
			else if (GetDCCollection())
			{
				dcUI.SetLabel("Label_Warnning", Localization.instance.Get("52037"));	// 패스워드 두 항목의 내용이 다릅니다.
			}
		}
	}

	void On_rs_create_backupkey(rs_create_backupkey Protocol)
	{
		// Cleared first so the screen unlocks whatever the result.
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();

		// backupkey 성공
		if (Protocol.backupkey != string.Empty)
		{
			// 디바이스 체인지 옵션에 컬렉션 출력내용 재배치
			if (GetDCCollection())
			{
				// On success the new key is shown, the fields are emptied, and the button is
				// disabled again.
				dcUI.SetLabel("Label_ID", Protocol.backupkey);

				UIInputCustomMaxChar uiInputCustomMaxChar_Password = dcUI.GetUIComponent<UIInputCustomMaxChar>("Input_SetPassword");
				UIInputCustomMaxChar uiInputCustomMaxChar_RetypePassword = dcUI.GetUIComponent<UIInputCustomMaxChar>("Input_PasswordConfirm");
                uiInputCustomMaxChar_Password.text = uiInputCustomMaxChar_RetypePassword.text = string.Empty;
				ShowInputComment(uiInputCustomMaxChar_Password);
				ShowInputComment(uiInputCustomMaxChar_RetypePassword);

				DisableButton(dcUI.GetImageButton("Button_SetPassword"), false);
			}

			// completed popup
			GameObject goComplete = MonoSingleton<GuiFrame>.Instant.LoadGameObject("GUI/Popup/DataPopup.prefab", true);
			// Parented to this popup's parent, so the completion popup is not destroyed along with
			// the options popup.
			goComplete.transform.parent = this.transform.parent;
			goComplete.transform.localPosition = new Vector3(0f, 0f, -500f);
			goComplete.transform.localScale = Vector3.one;
			goComplete.AddComponent<UIAccumulatedDepth>().AdjustDepth(500);
			goComplete.GetComponent<GuiDeviceChangeDataPopup>().ShowSetCompletePasswordPopup();
		}
		else if (GetDCCollection())
		{
			dcUI.SetLabel("Label_Warnning", Localization.instance.Get("52038"));	// 사용할 수 없는 패스워드 입니다.
		}
	}
	#endregion

	#region [ Utility ]
	/// <summary>
	/// sw is the enabled state despite the method name: true enables the button and its label
	/// colours, false disables them.
	/// </summary>
	void DisableButton( UIImageButton button, bool sw )
	{
		button.isEnabled = sw;
		
		UIButtonLabelColor buttonLabelColor = button.GetComponent<UIButtonLabelColor>();
		
		if( buttonLabelColor != null )
		{
			buttonLabelColor.OnDisableColorAll( sw );
		}
	}
	#endregion
}
