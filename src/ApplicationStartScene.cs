using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//==================================================================================================
/*!
	@brief	起動シーン
*/
//==================================================================================================
public sealed class ApplicationStartScene : NormalSceneBehaviour, GuiDialogBoxConfirmManager, GuiDialogBoxQuestionManager
{
	/// <summary>
	/// Set when the user chooses to retry after a failed check, and cleared by ReCheck once its 0.5
	/// s wait ends; while it is set, PushedDialogBoxQuestionCancel does not restart the
	/// application.
	/// </summary>
	private bool isReCheck;
	
	//==============================================================================================
	/*!
		@brief	Unity および実装特有の初期化（M0110@コーディング標準）
	*/
	//==============================================================================================
	void Awake()
	{
		// The service start and singleton setup happen only when Initialize returns true for this
		// scene; otherwise Awake does nothing more.
		if (BattleSword.Initialize(BattleSword.Scene.ApplicationStartScene))
		{
			// プラットフォームによる起動初期化
			NORDEVEXAndroidManager.Instance.StartService();
			
			// プロトタイプ生成
			MonoSingleton<GuiFrame>.Instant.Initialize();
			// Both dialogs below read their title, message and button text from PrologueData, so
			// it must be initialized before any check result can arrive.
			MonoSingleton<PrologueData>.Instant.Initialize();
		}
	}
	
	//==============================================================================================
	/*!
		@brief	起動画面を生成し、バージョンチェックを開始する
	*/
	//==============================================================================================
	void Start()
	{	
		// On a prologue run both the prologue and the title page are loaded, but the title page is
		// hidden so that only the prologue shows.
		if (BattleSword.IsPrologue())
		{
			// プロローグ
			GuiPrologue prologue = MonoSingleton<GuiFrame>.Instant.LoadComponent<GuiPrologue>("GUI/Prologue.prefab", false);
			if (prologue != null)
			{
				prologue.gameObject.SetActive(true);
				prologue.Initialize();
				// Initialize runs while the object is active. Afterwards the prologue stays
				// visible only in download mode, the same flag that later sends ChangeNextSceneEx
				// to the patch scene.
				prologue.gameObject.SetActive(ScriptSingleton<DevelopData>.Instant.IsDownload());
			}
		}
		
		// タイトルページ
		GuiTitlePage titlePage = MonoSingleton<GuiFrame>.Instant.LoadComponent<GuiTitlePage>("GUI/TitlePage.prefab", false);
		if (titlePage != null)
		{
			// Depth 400 for the title page and 410 for the progress bar place the bar above the
			// page; the bar starts hidden.
			titlePage.gameObject.AddComponent<UIAccumulatedDepth>().AdjustDepth(400);
			titlePage.gameObject.SetActive(!BattleSword.IsPrologue());
		}
		
		// プログレスバー
		GuiProgressBar progressBar = MonoSingleton<GuiFrame>.Instant.LoadComponent<GuiProgressBar>("GUI/ProgressBar.prefab", false);
		if (progressBar != null)
		{
			progressBar.gameObject.AddComponent<UIAccumulatedDepth>().AdjustDepth(410);
			progressBar.gameObject.SetActive(false);
		}
		
		// The network session must exist before the check coroutine, which reports every install
		// stage through it.
		MonoSingleton<NetworkSession>.Instant.InitializeNetwork(BattleSword.IsSimulation);
		MonoSingleton<NetworkSession>.Instant.NotifyStartInstall();
		
        StartCoroutine(StartCheckVersionAndPatchAddress());
	}
	
	//==============================================================================================
	/*!
		@brief	アプリバージョンのチェック。
	*/
	//==============================================================================================
    IEnumerator StartCheckVersionAndPatchAddress()
    {
        // Reports the check stage first, so every path through this coroutine starts from the same
        // progress state.
        MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.CHECK_APPUPDATE);

        bool appUpdate = false;

        // A null or empty address skips the whole request and goes straight to the next scene.
        string versionAndPatchAddress = ScriptSingleton<PlayerSetting>.Instant.GetVersionAndPatchAddress();

