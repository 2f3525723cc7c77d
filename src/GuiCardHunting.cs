/*
 * Drives a card-hunting popup: it builds a paged, draggable row of soul-piece panels with one
 * page-indicator icon each, a list of opponent rows, and a card preview for the current page. The
 * current page is kept as a zero-based index in PlayerSetting under "CardHuntingPanleNumber",
 * written by next/previous and by OnDestroy, and read by MovingPiecePanel. While enabled, the
 * popup takes over the "PVP" global timer callback and gives it back to the saved target on
 * disable. CreatePiecePanel must run first, because the renew, move and destroy paths look up its
 * panels by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ClientCommon;

public class GuiCardHunting : GuiPopupBehaviour
{
	private GuiCardHuntingManager manager;
	private UICollection cardHuntingUI;

	/// <summary>
	/// Maps a 1-based page number to the icon object inside that page's checker, so the checker
	/// root is the icon's parent.
	/// </summary>
	private Dictionary<int, GameObject> pageCheckerDict = new Dictionary<int, GameObject>();

	/// <summary>
	/// Previous receiver of the "PVP" timer, saved in OnEnable so OnDisable can register it again.
	/// </summary>
	private string backupTimerFunctionName = string.Empty;
	private GameObject backupTimerObject;

	/// <summary>
	/// Debounce for clicks on cleared pieces: the first click sets the switch and starts the timer,
	/// and Update clears both once 0.8 seconds have passed.
	/// </summary>
	private SimpleTimer pieceClickTimer = new SimpleTimer();
	private bool pieceClickSwitch = false;

	public void SetManager(GuiCardHuntingManager manager)
	{
		this.manager = manager;
	}

	#region Properties
	public GuiCardDataSet monsterCardUI
	{
		get
		{
			// Looked up on every access, so this returns null whenever the UI object is absent.
			GameObject monsterCardUIObject = cardHuntingUI.GetUIGameObject("Object_ItemCard");

			if (monsterCardUIObject != null)
				return monsterCardUIObject.GetComponent<GuiCardDataSet>();
			else
				return null;
		}
	}

	/// <summary>
	/// Set by CreatePiecePanel and by piece clicks; its parent's name ends in "_N", and OnDestroy
	/// reads N from it.
	/// </summary>
	public GameObject SelectTargetPiece
	{
		get;
		private set;
	}

	public int SelectTargetCharacter { get; set; }
	#endregion


	#region Unity Behaviour
	private void Awake()
	{
		cardHuntingUI = GetComponent<UICollection>();
	}

	private void Start()
	{
		// These three objects are templates that are only cloned, and each clone is activated on
		// its own.
		cardHuntingUI.GetUIGameObject("Object_PageCheck").SetActive(false);
		cardHuntingUI.GetUIGameObject("Object_PieceItem").SetActive(false);
		cardHuntingUI.GetUIGameObject("Object_UserItem").SetActive(false);
	}

	private void Update()
	{
		if (pieceClickTimer.IsExpired(0.8f))
		{
			pieceClickTimer.Stop();
			pieceClickSwitch = false;
		}
	}

	private void OnEnable()
	{
		if (MonoSingleton<UIGlobalTimer>.Verify())
		{
			// If a "PVP" timer exists, its current receiver is saved, the label is filled at once,
			// and then this object's SetLabelStandByTime is registered under the same key.
			UIGlobalTimer.TimerStruct timerStruct = MonoSingleton<UIGlobalTimer>.Instant.GetTimerStruct("PVP");

			if (timerStruct != null)
			{
				backupTimerObject = timerStruct.target;
				backupTimerFunctionName = timerStruct.function;

				SetLabelStandByTime(MonoSingleton<UIGlobalTimer>.Instant.GetCurrentTimer("PVP"));
				MonoSingleton<UIGlobalTimer>.Instant.AddObject("PVP", gameObject, "SetLabelStandByTime");
			}
		}

		GuiPopupOpen();
	}

	private void OnDisable()
	{
		if (MonoSingleton<UIGlobalTimer>.Verify())
		{
			if (backupTimerObject != null)
				backupTimerObject.GetComponent<ArenaSelectScene>().SetLabelHuntingComment(MonoSingleton<UIGlobalTimer>.Instant.GetCurrentTimer("PVP"));

			MonoSingleton<UIGlobalTimer>.Instant.AddObject("PVP", backupTimerObject, backupTimerFunctionName);
			backupTimerObject = null;
			backupTimerFunctionName = string.Empty;
		}

		GuiPopupClose();
	}

	private void OnDestroy()
	{
		pageCheckerDict.Clear();

		// The page is parsed from the selected piece's parent name: "PiecePanel_3" has its last
		// '_' at 10, Remove(0, 11) leaves "3", and 2 is stored as the zero-based page.
		string name = SelectTargetPiece.transform.parent.name.Remove(0, SelectTargetPiece.transform.parent.name.LastIndexOf('_') + 1);
		int panelNumber = Convert.ToInt32(name);

		ScriptSingleton<PlayerSetting>.Instant.SetInt("CardHuntingPanleNumber", panelNumber - 1);
	}
	#endregion

	protected override bool GuiPopupCancel()
	{
		// A cancel is forwarded to the manager only when SetManager was called.
		if (manager != null)
			manager.PushHuntingPopupClose();

		return true;
	}

	public void SelectPiecePanelSaveSwitch(bool sw)
	{
		UIDraggablePanel dragPanel = cardHuntingUI.GetUIGameObject("Object_PiecePanel").GetComponent<UIDraggablePanel>();
		UIGrid grid = dragPanel.transform.FindChild("Grid").GetComponent<UIGrid>();

		// Toggles OnEnableSwitch on the grid's MonsterHuntingPageCheck component.
		grid.GetComponent<MonsterHuntingPageCheck>().OnEnableSwitch = sw;
	}

	#region Character Piece
	public void OnClickCardPiece(GameObject target)
	{
		string name = target.transform.parent.name;
		// The panel number comes from the parent name in the same way as in OnDestroy, and minus
		// one it is the index for the boss-clear check.
		name = name.Remove(0, name.LastIndexOf('_') + 1);
		int tapIndex = Convert.ToInt32(name);

		// When that boss is not cleared, the piece is only recorded as selected, with no focus
		// change, sound or server request.
		if (!MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.IsBossClear(tapIndex - 1))
		{
			SelectTargetPiece = target;
			return;
		}
		else
		{
			// A repeat click inside the debounce window returns before the selection changes.
			if (pieceClickSwitch)
				return;
			else
				pieceClickTimer.Start();

			pieceClickSwitch = true;

			if (SelectTargetPiece != null)
				SelectTargetPiece.GetComponent<MonsterHuntingPieceItem>().SetActiveFocus(false);

			target.GetComponent<MonsterHuntingPieceItem>().SetActiveFocus(true);
			SelectTargetPiece = target;

			MonoSingleton<JukeBox>.Instant.Play("UI_07", false);

			// The server is asked about the clicked piece by its table index.
			MonoSingleton<NetworkSession>.Instant.On_rq_piece_have_char_search(target.GetComponent<MonsterHuntingPieceItem>().pieceData.TableIndex);
		}
	}
	#endregion

	#region Piece Panel
	public void CreatePiecePanel(SoulPieceInventory pieceInven)
	{
		UIDraggablePanel dragPanel = cardHuntingUI.GetUIGameObject("Object_PiecePanel").GetComponent<UIDraggablePanel>();
		UIGrid grid = dragPanel.GetComponentInChildren<UIGrid>();
		GameObject pagePanel = null;

		int panelCount = 0;
		int tapCount = pieceInven.GetPieceGroupCount();

		// Group slots 0 to 5 are scanned and null slots are skipped, so panel names stay
		// consecutive: groups at 0, 2 and 5 become PiecePanel_1 to _3, while ApplyPieceData still
		// gets 0, 2 and 5.
		for (int i = 0; i < 6; i++)
		{
			SoulPieceGroup group = pieceInven.GetPieceGroup(i);

			if (group == null)
				continue;

			panelCount++;

			pagePanel = AssetObject.CreateGameObject(cardHuntingUI.GetUIGameObject("Object_PieceItem"));
			pagePanel.name = "PiecePanel_" + (panelCount);
			pagePanel.transform.parent = grid.transform;
			pagePanel.transform.localPosition = Vector3.zero;
			pagePanel.transform.localScale = Vector3.one;
			pagePanel.SetActive(true);
			pagePanel.GetComponent<UIDragPanelContents>().draggablePanel = dragPanel;

			pagePanel.GetComponent<MonsterHuntingPieceRoot>().SetPieceGroupData(group);
			pagePanel.GetComponent<MonsterHuntingPieceRoot>().ApplyPieceData(i);

			grid.Reposition();
		}

		// The first piece of the first panel becomes the default selection, and one page checker
		// is made per panel.
		SelectTargetPiece = grid.transform.FindChild("PiecePanel_1/CardPice1").gameObject;
		CreatePageChecker(panelCount);
		grid.GetComponent<UICenterOnChild>().Recenter();
	}

	public void RenewPiecePanel(SoulPieceInventory pieceInven)
	{
		UIDraggablePanel dragPanel = cardHuntingUI.GetUIGameObject("Object_PiecePanel").GetComponent<UIDraggablePanel>();
		UIGrid grid = dragPanel.transform.FindChild("Grid").GetComponent<UIGrid>();
		GameObject pagePanel = null;

		int panelCount = 0;
		int tapCount = pieceInven.GetPieceGroupCount();

		// This finds the panels CreatePiecePanel made by the same consecutive naming, so every
		// non-null group here needs a panel with a matching number.
		for (int i = 0; i < 6; i++)
		{
			SoulPieceGroup group = pieceInven.GetPieceGroup(i);

			if (group == null)
				continue;

			panelCount++;

			pagePanel = grid.transform.FindChild("PiecePanel_" + (panelCount)).gameObject;

			pagePanel.GetComponent<MonsterHuntingPieceRoot>().SetPieceGroupData(group);
			pagePanel.GetComponent<MonsterHuntingPieceRoot>().ApplyPieceData(i);
		}
	}


	#endregion
	#region Page Checker
	public void CreatePageChecker(int count)
	{
		GameObject checkerObject = cardHuntingUI.GetUIGameObject("Object_PageCheck");
		GameObject checker = null;
		float width = 24;
		float sub = -12;

		// Each stored icon's parent is a checker root, so this destroys the old checkers before
		// new ones are made.
		if (pageCheckerDict.Count > 0)
		{
			foreach (GameObject t in pageCheckerDict.Values)
			{
				Destroy(t.transform.parent.gameObject);
			}
			pageCheckerDict.Clear();
		}

		for (int i = 0; i < count; i++)
		{
			checker = AssetObject.CreateGameObject(checkerObject);
			checker.name = "4.PageChecker_" + (i + 1);
			checker.transform.parent = transform;
			checker.transform.localScale = Vector3.one;
			// Checkers are centred around x = 0: with count 3, x = -24 + 24i gives -24, 0 and 24.
			checker.transform.localPosition = new Vector3((sub * (count - 1)) + width * i, 0, 0);
			checker.SetActive(true);

			pageCheckerDict.Add(i + 1, checker.transform.FindChild("PageCheckIcon ( Sprite )").gameObject);
			// Every icon starts hidden, and SetFocusPageChecker shows one of them.
			pageCheckerDict[i + 1].SetActive(false);
		}
	}
	#endregion

	#region PopUp Commend
	public void MovingPiecePanel()
	{
		int currentPanle = ScriptSingleton<PlayerSetting>.Instant.GetInt("CardHuntingPanleNumber", 0);
		GameObject dragPanel = cardHuntingUI.GetUIGameObject("Object_PiecePanel");
		UIGrid grid = dragPanel.GetComponentInChildren<UIGrid>();

		// The stored zero-based page selects panel page + 1, and its group fills the card name and
		// a preview card at the table's max level.
		GameObject target = grid.transform.FindChild("PiecePanel_" + (currentPanle + 1)).gameObject;
		SoulPieceGroup group = target.GetComponent<MonsterHuntingPieceRoot>().pieceGroup;

		if (group != null)
		{
			SoulCardData soulCard = null;
			BS_PET_CARD table = MonoSingleton<Document>.Instant.Table.FindData<BS_PET_CARD>(group.MonsterIndex);

			soulCard = MonoSingleton<NetworkSession>.Instant.Data.CreateLocalSoulCard(group.MonsterIndex, 0, table.petMaxLevel, 0);
			SetLabelCardName(group.Name);
			monsterCardUI.AssignMonsterCard(soulCard, true);
		}

		// The drag panel springs to x = -cellWidth * page, for example -800 for page 2 with a cell
		// width of 400.
		SpringPanel.Begin(dragPanel, new Vector3(-1 * grid.cellWidth * currentPanle, 0), 20).onFinished += SpringEndMovingPiecePanel;
	}

	private void SpringEndMovingPiecePanel()
	{
		int currentPanle = ScriptSingleton<PlayerSetting>.Instant.GetInt("CardHuntingPanleNumber", 0);
		GameObject targetObject = cardHuntingUI.GetUIGameObject("Object_PiecePanel");
		UIGrid grid = targetObject.GetComponentInChildren<UIGrid>();

		// Only on the first page are the debounce and switch cleared, and the first piece is then
		// clicked in code, which passes the debounce check.
		if (currentPanle == 0)
		{
			pieceClickTimer.Stop();
			pieceClickSwitch = false;
			OnClickCardPiece(grid.transform.FindChild("PiecePanel_1/CardPice1").gameObject);
		}
		
		grid.GetComponent<UICenterOnChild>().Recenter();
	}

	private void OnClickNext()
	{
		int currentPanle = ScriptSingleton<PlayerSetting>.Instant.GetInt("CardHuntingPanleNumber", 0);

		// The page index stays below the number of panels CreatePiecePanel made, one checker each.
		if (currentPanle < pageCheckerDict.Count - 1)
		{
			// The new page is stored before MovingPiecePanel, because that method reads the page
			// back from the setting.
			ScriptSingleton<PlayerSetting>.Instant.SetInt("CardHuntingPanleNumber", currentPanle + 1);
			MovingPiecePanel();
		}
	}

	private void OnClickPrevious()
	{
		int currentPanle = ScriptSingleton<PlayerSetting>.Instant.GetInt("CardHuntingPanleNumber", 0);

		// Page 0 is the lower bound, so Previous does nothing there.
		if (currentPanle > 0)
		{
			ScriptSingleton<PlayerSetting>.Instant.SetInt("CardHuntingPanleNumber", currentPanle - 1);
			MovingPiecePanel();
		}
	}

	#endregion
	#region User Panel


	public void DeleteVSUser()
	{
		UIDraggablePanel dragPanel = cardHuntingUI.GetUIGameObject("Object_UserPanel").GetComponent<UIDraggablePanel>();
		UIGrid grid = dragPanel.GetComponentInChildren<UIGrid>();

		if (grid.transform.childCount > 0)
		{
			// Unity's Destroy defers removal to the end of the frame, so childCount stays fixed in
			// this loop and every index is visited.
			for (int i = 0; i < grid.transform.childCount; i++)
			{
				Destroy(grid.transform.GetChild(i).gameObject);
			}
		}
	}

	/// <summary>
	/// This has to be run with StartCoroutine; yielding DeleteVSUserIE gives a frame so the old
	/// rows are gone before new ones are added and repositioned.
	/// </summary>
	public IEnumerator CreateVSUser()
	{
		yield return StartCoroutine(DeleteVSUserIE());

		UIDraggablePanel dragPanel = cardHuntingUI.GetUIGameObject("Object_UserPanel").GetComponent<UIDraggablePanel>();
		UIGrid grid = dragPanel.GetComponentInChildren<UIGrid>();

		ArenaHuntingCharListData listData = MonoSingleton<NetworkSession>.Instant.Data.ArenaData.HuntingCharListData;

		// CharID, CharName, CharLevel, CharClass and LeaderPet are read as parallel arrays at the
		// same index, up to DataCount.
		for (int i = 0; i < listData.DataCount; i++)
		{
			GameObject userInfoItemPanel = AssetObject.CreateGameObject(cardHuntingUI.GetUIGameObject("Object_UserItem"));
			userInfoItemPanel.name = "User_" + (i + 1);
			userInfoItemPanel.transform.parent = grid.transform;
			userInfoItemPanel.transform.localPosition = Vector3.zero;
			userInfoItemPanel.transform.localScale = Vector3.one;
			userInfoItemPanel.SetActive(true);
			userInfoItemPanel.GetComponent<UIDragPanelContents>().draggablePanel = dragPanel;
			userInfoItemPanel.GetComponent<MonsterHuntingUserInfoItem>().SetCharacterID(listData.CharID[i]);
			userInfoItemPanel.GetComponent<MonsterHuntingUserInfoItem>().SetLabelPlayerName(listData.CharName[i]);
			userInfoItemPanel.GetComponent<MonsterHuntingUserInfoItem>().SetLabelLevelJob(listData.CharLevel[i], (AvatarData.JobType)listData.CharClass[i]);
			GuiItemSlotControl leaderMonsterControl = userInfoItemPanel.GetComponent<MonsterHuntingUserInfoItem>().monsterSlotUI.AssignMonsterSlot(listData.LeaderPet[i]);
			leaderMonsterControl.SetStateNothing(false);
			leaderMonsterControl.SetActiveEquipComment(false);

			grid.Reposition();
		}
		yield return null;
	}

	public IEnumerator DeleteVSUserIE()
	{
		DeleteVSUser();
		yield return null;
	}

	#endregion

	#region PopUp Commend
	public void ShowLockComment(bool sw)
	{
		cardHuntingUI.GetLabel("Label_LockComment").enabled = sw;
	}
	/// <summary>
	/// Only the icon keyed by the 1-based number is shown, and a number with no checker hides them
	/// all.
	/// </summary>
	public void SetFocusPageChecker(int no)
	{
		foreach (var t in pageCheckerDict)
		{
			if (t.Key == no)
			{
				t.Value.SetActive(true);
			}
			else
			{
				t.Value.SetActive(false);
			}
		}
	}
	public void SetLabelCardName(string cardName)
	{
		cardHuntingUI.GetLabel("Label_CardName").text = cardName;
	}

	public void SetLabelStandByTime(TimeSpan time)
	{
		UILabel timeLabel = cardHuntingUI.GetLabel("Label_StandByTime");

		if (timeLabel == null)
			return;

		// Only the Minutes and Seconds parts are shown, so 1h05m30s reads "05:30"; zero or
		// negative time clears the label.
		if (time.TotalSeconds > 0)
			timeLabel.text = Localization.instance.Get("10121") + " " + string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
		else
			timeLabel.text = string.Empty;
	}
	#endregion
}
