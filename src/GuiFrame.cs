/*
 * Owns the persistent UI layer: one NGUI root whose shared overlays (loading, blind, delay
 * spinner, back button, navigation, dashboard, chat, instant shop) sit under its centre anchor,
 * plus the scene-change and review-reward dialogs that use them. Initialize builds the root and
 * the loading, blind and delay overlays at once. LoadComponents must run afterwards: its coroutine
 * waits for the asset loader, builds the rest, and calls Ready last. Every overlay loaded with a
 * type is recorded in componentList, and lookups by type, path or GameObject go through that list.
 * Clear uses the Cache or Fixed tag to decide which overlays are destroyed and which are only
 * hidden.
 */
using static BattleSword;
using NetLibSession;
using NetworkProtocol;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Acts as the manager that the chat, mini chat, dashboard, loading and navigation popups call back
/// into. SetManager(this) hands it to each of them as they are loaded.
/// </summary>
public sealed class GuiFrame : MonoSingleton<GuiFrame>, GuiChattingManager, GuiChattingMiniManager, GuiDashBoardManager, GuiLoadingManager, GuiNavigationPopupManager
{
    /// <summary>
    /// Lifetime tag for a registered overlay. Clear(true) destroys and unregisters Cache entries.
    /// It never removes Fixed entries; Clear only hides them through SetComponentStatus.
    /// </summary>
    public enum Types
    {
        Cache,
        Fixed,
    }

    /// <summary>
    /// Set outside this class. OnApplicationFocus resets it to false the first time focus returns,
    /// so the follow-up message appears at most once per setting.
    /// </summary>
    public bool CheckReviewRewardMsg = false;

    private GameObject backButtonObject;
    private GameObject backPanelObject;
    private GameObject comboCamera;

    private GuiNavigationPopup navigation;
    private GuiChattingMini chattingMini;
    private GuiChatting chatting;

    private GuiInstantShopUI instantShop;// 인스턴트 상점

    private GuiPostButton guiPostButton;

    private UIRoot uiRoot;
    private UICamera uiCamera;

    /// <summary>
    /// Remembered by CheckCountEquipSkill so that CallBackCheckSkillEquip knows which scene the
    /// player wanted when the dialog is answered later.
    /// </summary>
    private Scene jumpSceneName = Scene.MainLobbyScene;

    private GameObject anchor;
    private GameObject uiRootObject;

    /// <summary>
    /// Listeners that ReceiveNavigation notifies in insertion order. InsertEventReceiver does not
    /// check for duplicates, so a receiver added twice is notified twice.
    /// </summary>
    private List<GuiFrameEventReceiver> receiverList = new List<GuiFrameEventReceiver>();
    /// <summary>
    /// Registry of loaded overlays. The Find* lookups scan it front to back and return the first
    /// match.
    /// </summary>
    private List<GuiComponent> componentList = new List<GuiComponent>();

    /// <summary>
    /// One registry entry. The path is null for overlays created by type only, so those can't be
    /// found by path. The component is null for objects loaded with the untyped LoadGameObject.
    /// </summary>
    private class GuiComponent
    {
        public Types type;
        public string path;
        public Component component;
        public GameObject gameObject;

        public GuiComponent(Types type, string path, Component component, GameObject gameObject)
        {
            this.type = type;
            this.path = path;
            this.component = component;
            this.gameObject = gameObject;
        }
    }

    /// <summary>
    /// Converts through the NGUI root, so it needs LoadResources to have set uiRoot first.
    /// </summary>
    public Vector3 GetWorldToScreenPoint(Vector3 position)
    {
        return GlobalUtility.WorldToScreenPointForNGUI(uiRoot, position);
    }

    public Vector3 GetScreenToWorldPoint(Vector3 position)
    {
        return GlobalUtility.ScreenToWorldPointForNGUI(uiRoot, position);
    }

    /// <summary>
    /// This is 720 on 16:9 screens, because LoadResources fixes it there. On other ratios it is
    /// whatever the root prefab holds.
    /// </summary>
    public int GetManualHeight()
    {
        return uiRoot.manualHeight;
    }

    public UICamera Camera { get { return uiCamera; } }
    public GameObject Anchor { get { return anchor; } }

    /// <summary>
    /// Stays false until CreateInstantShopPopup has built the shop. After that it tracks whether
    /// ShowInstantShopButton has activated the shop object.
    /// </summary>
    public bool IsEnableInstantShop 
    { 
        get 
        { 
            return instantShop != null ? instantShop.gameObject.activeSelf : false;
        }
    }

    /// <summary>
    /// Must run before LoadComponents, because LoadResource reads the GuiLoading overlay that is
    /// created here.
    /// </summary>
    public void Initialize()
    {
        LoadResources();
    }

    public void LoadComponents()
    {
        StartCoroutine(LoadResource());
    }

    /// <summary>
    /// Reuses a registered dashboard if there is one. Otherwise it loads the prefab as Fixed and
    /// wires its manager and events, which happens only on that first load.
    /// </summary>
    public GuiDashBoard GetDashboardComponet()
    {
        GuiDashBoard components = MonoSingleton<GuiFrame>.Instant.Component<GuiDashBoard>();
        if(components == null)
        {
            components = LoadComponent<GuiDashBoard>(Types.Fixed, GuiDashBoard.GuiPath, false);
            if(components != null)
            {
                components.SetManager(this);
                components.AttachDashboardEvent();
                components.RenewFriendMailNotice();
            }
        }
        return components;
    }

