/*
 * Runs the world map scene, where the player picks a world, then an area, then a spot difficulty,
 * and then sends a spot-join request that leads to the director scene. Awake sets up the default
 * selection and the asset list. Start either goes straight to loading (during a tutorial) or waits
 * for the dashboard-info response first. ResourceLoading loads the assets, builds the map UI,
 * fills the world list, and only after that attaches the click, drag and network handlers. Clicks
 * are routed by GameObject name: the first click on a numbered button selects it and scrolls to
 * it, and a second click on the same number moves one step forward. CurrentStep records how far
 * the selection has gone, so the back buttons can undo exactly one step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements the helper-popup and tutorial manager interfaces so the helper list popup and the
/// tutorial can call back into this scene once it has registered itself through SetManager(this).
/// </summary>
public class WorldMapScene : NetworkSceneBehaviour, GuiHelperPopupManager, TutorialManager
{
	private		GuiWorldMap				worldMapUI;
	/// <summary>
	/// Table indices of the current choice; it starts from the session's LatestPoint. The world,
	/// area and spot fields are filled in as each step is chosen. The whole point is sent with the
	/// spot-join request and assigned back to the session when the join succeeds.
	/// </summary>
	private 	LatestPoint				selectedWorldTableIndex;
	/// <summary>
	/// 1-based button positions in the UI, not table indices. The number parsed from a clicked
	/// button is compared with these to tell a first click (select) from a repeated click
	/// (advance).
	/// </summary>
	private		WorldMapButtonNo		selectedUIButtonNumber;
	
	/// <summary>
	/// Asset paths that are preloaded one by one in ResourceLoading; the list is cleared once
	/// loading has finished.
	/// </summary>
	private		List<string>			loadListPath = new List<string>();
	/// <summary>
	/// The button number last reported by OnReceiveSelectButton, used by TouchScrollCheck after a
	/// drag settles; it stays -1 until a button has reported.
	/// </summary>
	private		int						selectedListButtonNo = -1;
	
	private		GameObject				quickMenu;
	/// <summary>
	/// Created when the helper list arrives, and destroyed when an extension purchase is chosen
	/// from a notice popup; it is also the search root for the tutorial's "ibtn_WithPlay" target.
	/// </summary>
	private 	GameObject				HelperPopupObject = null;
	private		GuiHelperPopup			HelperPopup = null;
	
	/// <summary>
	/// A mutable world/area/level triple of 1-based button numbers; Assign copies all three fields
	/// from another instance.
	/// </summary>
	public		sealed class			WorldMapButtonNo
	{
		public	int						worldNo;
		public	int						areaNo;
		public	int						levelNo;
		
		public WorldMapButtonNo(int worldNo, int areaNo, int levelNo)
		{
			this.worldNo = worldNo;
			this.areaNo = areaNo;
			this.levelNo = levelNo;
		}
		
		public WorldMapButtonNo(WorldMapButtonNo rhs)
		{
			Assign(rhs);
		}
		
		public void Assign(WorldMapButtonNo rhs)
		{
			worldNo = rhs.worldNo;
			areaNo = rhs.areaNo;
			levelNo = rhs.levelNo;
		}
	}

	/// <summary>
	/// The steps run in order World, Area, SpotLevel; both back handlers move exactly one step
	/// toward World.
	/// </summary>
	public		enum				MapSelectStep
	{
		World,			// 월드 목록 선택
		Area,			// 지역 목록 선택	
		SpotLevel		// 스팟, 난이도 목록 선택
	}
	
	private		MapSelectStep			_currentStep;
	private		MapSelectStep			CurrentStep
	{
		get{ return _currentStep; }
		set{ _currentStep = value; }
	}
	
	/// <summary>
	/// When BattleSword.Initialize returns false, none of this state is set up; otherwise the
	/// selection defaults to world 1, area 1, level 1.
	/// </summary>
	private void Awake()
	{
		if(BattleSword.Initialize(BattleSword.Scene.WorldMapScene))
		{
			CurrentStep = MapSelectStep.World;
			selectedUIButtonNumber = new WorldMapButtonNo(1, 1, 1);
			selectedWorldTableIndex = MonoSingleton<NetworkSession>.Instant.Data.LatestPoint;
			MakeLoadList();
		}
	}
	
	/// <summary>
	/// During a tutorial, loading starts at once. Otherwise loading waits for the dashboard
	/// response, whose handler is subscribed here and not in AttachEvent, because AttachEvent runs
	/// only after loading has finished.
	/// </summary>
	void Start()
	{
		if(MonoSingleton<Tutorial>.Instant.IsPlaying)
		{
			Next();
		}
		else
		{
			if(MonoSingleton<NetworkSession>.Verify())
			{
				MonoSingleton<NetworkSession>.Instant.Event.rs_dashboard_info_event += On_rs_dashboard_info;
				
				RegisterNetworkEvent();
				
				// The flag is set before the request is sent, so a reconnect that happens while
				// the response is still pending sends the request again.
				isRefreshDashboard = true;
				MonoSingleton<NetworkSession>.Instant.On_rq_dashboard_info();
			}
		}
		
		// Starts the loading display; the Next() calls yielded in ResourceLoading and StartLoading
		// advance it.
		MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Begin(GuiLoading.Types.WorldMap, 9);
	}
	
	#region dashboard rq/rs
	private bool isRefreshDashboard;
	
	/// <summary>
	/// Clearing the flag stops later reconnects from asking for the dashboard again; the response
	/// is only used as the signal to begin loading.
	/// </summary>
	public void On_rs_dashboard_info(rs_dashboard_info Protocol)
	{
		isRefreshDashboard = false;
		
		Next();
	}
	#endregion
	
	/// <summary>
	/// Resends the dashboard request only while its response is still outstanding. Once loading has
	/// begun, a reconnect does nothing here.
	/// </summary>
	protected override void NetworkReconnected ()
	{
		if(isRefreshDashboard)
		{
			MonoSingleton<NetworkSession>.Instant.On_rq_dashboard_info();
		}
	}
	
	void Next()
	{
		StartCoroutine(ResourceLoading());
	}
	
	/// <summary>
	/// Handlers are removed before the GuiFrame is cleared, so no camera or network callback can
	/// reach this scene's UI after it is destroyed.
	/// </summary>
	private void OnDestroy()
	{	
		DettachEvent();
		DestoryResource();
	}
	
	/// <summary>
	/// Runs only after the map UI exists, because every handler attached here uses worldMapUI. Each
	/// singleton is checked with Verify before it is used.
	/// </summary>
	private void AttachEvent()
	{
		if(MonoSingleton<GuiFrame>.Verify())
		{
			MonoSingleton<GuiFrame>.Instant.Camera.eventScreenClick += this.OnScreenClickObject;
			MonoSingleton<GuiFrame>.Instant.Camera.eventDragStart += OnDragStart;
		}
		
		if(MonoSingleton<NetworkSession>.Verify())
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_spot_join_event += HandleSessionEventrs_spot_join_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_item_use_event += On_rs_item_use_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_error_event += On_rs_error_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_char_update_event += On_rs_char_update_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_purchase_item_event += On_purchase_item;
			MonoSingleton<NetworkSession>.Instant.Event.rs_helper_list_end_event += On_rs_helper_list_end_event;
		}
	}
	
	/// <summary>
	/// Also removes the dashboard handler that Start added. Removing a C# event handler that was
	/// never added does nothing, so the tutorial path, which skips that subscription, is covered
	/// too.
	/// </summary>
	private void DettachEvent()
	{
		if(MonoSingleton<GuiFrame>.Verify())
		{
			MonoSingleton<GuiFrame>.Instant.Camera.eventScreenClick -= this.OnScreenClickObject;
			MonoSingleton<GuiFrame>.Instant.Camera.eventDragStart -= OnDragStart;
		}
		
		if(MonoSingleton<NetworkSession>.Verify())
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_spot_join_event -= HandleSessionEventrs_spot_join_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_item_use_event -= On_rs_item_use_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_error_event -= On_rs_error_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_char_update_event -= On_rs_char_update_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_purchase_item_event -= On_purchase_item;
			MonoSingleton<NetworkSession>.Instant.Event.rs_helper_list_end_event -= On_rs_helper_list_end_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_dashboard_info_event -= On_rs_dashboard_info;
		}
		UnregisterNetworkEvent();
	}
	
	/// <summary>
	/// Restores the shared back button (enabled, depth 20) that this scene changed, then clears the
	/// GuiFrame.
	/// </summary>
	private void DestoryResource()
	{
		if(MonoSingleton<GuiFrame>.Verify())
		{
			MonoSingleton<GuiFrame>.Instant.ChangeBackButton(true);
			MonoSingleton<GuiFrame>.Instant.AdjustDepthBackButton(20);
			MonoSingleton<GuiFrame>.Instant.Clear();
		}
	}
	
	// 월드 목록
	private void ShowWorldList()
	{
		WorldMapData worldMapData = MonoSingleton<NetworkSession>.Instant.Data.WorldMapData;
		int nType0Count = 0;
		// Counts the TYPE_0 worlds. Buttons 1..n then take data indices 0..n-1, so the count
		// decides how many leading entries of WorldMapData are shown.
		for(int i = 0; i < worldMapData.DataCount; i++)
		{
			if(worldMapData.GetWorldData(i).WorldType == WORLD_TYPE.TYPE_0)
				nType0Count++;
		}
		
		for(int i = 1; i <= nType0Count; i++)
		{
			// i is the 1-based button number, while data access is 0-based; that is why i - 1 is
			// used here.
			WorldData	worldData = worldMapData.GetWorldData(i - 1);
			
			// 타이틀
			if(i > 6)
				worldMapUI.SetNameWorldMapButton(i, string.Empty);
			else
				worldMapUI.SetNameWorldMapButton(i, worldData.MainTitle);
			
			
			// 코멘트와 클리어 상태 체크하고 선택하도록
			int			nCharLevel = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Spec.level;
			// A world's unlock level is taken as the level of the first spot in its first area.
			int			openLevel = worldData.GetAreaData(0).GetSpotData(0).Level;
			int			clearSpotCount = worldData.GetClearSpotCount();
			int			spotCount = worldData.GetAllSpotCount();
			
			// The last argument selects the comment style. A locked world gets an empty comment
			// (1), a fully cleared one gets "(Clear)" (2), and otherwise progress is shown: 4 of
			// 10 spots cleared gives "(4/10)" with style 3.
			if(nCharLevel < openLevel)
			{
				worldMapUI.SetCommentWorldMapButton(i, string.Empty, 1);
			}
			else
			{
				if(clearSpotCount == spotCount)
				{
					worldMapUI.SetCommentWorldMapButton(i, "(Clear)", 2);
				}
				else
				{
					worldMapUI.SetCommentWorldMapButton(i, "(" + clearSpotCount.ToString() + "/" + spotCount.ToString() + ")", 3);
				}
			}
			
			// A button is disabled when the world has no open state or when the character is below
			// the unlock level, even if the world counts as open.
			if(worldData.GetOpenTypes() == OpenData.OpenTypes.None
				|| nCharLevel < openLevel)
				worldMapUI.DisableWorldMapButton(i, false);
		}

		// Once the list is filled, the view jumps to the world saved from the last spot entry
		// (world 1 if none was saved).
		OnContinuMission();
	}
	
	// 해당 월드번호에 해당하는 지역 목록
	private void ShowAreaList(int areaNo, WorldData worldData)
	{
		// Counts the New or Clear areas plus one, capped at the area count, so one locked area
		// beyond the open ones stays visible. Example: 5 areas with areas 1 and 2 open gives count
		// 3; area 3 is shown locked, and areas 4 and 5 are hidden.
		int count = 1;
		
		for(int i = 1; i <= worldData.DataCount; i++)
		{
			AreaData areaData = worldData.GetAreaData(i - 1);

			if(areaData.GetOpenTypes() == OpenData.OpenTypes.New || areaData.GetOpenTypes() == OpenData.OpenTypes.Clear)
				count++;
		}
		
		count = (count > worldData.DataCount) ? worldData.DataCount : count;
		
		worldMapUI.SetActiveMapDetailButton(areaNo, true);
		worldMapUI.GetWorldMapDetailButton(areaNo);
		
		// Limits scrolling of the area list to the visible count, although buttons are created for
		// every area below.
		worldMapUI.GetAreaListDragPanel().GetComponent<WorldMapListPanelLimit>().itemCount = count;
		worldMapUI.GetAreaListDragPanel().GetComponent<WorldMapListPanelLimit>().CalcLimit();
		worldMapUI.SetActiveAreaListPanel(true);
		worldMapUI.CreateAreaListButton(worldData.DataCount);
		
		for(int i = 1; i <= worldData.DataCount; i++)
		{
			AreaData areaData = worldData.GetAreaData(i - 1);

			worldMapUI.SetLabelWorldMapDetailButton(i, areaData.MainTitle);
			
			string label = string.Format(Localization.instance.Get("50095") + " {0}~{1}", areaData.MonsterMinLevel, areaData.MonsterMaxLevel);
			label = string.Empty;
			
			worldMapUI.SetLabelAreaListButton(i, label, string.Empty, string.Empty, areaData.MainTitle);
			worldMapUI.SetAreaListTableIndex(i, areaData.TableIndex);
			worldMapUI.SetMarkAreaListButton(i, areaData.GetOpenTypes());
			worldMapUI.SetLabelAreaListMulty(i);
			worldMapUI.BossAreaListButton(i, (areaData.AreaType == AreaData.AreaTypes.Boss) ? true : false);
			
			if(areaData.GetOpenTypes() == OpenData.OpenTypes.None)
			{
				worldMapUI.DisableWorldMapDetailButton(i, false);
				
				// Areas with no open state and a number above count are hidden; those within count
				// are shown locked.
				if(count < i)
					worldMapUI.HideAreaListButton(i, false, (areaData.AreaType == AreaData.AreaTypes.Boss) ? true : false);
				else
					worldMapUI.LockAreaListButton(i, false, (areaData.AreaType == AreaData.AreaTypes.Boss) ? true : false);
			}
		}
		
		// Scrolls to the area stored in selectedUIButtonNumber. That is 1 unless OnContinuMission
		// set a saved area before opening the world.
		OnClickAreaButtonSelect(selectedUIButtonNumber.areaNo, worldMapUI.GetAreaListButtonObject(selectedUIButtonNumber.areaNo));
	}
	
	// 난이도 버튼
	private void ShowDifficultyButton(AreaData areaData)
	{
		// Boss areas list every spot. Other areas list only the first 2 spots until at least one
		// spot is cleared, and then all of them. Example: a normal area with 4 spots and 0 cleared
		// shows 2 buttons; after one clear it shows 4.
		int	count = 0;
		if(areaData.AreaType == AreaData.AreaTypes.Boss)
			count = areaData.DataCount;
		else
			count = (areaData.GetClearSpotCount() == 0) ? 2 : areaData.DataCount;
		
		worldMapUI.GetLevelListDragPanel().GetComponent<WorldMapListPanelLimit>().itemCount = count;
		worldMapUI.GetLevelListDragPanel().GetComponent<WorldMapListPanelLimit>().CalcLimit();
		
		worldMapUI.CreateLevelListButton(count);
		
		for(int i = 1; i <= count; i++)
		{
			SpotData spotData = areaData.GetSpotData(i - 1);

			// 테이블 인덱스 입력
			worldMapUI.SetLabelLevelListButton(i, string.Empty, spotData.Energy.ToString(), spotData.MainTitle, spotData.ViewStep);
			worldMapUI.SetLevelListAttributeMark(i, spotData.ElementIndexList);
			worldMapUI.SetLevelListTableIndex(i, spotData.TableIndex);
			worldMapUI.SetMarkLevelListButton(i, spotData.OpenType);
			worldMapUI.SetLabelLevelListMulty(i);
			
			// Spots with no open state stay listed but are locked.
			if(spotData.OpenType == OpenData.OpenTypes.None)
				worldMapUI.LockLevelListButton(i, false, false);
		}
		
		// Scrolls to the stored level number, which HideDifficultyButton resets to 1.
		OnClickLevelButtonSelect(selectedUIButtonNumber.levelNo, worldMapUI.GetLevelListButtonObject(selectedUIButtonNumber.levelNo));
	}
	
	// 지역 목록 숨기기
	private void HideAreaList()
	{
		CurrentStep = MapSelectStep.World;
		worldMapUI.SetActiveHidePlane(false);
		worldMapUI.SetActiveWorldListPanel(true);
		worldMapUI.SetActiveAreaListPanel(false);
		worldMapUI.SetActiveMapDetailButtonAll(false);
		selectedUIButtonNumber.areaNo = 1;
	}
	
	/// <summary>
	/// Same as HideAreaList except that the hide plane is left as it is; OnContinuMission uses this
	/// variant.
	/// </summary>
	private void HideAreaListForButton()
	{
		CurrentStep = MapSelectStep.World;
		worldMapUI.SetActiveWorldListPanel(true);
		worldMapUI.SetActiveAreaListPanel(false);
		worldMapUI.SetActiveMapDetailButtonAll(false);
		selectedUIButtonNumber.areaNo = 1;
	}
	
	// 난이도 숨기기
	private void HideDifficultyButton()
	{
		CurrentStep = MapSelectStep.Area;
		worldMapUI.SetActiveLevelListPanel(false);
		worldMapUI.SetActiveAreaListPanel(true);
		selectedUIButtonNumber.levelNo = 1;
	}
	
	// 1. 월드 버튼 클릭
	private void OnClickWorldButton(int worldNo)
	{
		CurrentStep = MapSelectStep.Area;
		
		MonoSingleton<GuiFrame>.Instant.ChangeBackButton(false);
		
		worldMapUI.SetActiveHidePlane(true);
		worldMapUI.SetActiveWorldListPanel(false);
		
		WorldData worldData = MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.GetWorldData(worldNo - 1);
		selectedWorldTableIndex.worldIndex = worldData.TableIndex;
		ShowAreaList(worldNo, worldData);
		
		
	}
	
	// 2. 해당 월드번호의 지역 버튼 클릭
	private void OnClickAreaButton(int worldNo, int areaNo)
	{
		CurrentStep = MapSelectStep.SpotLevel;
		
		worldMapUI.SetActiveAreaListPanel(false);
		worldMapUI.SetActiveLevelListPanel(true);
		
		
		AreaData areaData = MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.GetWorldData(worldNo - 1).GetAreaData(areaNo - 1);
		selectedWorldTableIndex.AreaIndex = areaData.TableIndex;
		ShowDifficultyButton(areaData);
	}
	
	// 1. 월드 버튼 클릭
	private void OnClickWorldButtonSelect(int worldNo, Vector3 worldMapButtonPos, GameObject worldButtonObject)
	{
		worldMapUI.SetSelectSpriteWorldMapButton(worldNo);
		
		if(worldMapUI.GetWorldMapDragPanel() != null)
		{
			SpringPanel.Begin(worldMapUI.GetWorldMapDragPanel(), new Vector3(worldMapButtonPos.x * (-1f) - 100f, 0f, 0f), 5f);
		}
		
		if(worldMapUI.GetWorldListDragPanel() != null)
		{
			SpringPanel.Begin(worldMapUI.GetWorldListDragPanel(), new Vector3(0f, 90 + 120 * (worldNo - 1)), 8f);
		}
		
		if(worldButtonObject != null)
			iTween.MoveTo(worldButtonObject, iTween.Hash("x", -240f, "time", 0.5f));
	}
	
	// 지역 버튼 선택
	private void OnClickAreaButtonSelect(int areaNo, GameObject areaButtonObject)
	{
		worldMapUI.SetSelectSpriteWorldMapDetailButton(areaNo);
		
		// Looks up the detail map panel of the world currently held in selectedUIButtonNumber, so
		// worldNo must already be set before an area is selected.
		GameObject worldDetailMapDragPanel = worldMapUI.GetWorldDetailMapDragPanel(selectedUIButtonNumber.worldNo);
		GameObject worldDetailMapButton = worldMapUI.GetWorldDetailMapButtonObject(areaNo);
		
		Vector3 buttonLocalPosition;
		// The panel is centred on the parent of the detail button by negating its local position;
		// without a button it springs to the origin, with z at -1.
		if(worldDetailMapButton != null)
			buttonLocalPosition = worldDetailMapButton.transform.parent.localPosition;
		else
			buttonLocalPosition = Vector3.zero;
		
		
		if(worldDetailMapDragPanel != null)
		{
			SpringPanel.Begin(worldDetailMapDragPanel, new Vector3(buttonLocalPosition.x * (-1), buttonLocalPosition.y * (-1), -1), 5f);
		}
		
		if(worldMapUI.GetAreaListDragPanel() != null)
		{
			SpringPanel.Begin(worldMapUI.GetAreaListDragPanel(), new Vector3(0f, 90 + 120 * (areaNo - 1)), 8f);
		}
		
		if(areaButtonObject != null)
			iTween.MoveTo(areaButtonObject, iTween.Hash("x", -240f, "time", 0.5f));
	}
	
	/// <summary>
	/// Scrolls the level list with the same 90 + 120 * (n - 1) offset used for the world and area
	/// lists, and slides the chosen button to x -240.
	/// </summary>
	private void OnClickLevelButtonSelect(int levelNo, GameObject levelButtonObject)
	{
		if(worldMapUI.GetLevelListDragPanel() != null)
		{
			SpringPanel.Begin(worldMapUI.GetLevelListDragPanel(), new Vector3(0f, 90 + 120 * (levelNo - 1)), 8f);
		}
		
		if(levelButtonObject != null)
			iTween.MoveTo(levelButtonObject, iTween.Hash("x", -240f, "time", 0.5f));
	}
	
	// 로딩 목록 
	private void MakeLoadList()
	{
		// StartLoading later instantiates the first two prefabs using the same path strings, and
		// the error handler instantiates the notice popup.
		loadListPath.Add("GUI/WorldMapPiece.prefab");
		loadListPath.Add("GUI/WorldMapQuickMenu.prefab");
		loadListPath.Add("GUI/Popup/NoticePopup.prefab");
		loadListPath.Add("Sound/BGM/world_bgm.mp3");
	}
	
	// 로딩
	IEnumerator ResourceLoading()
	{
		// Each asset load is followed by one step of the loading display, so the display advances
		// once per path.
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
		
		for(int i = 0; i < loadListPath.Count; i++)
		{
			yield return ScriptSingleton<AssetFiles>.Instant.LoadAsset(loadListPath[i]);
			yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
		}

		// Waits for the UI build and the event hookup to finish, then pauses 0.5 s before clearing
		// the list.
		yield return StartCoroutine(StartLoading());
		
		yield return new WaitForSeconds(0.5f);
		
		loadListPath.Clear();
	}
	
	IEnumerator StartLoading()
	{
		var dashBoard = MonoSingleton<GuiFrame>.Instant.GetDashboardComponet();
		
		if(dashBoard != null)
		{
			dashBoard.Show(true, true);
		}
		
		GameObject clone = AssetObject.CreateGameObject("GUI/WorldMapPiece.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
		
		// Yielding a plain object only waits one frame before the component lookup.
		yield return clone;
		
		worldMapUI = clone.GetComponent<GuiWorldMap>();
		
		GameObject tempObject;
		// The "1.RegionList" child of the map prefab starts hidden.
		tempObject = AssetObject.FindGameObject(clone, "1.RegionList");
		if(tempObject != null)
			tempObject.SetActive(false);
		
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
		
		{
			clone = AssetObject.CreateGameObject("GUI/WorldMapQuickMenu.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
			yield return clone;
			clone.transform.localPosition = new Vector3(0, 0, -6);
			// The quick menu is placed at z -6, and its "Menu" child is kept so its buttons can be
			// reached.
			quickMenu = clone.transform.FindChild("Menu").gameObject;
		}
		// 퀵메뉴 2번 식사 기능 막음
		quickMenu.transform.FindChild("BtnEvent").GetComponentInChildren<UIImageButton>().isEnabled = false;
		
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
		
		MonoSingleton<JukeBox>.Instant.PlayBgm("BGM_07", true);
		
		// The world list must be filled before AttachEvent, because click and drag handlers read
		// the buttons it sets up.
		yield return StartCoroutine(InputMapData());

		AttachEvent();
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
		
		MonoSingleton<GuiFrame>.Instant.CheckReviewReward();
			
		MonoSingleton<GuiFrame>.Instant.ShowNavigationButton(true);
		MonoSingleton<GuiFrame>.Instant.ShowBackButton(true);
		MonoSingleton<GuiFrame>.Instant.AdjustDepthBackButton(94);	
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
		MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Clear();
		
		// The tutorial is registered only after worldMapUI exists, because TutorialFindGameObject
		// searches inside it.
		if(MonoSingleton<Tutorial>.Instant.IsPlaying)
		{
			MonoSingleton<Tutorial>.Instant.SetManager(this);
			MonoSingleton<Tutorial>.Instant.PlayCurrentStep();
		}
	}
	
	// 데이터
	IEnumerator InputMapData()
	{
		GuiDashBoard DashBoard = MonoSingleton<GuiFrame>.Instant.Component<GuiDashBoard>();
		
		if(DashBoard != null)
		{
			DashBoard.SetMoneyLabels();
			DashBoard.SetDefaultInfoLabels();
		}
		
		ShowWorldList();
		
		yield return null;
	}
	
	
	/// <summary>
	/// During a tutorial the base handler runs and false is returned. At the world step the base
	/// handler decides what happens; at the other steps one step is undone and true is returned.
	/// </summary>
	public	override bool PushedAndroidBackButton()
	{
		if(MonoSingleton<Tutorial>.Instant.IsPlaying)
		{
			base.PushedAndroidBackButton();
			return false;
		}
		
		if(CurrentStep == MapSelectStep.World)
		{
			base.PushedAndroidBackButton();
		}
		else if(CurrentStep == MapSelectStep.Area)
		{
			MonoSingleton<GuiFrame>.Instant.ChangeBackButton(true);
			HideAreaList();
		}
		else if(CurrentStep == MapSelectStep.SpotLevel)
		{
			HideDifficultyButton();
		}
		
		return true;
	}
	
	/// <summary>
	/// Routes a click by the clicked object's name. Numbered buttons carry their 1-based number
	/// after the last underscore, so "ibtn_world_3" gives 3. A name without digits there makes
	/// Convert.ToInt32 throw. "ibtn_world_" cannot match "ibtn_worldButton_", because the
	/// underscore must follow "world" directly.
	/// </summary>
	private void OnScreenClickObject(GameObject obj)
	{
		// 뒤로가지 버튼
		if(obj.name.Equals("ibtn_Dashboard_Back") || obj.name.Equals("ibtn_Dashboard_Home"))
		{
			// The dashboard back and home buttons leave to the main lobby only from the world
			// step; at the other steps they undo one step, like the Android back button.
			if(CurrentStep == MapSelectStep.World)
			{
				MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
				MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.MainLobbyScene);
			}
			else if(CurrentStep == MapSelectStep.Area)
			{
				MonoSingleton<GuiFrame>.Instant.ChangeBackButton(true);
				HideAreaList();
			}
			else if(CurrentStep == MapSelectStep.SpotLevel)
			{
				HideDifficultyButton();
			}
		}
		else if(obj.name.Contains("ibtn_world_"))
		{
			string		name = obj.name.Remove(0, obj.name.LastIndexOf('_') + 1);
			int			worldNo = System.Convert.ToInt32(name);	
			
			// A click on the world that is already selected opens its area list; any other world
			// is only selected and scrolled to.
			if(selectedUIButtonNumber.worldNo == worldNo)// 같은 곳을 클릭
			{
				MonoSingleton<JukeBox>.Instant.Play("UI_21", false);
				OnClickWorldButton(worldNo);
			}
			else
			{
				OnClickWorldButtonSelect(worldNo, obj.transform.localPosition, worldMapUI.GetWorldListButtonObject(worldNo));
				selectedUIButtonNumber.worldNo = worldNo;
			}
		}
		// 월드 지역 버튼
		else if(obj.name.Contains("ibtn_worldButton_"))
		{
			string		name = obj.name.Remove(0, obj.name.LastIndexOf('_') + 1);
			int			areaNo = System.Convert.ToInt32(name);	
			
			// These are the buttons on the map itself, so their number is compared with the
			// selected world. A non-empty impossible-message label blocks opening and shows a
			// message instead.
			if(selectedUIButtonNumber.worldNo == areaNo)// 같은 곳을 클릭
			{
				UILabel impossibleLabel = obj.transform.FindChild("ibtn_txt/txt_ImpossibleMessage").GetComponent<UILabel>();
			
				if(impossibleLabel != null && !string.IsNullOrEmpty(impossibleLabel.text))
				{
					MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, string.Empty, string.Empty, Localization.instance.Get("50002"), MESSAGE_TYPE.TYPE_NO_BUTTON);
				}
				else
				{
					OnClickWorldButton(areaNo);
				}
			}
			else
			{
				OnClickWorldButtonSelect(areaNo, worldMapUI.GetWorldMapButtonObject(areaNo).transform.localPosition, obj);
				selectedUIButtonNumber.worldNo = areaNo;
			}
		}
		// 일반 지역 버튼	
		else if(obj.name.Contains("ibtn_NormalStage_"))
		{
			string		name = obj.name.Remove(0, obj.name.LastIndexOf('_') + 1);
			int			levelNo = System.Convert.ToInt32(name);

			if(selectedUIButtonNumber.areaNo == levelNo)// 같은 곳을 클릭
			{
				MonoSingleton<JukeBox>.Instant.Play("UI_21", false);
				OnClickAreaButton(selectedUIButtonNumber.worldNo, selectedUIButtonNumber.areaNo);
			}
			else
			{
				// When another area is chosen while the difficulty list is open, the difficulty
				// list is closed first, so the screen returns to the area step.
				if(CurrentStep == MapSelectStep.SpotLevel)
					HideDifficultyButton();
				
				OnClickAreaButtonSelect(levelNo, worldMapUI.GetAreaListButtonObject(levelNo));
				selectedUIButtonNumber.areaNo = levelNo;
			}
		}
		// 미션 버튼
		else if(obj.name.Contains("ibtn_missionButton_"))
		{
			string		name = obj.name.Remove(0, obj.name.LastIndexOf('_') + 1);
			int			levelNo = System.Convert.ToInt32(name);	
			
			if(selectedUIButtonNumber.areaNo == levelNo)// 같은 곳을 클릭
			{
				UILabel impossibleLabel = obj.transform.FindChild("ibtn_txt/txt_ImpossibleMessage").GetComponent<UILabel>();

				if(impossibleLabel != null && !string.IsNullOrEmpty(impossibleLabel.text))
				{
					MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, string.Empty, string.Empty, Localization.instance.Get("50002"), MESSAGE_TYPE.TYPE_NO_BUTTON);
				}
				else
				{
					OnClickAreaButton(selectedUIButtonNumber.worldNo, selectedUIButtonNumber.areaNo);
				}
			}
			else
			{
				OnClickAreaButtonSelect(levelNo, obj);
				selectedUIButtonNumber.areaNo = levelNo;
			}
		}
		// 난이도	
		else if(obj.name.Contains("ibtn_levelButton_"))
		{	
			// Level buttons are ignored during a tutorial; there, progress comes only from
			// PushedButton at the end of this method.
			if(!MonoSingleton<Tutorial>.Instant.IsPlaying)
			{
				string		name = obj.name.Remove(0, obj.name.LastIndexOf('_') + 1);
				int			levelNo = System.Convert.ToInt32(name);	
				
				if(selectedUIButtonNumber.levelNo == levelNo)// 같은 곳을 클릭	
				{
					// The energy cost is read through the 1-based UI numbers. If the cost is more
					// than the avatar's energy, the energy popup opens instead of joining.
					int energy = MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.GetWorldData(selectedUIButtonNumber.worldNo - 1).GetAreaData(selectedUIButtonNumber.areaNo - 1).GetSpotData(selectedUIButtonNumber.levelNo - 1).Energy;
					
					if(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Energy >= energy)
					{
						// The spot's table index comes from the button's WorldMapDataSet, not from
						// its position, and GetSpotData then uses it to check the required level.
						selectedWorldTableIndex.spotIndex = obj.GetComponent<WorldMapDataSet>().TableIndex;
						
						
						SpotData	spotData = GetSpotData(selectedWorldTableIndex);
						
						if(spotData != null)
						{
							if(spotData.Level <= MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Spec.level)
							{	
								// 월드, 지역 번호 저장
								Account account = MonoSingleton<NetworkSession>.Instant.Data.Account;
								// The key prefix is the nickname plus the job, so each character
								// keeps its own last world and area; OnContinuMission reads these
								// back.
								string header = account.Nickname + "_" + account.AvatarData.Job;
								ScriptSingleton<PlayerSetting>.Instant.SetInt(header + "_WorldMapScene_WorldNo", selectedUIButtonNumber.worldNo);
								ScriptSingleton<PlayerSetting>.Instant.SetInt(header + "_WorldMapScene_AreaNo", selectedUIButtonNumber.areaNo);
								
								// help list in sceneshow
								if(spotData.IsMission)
								{
									MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
									MonoSingleton<NetworkSession>.Instant.On_rq_helper_list();
								}
								else
								{
									if(!MonoSingleton<Tutorial>.Instant.IsPlaying)
									{
										MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
										MonoSingleton<NetworkSession>.Instant.On_rq_spot_join(selectedWorldTableIndex, 0);
									}
								}
							}
							else
							{
								MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, string.Empty, Localization.instance.Get("50038"), Localization.instance.Get("50024"), MESSAGE_TYPE.TYPE_OK);
							}
						}
					}
					else
					{
						// 스테미너 충전 팝업
						MonoSingleton<GuiFrame>.Instant.Component<GuiDashBoard>().OnEnergyClick(null);
					}
				}
				else
				{
					OnClickLevelButtonSelect(levelNo, obj);
					selectedUIButtonNumber.levelNo = levelNo;
				}
			}
		}
		// 퀵메뉴 | 이어하기
		else if(obj.name.Equals("ibtn_Continuing"))
		{
			// Setting this flag makes OnContinuMission open the saved world's area list as well,
			// not only select the world.
			MonoSingleton<NetworkSession>.Instant.Data.BattleData.BattleSceneToWorldMap = true;
			OnContinuMission();
		}
		// 퀵메뉴 | 식사
		else if(obj.name.Equals("ibtn_Event"))
		{
		}
		// 퀵메뉴 | 레이드
		else if(obj.name.Equals("ibtn_Raid"))
		{
		}
		
		// Every click, whatever branch handled it, is passed to the tutorial check.
		PushedButton(obj);
	}
	
	// 이어하기...
	private void OnContinuMission()
	{
		// Restores the world and area saved when a spot was last entered, defaulting to 1. It does
		// nothing when the area or spot step already shows that world and area; otherwise it
		// closes the open panels back to the world step and selects the saved world.
		Account account = MonoSingleton<NetworkSession>.Instant.Data.Account;
		string header = account.Nickname + "_" + account.AvatarData.Job;
		int generalWorldNo = ScriptSingleton<PlayerSetting>.Instant.GetInt(header + "_WorldMapScene_WorldNo", 1);
		int generalAreaNo = ScriptSingleton<PlayerSetting>.Instant.GetInt(header + "_WorldMapScene_AreaNo", 1);
		
		if(CurrentStep == MapSelectStep.Area && 
			selectedUIButtonNumber.worldNo == generalWorldNo &&
			selectedUIButtonNumber.areaNo == generalAreaNo)
		{
			return;
		}
		
		if(CurrentStep == MapSelectStep.SpotLevel && 
			selectedUIButtonNumber.worldNo == generalWorldNo &&
			selectedUIButtonNumber.areaNo == generalAreaNo)
		{
			return;
		}
		
		if(CurrentStep == MapSelectStep.Area)
		{
			MonoSingleton<GuiFrame>.Instant.ChangeBackButton(true);
			HideAreaListForButton();
		}
		else if(CurrentStep == MapSelectStep.SpotLevel)
		{
			HideDifficultyButton();
			HideAreaListForButton();
		}
		
		selectedUIButtonNumber.worldNo = generalWorldNo;
		OnClickWorldButtonSelect(generalWorldNo, worldMapUI.GetWorldMapButtonObject(generalWorldNo).transform.localPosition, worldMapUI.GetWorldListButtonObject(generalWorldNo));
		
		// The flag is used up here: it is cleared, the saved area is preselected, and the world is
		// opened, so the area list scrolls to where the player left off.
		if(MonoSingleton<NetworkSession>.Instant.Data.BattleData.BattleSceneToWorldMap)
		{
			MonoSingleton<NetworkSession>.Instant.Data.BattleData.BattleSceneToWorldMap = false;
			selectedUIButtonNumber.areaNo = generalAreaNo;
			OnClickWorldButton(generalWorldNo);	
		}
	}
	
	// 드래그시작
	private void OnDragStart()
	{
		if(CurrentStep == MapSelectStep.World)
		{
			worldMapUI.GetWorldListDragPanel().GetComponent<UIDraggablePanel>().onDragFinished += TouchScrollCheck;
		}
		else if(CurrentStep == MapSelectStep.Area)
		{
			worldMapUI.GetAreaListDragPanel().GetComponent<UIDraggablePanel>().onDragFinished += TouchScrollCheck;
		}
		else if(CurrentStep == MapSelectStep.SpotLevel)
		{
			worldMapUI.GetLevelListDragPanel().GetComponent<UIDraggablePanel>().onDragFinished += TouchScrollCheck;
		}
	}
	
	// 터치한 버튼 번호 받음
	private void OnReceiveSelectButton(GameObject obj)
	{
		string name = obj.name.Remove(0, obj.name.LastIndexOf('_') + 1);
		selectedListButtonNo = System.Convert.ToInt32(name);	
	}
	
	/// <summary>
	/// When the list's momentum magnitude falls below 0.005 after a drag, the last reported button
	/// becomes the selection and is scrolled to. Above that value the handler stays subscribed and
	/// checks again on the next drag finish.
	/// </summary>
	private void TouchScrollCheck()
	{
		if(CurrentStep == MapSelectStep.World)
		{
			if(worldMapUI.GetWorldListDragPanel().GetComponent<UIDraggablePanel>().currentMomentum.magnitude < 0.005f)
			{
				worldMapUI.GetWorldListDragPanel().GetComponent<UIDraggablePanel>().onDragFinished -= TouchScrollCheck;
				
				OnClickWorldButtonSelect(selectedListButtonNo, worldMapUI.GetWorldMapButtonObject(selectedListButtonNo).transform.localPosition, worldMapUI.GetWorldListButtonObject(selectedListButtonNo));
				selectedUIButtonNumber.worldNo = selectedListButtonNo;
			}
		}
		else if(CurrentStep == MapSelectStep.Area)
		{
			if(worldMapUI.GetAreaListDragPanel().GetComponent<UIDraggablePanel>().currentMomentum.magnitude < 0.005f)
			{
				worldMapUI.GetAreaListDragPanel().GetComponent<UIDraggablePanel>().onDragFinished -= TouchScrollCheck;
				
				OnClickAreaButtonSelect(selectedListButtonNo, worldMapUI.GetAreaListButtonObject(selectedListButtonNo));
				selectedUIButtonNumber.areaNo = selectedListButtonNo;
			}
		}
		else if(CurrentStep == MapSelectStep.SpotLevel)
		{
			if(worldMapUI.GetLevelListDragPanel().GetComponent<UIDraggablePanel>().currentMomentum.magnitude < 0.005f)
			{
				worldMapUI.GetLevelListDragPanel().GetComponent<UIDraggablePanel>().onDragFinished -= TouchScrollCheck;
				
				OnClickLevelButtonSelect(selectedListButtonNo, worldMapUI.GetLevelListButtonObject(selectedListButtonNo));
				selectedUIButtonNumber.levelNo = selectedListButtonNo;
			}
		}	
	}
	
	// 슬롯확장 팝업 선택 벤트
	private void OnExtendItemInven(string title, GameObject target)
	{
		if(target.name.Equals("ibtn_ButtonCancel"))
		{
			MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.ItemInventoryScene);
		}
		else if(target.name.Equals("ibtn_ButtonOk"))
		{
			Destroy(HelperPopupObject);
			MonoSingleton<MessageDlg>.Instant.OpenDirectBuyItem(gameObject, string.Empty, ShopDirectBuy.Types.InventoryExtension);
		}
		
		Destroy(NGUITools.FindInParents<GuiNoticePopup>(target));
	}
	
	// 슬롯확장 팝업 선택 벤트
	private void OnExtendSoulInven(string title, GameObject target)
	{
		if(target.name.Equals("ibtn_ButtonCancel"))
		{
			MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.SoulCardScene);
		}
		else if(target.name.Equals("ibtn_ButtonOk"))
		{
			Destroy(HelperPopupObject);
			MonoSingleton<MessageDlg>.Instant.OpenDirectBuyItem(gameObject, string.Empty, ShopDirectBuy.Types.SoulCardExtension);
		}
		
		Destroy(NGUITools.FindInParents<GuiNoticePopup>(target));
	}
	
	// 전투 시작 이벤트 핸들
	private void HandleSessionEventrs_spot_join_event(rs_spot_join Protocol)
	{
		if(MonoSingleton<NetworkSession>.Instant.IsShowAd)
		{
			MonoSingleton<NetworkSession>.Instant.IsShowAd = false;
		}
		
		if(Protocol.helperUserSerial != 0)
		{
			MonoSingleton<UIGlobalTimer>.Instant.AdjustTimer("HelperTimer_" + Protocol.helperUserSerial, (int)Protocol.remainHelpTime);
		}
		
		
		// 도우미 시리얼 번호
		selectedWorldTableIndex.friendSerial = (MonoSingleton<NetworkSession>.Instant.Data.GMPlayerSerial < 0) ? MonoSingleton<NetworkSession>.Instant.Data.GMPlayerSerial : Protocol.helperUserSerial;
		MonoSingleton<NetworkSession>.Instant.Data.GMPlayerSerial = 0;
		
		MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.Assign(selectedWorldTableIndex);
		MonoSingleton<NetworkSession>.Instant.Data.CinemaData.StateType = CinemaData.StateTypes.Intro;
		
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
		MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.DirectorScene);
	}
	
	private void On_rs_item_use_event(rs_item_use Protocol)
	{
		// Only item 80006 is handled. The new energy from the response is stored, and the slider
		// moves by the difference: a slider at 12 with new energy 30 moves by +18.
		switch(Protocol.itemIndex)
		{
		case 80006:
			// 스테미너 충전
			int nCurrentEnergy = Protocol.energy;
			
			MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Energy = nCurrentEnergy;
			
			int	energy = nCurrentEnergy;
			float	beforeEnergy = MonoSingleton<GuiFrame>.Instant.Component<GuiDashBoard>().GetCurrentSliderValue(GuiDashBoard.Type.Slider_Energy);
			MonoSingleton<GuiFrame>.Instant.Component<GuiDashBoard>().ChangeSlider(GuiDashBoard.Type.Slider_Energy, energy - beforeEnergy);
			break;
		}
	}
	
	/// <summary>
	/// Every error clears the input blind. Only the item-extension and soul-card-extension commands
	/// open a two-button notice, and each wires its own button handler.
	/// </summary>
	private void On_rs_error_event(rs_error Protocol)
	{
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
		
		if(Protocol.cmd == (int)MSG_TYPE.CMSG_TYPE_ITEM_EXTEND ||
			Protocol.cmd == (int)MSG_TYPE.CMSG_TYPE_SOUL_CARD_EXTEND)
		{
			string		title = string.Empty;
			string		msg = string.Empty;
			
			GameObject clone = AssetObject.CreateGameObject("GUI/Popup/NoticePopup.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
			GuiNoticePopup notice = clone.GetComponent<GuiNoticePopup>();	
			
			if(Protocol.cmd == (int)MSG_TYPE.CMSG_TYPE_ITEM_EXTEND)
			{
				notice.eventButtonClick += OnExtendItemInven;
				title = Localization.instance.Get("50110") + "\n\n" + Localization.instance.Get("50111");
				msg = Localization.instance.Get("50107");
			}
			else if(Protocol.cmd == (int)MSG_TYPE.CMSG_TYPE_SOUL_CARD_EXTEND)
			{
				notice.eventButtonClick += OnExtendSoulInven;
				title = Localization.instance.Get("50109") + "\n\n" + Localization.instance.Get("50112");
				msg = Localization.instance.Get("50108");
			}
			
			notice.CallNoticePopup(Localization.instance.Get("50038"),title, GuiNoticePopup.BtnCount.Two, Localization.instance.Get("50106"), msg);
			notice.SetBliendAlpha(0.5f);
		}	
	}
	
	/// <summary>
	/// Resets the energy slider to the avatar's energy, with the maximum taken from the level-up
	/// table row for the highest character level; if no row is found, nothing happens.
	/// </summary>
	private void On_rs_char_update_event(rs_char_update Protocol)
	{
		Account account = MonoSingleton<NetworkSession>.Instant.Data.Account;
		BS_LEVELUP	levelup = MonoSingleton<Document>.Instant.Table.FindData<BS_LEVELUP>(account.HighestCharLevel);

		if(levelup != null)
		{
			MonoSingleton<GuiFrame>.Instant.Component<GuiDashBoard>().SetSlider(GuiDashBoard.Type.Slider_Energy, account.AvatarData.Energy, levelup.charLVEnegy);
		}
	}
	
	/// <summary>
	/// Opens the helper list popup at z -25 and registers this scene as its manager, so the popup's
	/// select button calls PushedHelperSelectButton.
	/// </summary>
	private void On_rs_helper_list_end_event(rs_helper_list_end Protocol)
	{
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();

		HelperPopupObject = AssetObject.CreateGameObject("GUI/HelperListPopup.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
		if(HelperPopupObject)
		{
			HelperPopupObject.transform.localPosition = new Vector3(0, 0, -25);
			HelperPopup = HelperPopupObject.GetComponent<GuiHelperPopup>();
			if(HelperPopup)
			{
				HelperPopup.SetManager(this);
			}
		}
	}
	
	/// <summary>
	/// Only shop indices 10004 and 10005 are handled. While the pending purchase packet still
	/// verifies, it is sent again and its resend count is lowered by one; otherwise the packet is
	/// reset and a failure message is shown.
	/// </summary>
	private void On_purchase_item(rs_purchase_item Protocol)
	{
		switch(Protocol.shopIndex)
		{
			case 10004:
			case 10005:
				if(GlobalUtility.PurchasePacket.IsVerify())
				{
					MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
					MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Play(this);
					
					MonoSingleton<NetworkSession>.Instant.On_rq_purchase_item(
					GlobalUtility.PurchasePacket.index,
					GlobalUtility.PurchasePacket.paymentOrder,
					GlobalUtility.PurchasePacket.choiceGacha,
					GlobalUtility.PurchasePacket.saleIndex,
					GlobalUtility.PurchasePacket.cost);
				
					// Packet Resend Count 1 감소
					GlobalUtility.PurchasePacket.DownReSendCount();
				}
				else
				{
					MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
					MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Stop(this);
					MonoSingleton<JukeBox>.Instant.Play("UI_18", false);
					
					GlobalUtility.PurchasePacket.Reset();
					
					MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(	gameObject, string.Empty, 
												Localization.instance.Get("10271"), 
												Localization.instance.Get("50044"), MESSAGE_TYPE.TYPE_NO_BUTTON);
				}
				break;
		}
	}
	
	/// <summary>
	/// Walks world, area and spot by table index and returns null as soon as any level is not
	/// found.
	/// </summary>
	private SpotData GetSpotData(LatestPoint point)
	{
		WorldData worldData = MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.FindWorldData(point.worldIndex);
		
		if(worldData != null)
		{
			AreaData areaData = worldData.FindAreaData(point.AreaIndex);
			
			if(areaData != null)
				return areaData.FindSpotData(point.spotIndex);
		}
		
		return null;
	}
	
	public void PushedHelperCancelButton()
	{
	}
	
	/// <summary>
	/// A negative serial marks the ad helper. If the ad has been watched, the serial is kept in
	/// GMPlayerSerial for the join handler and the join is sent with 0; if not, a video is played
	/// first. Nothing happens during a tutorial.
	/// </summary>
	public void PushedHelperSelectButton(long serial)
	{
		if(!MonoSingleton<Tutorial>.Instant.IsPlaying)
		{
			if(serial < 0)
			{
				//광고도우미이면 
				if(HelperPopup.IsShowAds == true)
				{
					MonoSingleton<NetworkSession>.Instant.Data.GMPlayerSerial = serial;
					serial = 0;
					MonoSingleton<NetworkSession>.Instant.On_rq_spot_join(selectedWorldTableIndex, serial);	
				}
				else
				{
					AdvertiseManager.SettingVideoEndDelegate(VideoShowEnd);
					AdvertiseManager.VideoShowReady(VideoShowRedayOK);
				}
			}
			else
			{
				MonoSingleton<NetworkSession>.Instant.On_rq_spot_join(selectedWorldTableIndex, serial);
			}
		}
	}
	
	private void VideoShowRedayOK(bool ready)
	{
		AdvertiseManager.VideoShow();
	}
	
	/// <summary>
	/// Marks the ad as watched and refreshes the popup, so the next select of the ad helper sends
	/// the join request.
	/// </summary>
	private void VideoShowEnd()
	{
		HelperPopup.IsShowAds = true;
		HelperPopup.OnShowClass();
	}
	
	// tutorial method
	GameObject tutorialTargetObject = null;
	
	/// <summary>
	/// Finds a tutorial target and places a TutorialBox the size of its collider. Helper popup
	/// buttons use x minus 70 with a fixed y of 250. Map targets add 340,380 when the name contains
	/// "world" and 600,160 otherwise, and their UIDragPanelContents is disabled. Returns null when
	/// nothing is found.
	/// </summary>
	public GameObject TutorialFindGameObject(string targetName)
	{
		// local object
		if(targetName.Contains("ibtn_WithPlay"))
		{
			GameObject temp = AssetObject.FindGameObject(HelperPopupObject, targetName);
			
			if(temp != null)
			{
				TutorialBox tut = AssetObject.InsertComponent<TutorialBox>(temp);
				if(tut != null)
				{
					BoxCollider box = AssetObject.FindComponent<BoxCollider>(temp);
					if(box != null)
					{
						tut.position = new Vector3(temp.transform.localPosition.x - 70.0f, 250.0f, 0.0f);
						tut.scale = box.size;
					}
				}
				return temp;
			}
		}
		// generate object
		else
		{
			float orgOffsetX = (targetName.Contains("world")) ? 340.0f : 600.0f;
			float orgOffsetY = (targetName.Contains("world")) ? 380.0f : 160.0f;
			
			GameObject temp = AssetObject.FindGameObject(worldMapUI.gameObject, targetName);
			
			if(temp != null)
			{
				TutorialBox tut = AssetObject.InsertComponent<TutorialBox>(temp);
				if(tut != null)
				{
					BoxCollider box = AssetObject.FindComponent<BoxCollider>(temp);
					if(box != null)
					{
						tut.position = new Vector3(temp.transform.localPosition.x + orgOffsetX, temp.transform.localPosition.y + orgOffsetY, temp.transform.localPosition.z);
						tut.scale = box.size;
					}
				}

				UIDragPanelContents drag = AssetObject.FindComponent<UIDragPanelContents>(temp);
				if(drag != null)
				{
					drag.enabled = false;
				}
				
				return temp;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// A non-empty action name takes precedence over the target. The "end" action gives and equips
	/// the forced soul card and then moves to the tutorial scene. The four target names listed are
	/// the only ones that set tutorialTargetObject.
	/// </summary>
	public void TutorialActionStart(string actionName, string actionTarget)
	{
		if(!string.IsNullOrEmpty(actionName))
		{
			if(actionName.Equals("end"))
			{
				MonoSingleton<Tutorial>.Instant.CreateForceSoulCard();
				MonoSingleton<Tutorial>.Instant.EquipForceSoulCard();
				MonoSingleton<Tutorial>.Instant.ManagerActionClear();
				MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.TutorialScene);
			}
		}
		else if(!string.IsNullOrEmpty(actionTarget))
		{
			// 도우미 버튼 타겟팅
			if(actionTarget.Equals("ibtn_WithPlay"))
			{
				tutorialTargetObject = TutorialFindGameObject(actionTarget);
			}
			// 월드 버튼 타겟팅
			else if(actionTarget.Equals("ibtn_world_1"))
			{
				tutorialTargetObject = TutorialFindGameObject(actionTarget);
			}
			// 지역 버튼 타겟팅
			else if(actionTarget.Equals("ibtn_missionButton_1"))
			{
				tutorialTargetObject = TutorialFindGameObject(actionTarget);
			}
			// 난이도 버튼 타겟팅
			else if(actionTarget.Equals("ibtn_levelButton_1"))
			{
				tutorialTargetObject = TutorialFindGameObject(actionTarget);
			}
		}
	}
	
	/// <summary>
	/// Reacts only to the current tutorial target. World and mission buttons wait 0.5 s and other
	/// targets 0.1 s; the level button also asks the tutorial for the helper list.
	/// </summary>
	public void PushedButton(GameObject touchObject)
	{
		if(touchObject == tutorialTargetObject)
		{
			float	finishTimer = 0.1f;

			if(tutorialTargetObject.name.Equals("ibtn_world_1") ||
					tutorialTargetObject.name.Equals("ibtn_missionButton_1"))
			{
				finishTimer = 0.5f;
			}
			else if(tutorialTargetObject.name.Equals("ibtn_levelButton_1"))
			{
				MonoSingleton<Tutorial>.Instant.On_rq_helper_list();
			}
			
			StartCoroutine(TutorialManagerActionFinish(finishTimer));
		}
	}
	
	/// <summary>
	/// The blind blocks input during the wait, and clearing the target before ManagerActionFinish
	/// means a second click on the same object cannot finish the action twice.
	/// </summary>
	IEnumerator TutorialManagerActionFinish(float time)
	{
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
		
		yield return new WaitForSeconds(time);
		
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
		
		tutorialTargetObject = null;
		MonoSingleton<Tutorial>.Instant.ManagerActionFinish();
	}	
}
