/*
 * Builds and runs the main lobby. Outside the tutorial, Start subscribes to the dashboard reply
 * and requests dashboard info, and Next runs only once that first reply arrives; during the
 * tutorial, Next starts at once. Next queues and loads the assets and steps the loading bar. It
 * then builds the GUI, light, camera, world and character, attaches the event handlers, and picks
 * one follow-up: a tutorial step, the attendance popup, an attendance request, the friend point
 * popup, the tutorial notice or the review reward check. The attendance replies chain into the
 * popup, and closing the popup can chain further popups. OnDestroy detaches the events and clears
 * the GUI.
 */
using UnityEngine;
using System.Collections;

public class MainLobbyScene : NetworkSceneBehaviour
	, GuiDialogBoxConfirmManager
	, GuiEventNoticePopupManager
	, GuiLobbyBottomInfoManager
	, GuiLoginBonusPopupManager
	, TutorialManager
{
	// 로비 라이트
	private Lighting sola;
	/// <summary>
	/// Created in Next from the lobby camera prefab that was loaded there.
	/// </summary>
	private CameraWork mainCamera;
	/// <summary>
	/// Set by CreateCharacter; SetBasicUI hands its object to lobbyMain as the rotate target.
	/// </summary>
	private LobbyCharacter player;

	private GuiLobbyMain lobbyMain = null;
	private GuiDashBoard dashBoard = null;
	private GuiLobbyBottomInfo lobbyBottom = null;
	/// <summary>
	/// Built by the first CreateAttendancePopup run that finds it null; later runs only wait and
	/// clear the blind.
	/// </summary>
	private GuiLoginBonusPopup AttendancePopup = null;

	// 이벤트 버튼 처리
	private GameObject eventButtonObject = null;

	// 계정정보 갱신
	private bool isRefreshDashboard = false;

	// tutorial
	private BattleSword.Scene tutorialSelectScene = BattleSword.Scene.TutorialScene;

	// MonoBehaviour Method
	void Awake()
	{
		if(!BattleSword.Initialize(BattleSword.Scene.MainLobbyScene))
		{
			return;
		}
	}

	// MonoBehaviour Method
	void OnDestroy()
	{
		// Removes every handler this scene attached, including the dashboard handler if its reply
		// never came, before the stacked GUI is cleared.
		DettachEvent();
		DestoryResource();
	}

	// MonoBehaviour Method
	void Start()
	{
		// 튜토리얼 상황을 검사
		// 튜토리얼 단계 일때 패킷을 날리지 않는다
		if(Tutorial.Instant.IsPlaying)
		{
			// No dashboard request is sent in the tutorial, so Next starts here instead of waiting
			// for a reply.
			StartCoroutine(Next());
		}
		else if(NetworkSession.Verify())
		{
			// Next is started from this handler. If Verify fails, neither branch runs and the
			// lobby is not built by this method.
			NetworkSession.Instant.Event.rs_dashboard_info_event += On_rs_dashboard_info;

			RegisterNetworkEvent();

			// Tells NetworkReconnected that a first dashboard request is outstanding; the reply
			// handler clears it.
			isRefreshDashboard = true;
			NetworkSession.Instant.On_rq_dashboard_info();
		}

		// Next later steps this loader once after the asset wait, once for each of the eight
		// queued paths and five more times during setup (1 + 8 + 5 = 14), then clears it.
		GuiFrame.Instant.Component<GuiLoading>().Begin(GuiLoading.Types.Init, 12);
	}

	public void On_rs_dashboard_info(rs_dashboard_info Protocol)
	{
		isRefreshDashboard = false;
		// Only the first reply loads the lobby; the refresh after attendance is the dashboard's alone.
		NetworkSession.Instant.Event.rs_dashboard_info_event -= On_rs_dashboard_info;

		// Runs at most once per scene, because the handler is removed just above.
		StartCoroutine(Next());
	}

	protected override void NetworkReconnected()
	{
		// refresh data..
		if(isRefreshDashboard)
		{
			// Resends only while the first request is unanswered. The refresh from
			// On_rs_attendance_list never sets the flag, so a reconnect does not repeat it.
			NetworkSession.Instant.On_rq_dashboard_info();
		}
	}

	// 로딩이 완료된 후 프로그램 초기화
	IEnumerator Next()
	{
		// These three paths are kept in variables because they are used again after loading: for
		// the dashboard, the event button and the Google controller.
		string dashBoardPath = "GUI/Dashboard.prefab";
		string eventButtonPath = "GUI/EventButton.prefab";
		string googleControlerPath = "GUI/GoogleController.prefab";

		// Every path is first queued on the loader; the same list is then loaded again entry by
		// entry so that each entry advances the loading bar.
		System.Collections.Generic.List<string> loadListPath = new System.Collections.Generic.List<string>();
		loadListPath.Add(dashBoardPath);
		loadListPath.Add(eventButtonPath);
		loadListPath.Add(googleControlerPath);
		loadListPath.Add("Camera/camera_AvatarCreate_Select_Lobby.prefab");
		loadListPath.Add("WORLD/Lobby/LobbyMesh.prefab");
		loadListPath.Add("WORLD/Lobby/LobbyMap.exr");
		loadListPath.Add("WORLD/SKYBOX/intro_sky.prefab");
		loadListPath.Add("GUI/LobbyBottomInfo.prefab");

		foreach (var path in loadListPath)
		{
			AssetLoader.Instant.AddLoadList(path);
		}

		// The loader is polled once per frame until it reports that all queued paths are done.
		AssetLoader.Instant.StartLoading();

		while (AssetLoader.Instant.IsLoading())
		{
			yield return null;
		}

		yield return GuiFrame.Instant.Component<GuiLoading>().Next();

		// Loads in list order, waiting for each asset before stepping the bar, so the bar steps
		// eight times here.
		for (int i = 0; i < loadListPath.Count; ++i)
		{
			yield return ScriptSingleton<AssetFiles>.Instant.LoadAsset(loadListPath[i]);
			yield return GuiFrame.Instant.Component<GuiLoading>().Next();
		}

		// Dashboard
		dashBoard = GuiFrame.Instant.GetDashboardComponet();

		// Show is skipped when the frame returns no dashboard.
		if (null != dashBoard)
		{
			dashBoard.Show(true, false);
		}

		// lobby main gui
		{
			GameObject clone = AssetObject.CreateGameObject("GUI/LobbyMain.prefab", GuiFrame.Instant.Anchor.transform, true, Vector3.one);
			// Yielding a plain object only defers the coroutine to the next frame before
			// GetComponent runs.
			yield return clone;
			lobbyMain = clone.GetComponent<GuiLobbyMain>();
		}

		// 로딩단계 처리
		yield return GuiFrame.Instant.Component<GuiLoading>().Next();

		// lobby bottom gui
		{
			GameObject clone = AssetObject.CreateGameObject("GUI/LobbyBottomInfo.prefab", GuiFrame.Instant.Anchor.transform, true, Vector3.one);
			yield return clone;
			lobbyBottom = clone.GetComponent<GuiLobbyBottomInfo>();
		}

		// The bottom bar calls back into this scene through the manager methods; for example,
		// PushedLobbyBottomInfoButton toggles the event button.
		lobbyBottom.SetManager(this);

		// 로딩단계 처리
		yield return GuiFrame.Instant.Component<GuiLoading>().Next();
		
		// 이벤트 버튼
		eventButtonObject = GuiFrame.Instant.LoadGameObject(eventButtonPath);
		
		// 구글 스토어 : 구글상테에 맞는 로그인, 로그아웃
		if( PlayerSetting.StoreTypeList.GOOGLE == ScriptSingleton<PlayerSetting>.Instant.StoreType)
		{
			// Created only for the Google store type; no reference is kept.
			GameObject clone = AssetObject.CreateGameObject(googleControlerPath, GuiFrame.Instant.Anchor.transform,
			                                                true, Vector3.one);
			yield return clone;
		}
		
		// sola
		sola = AssetObject.CreateComponent<Lighting>();
		
		if(null != sola)
		{
			sola.Create("WORLD/Lobby/Lobby_Light.prefab");
		}

		// 로딩단계 처리
		yield return GuiFrame.Instant.Component<GuiLoading>().Next();

		// camera
		mainCamera = AssetObject.CreateComponent<CameraWork>("MainCamera");
		mainCamera.Create("Camera/camera_AvatarCreate_Select_Lobby.prefab");
		mainCamera.CullingMask = 1; // 기본 레이어만 보여준다
		
		// 로딩단계 처리
		yield return GuiFrame.Instant.Component<GuiLoading>().Next();

		// world
		SingleWorld world = AssetObject.CreateComponent<SingleWorld>("[World] Lobby");
		
		if(null != world)
		{
			// Uses the same mesh, light map and skybox paths that were preloaded above; the light
			// map is applied before the world is shown.
			world.Create("WORLD/Lobby/LobbyMesh.prefab", "WORLD/Lobby/LobbyMap.exr",
			             "WORLD/SKYBOX/intro_sky.prefab", null);
			world.SettingLightMap();
			world.Show(true);
		}
		
		// character
		yield return StartCoroutine(CreateCharacter (0.0f));
		
		// 로딩단계 처리
		yield return GuiFrame.Instant.Component<GuiLoading>().Next();

		// BGM
		JukeBox.Instant.PlayBgm("BGM_02", true);

		// 이벤트 연결
		AttachEvent();

		// 뒤로가기 버튼 활성화
		GuiFrame.Instant.ShowBackButton(true);
		// 일단은 뒤로가기 버튼 비활성화		
		GuiFrame.Instant.ChangeBackButton(false);
		
		// 초기화 마무리
		GuiFrame.Instant.Component<UIBlind>().Unlock();
		GuiFrame.Instant.Component<GuiLoading>().Clear();

		if(Tutorial.Instant.IsPlaying)
		{
			Tutorial.Instant.SetManager(this);
			Tutorial.Instant.PlayCurrentStep ();
		}
		else
		{
			// Exactly one follow-up runs, by priority: a pending login bonus; then a check-in date
			// other than today; then pending friend point info; then the tutorial notice;
			// otherwise the review reward check.
			if(NetworkSession.Instant.Data.LoginBonusData.Valify == true)
			{
				// The frame lock taken here is released inside CreateAttendancePopup once it has
				// built the popup.
				GuiFrame.Instant.Lock();
				StartCoroutine(CreateAttendancePopup (1.0f));
			}
			// 날짜가 바뀌었고 이전에 출석 체크가 없었다
			else if (NetworkSession.Instant.Data.Account.CheckInTime.Date != System.DateTime.Now.Date)
			{
				// The reply arrives at On_rs_register_attendance, which AttachEvent has just
				// hooked up.
				NetworkSession.Instant.On_rq_register_attendance();
			}
			else if (NetworkSession.Instant.Data.FriendPointInfoData.Valify == true)
			{
				GuiFrame.Instant.Lock();
				StartCoroutine(CreateFriendPointInfoPopup(0.2f));
			}
			else if(CheckTutorialLastNotice() == true)
			{
				ShowTutorialLastNotice();
			}
			else
			{
				GuiFrame.Instant.CheckReviewReward();
			}

			// Enabled only outside the tutorial.
			DisconnectButton.Active = true;
		}
	}
	
	#region Attach, Dettach, Destory

	// 이벤트 연결
	void AttachEvent()
	{
		// Called only at the end of Next, so clicks and replies that arrive before the lobby is
		// built reach none of these handlers.
		if(GuiFrame.Verify() == true)
		{
			GuiFrame.Instant.Camera.eventScreenClick += OnScreenClickObject;
		}

		if(NetworkSession.Verify() == true)
		{
			NetworkSession.Instant.Event.rs_item_use_event += On_rs_item_use_event;
			NetworkSession.Instant.Event.rs_char_update_event += On_rs_char_update_event;
			NetworkSession.Instant.Event.rs_error_event += On_rs_error_event;
			NetworkSession.Instant.Event.rs_register_attendance_event += On_rs_register_attendance;
			NetworkSession.Instant.Event.rs_attendance_list_event += On_rs_attendance_list;
		}
	}
	
	// 이벤트 해제
	void DettachEvent()
	{
		if(GuiFrame.Verify() == true)
		{
			GuiFrame.Instant.Camera.eventScreenClick -= OnScreenClickObject;
		}
		
		if(NetworkSession.Verify() == true)
		{
			NetworkSession.Instant.Event.rs_item_use_event -= On_rs_item_use_event;
			NetworkSession.Instant.Event.rs_char_update_event -= On_rs_char_update_event;
			NetworkSession.Instant.Event.rs_error_event -= On_rs_error_event;
			NetworkSession.Instant.Event.rs_register_attendance_event -= On_rs_register_attendance;
			NetworkSession.Instant.Event.rs_attendance_list_event -= On_rs_attendance_list;

			// Also removes the dashboard handler, which is still attached if the scene is
			// destroyed before the first reply.
			NetworkSession.Instant.Event.rs_dashboard_info_event -= On_rs_dashboard_info;
		}

		// Pairs with RegisterNetworkEvent, which Start calls only outside the tutorial.
		UnregisterNetworkEvent();
	}

	// 리쏘스 제거
	void DestoryResource()
	{
		if(GuiFrame.Verify() == true)
		{
			// 뒤로가기 버튼 활성화
			GuiFrame.Instant.ChangeBackButton(true);
			
			// 쌓인 UI 제거
			GuiFrame.Instant.Clear();
		}
	}

	// 캐릭터 생성
	IEnumerator CreateCharacter(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);

		player = LobbyCharacter.Load();

		if(null != player)
		{
			// Places the character at the local origin, resets its turn and then turns it 135
			// degrees, with the costume shown and the underwear hidden.
			player.transform.localPosition = Vector3.zero;
			player.ZeroRotateHorizontal();
			player.RotateHorizontal(135.0f);
			player.IsShowCostume = true;
			player.IsShowUnderwear = false;
		}

		// Defers one frame before the labels and the rotate target are set.
		yield return player;

		// UI 정보 세팅
		SetBasicUI();
	}

	/// <summary>
	/// Loads the notice popup, moves it to z -631 and registers this scene as its manager; returns
	/// null if the component does not load.
	/// </summary>
	GuiEventNoticePopup CreateEventNoticePopup(string path)
	{
		GuiEventNoticePopup comp = null;
		
		comp = GuiFrame.Instant.LoadComponent<GuiEventNoticePopup>(path);
		
		if(null != comp)
		{
			// 공지사항이 Top에 보이질 않아 강제로 setting 해줌 (나중에 원인을 찾아볼수는 있음)
			comp.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -631.0f);
			comp.SetManager(this);
		}
		
		return comp;
	}

	void SetBasicUI()
	{
		Account account = NetworkSession.Instant.Data.Account;
		account.AvatarData.UpdateAbility();
		AvatarData avatar = account.AvatarData;

		// bottom info
		lobbyBottom.SetCharacterName(avatar.Job, account.Nickname);

		// main rotate object
		lobbyMain.SetRotateObject(player.gameObject);

		// 시공의탑 입장 여부 (레벨 확인)
		lobbyMain.DisableButton("Button_Tower", (10 <= avatar.Spec.level));
		lobbyMain.SetLimitLabel("Button_Tower", 10);

		// main button
		lobbyMain.DisableNotice("Button_Tower", false);
		lobbyMain.DisableNotice("Button_Community", false);
		lobbyMain.DisableNotice("Button_Mission", false);
		lobbyMain.DisableNotice("Button_Pvp", false);
		lobbyMain.DisableNotice("Button_Record", false);

		// Each New marker follows one account flag; Shop's marker is true while any special-sale
		// timer is counting.
		lobbyMain.DisableNew("Button_Inventory", NetworkSession.Instant.Data.Account.ItemInventory.HaveNewItem);
		lobbyMain.DisableNew("Button_Tree", NetworkSession.Instant.Data.Account.AvatarData.CharacterLevelUP);
		lobbyMain.DisableNew("Button_Card", NetworkSession.Instant.Data.Account.MonsterInventory.HaveNewSoulCard);
		lobbyMain.DisableNew("Button_Shop", MonoSingleton<UIGlobalTimer>.Instant.GetCountSpecialSaleTimer() > 0 ? true : false);

		// Level 3 passes true and level 4 passes false.
		lobbyMain.DisableNew("Button_Mission",  NetworkSession.Instant.Data.Account.AvatarData.Spec.level < 4 );	// 혹9 수행 레벨에서 막아줌

		// dash board
		dashBoard.SetMoneyLabels();
		dashBoard.SetDefaultInfoLabels();
	}

	void MoveScene(BattleSword.Scene scene)
	{
		// The blind is locked before any scene change.
		GuiFrame.Instant.Component<UIBlind>().Lock();
		
		// During the tutorial, the requested scene is only compared with the one chosen in
		// TutorialActionStart, and TutorialScene is loaded instead.
		if (Tutorial.Instant.IsPlaying)
		{
			TutorialCheckScene(scene);
			GuiFrame.Instant.SceneChange(BattleSword.Scene.TutorialScene);
		}
		else
		{
			GuiFrame.Instant.SceneChange(scene);
		}
	}

	void OnScreenClickObject(GameObject obj)
	{
		// Clicks are matched by object name. Back and Home both lead to avatar select, and
		// Community does nothing.
		if (obj.name.Equals("ibtn_Dashboard_Back") ||
				obj.name.Equals("ibtn_Dashboard_Home"))
		{
			MoveScene(BattleSword.Scene.AvatarSelectScene);
			return;
		}
		else if(obj.name.Equals("ibtn_MainButton_Community"))
		{
			return;
		}
		else if(obj.name.Equals("ibtn_MainButton_Mission"))
		{
			// Mission and PvP move only when the equipped-skill check passes for their
			// destination.
			if (GuiFrame.Instant.CheckCountEquipSkill(BattleSword.Scene.WorldMapScene))
			{
				MoveScene(BattleSword.Scene.WorldMapScene);
			}
		}
		else if(obj.name.Equals("ibtn_MainButton_PvP"))
		{
			if (GuiFrame.Instant.CheckCountEquipSkill(BattleSword.Scene.ArenaSelectScene))
			{
				MoveScene(BattleSword.Scene.ArenaSelectScene);
			}
		}
		else if(obj.name.Equals("ibtn_MainButton_Record"))
		{
			MoveScene(BattleSword.Scene.IllustratedCardBookScene);
		}
		else if(obj.name.Equals("ibtn_MainButton_Tower"))
		{
			MoveScene(BattleSword.Scene.SpatiotemporalTowerScene);
		}
		else if(obj.name.Equals("ibtn_MainButton_Inventory"))
		{
			MoveScene(BattleSword.Scene.ItemInventoryScene);
		}
		else if(obj.name.Equals("ibtn_MainButton_MonsterCard"))
		{
			MoveScene(BattleSword.Scene.SoulCardScene);
		}
		else if(obj.name.Equals("ibtn_MainButton_Shop"))
		{
			// The shop is told to open on its gacha tab before the scene changes.
			ScriptSingleton<ShopCatalog>.Instant.StartingShopTab = ShopCategory.Gacha;
			MoveScene(BattleSword.Scene.NewShopScene);
		}
		else if(obj.name.Equals("ibtn_MainButton_SkillTree"))
		{
			MoveScene(BattleSword.Scene.SkillTreeScene);
		}
		else if(obj.name.Equals("ibtn_EventButton"))
		{
			PushedEventButton();
		}
	}
	#endregion

	#region Network Event

	// 에너지 충전 아이템 사용에 대한 결과 처리
	void On_rs_item_use_event(rs_item_use Protocol)
	{
		int itemIndex = Protocol.itemIndex;

		// Only this one item index is handled; replies for any other item do nothing here.
		switch(itemIndex)
		{
		case 80006:	// 에너지팩
			{
				Account account = NetworkSession.Instant.Data.Account;
				account.AvatarData.Energy = Protocol.energy;
				
				// 에너지 슬라이더 갱신 
				float currentValue = dashBoard.GetCurrentSliderValue(GuiDashBoard.Type.Slider_Energy);
				// Passes the change rather than the target. For example, a slider at 20 with new
				// energy 50 passes 30.
				dashBoard.ChangeSlider(GuiDashBoard.Type.Slider_Energy, account.AvatarData.Energy - currentValue);
				
				// 사운드
				JukeBox.Instant.Play("UI_18");
			}
			break;
		}
	}
	
	// 충전 아이템 사용 후 캐릭터 정보 갱신 (레벨업 등)
	void On_rs_char_update_event(rs_char_update Protocol)
	{
		Account account = NetworkSession.Instant.Data.Account;
		// The energy cap comes from the level table row for the highest character level; if no row
		// is found, the slider is left unchanged.
		BS_LEVELUP lvData = Document.Instant.Table.FindData<BS_LEVELUP>(account.HighestCharLevel);

		if(null != lvData)
		{
			dashBoard.SetSlider(GuiDashBoard.Type.Slider_Energy, account.AvatarData.Energy, lvData.charLVEnegy);
		}
	}

	void On_rs_error_event(rs_error Protocol)
	{
		// Any error reply clears the blind, including the one locked while waiting for the
		// attendance list.
		GuiFrame.Instant.Component<UIBlind>().Clear();
	}

	#region
	// 출석 체크
	void On_rs_register_attendance(rs_register_attendance Protocol)
	{
		// 출석 체크 성공 출석 체크 리스트를 갱신해 주삼
		if (1 == Protocol.result)
		{
			// 출석 팝업을 띄워줘야 하기 때문에 블라인드 처리
			GuiFrame.Instant.Component<UIBlind>().Lock(0.4f);
			// Only result 1 leads to the list request; for other results, nothing is done.
			NetworkSession.Instant.On_rq_attendence_list();
		}
	}

	// 날짜 리스트를 받으면 팝업을 띄워줌
	void On_rs_attendance_list(rs_attendance_list Protocol)
	{
		if(Tutorial.Instant.IsPlaying == false)
		{
			// The dashboard is refreshed outside the tutorial; the popup below opens in either
			// case.
			NetworkSession.Instant.On_rq_dashboard_info();
		}

		// The frame stays locked until CreateAttendancePopup has built the popup.
		GuiFrame.Instant.Lock();
		StartCoroutine(CreateAttendancePopup (0.5f));
	}

	IEnumerator CreateAttendancePopup(float time)
	{
		// With the 0.5 s wait from On_rs_attendance_list, the 0.4 s blind lock set in
		// On_rs_register_attendance is cleared after it.
		yield return new WaitForSeconds(time);
		
		// 블라인드 처리 되어 있었다면 해제
		GuiFrame.Instant.Component<UIBlind>().Clear();
		
		if(null == AttendancePopup)
		{
			string AttendancePopupPath = "GUI/Popup/LoginBonusPopup.prefab";
			
			AssetLoader.Instant.AddLoadList(AttendancePopupPath);
			AssetLoader.Instant.StartLoading();
			
			while (AssetLoader.Instant.IsLoading())
			{
				yield return null;
			}

			GameObject AttendancePopupObject = GuiFrame.Instant.LoadGameObject(AttendancePopupPath);
			AttendancePopupObject.transform.localPosition = new Vector3(0, 0, -370);
			// Depth is adjusted by 96 here, and by 100 for the friend point popup.
			AttendancePopupObject.AddComponent<UIAccumulatedDepth>().AdjustDepth(96);
			AttendancePopup = AttendancePopupObject.GetComponent<GuiLoginBonusPopup>();
			AttendancePopup.SetManager(this);
			
			GuiFrame.Instant.Unlock();
		}
	}
	#endregion

	/// <summary>
	/// Builds a new friend point popup on every call; no reference is kept.
	/// </summary>
	IEnumerator CreateFriendPointInfoPopup(float time)
	{
		yield return new WaitForSeconds(time);

		// 친구포인트 획득 정보
		string infoPopupPath = "GUI/Popup/HellperPointInfoPopup.prefab";

		AssetLoader.Instant.AddLoadList(infoPopupPath);
		AssetLoader.Instant.StartLoading();

		while (AssetLoader.Instant.IsLoading())
		{
			yield return null;
		}

		GameObject infoPopupObject = GuiFrame.Instant.LoadGameObject(infoPopupPath);
		infoPopupObject.transform.localPosition = new Vector3(0, 0, -370);
		infoPopupObject.AddComponent<UIAccumulatedDepth>().AdjustDepth(100);
		infoPopupObject.GetComponent<GuiHelperPointInfoPopup>().ShowFriendPointInfo();
		// 포인트 정보를 보여준 후에는 무조건 다른 팝업이 없으므로 언락해줌
		GuiFrame.Instant.Unlock();
	}
	#endregion

	#region Gui LobbyBottomInfo Manager
	public void PushedEventButton()
	{
		string EventPopupPath = "GUI/WebViewStyle_1.prefab";
		string EventPopupURL = "https://events.example/lobby";

		// Creates a new web view popup at z -638 on every press and opens the fixed event page in
		// it.
		GameObject EventPopupObject = AssetObject.CreateGameObject(EventPopupPath, GuiFrame.Instant.Anchor.transform, Vector3.one) as GameObject;
		EventPopupObject.transform.localPosition = new Vector3(0, 0, -638);
		GuiWebViewStyle_1 EventPopup = AssetObject.FindComponent<GuiWebViewStyle_1>(EventPopupObject);
		EventPopup.Open(EventPopupURL);
	}

	public void PushedEventCloseButton()
	{
	}
	#endregion

	#region Gui Attandance Popup Manager
	// 출석 팝업 닫기
	public void PushedAttendancePopupClose()
	{
		// Continues the follow-up chain from Next: the friend point popup first, otherwise the
		// tutorial notice. The review reward check is not part of this path.
		if (NetworkSession.Instant.Data.FriendPointInfoData.Valify == true)
		{
			GuiFrame.Instant.Lock();
			StartCoroutine(CreateFriendPointInfoPopup(0.2f));
		}
		else if(CheckTutorialLastNotice() == true)
		{
			ShowTutorialLastNotice();
		}
	}

	public void PushedLobbyBottomInfoButton(bool enable)
	{
		// Shows the event button when the bottom bar passes false and hides it when it passes
		// true.
		eventButtonObject.SetActive(! enable);
	}
	#endregion

	#region Tutorial
	bool CheckTutorialLastNotice()
	{
		// Returns the tutorial check result unchanged.
		if (Tutorial.Instant.CheckTutorial())
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	void ShowTutorialLastNotice()
	{
		string title = Localization.instance.Get("10422");
		string desc = Localization.instance.Get("10423");
		string confirm = Localization.instance.Get("10049");
		// The localization keys supply the title, body and confirm text; confirming calls
		// PushedDialogBoxConfirm.
		MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxConfirm(this, title, desc, confirm);		
	}

	public void PushedDialogBoxConfirm()
	{
		// Confirming the last notice turns the tutorial off.
		Tutorial.Instant.EnableTutorial(false);
	}

	public GameObject TutorialFindGameObject(string targetName)
	{
		// Searches only under the lobby main GUI. A target that already has a TutorialBox is
		// returned without changes.
		GameObject go = AssetObject.FindGameObject(lobbyMain.gameObject, targetName);

		if (null != go)
		{
			TutorialBox box = AssetObject.FindComponent<TutorialBox>(go);

			if (null == box)
			{
				box = AssetObject.InsertComponent<TutorialBox>(go);
				
				if(null != box)
				{
					BoxCollider collider = AssetObject.FindComponent<BoxCollider>(go);
					
					if (null != collider)
					{
						GameObject parent1 = go.transform.parent.gameObject;
						GameObject parent2 = go.transform.parent.parent.gameObject;
						
						if(null != parent1 && null != parent2)
						{
							// The box sits at the sum of the parent's and grandparent's local
							// positions, raised by 1.1 times the collider height. For example,
							// parent y values of 100 and -50 with a collider height of 40 give y
							// 94.
							float x = parent1.transform.localPosition.x + parent2.transform.localPosition.x;
							float y = parent1.transform.localPosition.y + parent2.transform.localPosition.y
								+ collider.size.y * 1.1f; // y는 조금 위로 보이게 위치시킨다
							
							box.position = new Vector3(x, y, 0.0f);
							box.scale = collider.size;
						}
					}
				}
			}

			return go;
		}

		return null;
	}
	
	public void TutorialActionStart(string actionName, string actionTarget)
	{
		// A named action counts only when it is "end"; a target is read only when there is no
		// action name.
		if (!string.IsNullOrEmpty(actionName))
		{
			if (actionName.Equals("end"))
			{
				Tutorial.Instant.ManagerActionClear();
			}
		}
		else if(!string.IsNullOrEmpty(actionTarget))
		{
			// Each target picks the scene that MoveScene will treat as finishing the step; any
			// other target keeps the previous choice.
			if (actionTarget.Equals("ibtn_MainButton_SkillTree"))
			{
				tutorialSelectScene = BattleSword.Scene.SkillTreeScene;
			}
			else if (actionTarget.Equals("ibtn_MainButton_MonsterCard"))
			{
				tutorialSelectScene = BattleSword.Scene.SoulCardScene;
			}
			else if (actionTarget.Equals("ibtn_MainButton_Inventory"))
			{
				tutorialSelectScene = BattleSword.Scene.ItemInventoryScene;
			}
			else if (actionTarget.Equals("ibtn_MainButton_Mission"))
			{
				tutorialSelectScene = BattleSword.Scene.WorldMapScene;
			}
			else if (actionTarget.Equals("ibtn_MainButton_Shop"))
			{
				tutorialSelectScene = BattleSword.Scene.NewShopScene;
			}
		}
	}

	void TutorialCheckScene(object scene)
	{
		// The scenes are compared by their enum names. On a match the step is finished, but
		// MoveScene still loads TutorialScene.
		string move = scene.ToString();
		string target = tutorialSelectScene.ToString();

		if (move.Equals(target))
		{
			Tutorial.Instant.ManagerActionFinish();
		}
	}
	#endregion
}