    /// <summary>
    /// Added lazily to this same GameObject, so repeated calls return the same instance.
    /// </summary>
    public GuiPostButton GetGuiPostButton()
    {
        if(guiPostButton == null)
            guiPostButton = gameObject.AddComponent<GuiPostButton>();
        return guiPostButton;
    }

    /// <summary>
    /// Turning off the UICamera component stops the UI from handling input. Unlock turns it back
    /// on. Both do nothing before the camera exists.
    /// </summary>
    public void Lock()
    {
        if(MonoSingleton<GuiFrame>.Instant.Camera != null)
            MonoSingleton<GuiFrame>.Instant.Camera.enabled = false;
    }

    public void Unlock()
    {
        if(MonoSingleton<GuiFrame>.Instant.Camera != null)
            MonoSingleton<GuiFrame>.Instant.Camera.enabled = true;
    }

    public void InsertEventReceiver(GuiFrameEventReceiver receiver)
    {
        receiverList.Add(receiver);
    }

    public void RemoveEventReceiver(GuiFrameEventReceiver receiver)
    {
        receiverList.Remove(receiver);
    }

    /// <summary>
    /// Returns false only when the avatar has no skills and the player is in the skill tree or the
    /// main lobby. In that case it opens a dialog and defers the scene change to
    /// CallBackCheckSkillEquip. Everywhere else it returns true, and the caller may proceed.
    /// </summary>
    public bool CheckCountEquipSkill(Scene sceen)
    {
        if(0 == NetworkSession.Instant.Data.Account.AvatarData.GetSkillDataCount())
        {
            if(ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.SkillTreeScene) ||
                ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.MainLobbyScene))
            {
                string header = Localization.instance.Get("10312");
                string message = Localization.instance.Get("10313");
                // Inside the skill tree scene the first button label is left empty, while the
                // lobby gets a localized label.
                string button1 = ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.SkillTreeScene) ? string.Empty : Localization.instance.Get("10314");
                
