using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameDataEditor;
#if UNITY_ANDROID
using SdkGLOD;
#endif

public sealed class ApplicationPatchScene : NormalSceneBehaviour, GuiAccessTermManager, GuiTitlePageManager, ResourceLoaderManager, PatchSystemManager
{
    private bool isStartCheckPath = false;

    private bool isTouchMe         = false;
    private bool isFinish          = false;
    private int  beforeCount       = 0;
    
    private int    termAbVersion   = 0;
    private int    policyAbVersion = 0;

    private GuiPrologue     guiPrologue     = null;
    private GuiTitlePage    guiTitlePage    = null;
    private GuiProgressBar  guiProgressBar  = null;
    private GameObject      messageBox      = null;

    private int beforeCrcCount = 0;
    // **************************************************************
    #region  FirstStep (Init)
    // **************************************************************
    private bool isShowPatchFailBox = true;
    
    private void Awake()
    {
        if (BattleSword.Initialize(BattleSword.Scene.ApplicationPatchScene))
        {
            if (MonoSingleton<GuiFrame>.Verify())
            {
                MonoSingleton<GuiFrame>.Instant.Camera.eventScreenTouch +=
                    new UICamera.OnScreenTouch(OnScreenClick);
            }

            // Keep the screen from going to sleep
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // 패치 파일의 CRC를 필요할때마다 검사하기 위한 패치 시스템에 CRC call back 함수 등록
            MonoSingleton<PatchSystem>.Instant.eventCrc += new PatchSystem.CrcAction(CrcAction);
            MonoSingleton<PatchSystem>.Instant.SetManager(this);
        }
    }

    private void OnDestroy()
    {
        if (MonoSingleton<GuiFrame>.Verify())
        {
            MonoSingleton<GuiFrame>.Instant.Camera.eventScreenTouch -= 
                new UICamera.OnScreenTouch(OnScreenClick);

            MonoSingleton<GuiFrame>.Instant.Clear();
        }

        MonoSingleton<PatchSystem>.Instant.eventCrc -= new PatchSystem.CrcAction(CrcAction);
    }
    #endregion


    // **************************************************************
    #region  SecondStep (First)
    // **************************************************************
    private void Start()
    {
        // Create Prologue ( GUI )
        GameObject prologueObj = MonoSingleton<GuiFrame>.Instant.FindGameObject("Prologue");
        if (prologueObj != null)
        {
            guiPrologue = AssetObject.FindComponent<GuiPrologue>(prologueObj);
            guiPrologue.SetMessageFunction(gameObject, "OnClickFinishButton");
        }
        
        // Create TitlePage ( GUI )
        GameObject titlePageObj = MonoSingleton<GuiFrame>.Instant.FindGameObject("TitlePage");
        if (titlePageObj != null)
        {
            guiTitlePage = AssetObject.FindComponent<GuiTitlePage>(titlePageObj);
            guiTitlePage.SetManager(this);
        }
        
        // Create PatchPage ( GUI )
        GameObject patchPageObj = MonoSingleton<GuiFrame>.Instant.FindGameObject("ProgressBar");
        if (patchPageObj != null)
        {
            guiProgressBar = AssetObject.FindComponent<GuiProgressBar>(patchPageObj);
        }
        
        // deactivation routine
        enabled = false;
        // Check server state
        StartCoroutine(Step1_CheckServer());
    }
    // ------------------------------------------------------------ 
    private IEnumerator Step1_CheckServer()
    {
        MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.INSTALL_STEP1);

        string checkAddress = ScriptSingleton<PlayerSetting>.Instant.GetCheckPageAddress();