        if (!string.IsNullOrEmpty(versionAndPatchAddress))
        {
            string parameter = null;

            yield return new WaitForSeconds(0.1f);
           
            string isFirst = BattleSword.IsPrologue()  ? "T" : "F";
            string mailAddress = ScriptSingleton<PlayerSetting>.Instant.GetMailAddress();
            string phoneNumber = ScriptSingleton<PlayerSetting>.Instant.GetPhoneNumber();
            string version = ScriptSingleton<PlayerSetting>.Instant.GetVersion();

            // The values are appended unescaped. isfirst is T on a prologue run and F otherwise,
            // so an address A with version 1.2 becomes
            // A?email=…&phonenumber=…&isfirst=T&version=1.2.
            parameter = string.Format("?email={0}&phonenumber={1}&isfirst={2}&version={3}", mailAddress, phoneNumber, isFirst, version);
            versionAndPatchAddress += parameter;
		
            WWW www = new WWW(versionAndPatchAddress);
            // Yielding the WWW object suspends the coroutine until the request has finished.
            yield return www;

            // Only a transport error leads to the retry dialog; a successful but empty reply
            // leaves appUpdate false and proceeds to the next scene.
            if (string.IsNullOrEmpty(www.error))
            {
                if (!string.IsNullOrEmpty(www.text))
                {
                    appUpdate = CheckVersionAndPatchAddress(www.text);
                }

                if (appUpdate)
                {
                    MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.PROMPT_APPUPDATE);
                    // This path never reaches the next scene; the update dialog ends in
                    // PushedDialogBoxConfirm, which restarts the application.
                    StartCoroutine(ShowAppUpdateMessageBox());
                }
                else
                {
                    ChangeNextScene();
                }

            }
            else
            {
                MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.ERROR_VERSIONINFO);
                // Choosing OK in this dialog runs the coroutine again through ReCheck, so the
                // check can repeat several times within one scene.
                StartCoroutine(ShowDeviceErrorMessageBox());
            }
        }
        else
        {
            ChangeNextScene();
        }
	}

	//==============================================================================================
    /*!
		@brief	アプリバージョンとパッチアドレスの取得
	*/  
	//==============================================================================================
    private bool CheckVersionAndPatchAddress(string wwwText)
    {
        
        // Returns true when the server reports a higher major version, or an equal major with a
        // higher build number. Otherwise it stores any patch address it finds and returns false.
        // The reply is read as "major.build|patchAddress", with any characters before the first
        // digit ignored.
        string newVersionAndPatchAddress = null;

        // Searches for the first numeric character; char.IsNumber also accepts non-ASCII digits.
        // With no digit the string stays null, and the method returns false without storing
        // anything.
        for (int ii = 0; ii < wwwText.Length; ii++)
        {
            char chr = wwwText[ii];
            if (char.IsNumber(chr))
            {
                char[] chars = wwwText.ToCharArray();
                // Keeps everything from that first digit to the end of the reply.
                newVersionAndPatchAddress = new string(chars, ii, chars.Length - ii);
                break;
            }
        }
        if (!string.IsNullOrEmpty(newVersionAndPatchAddress))
        {
            // For example, with a local version 2.3, the reply "v2.5|addr" drops the "v" and
            // splits into "2.5" and "addr". The majors are equal and build 5 is greater than 3, so
            // the method returns true and "addr" is not stored.
            string[] spilitedPatchAddress = newVersionAndPatchAddress.Split(new[] { "|" }, System.StringSplitOptions.None);

            if (spilitedPatchAddress.Length > 0)
            {
                string[] spilitedVersion = spilitedPatchAddress[0].Split(new[] { "." }, System.StringSplitOptions.None);
                if (spilitedVersion.Length > 0)
                {
                    // A part that is not a number, for example "2a" or an empty part in "2..3",
                    // reads as 0.
                    int majorVersion;
                    int.TryParse(spilitedVersion[0], out majorVersion);
                    // A higher major wins whatever the build part holds, so "3.0|addr" against a
                    // local 2.9 reports an update.
                    if (majorVersion > ScriptSingleton<PlayerSetting>.Instant.MajorVersion)
                    {
                        return true;
                    }
                    else if(majorVersion == ScriptSingleton<PlayerSetting>.Instant.MajorVersion && spilitedVersion.Length > 1)
                    {
                        int buildVersion;
                        int.TryParse(spilitedVersion[1], out buildVersion);

                        if (buildVersion > ScriptSingleton<PlayerSetting>.Instant.BuildVersion)
                        {
                            return true;
                        }

                    }
                }
            }
            // Reached only when no update is reported, so a reply that asks for an update never
            // stores its patch address here. StringSplitOptions.None keeps an empty part such as
            // the one in "2.3|", and this check skips it.
            if (spilitedPatchAddress.Length > 1 && !string.IsNullOrEmpty(spilitedPatchAddress[1]))
            {
                ScriptSingleton<PlayerSetting>.Instant.SetPatchAddress(spilitedPatchAddress[1]);
            }
            
        }

        return false;
    }

    //==============================================================================================
	/*!
		@brief	パブリックマーケットへ走らせるためのダイアログを表示
	*/
    //==============================================================================================
    IEnumerator ShowAppUpdateMessageBox()
    {
        // The dialog appears 0.5 s after the check finishes.
        yield return new WaitForSeconds(0.5f);
        
        string title = MonoSingleton<PrologueData>.Instant.GetData("10300");
        string message = MonoSingleton<PrologueData>.Instant.GetData("10301");
        string ok = MonoSingleton<PrologueData>.Instant.OkLabel;

        // Passing this makes the scene the confirm manager; its PushedDialogBoxConfirm handles the
        // OK button.
        MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxConfirm(this, title, message, ok); 

    }
	//==============================================================================================
	/*!
		@brief	再確認要求のダイアログを表示
	*/
	//==============================================================================================
    IEnumerator ShowDeviceErrorMessageBox()
    {
        // Same 0.5 s delay as the update dialog.
        yield return new WaitForSeconds(0.5f);

        string title = MonoSingleton<PrologueData>.Instant.GetData("10302");
        string message = MonoSingleton<PrologueData>.Instant.GetData("10303");
        string ok = MonoSingleton<PrologueData>.Instant.OkLabel;
        string cancel = MonoSingleton<PrologueData>.Instant.GetData("10001");

        // A question dialog with OK and cancel; the answers come back through
        // PushedDialogBoxQuestion and PushedDialogBoxQuestionCancel.
        MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxQuestion(this, title, message, ok, cancel); 
    }

	//==============================================================================================
	/*!
		@brief	OKボタンが押されて時の処理。マーケットからDLして起動。
	*/
	//==============================================================================================
    public void PushedDialogBoxConfirm()
    {
        // Reports the store step and opens a store page only on Android and only for the two store
        // types handled here. It then restarts in every case, so other platforms and store types
        // simply restart.
        MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.ERROR_GOTO_APPSTORE);

        if (Application.platform == RuntimePlatform.Android)
        {
            if (ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.GooglePlay)
            {
                Application.OpenURL("market://details?id=YOUR_PACKAGE_NAME");
            }
            else if (ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.TStore)
            {
                Application.OpenURL("http://tsto.re/YOUR_TSTORE_PRODUCT_ID");
            }
        }

		BattleSword.ReStart();
    }
	//==============================================================================================
	/*!
		@brief	アンドロイドのハードウェアバックボタンが押された時の処理。
	*/
	//==============================================================================================
    public override bool IsPushedAndroidBackButton()
    {
		// Returning true marks the back button as handled after ReStart has been called.
		BattleSword.ReStart();
		return true;
    }
	//==============================================================================================
	/*!
		@brief	サーバ確認のyesボタンが押された時。
	*/
	//==============================================================================================
    public override void PushedDialogBoxQuestion(bool ok)
    {
        // OK marks a recheck as pending and runs the version check again after a delay; any other
        // answer restarts.
        if (ok)
        {
            isReCheck = true;
            StartCoroutine(ReCheck());
        }
        else
        {
			BattleSword.ReStart();
        }
    }
    //==============================================================================================
	/*!
		@brief	サーバ確認のnoボタンが押された時
	*/
	//==============================================================================================
    public override void PushedDialogBoxQuestionCancel()
    {
        // A cancel that arrives while a recheck is pending is ignored, so an OK followed by a
        // cancel within the 0.5 s wait does not restart.
        if (!isReCheck)
        {
			BattleSword.ReStart();
        }
    }

	//==============================================================================================
	/*!
		@brief	Nextボタンを押した後にバージョンチェックからやり直す
	*/
	//==============================================================================================
    IEnumerator ReCheck()
    {
        yield return new WaitForSeconds(0.5f);

        // The flag is cleared before the new check starts, so a cancel in a later error dialog
        // restarts as usual.
        isReCheck = false;
        
		StartCoroutine(StartCheckVersionAndPatchAddress());
    }

	//==============================================================================================
	/*!
		@brief	チェック終了後次のシーンへ切り替える
	*/
	//==============================================================================================
    private void ChangeNextScene()
    {
		// Hands the switch to ChangeNextSceneEx, which waits for the end of the current frame.
		StartCoroutine(ChangeNextSceneEx());	
    }
	//==============================================================================================
	/*!
		@brief	１フレーム分まった後次のシーンへ切り替える
	*/
	//==============================================================================================
	IEnumerator ChangeNextSceneEx()
	{
		yield return new WaitForEndOfFrame();

        // Download mode goes to the patch scene; otherwise the load scene.
        if (ScriptSingleton<DevelopData>.Instant.IsDownload())
		{
			ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.ApplicationPatchScene);
		}
		else
		{
			ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.ApplicationLoadScene);
		}
	}
}