                jumpSceneName = sceen;
                // The callback name given here matches the private method CallBackCheckSkillEquip
                // below, so the two names must stay in step.
                MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, "CallBackCheckSkillEquip", header, message, MESSAGE_TYPE.TYPE_OK_CANCLE, button1, string.Empty);
                return false;
            }
            else
                return true;
        }
        return true;
    }

    public void AdjustDepthBackButton(int depth)
    {
        if(backButtonObject != null)
        {
            // Both the Back and the Home child of the back-button prefab get the same depth, so
            // whichever one ChangeBackButton shows keeps it.
            backButtonObject.transform.FindChild("offset_Root_ibtn_Dashboard/ibtn_Dashboard_Back").GetComponent<UIImageButton>().target.depth = depth;
            backButtonObject.transform.FindChild("offset_Root_ibtn_Dashboard/ibtn_Dashboard_Home").GetComponent<UIImageButton>().target.depth = depth;
        }
    }

    public void DisableBackButton(bool sw)
    {
        if(backButtonObject != null)
        {
            backButtonObject.transform.FindChild("offset_Root_ibtn_Dashboard/ibtn_Dashboard_Back").GetComponent<UIImageButton>().isEnabled = sw;
            backButtonObject.transform.FindChild("offset_Root_ibtn_Dashboard/ibtn_Dashboard_Home").GetComponent<UIImageButton>().isEnabled = sw;
        }
    }

    public void ChangeBackButton(bool isHome)
    {
        if(backButtonObject != null)
        {
            // Exactly one of the two buttons stays active: Home when isHome is true, Back
            // otherwise.
            backButtonObject.transform.FindChild("offset_Root_ibtn_Dashboard/ibtn_Dashboard_Back").gameObject.SetActive(!isHome);
            backButtonObject.transform.FindChild("offset_Root_ibtn_Dashboard/ibtn_Dashboard_Home").gameObject.SetActive(isHome);
        }
    }

    public void ShowBackButton(bool show)
    {
        if(backButtonObject != null)
            backButtonObject.SetActive(show);
    }

    public void ShowNavigationButton(bool show)
    {
        if(navigation != null)
            navigation.ShowMenuButton(show);
    }

    public void EnableNavigationButton(bool enabled)
    {
        if(navigation != null)
            navigation.IsMenuButtonEnable = enabled;
    }
    
    public void ShowChatting(bool show)
    {
        if(chatting != null)
            chatting.Show(show);
    }

    public void ShowChattingMini(bool show)
    {
        if(chattingMini != null)
            chattingMini.Show(show);
    }

    /// <summary>
    /// Does nothing until CreateInstantShopPopup has finished, because instantShop is null before
    /// then.
    /// </summary>
    public void ShowInstantShopButton(int tabNo)
    {
        if(instantShop != null)
        {
            instantShop.gameObject.SetActive(true);
            instantShop.OnSelectTab(tabNo);
        }
    }

    public void PushedShopButton()
    {
        // The blind is locked before the scene change starts its own fade.
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
        MonoSingleton<GuiFrame>.Instant.SceneChange(Scene.NewShopScene);
    }

    public void PushedOptionButton()
    {
        StartCoroutine(CreateOptionPopup());
    }

    public void PushedChattingButton()
    {
        if(chatting != null)
            chatting.Show(true);
    }

    /// <summary>
    /// The popup appears only when the stored day differs from today, the stored count is at most
    /// 3, no reward was taken, and the spot with table index 9001 is marked Clear. The count starts
    /// at 1 and CallBackReview raises it on each decline. So with 1, 2 and 3 it is shown, the third
    /// time with the other button label, and after the third decline (count 4) it stops.
    /// </summary>
    public void CheckReviewReward() // 리뷰 보상 창 띄우기.
    {
        bool isReviewReward = NetworkSession.Instant.Data.Account.ReviewReward; // 리뷰를 받았는지 체크.
        int showCount = ScriptSingleton<PlayerSetting>.Instant.GetInt("ReviewPopupShowCount", 1);
        int Day = ScriptSingleton<PlayerSetting>.Instant.GetInt("ReviewPopupShowDay", 1);

        DateTime today = System.DateTime.Now;

        SpotData tutorialClearData = NetworkSession.Instant.Data.WorldMapData.FindSpotDataToTableIndex(9001); // 튜토리얼 전투 씬이 클리어 했는지 체크

        // Only the day of the month is compared. For example, if the stored day is 5, the popup
        // can show again on the 6th, but it stays hidden on the 5th of any later month. Before
        // anything is stored the default is 1, so nothing shows on the 1st.
        if(Day != today.Day && // 날짜가 넘어갔는지 체크.
            showCount <= 3 && // 팝업 보여준 횟수가 3회 안넘었는지 체크
            isReviewReward == false && // 이미 리뷰 보상도 받았는지 체크.
            tutorialClearData != null &&
            tutorialClearData.OpenType == OpenData.OpenTypes.Clear)
        {
            // 날짜가 넘어갔다면 팝업 날짜 셋팅해주자.
            ScriptSingleton<PlayerSetting>.Instant.SetInt("ReviewPopupShowDay", today.Day);

            // 팝업이 보이자.
            string header = Localization.instance.Get("10292");
            string message = Application.platform == RuntimePlatform.IPhonePlayer ? Localization.instance.Get("10460") : Localization.instance.Get("10293");
            string button1 = showCount >= 3 ? Localization.instance.Get("10297") : Localization.instance.Get("10296"); // 3회 이상이면 버튼 문구가 바뀜.

            MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, "CallBackReview", header, message, MESSAGE_TYPE.TYPE_OK_CANCLE, button1, null);
        }
    }

    /// <summary>
    /// Waits until the asset loader is idle, then instantiates the option popup under the anchor.
    /// </summary>
    public IEnumerator CreateOptionPopup()
    {
        string OptionPopupPath = "GUI/Popup/Option.prefab";
        MonoSingleton<AssetLoader>.Instant.AddLoadList(OptionPopupPath);
        MonoSingleton<AssetLoader>.Instant.StartLoading();
        
        while(MonoSingleton<AssetLoader>.Instant.IsLoading())
            yield return null;
        
        GameObject OptionPopupObject = AssetObject.CreateGameObject(OptionPopupPath, anchor.transform, Vector3.one);
        // Yielding a plain object lets one frame pass before the popup is positioned.
        yield return OptionPopupObject;
        
        OptionPopupObject.transform.localPosition = new Vector3(0.0f, 0.0f, -370.0f);
        // Depth 96 puts it above the navigation popup (90) and below chat and the instant shop
        // (200).
        OptionPopupObject.AddComponent<UIAccumulatedDepth>().AdjustDepth(96);

        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
    }

    /// <summary>
    /// Builds the shop only once. It is left inactive until ShowInstantShopButton turns it on.
    /// </summary>
    IEnumerator CreateInstantShopPopup()
    {
        if(instantShop == null)
        {
            string uiInstantShopPopupPath = "GUI/ShopUI(Instant).prefab";
            MonoSingleton<AssetLoader>.Instant.AddLoadList(uiInstantShopPopupPath);
            MonoSingleton<AssetLoader>.Instant.StartLoading();
            while(MonoSingleton<AssetLoader>.Instant.IsLoading())
                yield return null;

            instantShop = MonoSingleton<GuiFrame>.Instant.LoadComponent<GuiInstantShopUI>(Types.Fixed, uiInstantShopPopupPath, false);
            yield return instantShop;

            instantShop.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -302.0f);
            instantShop.gameObject.AddComponent<UIAccumulatedDepth>().AdjustDepth(200);
            instantShop.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clones the given camera under the UI root. The clone clears only depth and culls every layer
    /// except Combo_Effect, so it draws that layer on top of the existing image. Only one clone
    /// exists at a time.
    /// </summary>
    public void CreateComboLayerCamera(Camera camera)
    {
        if(comboCamera == null)
        {
            comboCamera = AssetObject.CreateGameObject(camera.gameObject, uiRootObject.transform, Vector3.one);
            if(comboCamera != null)
            {
                comboCamera.camera.clearFlags = CameraClearFlags.Depth;
                comboCamera.camera.cullingMask = 1 << LayerMask.NameToLayer("Combo_Effect");
                GlobalUtility.ScreenRateFor4to3(comboCamera.camera);
            }
        }
    }

    public void DestroyComboLayerCamera()
    {
        if(comboCamera != null)
        {
            Destroy(comboCamera);
            // Clearing the field lets a later CreateComboLayerCamera build a fresh clone.
            comboCamera = null;
        }
    }

    public void PushedChattingMiniButton()
    {
        ShowChatting(true);
    }

    public void ReceiveChattingMessage(GameObject chattingObject, float width, float time)
    {
        if(chattingMini != null)
            chattingMini.ShowChattingMessage(chattingObject, width, time);
    }
    
    public void CloseLoadingImage()
    {
        MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Stop(this);
    }

    /// <summary>
    /// Receivers are told first. The back button is then set to the opposite of the navigation
    /// state, so it is hidden while navigation shows.
    /// </summary>
    public void ReceiveNavigation(bool show)
    {
        foreach(GuiFrameEventReceiver receiver in receiverList)
        {
            receiver.ReceiveNavigation(show);
        }

        ShowBackButton(!show);
    }

    /// <summary>
    /// An index of -1 skips the tutorial-loading branch of the overload below.
    /// </summary>
    public void SceneChange(Scene scene)
    {
        SceneChange(scene, -1);
    }
    /// <summary>
    /// Does nothing if the target is already the current scene. When index is above 0, the tutorial
    /// loading screen is used unless the target fades. While a tutorial plays, its current step
    /// picks the loading style. Otherwise the scene's own loading flag decides, and any other case
    /// fades straight into the scene.
    /// </summary>
    public void SceneChange(Scene scene, int index)
    {
        if(ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(scene) == false)
        {
            if(index > 0)
            {
                bool isFadeOut = ScriptSingleton<SceneGuide>.Instant.IsFadeInOutScreen(scene);
                if(!isFadeOut)
                    MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Begin(GuiLoading.Types.Tutorial, 10, index);
                StartCoroutine(StartSceneChange1(scene, isFadeOut));
            }
            else if(MonoSingleton<Tutorial>.Instant.IsPlaying)
            {
                TutorialData data = MonoSingleton<Tutorial>.Instant.GetCurrentData();
                // If the tutorial has no current data, no scene change starts at all.
                if(data != null)
                {
                    // The rewritten name is used only to choose the loading style. The scene
                    // actually loaded is still the scene argument. For example, a step named
                    // BattleHuntingScene always checks DirectorScene's loading flags.
                    string sceneName = data.SceneName;
                    if(sceneName.Equals("WorldMapScene"))
                    {
                        if(!ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.MainLobbyScene))
                            sceneName = "DirectorScene";
                    }
                    else if(sceneName.Equals("BattleHuntingScene"))
                    {
                        sceneName = "DirectorScene";
                    }
                    else if(sceneName.Equals("MainLobbyScene"))
                    {
                        if(ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.BattleHuntingScene))
                            sceneName = "DirectorScene";
                    }

                    if(ScriptSingleton<SceneGuide>.Instant.IsShowLoadingScreen(sceneName))
                    {
                        bool isFadeOut = ScriptSingleton<SceneGuide>.Instant.IsFadeInOutScreen(sceneName);
                        if(!isFadeOut)
                            MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Show();
                        StartCoroutine(StartSceneChange1(scene, isFadeOut));
                    }
                    else
                    {
                        StartCoroutine(StartSceneChange2(scene));
                    }
                }
            }
            else if(ScriptSingleton<SceneGuide>.Instant.IsShowLoadingScreen(scene))
            {
                // Fading is kept only when the scene fades and DirectorScene reports a cinema
                // scene. Otherwise the loading overlay is shown.
                bool isFadeOut = ScriptSingleton<SceneGuide>.Instant.IsFadeInOutScreen(scene);
                if(isFadeOut == true)
                    isFadeOut = DirectorScene.IsCinemaScene();

                if(isFadeOut == false)
                    MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Show();
                
                // Pending clear items override the choice above: the transition fades and the
                // loading overlay is cleared, even if Show was just called.
                bool rewardClear = NetworkSession.Instant.Data.BattleData.GetClearItemCount() > 0;
                if(rewardClear == true)
                {
                    isFadeOut = true;
                    MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Clear();
                }
                StartCoroutine(StartSceneChange1(scene, isFadeOut));

            }
            else
            {
                StartCoroutine(StartSceneChange2(scene));
            }
        }
    }

    /// <summary>
    /// With fading on, the blind fades out and the delay spinner plays for the fade's duration. One
    /// fixed-update step always passes before the scene is changed.
    /// </summary>
    private IEnumerator StartSceneChange1(Scene scene, bool isFadeOut)
    {
        if (isFadeOut)
        {
            UIBlind uiBlind = MonoSingleton<GuiFrame>.Instant.Component<UIBlind>();
            float time = uiBlind.FadeOut();
            MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Play(this);
            yield return new WaitForSeconds(time);
        }

        yield return new WaitForFixedUpdate();
        ScriptSingleton<SceneGuide>.Instant.ChangeScene(scene);
    }

    /// <summary>
    /// Like StartSceneChange1 with fading always on, and without waiting for a fixed update.
    /// </summary>
    private IEnumerator StartSceneChange2(Scene scene)
    {
        UIBlind uiBlind = MonoSingleton<GuiFrame>.Instant.Component<UIBlind>();
        float time = uiBlind.FadeOut();
        MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Play(this);
        yield return new WaitForSeconds(time);
        ScriptSingleton<SceneGuide>.Instant.ChangeScene(scene);
    }

    private void OnDestory()
    {
        this.Destroy();        
    }    

    /// <summary>
    /// Raises the follow-up message only on a focus gain after CheckReviewRewardMsg was set, and on
    /// iPhone it only clears the flag.
    /// </summary>
    private void OnApplicationFocus(bool focusStatus)
    {
        if( focusStatus == true                                // 포커스가 살아 있고,
            && CheckReviewRewardMsg == true)                   // 리뷰 체크 창이 떴다면,
        {
            CheckReviewRewardMsg = false;
            if(Application.platform != RuntimePlatform.IPhonePlayer) // 플랫폼이 애플이 아닐 시에만 창을 띄우자.
            {
                string message = Localization.instance.Get("10294");
                MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, string.Empty, string.Empty, message, MESSAGE_TYPE.TYPE_NO_BUTTON);
            }
        }
    }

    /// <summary>
    /// The answer to the review popup. On a decline the stored count goes up by one, which limits
    /// how often CheckReviewReward shows the popup.
    /// </summary>
    private void CallBackReview(DLG_EVENT msg)
    {
        if(DLG_EVENT.MESSAGE_OK == msg)
        {
            if(Application.platform == RuntimePlatform.IPhonePlayer) // 애플일 때만 아래의 코드가 돌게.
            {
                // 4 is above the limit of 3 in CheckReviewReward, so the popup never shows again
                // on this device.
                ScriptSingleton<PlayerSetting>.Instant.SetInt("ReviewPopupShowCount", 4); // 리뷰를 남기러 갈 경우, 제외시키는 카운트.
                                
                // The response message is built here and passed directly to the session's event
                // handler, with mask 0 and result 1, rather than being received from the network.
                NetworkProtocol.rs_set_event server_msg = new NetworkProtocol.rs_set_event();
                server_msg.eventMask = 0;
                server_msg.result = 1;
                NetworkSession.Instant.Event.Call_rs_set_event( server_msg );
            }
            else
            {
                // Other platforms issue the request through the session with mask 0 instead.
                NetworkSession.Instant.On_rq_set_event(0);
            }
        }
        else
        {
            int showCount = ScriptSingleton<PlayerSetting>.Instant.GetInt("ReviewPopupShowCount", 1);

            ScriptSingleton<PlayerSetting>.Instant.SetInt("ReviewPopupShowCount", ++showCount); // 현재 팝업창 몇 번 떴는지 +1 시켜주자.
        }
    }

    /// <summary>
    /// OK continues to the scene stored by CheckCountEquipSkill, opening the shop on its gacha tab
    /// when that is the target. Any other answer goes to the skill tree.
    /// </summary>
    private void CallBackCheckSkillEquip(DLG_EVENT msg)
    {
        if(DLG_EVENT.MESSAGE_OK == msg)
        {
            if(jumpSceneName == Scene.NewShopScene)
            {
                ScriptSingleton<ShopCatalog>.Instant.StartingShopTab = ShopCategory.Gacha;
            }

            MonoSingleton<GuiFrame>.Instant.SceneChange(jumpSceneName);
        }
        else
            MonoSingleton<GuiFrame>.Instant.SceneChange(Scene.SkillTreeScene);
    }

    /// <summary>
    /// Load : UI ROOT
    /// Load : Loading UI
    /// Load : Blind UI
    /// Load : DelayImage UI
    /// </summary>
    private void LoadResources()
    {
        // The null check on uiRoot makes repeated Initialize calls do nothing once the root
        // exists.
        if(uiRoot == null)
        {
            string path = "GUI/UI Root (2D).prefab";
            uiRootObject = AssetObject.CreateGameObject(path, gameObject.transform);
            if(uiRootObject != null)
            {
                uiRoot = AssetObject.FindComponent<UIRoot>(uiRootObject);

                if(ScreenDevice.RatioType == ScreenDevice.RatioTypes.r16x9)
                {
                    // 16:9 screens pin the manual, minimum and maximum heights to 720, so the NGUI
                    // layout height stays fixed there.
                    uiRoot.GetComponent<UIRoot>().manualHeight = 720;
                    uiRoot.GetComponent<UIRoot>().maximumHeight = 720;
                    uiRoot.GetComponent<UIRoot>().minimumHeight = 720;
                }
                
                // Every overlay below is parented under this anchor. If the anchor is missing,
                // none of them is created.
                anchor = GlobalUtility.FindObjectByName(uiRootObject, "CenterAnchor");
                if(anchor != null)
                {
                    uiCamera = NGUITools.FindInParents<UICamera>(anchor);
                    if(uiCamera != null)
                    {
                        GlobalUtility.ScreenRateFor4to3(uiCamera.camera);
                        // With every submit and cancel key set to None, keyboard or controller
                        // keys no longer act as click or back in the UI.
                        uiCamera.submitKey0 = KeyCode.None;
                        uiCamera.submitKey1 = KeyCode.None;
                        uiCamera.cancelKey0 = KeyCode.None;
                        uiCamera.cancelKey1 = KeyCode.None;
                    }
                }
            }
            
            // The back-panel camera is added only on 4:3 screens and is not registered in
            // componentList.
            if(uiRoot != null && ScreenDevice.RatioType == ScreenDevice.RatioTypes.r4x3)
            {
                string path2 = "GUI/UI BackPanelCamera.prefab";
                backPanelObject = AssetObject.CreateGameObject(path2, uiRootObject.transform, Vector3.one);
            }

            if(anchor != null)
            {
                string loadingPath = "GUI/Loading.prefab";
                GuiLoading loading = LoadComponent<GuiLoading>(Types.Fixed, loadingPath, false);
                if(loading != null)
                {
                    loading.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -632.0f);
                    // The first child is moved far off-screen on x while the overlay stays
                    // inactive until it is shown.
                    loading.gameObject.transform.GetChild(0).localPosition = new Vector3(10000.0f, 0.0f, 0.0f);
                    loading.gameObject.SetActive(false);
                    loading.SetManager(this);
                }
            }
            
            if(anchor != null)
            {
                string blindPath = "GUI/BlindResource.prefab";
                // The blind, loading and delay overlays sit at z -633, -632 and -639, so each has
                // its own distinct z position under the anchor.
                GameObject guiBlind = LoadGameObject<UIBlind>(Types.Fixed, blindPath, false);
                if(guiBlind != null)
                {
                    guiBlind.transform.localPosition = new Vector3(0.0f, 0.0f, -633.0f);
                }
            }

            if(anchor != null)
            {
                string delayPath = "GUI/DelayImage(New).prefab";
                GameObject guiDelay = LoadGameObject<GuiDelayRotation>(Types.Fixed, delayPath, false);
                if(guiDelay != null)
                {
                    guiDelay.transform.localPosition = new Vector3(0.0f, 0.0f, -639.0f);
                    guiDelay.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Queues every prefab at once and waits for the loader, then builds the overlays in a fixed
    /// order. The loading tip is loaded first, which needs the GuiLoading overlay made by
    /// LoadResources.
    /// </summary>
    private IEnumerator LoadResource()
    {
        string uiBackButtonPath = "GUI/Dashboard_Back(UI).prefab";

        string uiNavigationPath = "GUI/Popup/NavigationPopup.prefab";

        string uiGuiEffectCameraPath = "GUI/Effect2DCamera.prefab";
        
        string uiChattingPath = "GUI/Chatting.prefab";
        string uiChattingMiniPath = "GUI/Chatting(Mini).prefab";

        MonoSingleton<AssetLoader>.Instant.AddLoadList(uiBackButtonPath);
        MonoSingleton<AssetLoader>.Instant.AddLoadList(GuiDashBoard.GuiPath);
        MonoSingleton<AssetLoader>.Instant.AddLoadList(uiNavigationPath);
        MonoSingleton<AssetLoader>.Instant.AddLoadList(uiGuiEffectCameraPath);
        MonoSingleton<AssetLoader>.Instant.AddLoadList(uiChattingPath);
        MonoSingleton<AssetLoader>.Instant.AddLoadList(uiChattingMiniPath);
        MonoSingleton<AssetLoader>.Instant.StartLoading();

        while(MonoSingleton<AssetLoader>.Instant.IsLoading())
            yield return null;

        MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().LoadTip();

        if(anchor != null)
        {
            backButtonObject = LoadGameObject(Types.Fixed, uiBackButtonPath, false);
            // The back button starts hidden. ReceiveNavigation and ShowBackButton reveal it later.
            backButtonObject.SetActive(false);
        }

        if(anchor != null)
        {
            navigation = LoadComponent<GuiNavigationPopup>(Types.Fixed, uiNavigationPath, false);
            navigation.SetManager(this);
            UIAccumulatedDepth uiDepth = AssetObject.InsertComponent<UIAccumulatedDepth>(navigation.gameObject);
            uiDepth.AdjustDepth(90);
        }

        if(anchor != null)
        {
            // Built through GetDashboardComponet so its events are wired, then hidden until a
            // scene shows it.
            GuiDashBoard dashBoard = GetDashboardComponet();
            if(dashBoard != null)
            {
                dashBoard.gameObject.SetActive(false);
            }
        }

        if(anchor != null)
        {
            chatting = LoadComponent<GuiChatting>(Types.Fixed, uiChattingPath, false);
            chatting.SetManager(this);
            UIAccumulatedDepth uiDepth = AssetObject.InsertComponent<UIAccumulatedDepth>(chatting.gameObject);
            uiDepth.AdjustDepth(200);
            // 채팅 목록이 다 로드 될 때까지 대기했다가 보이기 코드.
            while(chatting.IsReady != true)
                yield return null;
        }

        if(anchor != null)
        {
            chattingMini = LoadComponent<GuiChattingMini>(Types.Fixed, uiChattingMiniPath, false);
            // Only the z coordinate is replaced, with -300. The prefab's x and y are kept.
            chattingMini.gameObject.transform.localPosition = chattingMini.gameObject.transform.localPosition.Z(-300.0f);
            chattingMini.SetManager(this);
        }

        if(uiRoot != null)
        {
            // The effect camera is instantiated under the UI root and is not registered, so Clear
            // never touches it.
            GameObject guiEffectCamera = AssetObject.CreateGameObject(uiGuiEffectCameraPath, uiRootObject.transform, Vector3.one);
            GlobalUtility.ScreenRateFor4to3(guiEffectCamera.GetComponent<Camera>());
        }

        yield return GetGuiPostButton();

        // 주의. 필수로 shopUI가 다 로드 되고 나서 Ready() 함수를 호출 하게 해주자.
        yield return StartCoroutine(CreateInstantShopPopup());

        // Ready runs only after every overlay above, including the instant shop, has been created.
        Ready();
    }

    public void Clear()
    {
        Clear(false);
    }

    /// <summary>
    /// Anchor children that are not registered are always destroyed. Registered overlays are hidden
    /// by SetComponentStatus, except Cache entries when clearCache is true, which are destroyed and
    /// unregistered.
    /// </summary>
    public void Clear(bool clearCache)
    {
        if(anchor != null)
        {
            for(int i = 0; i < anchor.transform.childCount; i++)
            {
                Transform childTransform = anchor.transform.GetChild(i);
                if(FindComponent(childTransform.gameObject) == null)
                    Destroy(childTransform.gameObject);
            }
        }

        // A soft clear closes the menu button when the navigation popup is registered. The break
        // stops it from running more than once.
        foreach(GuiComponent component in componentList)
        {
            if(!clearCache && component.gameObject.name.Equals("NavigationPopup")) // 메뉴 닫기 (메뉴 액션)
            {
                ShowNavigationButton(false);
                break;
            }
        }

        // Removals are collected first and applied after the loop, because removing from
        // componentList while iterating over it would throw.
        List<GuiComponent> removeList = new List<GuiComponent>();
        foreach(GuiComponent component in componentList)
        {
            if(component.type == Types.Cache)
            {
                if(clearCache)
                {
                    Destroy(component.gameObject);
                    removeList.Add(component);
                }
                else
                {
                    SetComponentStatus(component);
                }
            }
            else if(component.type == Types.Fixed)
            {
                SetComponentStatus(component);
            }
        }

        foreach(GuiComponent component in removeList)
        {
            componentList.Remove(component);
        }
    }

    /// <summary>
    /// Matched by the instantiated object's name. The listed overlays are left active, the back
    /// button and full chat are hidden by their own methods, and any other overlay is deactivated.
    /// </summary>
    private void SetComponentStatus(GuiComponent guiComponent)
    {
        if(guiComponent.gameObject.name.Equals("Dashboard_Back(UI)")) // 대시보드 끄기 (뒤로 가기 버튼)
        {
            ShowBackButton(false);
        }
        else if(guiComponent.gameObject.name.Equals("Chatting(Mini)")) // 채팅 미니 끄기
        {}
        else if(guiComponent.gameObject.name.Equals("Chatting")) // 채팅 끄기
           ShowChatting(false);        
        else if(guiComponent.gameObject.name.Equals("NavigationPopup")) // 메뉴 팝업 끄기
        {}       
        else if(guiComponent.gameObject.name.Equals("BlindResource")) // 암전 끄기
        {}
        else if(guiComponent.gameObject.name.Equals("Loading")) // 로딩 끄기
        {}
        else if(guiComponent.gameObject.name.Equals("DelayImage(New)")) // 딜레이 이미지 끄기
        {}
        else if(guiComponent.gameObject.name.Equals("TutorialArrow")) // 튜토 이미지 끄기
        {}
        else if(guiComponent.gameObject.name.Equals("TutorialBoard")) // 튜토 이미지 끄기
        {}
        else if(guiComponent.gameObject.name.Equals("TutorialScreen")) // 튜토 이미지 끄기
        {}
        else
        {
            guiComponent.gameObject.SetActive(false);
        }
    }

    public TComponent Component<TComponent>() where TComponent : Component
    { 
        return FindComponent<TComponent>();
    }

    /// <summary>
    /// Creates a new component under the anchor on every call and does not register it, so
    /// Component&lt;T&gt;() won't find it.
    /// </summary>
    public TComponent LoadComponent<TComponent>() where TComponent : Component
    {
        return CreateComponent<TComponent>();
    }

    /// <summary>
    /// Instantiates the prefab without registering it, then returns the component already on it or
    /// adds one. It returns null only if creation fails.
    /// </summary>
    public TComponent LoadComponent<TComponent>(string path, bool clear = false) where TComponent : Component
    {
        GameObject objectPtr = CreateGameObject(path, clear);
        if(objectPtr != null)
        {
            TComponent componentPtr = AssetObject.FindComponent<TComponent>(objectPtr);
            if(componentPtr != null)
                return componentPtr;

            componentPtr = AssetObject.InsertComponent<TComponent>(objectPtr);
            if(componentPtr != null)
                return componentPtr;
        }
        return null;
    }

    /// <summary>
    /// Returns the first registered component of this type if there is one. Otherwise it creates
    /// one and registers it with a null path.
    /// </summary>
    public TComponent LoadComponent<TComponent>(Types type) where TComponent : Component
    {
        TComponent component = FindComponent<TComponent>();
        if(component != null)
            return component;

        component = CreateComponent<TComponent>();
        if(component != null)
        {
            componentList.Add(new GuiComponent(type, null, component, component.gameObject));
            return component;
        }
        return null;
    }

    public TComponent LoadComponent<TComponent>(Types type, string name) where TComponent : Component
    {
        TComponent component = FindComponent<TComponent>();
        if(component != null)
            return component;

        component = CreateComponent<TComponent>(name);
        if(component != null)
        {
            componentList.Add(new GuiComponent(type, null, component, component.gameObject));
            return component;
        }
        return null;
    }

    /// <summary>
    /// Deduplicates by path: a second call with the same path returns the first instance, cast to
    /// the requested type, which is null if the types differ. New prefabs are added as global
    /// prefabs before they are instantiated.
    /// </summary>
    public TComponent LoadComponent<TComponent>(Types type, string path, bool clear) where TComponent : Component
    {
        GuiComponent component = FindComponent(path);
        if(component != null)
            return component.component as TComponent;

        ScriptSingleton<AssetFiles>.Instant.AddGlobalPrefab(path);

        GameObject objectPtr = CreateGameObject(path, clear);
        if(objectPtr != null)
        {
            TComponent componentPtr = AssetObject.FindComponent<TComponent>(objectPtr);
            if(componentPtr != null)
            {
                componentList.Add(new GuiComponent(type, path, componentPtr, objectPtr));
                return componentPtr;
            }
            
            componentPtr = AssetObject.InsertComponent<TComponent>(objectPtr);
            if(componentPtr != null)
            {
                componentList.Add(new GuiComponent(type, path, componentPtr, objectPtr));
                return componentPtr;
            }
        }
        return null;
    }

    public GameObject LoadGameObject(string path, bool clear = false)
    {
        return CreateGameObject(path, clear);
    }

    /// <summary>
    /// Registers the object with a null component, so type lookups skip it but path and object
    /// lookups still find it.
    /// </summary>
    public GameObject LoadGameObject(Types type, string path, bool clear)
    {
        GuiComponent component = FindComponent(path);
        if(component != null)
            return component.gameObject;

        ScriptSingleton<AssetFiles>.Instant.AddGlobalPrefab(path);

        GameObject objectPtr = CreateGameObject(path, clear);
        if(objectPtr != null)
        {
            componentList.Add(new GuiComponent(type, path, null, objectPtr));
            return objectPtr;
        }
        return null;
    }

    /// <summary>
    /// Registers the object under the given component type, finding or adding it, but returns the
    /// GameObject. This is how the blind and delay overlays become reachable through
    /// Component&lt;T&gt;().
    /// </summary>
    public GameObject LoadGameObject<TComponent>(Types type, string path, bool clear) where TComponent : Component
    {
        GuiComponent component = FindComponent(path);
        if(component != null)
            return component.gameObject;

        ScriptSingleton<AssetFiles>.Instant.AddGlobalPrefab(path);

        GameObject objectPtr = CreateGameObject(path, clear);
        if(objectPtr != null)
        {
            TComponent componentPtr = AssetObject.FindComponent<TComponent>(objectPtr);
            if(componentPtr != null)
            {
                componentList.Add(new GuiComponent(type, path, componentPtr, objectPtr));
                return objectPtr;
            }
            
            componentPtr = AssetObject.InsertComponent<TComponent>(objectPtr);
            if(componentPtr != null)
            {
                componentList.Add(new GuiComponent(type, path, componentPtr, objectPtr));
                return objectPtr;
            }
        }
        return null;
    }

    /// <summary>
    /// Only registered objects are destroyed and unregistered. Any other object is ignored.
    /// </summary>
    public void ReleaseGameObject(GameObject gameObject)
    {
        GuiComponent component = FindComponent(gameObject);
        if(component != null)
        {
            Destroy(component.gameObject);
            componentList.Remove(component);
        }
    }

    /// <summary>
    /// Searches the whole UI root hierarchy by name, not just the registered overlays.
    /// </summary>
    public GameObject FindGameObject(string name)
    {
        return AssetObject.FindGameObject(uiRootObject, name);
    }

    /// <summary>
    /// Type lookup uses an "as" cast, so a subclass of the requested type also matches. The first
    /// entry in registration order wins.
    /// </summary>
    private TComponent FindComponent<TComponent>() where TComponent : Component
    {
        foreach(GuiComponent component in componentList)
        {
            if(component.component != null)
            {
                TComponent componentPtr = component.component as TComponent;
                if(componentPtr != null)
                    return componentPtr;
            }
        }
        return null;
    }

    private GuiComponent FindComponent(string path)
    {
        foreach(GuiComponent component in componentList)
        {
            if(!string.IsNullOrEmpty(component.path))
            {
                if(component.path.Equals(path))
                    return component;
            }
        }
        return null;
    }

    private GuiComponent FindComponent(GameObject gameObject)
    {
        foreach(GuiComponent component in componentList)
        {
            if(component.gameObject.Equals(gameObject))
                return component;
        }
        return null;
    }

    private TComponent CreateComponent<TComponent>() where TComponent : Component
    {
        return AssetObject.CreateComponent<TComponent>(MonoSingleton<GuiFrame>.Instant.Anchor.transform);
    }

    private TComponent CreateComponent<TComponent>(string name) where TComponent : Component
    {
        return AssetObject.CreateComponent<TComponent>(name, MonoSingleton<GuiFrame>.Instant.Anchor.transform);
    }

    /// <summary>
    /// The clear flag is passed on only when it is true. Otherwise the plain overload is used.
    /// </summary>
    private GameObject CreateGameObject(string path, bool clear)
    {
        if(clear)
            return AssetObject.CreateGameObject(path, MonoSingleton<GuiFrame>.Instant.Anchor.transform, clear, Vector3.one);
        return AssetObject.CreateGameObject(path, MonoSingleton<GuiFrame>.Instant.Anchor.transform, Vector3.one);
    }
}