        // If there is no server address (PC only)
        if (string.IsNullOrEmpty(checkAddress))
        {
            Step2_CheckPatchOrShowPrologue();
        }
        else
        {
            WWW www = new WWW(checkAddress);
            yield return www;

            // Connection
            if (string.IsNullOrEmpty(www.error))
            {
                // Maintenance off
                if (www.text.Contains("off") || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    Step2_CheckPatchOrShowPrologue();   
                }
                else
                {
                    MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.ERROR_MAINTENANCE);
                    
                    // In Maintenance
                    StartCoroutine(OpenMessageBox(
                        CallBackMaintance,
                        string.Empty,
                        MonoSingleton<PrologueData>.Instant.MaintanceText,
                        MonoSingleton<PrologueData>.Instant.OkLabel,
                        0f));
                }
            }
            else
            {
                MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.ERROR_PATCH_CONNECTION);
                
                // Connection Error
                StartCoroutine(OpenMessageBox(
                    CallBackConnectError,
                    string.Empty,
                    MonoSingleton<PrologueData>.Instant.WebCheckFailText,
                    MonoSingleton<PrologueData>.Instant.OkLabel,
                    0f));
            }
        }
    }
    // ------------------------------------------------------------
    private void Step2_CheckPatchOrShowPrologue()
    {
        MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.INSTALL_STEP2);

        // Prologue
        if (BattleSword.IsPrologue())
        {
            MonoSingleton<PrologueData>.Instant.LoadText();
            MonoSingleton<PrologueData>.Instant.LoadSound();

            // Use asset bundle (Show the data downloaded popup)
            if (ScriptSingleton<AssetFiles>.Instant.UseAssetBundle)
            {
                // Download notice PopUp
                StartCoroutine(OpenMessageBox(
                    CallBackDownloadNotice,
                    MonoSingleton<PrologueData>.Instant.DownloadNoticeTitle,
                    MonoSingleton<PrologueData>.Instant.DownloadNotice,
                    MonoSingleton<PrologueData>.Instant.OkLabel,
                    0f));
            }
            // If you do not have an asset bundle, just go straight to the big start
        
            else
            {
                Step3_ShowPrologue();
            }
        }
        // No Prologue
        else
        {
            // Use Asset Bundle
            if (ScriptSingleton<AssetFiles>.Instant.UseAssetBundle)
            {
                Step4_CheckPatch();
            }
            // If you do not have an asset bundle, just go straight to the big start
            else
            {
                // ( GUI ) Patch page initialization (BarColor.Svn)
                guiProgressBar.Initialize();

                // ( GUI ) title activation
                guiTitlePage.gameObject.SetActive(true);
                
                Step6_CheckPolicy();
            }
        }
    }
    // ------------------------------------------------------------ 

    // ------------------------------------------------------------ 
    private void Step3_ShowPrologue()
    {
        MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.INSTALL_STEP3);
                
        // Creating a prologue
        if (guiPrologue != null)
        {
            // Activate prologue
            guiPrologue.gameObject.SetActive(true);

            // Prologue sound playback
            MonoSingleton<PrologueData>.Instant.PlayMusic();

            // Prologue progress routine (touches until one of the doors is closed)
            guiPrologue.ShowPrologueStep();

            // Patch routine
            if (ScriptSingleton<AssetFiles>.Instant.UseAssetBundle)
            {
                Step4_CheckPatch();
            }
            else
            {
                // Patch page initialization (BarColor.Svn)
                guiProgressBar.Initialize();
            }
        }
    }
    // ------------------------------------------------------------
    private void Step4_CheckPatch()
    {
        isStartCheckPath = true;
        StartCoroutine(StartCheckPatch());
    }

    private IEnumerator StartCheckPatch()
    {
        MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.INSTALL_STEP4);

        if (guiProgressBar != null)
        {
            guiProgressBar.gameObject.SetActive(true);

            // Initialize
            guiProgressBar.Initialize();

            // Patch the download list by giving the ios address
            MonoSingleton<PatchSystem>.Instant.SetAddress(ScriptSingleton<PlayerSetting>.Instant.GetPatchAddress(), Application.platform);

            while (MonoSingleton<PatchSystem>.Instant.IsDownloadReady() == false)
            {
                yield return null;
            }

            // 패치 리스트 다운 완료
            if (BattleSword.IsPrologue())
            {
                guiProgressBar.InitSlider(0, MonoSingleton<PatchSystem>.Instant.GetTotalPatchListCount());
            }
            else
            {
                // Displays bar is on how many will be update downloaded
                int needCount = MonoSingleton<PatchSystem>.Instant.GetNeedPatchCount();
                needCount = needCount > 0 ? needCount : 1;

                guiProgressBar.InitSlider(0, needCount);
            }

            yield return new WaitForSeconds(0.5f);

            if (BattleSword.IsPrologue())
            {
                StartCoroutine(CheckDeviceCapacity());
            }
            else
            {
                CheckDownloadMessage();
            }
        }
    }

    private IEnumerator CheckDeviceCapacity()
    {
        long downloadSize = MonoSingleton<PatchSystem>.Instant.GetTotalDownloadFileSize() * 4L
                                                                                          + 50000000L;

        // Look at the capacity for download update files
        NORDEVEXAndroidManager.Instance.UpdateDeviceCapacity();
        ScriptSingleton<PlayerSetting>.Instant.SetDownloadSize(MonoSingleton<PatchSystem>.Instant.GetTotalDownloadFileSize());

        yield return new WaitForSeconds(0.5f);
        
        DeviceCapacity capacity = ScriptSingleton<PlayerSetting>.Instant.GetDeviceCapacity();

        if (downloadSize > capacity.externalFree)
        {
            // Localization
            string message = MonoSingleton<PrologueData>.Instant.GetData("10304");

            MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.ERROR_DISKCAPACITY);

            // No expanded external memory capacity
            StartCoroutine(OpenMessageBox(
                    CallCapacityQuestion,
                    string.Empty,
                    message,
                    MonoSingleton<PrologueData>.Instant.OkLabel,
                    MonoSingleton<PrologueData>.Instant.GetData("10001"),
                    0f));
        }
        else
        {
            CheckDownloadMessage();
        }
        yield return null;
    }

    private void CheckDownloadMessage()
    {
        ScriptSingleton<PlayerSetting>.Instant.SetDownloadSize(MonoSingleton<PatchSystem>.Instant.GetTotalDownloadFileSize());

        if (!BattleSword.IsPrologue() && MonoSingleton<PatchSystem>.Instant.GetTotalDownloadFileSize() >= 50 * 1024 * 1024) // 50M
        {
            StartCoroutine(OpenMessageBox(
                CallDownloadQuestion,
                string.Empty,
                MonoSingleton<PrologueData>.Instant.GetData("10014"),
                MonoSingleton<PrologueData>.Instant.OkLabel,
                MonoSingleton<PrologueData>.Instant.GetData("10001"),
                0f));
        }
        else
        {
            Step5_StartPatch();
        }
    }
    // ------------------------------------------------------------
    public void PatchFail()
    {
        if (isStartCheckPath)
        {
            if (isShowPatchFailBox)
            {
                isShowPatchFailBox = false;

                // Log of errors to see a data pass
                string debugString = MonoSingleton<PatchSystem>.Instant.GetPatchErrorLog();
                if (guiProgressBar != null)
                {
                    guiProgressBar.SetDebug(debugString);
                }

                MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.ERROR_PROMPT_PATCHRETRY);

                StartCoroutine(OpenMessageBox(
                    CallPatchRestart,
                    MonoSingleton<PrologueData>.Instant.GetData("10012"),
                    MonoSingleton<PrologueData>.Instant.GetData("10013"),
                    MonoSingleton<PrologueData>.Instant.OkLabel,
                    MonoSingleton<PrologueData>.Instant.GetData("10001"),
                    0f));
            }
        }
        else
        {
            // Retry
            MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.ERROR_PATCH_RETRY);

            enabled = true;
            isShowPatchFailBox = true;
            MonoSingleton<PatchSystem>.Instant.RetryPatch();
        }
    }

    // ------------------------------------------------------------
    private void Step5_StartPatch()
    {
        MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.INSTALL_STEP5);
        enabled = true;
        MonoSingleton<PatchSystem>.Instant.StartPatch();
    }
    #endregion


    // **************************************************************
    #region  ThirdStep (Patch)
    // **************************************************************
    private void Update()
    {
        // Check end of patch routine
        if (MonoSingleton<PatchSystem>.Instant.isPatchCompleted())
        {
            // Success
            if (MonoSingleton<PatchSystem>.Instant.isPatchSuccess())
            {
                // Pass the prologue (click a finish button events coming guy)
                if (BattleSword.IsPrologue() && guiPrologue.EndPrologue())
                {
                    // Title page activation
                    guiTitlePage.gameObject.SetActive(true);
                    
                    // End of prologue
                    guiPrologue.gameObject.SetActive(false);
                    
                    MonoSingleton<PrologueData>.Instant.StopMusic();

                    // Since it is not prologue
                    BattleSword.SetPrologue(false);
                }
                
                Step6_CheckPolicy();
            }
            // Fail
            else
            {
                PatchFail();
            }
            // I cry deactivation PatchRotuine
            enabled = false;
        }
        // Under way
        else
        {
            if (BattleSword.IsPrologue())
            {
                #region --- Prologue Patch Bar 표시 ( List 파일을 받아서 패치 하기 때문에 여기에 표시를 해줌 ) ---
                int currentCount = MonoSingleton<PatchSystem>.Instant.GetCurrentDownloadCount();

                if (currentCount != beforeCount)
                {
                    int delta = currentCount - beforeCount;
                    beforeCount = currentCount;

                    if (guiProgressBar != null)
                    {
                        guiProgressBar.SetText(MonoSingleton<PrologueData>.Instant.GetData("006"));
                        guiProgressBar.ChangeSlider(delta);
                    }
                }
                #endregion
            }
            else
            {
                #region --- Normal Patch Bar ( Bar Color : SVN ) ---
                if (MonoSingleton<PatchSystem>.Instant.GetNeedPatchCount() > 0)
                {
                    int currentCount = MonoSingleton<PatchSystem>.Instant.GetCurrentNeedDownloadCount();

                    if (currentCount != beforeCount)
                    {
                        int delta = currentCount - beforeCount;
                        beforeCount = currentCount;

                        if (guiProgressBar != null)
                        {
                            guiProgressBar.SetText(MonoSingleton<PrologueData>.Instant.GetData("006"));
                            guiProgressBar.ChangeSlider(delta);
                        }
                    }
                }
                #endregion
            }
        }
    }

    #endregion


    // **************************************************************
    #region  FourthStep (Second)
    // **************************************************************
    // ------------------------------------------------------------
    private void Step6_CheckPolicy()
    {
        MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.INSTALL_STEP6);

        // Test the version in the device
        int checkPolicyAbVersion = ScriptSingleton<PlayerSetting>.Instant.GetInt("PolicyVersion", 0);
        int checkTermAbVersion   = ScriptSingleton<PlayerSetting>.Instant.GetInt("TermVersion", 0);
        
        if (ScriptSingleton<AssetFiles>.Instant.UseAssetBundle)
        {
            // Test for new version
            policyAbVersion = MonoSingleton<PatchSystem>.Instant.GetAssetBundleVersion("Policy/" + ScriptSingleton<PlayerSetting>.Instant.GetSystemLanguage() + "_Policy.txt.asb");
            termAbVersion = MonoSingleton<PatchSystem>.Instant.GetAssetBundleVersion("Policy/" + ScriptSingleton<PlayerSetting>.Instant.GetSystemLanguage() + "_Term.txt.asb");
        } 
        else
        {
            policyAbVersion = 1;
            termAbVersion = 1;
        }

        // Version check.
        if (checkPolicyAbVersion == policyAbVersion && checkTermAbVersion == termAbVersion)
        {
            Step7_PatchCompleted();
            return;
        }
        
        ShowAccessTermsPage();
    }
    // ------------------------------------------------------------
    private void Step7_PatchCompleted()
    {
        MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.INSTALL_STEP7);

        // Deactivated Patch page(GUI)
        if (guiProgressBar != null)
        {
            guiProgressBar.ResetText();
        }

        // Activated title page(GUI)
        if (guiTitlePage != null)
        {
            guiTitlePage.ShowEnterMode();

            // Replace the activation button
            if (ScriptSingleton<AssetFiles>.Instant.UseAssetBundle)
            {
                guiTitlePage.SetActiveCRCBtn(true);
            }
        }

        isTouchMe = true;
    }
    // ------------------------------------------------------------
    private void Step8_LoadResources()
    {
        MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.INSTALL_STEP8);

        // CRC close button
        if (guiTitlePage != null)
        {
            guiTitlePage.SetActiveCRCBtn(false);
        }

        // load object generation and activated
        ResourceLoader loader = AssetObject.CreateComponent<ResourceLoader>();
        if (loader != null)
        {
            loader.LoadStart(this);
            
            // activation Patch page
            if (guiProgressBar != null)
            {
                guiProgressBar.gameObject.SetActive(true);
                guiProgressBar.InitSlider(0, loader.LoadCount);

                // change notice
                string loadMessage = string.Empty;
                if (MonoSingleton<PrologueData>.Verify())
                {
                    loadMessage = MonoSingleton<PrologueData>.Instant.GetData("007"); 
                }

                guiProgressBar.SetText(loadMessage);
            }
        }
    }
    // ------------------------------------------------------------
    private void Step9_LoadCompleted()
    {
        MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.INSTALL_STEP9);

        isFinish = true;
        ChangeNextScene();
    }



    // ------------------------------------------------------------
    private void ChangeNextScene()
    {
        if (ScriptSingleton<AssetFiles>.Instant.UseAssetBundle == false)
        {
            Destroy(MonoSingleton<PatchSystem>.Instant.gameObject);
        }

        StartCoroutine(ChangeNextSceneEx());
    }
    
    private IEnumerator ChangeNextSceneEx()
    {
        // Restore the system sleep setting
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        // scene change
        ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.LoginBeginScene);

        //  Activate input guard GUI
        MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Show();
        yield return null;
    }

    #endregion
    
    

    // **************************************************************
    #region  Callback Region
    // **************************************************************
    // Finish Prologue
    private void OnClickFinishButton()
    {
        // Activated title page(GUI)
        guiTitlePage.gameObject.SetActive(true);
                
        // End of prologue
        guiPrologue.gameObject.SetActive(false);
                
        MonoSingleton<PrologueData>.Instant.StopMusic();

        // Since it is not prologue
        BattleSword.SetPrologue(false);

        // Check fort Policy (once a patch has started, Update checks it when the patch ends)
        if (!isStartCheckPath)
        {
            Step6_CheckPolicy();
        }
    }
    // ------------------------------------------------------------
    private void OnScreenClick()
    {
        // back to tutorial
        if (BattleSword.IsPrologue())
        {
            // Touch Move
            if (guiPrologue != null && guiPrologue.StopText())
            {}
        }
        // To-home 
        else
        {
            if (isTouchMe)
            {
                isTouchMe = false;
                
                // Hide touch button
                if (guiTitlePage != null)
                {
                    guiTitlePage.HideTouchMeLabel();  
                }

                // End of patch
                if (isFinish)
                {
                    // scene change
                    ChangeNextScene();
                }
                // Load game data
                else
                {
                    Step8_LoadResources();
                }
            }
        }
    }

    ////  -------------------------------------------------------------------------------
    ////
    ////  Interface Child : ResourceLoaderManager 
    ////
    ////  -------------------------------------------------------------------------------
    
    // Update the resource has been completed
    public void LoadNext()
    {
        if (guiProgressBar != null)
        {
            guiProgressBar.ChangeSlider(1);
        }
    }

    // Resource Load End
    public void LoadFinish()
    {
        Step9_LoadCompleted();
    }



    //  -------------------------------------------------------------------------------
    //
    //  Interface Child : GuiAccessTermManager
    //
    //  -------------------------------------------------------------------------------
    
    // Association Terms of service Window
    private void ShowAccessTermsPage()
    {
        // Create an instance
        GuiAccessTerms accessTerms = MonoSingleton<GuiFrame>.Instant.LoadComponent<GuiAccessTerms>(
                                        "GUI/AccessTerms.prefab", false);
        if (accessTerms != null)
        {
            // Position setting
            accessTerms.gameObject.transform.localPosition = new Vector3(0, 0, -631);

            // Depth Customizing
            UIAccumulatedDepth depth = AssetObject.InsertComponent<UIAccumulatedDepth>(accessTerms.gameObject);
            if (depth != null)
            {
                depth.AdjustDepth(910);
            }

            // Callback device
            accessTerms.SetManager(this);
        }
    }


    // Press the "Agree" button
    public void PushedOkButton()
    {
        // Save agreed office and certain matters
        ScriptSingleton<PlayerSetting>.Instant.SetInt("PolicyVersion", policyAbVersion);
        ScriptSingleton<PlayerSetting>.Instant.SetInt("TermVersion",   termAbVersion);

        Step7_PatchCompleted();
    }

    private bool CreateMessageBoxObject()
    {
        messageBox = AssetObject.CreateGameObject("GUI/Popup/NoticePopup.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, Vector3.one);
        if (messageBox != null)
        {
            // [CAUTION] messageBox 의 하위 항목에 UILocalizeEX.cs 가 있을 시 _Localization 이 존재하면 삭제된다 
            UILocalizeEX[] uiLocalizeList = messageBox.GetComponentsInChildren<UILocalizeEX>(true);
            foreach( UILocalizeEX uiLocalize in uiLocalizeList )
            {
                Destroy( uiLocalize );
            }
        }

        // [CAUTION] 만약, _Localization 에 language 가 없다면 _Localization 을 삭제 
        GameObject localization = AssetObject.FindGameObject("_Localization");
        if (localization != null && localization.GetComponent<Localization>().languages == null)
        {
            Destroy(localization);
        }

        return (messageBox != null);
    }

    // Popup
    private IEnumerator OpenMessageBox(GuiNoticePopup.PopupButtonClick callBack, string title, string context, string okLabel, float alpha)
    {
        if (CreateMessageBoxObject())
        {
            GuiNoticePopup controll = messageBox.GetComponent<GuiNoticePopup>();
            controll.SetBliendAlpha(alpha);
            controll.CallNoticePopup(title, context, GuiNoticePopup.BtnCount.One);
            controll.ChangeButtonLabel(GuiNoticePopup.BtnType.Center, okLabel);
            controll.eventButtonClick += callBack;
        }
        yield return null;
    }

    private IEnumerator OpenMessageBox(GuiNoticePopup.PopupButtonClick callBack, string title, string context, string okLabel, string cancleLabel, float alpha)
    {
        if (CreateMessageBoxObject())
        {
            GuiNoticePopup controll = messageBox.GetComponent<GuiNoticePopup>();
            controll.SetBliendAlpha(alpha);
            controll.CallNoticePopup(title, context, GuiNoticePopup.BtnCount.Two);
            controll.ChangeButtonLabel(GuiNoticePopup.BtnType.Ok, okLabel);
            controll.ChangeButtonLabel(GuiNoticePopup.BtnType.Cancel, cancleLabel);
            controll.eventButtonClick += callBack;
        }
        yield return null;
    }

    // Downloaded that it is (Prologue)
    private void CallBackDownloadNotice(string title, GameObject target)
    {
        if (messageBox != null)
        {
            Destroy(messageBox);
        }
        Step3_ShowPrologue();
    }



    // Under maintenance
    private void CallBackMaintance(string title, GameObject target)
    {
        BattleSword.ReStart();
    }

    
    private void CallBackConnectError(string title, GameObject target)
    {
        if (messageBox != null)
        {
            Destroy(messageBox);
        }
        
        StartCoroutine(Step1_CheckServer());
    }



    // No extra space in the device
    private void CallCapacityQuestion(string title, GameObject target)
    {
        if (messageBox != null)
        {
            Destroy(messageBox);
        }

        if (target.name.Contains("Ok"))
        {
            StartCoroutine(CheckDeviceCapacity());
        }
        else
        {
            MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.ERROR_PATCH_ABORT_CAPACITY);
            BattleSword.ReStart();
        }
    }



    // Ask patch Q
    private void CallDownloadQuestion(string title, GameObject target)
    {
        if (messageBox != null)
        {
            Destroy(messageBox);
        }

        if (target.name.Contains("Ok"))
        {
            Step5_StartPatch();
        }
        else
        {
            MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.ERROR_DOWNLOADCANCEL);
            BattleSword.ReStart();
        }
    }


    // "Again, load the patch."
    private void CallPatchRestart(string title, GameObject target)
    {
        if (messageBox != null)
        {
            Destroy(messageBox);
        }

        if (target.name.Contains("Ok"))
        {
            // Retry
            MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.ERROR_PATCH_RETRY);

            enabled = true;
            isShowPatchFailBox = true;
            MonoSingleton<PatchSystem>.Instant.RetryPatch();
        }
        else
        {
            MonoSingleton<NetworkSession>.Instant.NotifyUpdateInstallProgress(NetworkSession.INSTALL_PROGRESS.ERROR_PATCH_ABORT_RETRY);
            BattleSword.ReStart();
        }
    }

    // Client Check crc
    private void CrcAction(PatchSystem.CrcAct actKey, int checkTotCount, int checkCurrentCount)
    {
        switch (actKey)
        {
            case PatchSystem.CrcAct.CrcAct_Start :
                if (guiTitlePage != null)
                {
                    guiTitlePage.HideTouchMeLabel();
                    guiTitlePage.SetActiveCRCBtn(false);

                    isTouchMe = false;
                }

                if (guiProgressBar != null)
                {
                    guiProgressBar.InitSlider(checkCurrentCount, checkTotCount);
                    guiProgressBar.SetText(MonoSingleton<PrologueData>.Instant.GetData("010"));
                    beforeCrcCount = checkCurrentCount;
                }
                break;
            case PatchSystem.CrcAct.CrcAct_Checking :
                if (guiProgressBar != null)
                {
                    int updateCount = checkCurrentCount - beforeCrcCount;
                    beforeCrcCount = checkCurrentCount;
                    guiProgressBar.ChangeSlider(updateCount);
                }
                break;
            case PatchSystem.CrcAct.CrcAct_Finish :
                if (guiProgressBar != null)
                {
                    guiProgressBar.ResetText();
                }

                if (guiTitlePage != null)
                {
                    guiTitlePage.ShowEnterMode();    
                }
                isTouchMe = true;
                break;
        }
    }

    public void OnClickCheckCRC()
    {
        StartCoroutine(OpenMessageBox(
                CallBackCRCCheck,
                MonoSingleton<PrologueData>.Instant.GetData("008"),
                MonoSingleton<PrologueData>.Instant.GetData("009"),
                MonoSingleton<PrologueData>.Instant.OkLabel,
                MonoSingleton<PrologueData>.Instant.GetData("10001"),
                0f));
    }

    private void CallBackCRCCheck(string title, GameObject target)
    {
        if (messageBox != null)
        {
            Destroy(messageBox);
        }

        if (target.name.Contains("Ok"))
        {
            MonoSingleton<PatchSystem>.Instant.CrcStart();
        }
    }
    #endregion
}
