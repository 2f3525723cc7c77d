/*
 * Runs the skill tree scene. Awake starts the loading bar, then Start runs a coroutine that loads
 * the prefab list, builds SkillTreeUI, registers itself as its manager, attaches events and then
 * starts any running tutorial. Screen clicks are routed by button name to level-up popup actions,
 * and server responses refresh the GuiSkillTree. tutorialTargetObject links TutorialActionStart,
 * which sets the awaited object, with PushedButton, which finishes the step when that object is
 * clicked. OnDestroy detaches every handler and clears GuiFrame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class SkillTreeScene : NetworkSceneBehaviour, GuiSkillTreeManager, TutorialManager
{
	/// <summary>
	/// Assigned only in StartLoading, so NetworkReconnected, TutorialFindGameObject and the end of
	/// ResourceLoading rely on loading having reached that point.
	/// </summary>
	private GuiSkillTree skillTreeControl;

	/// <summary>
	/// Object the current tutorial step waits for; null means no step is waiting for a click.
	/// </summary>
	GameObject tutorialTargetObject = null;

	List<string> loadListPath = new List<string>();

	void Awake()
	{
		if (BattleSword.Initialize(BattleSword.Scene.SkillTreeScene))
		{
			// The 3 matches the Next calls made with one load path: one before the loop, one after
			// the single asset, and one in StartLoading.
			GuiFrame.Instant.Component<GuiLoading>().Begin(GuiLoading.Types.Init, 3);
			loadListPath.Clear();
			MakeLoadList();
		}
	}

	void Start()
	{
		StartCoroutine(ResourceLoading());
	}

	void OnDestroy()
	{
		// Each += in AttachEvent has a matching -= here, so a new subscription must be added in
		// both places.
		DettachEvent();
		DestoryResource();
	}

	void AttachEvent()
	{
		if (GuiFrame.Verify())
		{
			GuiFrame.Instant.Camera.eventScreenClick += this.OnScreenClickObject;
		}

		if (NetworkSession.Verify())
		{
			NetworkSession.Instant.Event.rs_item_create_event  += this.On_rs_create_skill_event;
			NetworkSession.Instant.Event.rs_item_upgrade_event += this.On_rs_item_upgrade_event;
			NetworkSession.Instant.Event.rs_skill_clear_event  += this.On_rs_skill_clear;
			NetworkSession.Instant.Event.rs_equip_update_event += this.On_rs_equip_update_event;
			NetworkSession.Instant.Event.rs_char_update_event  += this.On_rs_char_update_event;
		}

		RegisterNetworkEvent();
	}

	void DettachEvent()
	{
		if (GuiFrame.Verify())
		{
			GuiFrame.Instant.Camera.eventScreenClick -= this.OnScreenClickObject;
		}

		if (NetworkSession.Verify())
		{
			NetworkSession.Instant.Event.rs_item_create_event  -= this.On_rs_create_skill_event;
			NetworkSession.Instant.Event.rs_item_upgrade_event -= this.On_rs_item_upgrade_event;
			NetworkSession.Instant.Event.rs_skill_clear_event  -= this.On_rs_skill_clear;
			NetworkSession.Instant.Event.rs_equip_update_event -= this.On_rs_equip_update_event;
			NetworkSession.Instant.Event.rs_char_update_event -= this.On_rs_char_update_event;
		}

		UnregisterNetworkEvent();
	}
	
	void DestoryResource()
	{
		if (GuiFrame.Verify())
			GuiFrame.Instant.Clear();
	}

	void MakeLoadList()
	{
		loadListPath.Add("GUI/SkillTreeUI.prefab");
	}

	private IEnumerator ResourceLoading()
	{
		yield return GuiFrame.Instant.Component<GuiLoading>().Next();

		foreach (var path in loadListPath)
		{
			yield return AssetFiles.Instant.LoadAsset(path);

			yield return GuiFrame.Instant.Component<GuiLoading>().Next();
		}

		// The UI is built only after every listed asset has loaded; DragDropRoot is set last
		// because it needs skillTreeControl.
		yield return StartCoroutine(StartLoading());
		yield return new WaitForSeconds(0.50f);

		loadListPath.Clear();

		DragDropRoot.root = skillTreeControl.transform.FindChild("SkillTree");
	}

	private IEnumerator StartLoading()
	{
		GameObject clone = AssetObject.CreateGameObject(("GUI/" + "SkillTreeUI" + ".prefab"), GuiFrame.Instant.Anchor.transform, true, Vector3.one);
		// Yielding an object that is not a wait instruction only resumes the coroutine on the next
		// frame.
		yield return clone;

		skillTreeControl = clone.GetComponent<GuiSkillTree>();

		// The manager is set before AttachEvent, so server events that arrive afterwards reach a
		// linked UI.
		skillTreeControl.SetManager(this);

		yield return GuiFrame.Instant.Component<GuiLoading>().Next();

		JukeBox.Instant.PlayBgm("BGM_03", true);
		AttachEvent();

		NetworkSession.Instant.Data.Account.AvatarData.CharacterLevelUP = false;

		yield return null;

		GuiFrame.Instant.ShowNavigationButton(true);
		GuiFrame.Instant.ShowBackButton(true);

		GuiFrame.Instant.Component<UIBlind>().Unlock();

		GuiFrame.Instant.Component<GuiLoading>().Clear();
		
		// The tutorial starts last because TutorialFindGameObject searches under skillTreeControl,
		// which exists only now.
		if (Tutorial.Instant.IsPlaying)
		{
			Tutorial.Instant.SetManager(this);
			Tutorial.Instant.PlayCurrentStep();
		}
	}

	void OnScreenClickObject(GameObject obj)
	{
		// Back and Home both return to the main lobby, but only when CheckCountEquipSkill allows
		// it.
		if (obj.name.Equals("ibtn_Dashboard_Back") || obj.name.Equals("ibtn_Dashboard_Home"))
		{
			if(GuiFrame.Instant.CheckCountEquipSkill(BattleSword.Scene.MainLobbyScene))
				GuiFrame.Instant.SceneChange(BattleSword.Scene.MainLobbyScene);
		}
		else if(obj.name.Equals("ibtn_SkillReset"))
		{
			SendResetSkillPoint();
		}
		else if(obj.name.Equals("ibtn_ButtonCancel"))
		{
			// The popup's Cancel button goes through EquipSkill, which applies the popup's equip
			// choice and closes it.
			EquipSkill(obj);
		}
		else if(obj.name.Equals("ibtn_ButtonClose"))
		{
			CloseSkillLevelupPopup();
		}
		else if(obj.name.Equals("ibtn_ButtonOk"))
		{
			SendSkillLevelUp();
		}

		// Every click reaches PushedButton, whatever branch ran, so tutorial steps can wait on any
		// button.
		PushedButton(obj);
	}

	private void SendResetSkillPoint()
	{
		// The reset purchase dialog is not offered while the level-up popup is showing.
		if (ShowSkillLevelupPopup() == true)
			return;

		MessageDlg.Instant.OpenDirectBuyItem(gameObject, string.Empty,  ShopDirectBuy.Types.SkillTreeInitiailze);
	}

	private void CloseSkillLevelupPopup()
	{
		JukeBox.Instant.Play("UI_17", false);
		
		GameObject popup = AssetObject.FindGameObject("SkillTree").transform.FindChild("SkillLevelupPopup").gameObject;
		if (popup == null)
			return;

		if (popup.activeSelf == true)
			popup.SetActive(false);
	}

	/// <summary>
	/// Returns true only when the popup exists and is active.
	/// </summary>
	private bool ShowSkillLevelupPopup()
	{
		GameObject popup = AssetObject.FindGameObject("SkillTree").transform.FindChild("SkillLevelupPopup").gameObject;
		if (popup == null)
			return false;
		
		if (popup.activeSelf == true)
			return true;
		
		return false;
	}

	private void SendSkillLevelUp()
	{
		JukeBox.Instant.Play("UI_17", false);

		GameObject popup = AssetObject.FindGameObject("SkillTree").transform.FindChild("SkillLevelupPopup").gameObject;
		SkillLevelupPopup popupControl = popup.GetComponent<SkillLevelupPopup>();

		// The sound plays even when the popup is hidden, but a level-up is sent only from a
		// visible popup.
		if (popup.activeSelf == true)
		{
			popupControl.SendLevelUp();
			popup.SetActive(false);
		}
	}

	private void On_rs_create_skill_event(rs_item_create Protocol)
	{
		GameObject popup = AssetObject.FindGameObject("SkillTree").transform.FindChild("SkillLevelupPopup").gameObject;

		// The popup closes on every create response, before the item type is checked.
		if (popup.activeSelf == true)
			popup.SetActive(false);

		// Only skill-cluster items are added to the tree; if the inventory has no entry for the
		// ID, nothing is added but the success sound still plays.
		if (Protocol.view == (int)BS_CLUSTER_TYPE.Skill)
		{
			//스킬이 획득되면 스킬트리에 등록해줘야함.
			BS_SKILLTREE_INFO skillTreeInfo = Document.Instant.Table.FindData<BS_SKILLTREE_INFO>(Protocol.itemIndex);

			GuiSkillTree guiSkillTree = AssetObject.FindGameObject("SkillTreeUI").GetComponent<GuiSkillTree>();

			SkillData skillData = NetworkSession.Instant.Data.Account.AvatarData.SkillInventory.FindDataByID(Protocol.itemID);

			if (skillData != null)
			{
				guiSkillTree.CreateSkill(Protocol.itemIndex, skillTreeInfo.treeType, skillData.ID, skillData.Level);
				guiSkillTree.UpdateSkillTreeList(skillData.ID, skillData.Level);
				guiSkillTree.CheckEnableSlot();
			}
			JukeBox.Instant.Play("INVEN_SUCCESS_01", false);
		}
	}

	private void On_rs_skill_clear(rs_skill_clear Protocol)
	{
		// Only result 1 triggers the refresh: the point count is reset, data and slots are
		// cleared, then slot effects and enabled states are recomputed from the cleared state.
		if (Protocol.result == 1)
		{
			GuiSkillTree guiSkillTree = AssetObject.FindGameObject("SkillTreeUI").GetComponent<GuiSkillTree>();
			guiSkillTree.SetSkillPoint(NetworkSession.Instant.Data.Account.AvatarData.skillPoint);
			guiSkillTree.ClearSkillTreeData();
			guiSkillTree.ClearSkillTreeSlot();
			guiSkillTree.CheckSlotEffect();
			guiSkillTree.CheckEnableSlot();
			JukeBox.Instant.Play("UI_18", false);
		}
	}

	private void On_rs_equip_update_event(rs_equip_update Protocol)
	{
		// A positive equip ID plays one sound, otherwise a positive close ID plays another; with
		// both zero there is no sound, but the slots are still rebuilt.
		if(Protocol.equipItemID > 0)
		{
			JukeBox.Instant.Play("UI_16", false);
		}
		else if(Protocol.closeItemID > 0)
		{
			JukeBox.Instant.Play("UI_17", false);
		}
		GuiSkillTree guiSkillTree = AssetObject.FindGameObject("SkillTreeUI").GetComponent<GuiSkillTree>();
		guiSkillTree.CheckSlotEffect();
		StartCoroutine(UpdateSlot());
	}

	private void On_rs_char_update_event(rs_char_update Protocol)
	{
		GuiSkillTree guiSkillTree = AssetObject.FindGameObject("SkillTreeUI").GetComponent<GuiSkillTree>();

		guiSkillTree.SetSkillPoint(NetworkSession.Instant.Data.Account.AvatarData.skillPoint);
		guiSkillTree.SetCharLevel(NetworkSession.Instant.Data.Account.AvatarData.Spec.level);
	}

	private void On_rs_item_upgrade_event(rs_item_upgrade Protocol)
	{
		if (Protocol.upgradeItemView == (int)BS_CLUSTER_TYPE.Skill)
		{
			SkillData skillData = NetworkSession.Instant.Data.Account.AvatarData.SkillInventory.FindDataByID(Protocol.upgradeItemID);

			GuiSkillTree guiSkillTree = AssetObject.FindGameObject("SkillTreeUI").GetComponent<GuiSkillTree>();

			// The level comes from the inventory entry after the upgrade, not from the protocol.
			guiSkillTree.UpdateSkillTreeList(Protocol.upgradeItemID, skillData.Level);
			guiSkillTree.CheckEnableSlot();
			StartCoroutine(UpdateSlot());
			JukeBox.Instant.Play("INVEN_SUCCESS_01", false);
		}
	}

	protected override void NetworkReconnected ()
	{
		skillTreeControl.DefaultState();
	}

	/// <summary>
	/// Clears the equipped slots, waits 0.01 seconds, then redraws them; callers start it without
	/// waiting, so the redraw lands slightly after the handler returns.
	/// </summary>
	private IEnumerator UpdateSlot()
	{
		GuiSkillTree guiSkillTree = AssetObject.FindGameObject("SkillTreeUI").GetComponent<GuiSkillTree>();

		guiSkillTree.ClearSkillTreeSlot();

		yield return new WaitForSeconds(0.01f);

		guiSkillTree.SetEquipSkillSlot();
	}

	//장착 스킬 바뀔 경우 Ok or Cancel 등록 할때.
	public void EquipSkill(GameObject obj)
	{
		GameObject popup = AssetObject.FindGameObject("SkillTree").transform.FindChild("SkillLevelupPopup").gameObject;
		SkillLevelupPopup popupControl = popup.GetComponent<SkillLevelupPopup>();

		if (popup.activeSelf == true)
		{
			popupControl.EquipSkill();
			popup.SetActive(false);
		}
	}

	public GameObject TutorialFindGameObject(string targetName)
	{
		// The search is limited to the skill tree UI's hierarchy, so tutorial targets outside it
		// are not found.
		GameObject obj = AssetObject.FindGameObject(skillTreeControl.gameObject, targetName);

		if (obj != null)
			return obj;

		return null;
	}

	public void TutorialActionStart(string actionName, string actionTarget)
	{
		// An empty actionName means the step waits for a click on actionTarget; only the three
		// listed targets are stored, and others leave the previous target in place.
		if (string.IsNullOrEmpty(actionName))
		{
			if (string.IsNullOrEmpty(actionTarget) == false)
			{
				if (actionTarget.Equals("SkillTreeSlot_2"))
				{
					tutorialTargetObject = TutorialFindGameObject(actionTarget);
				}
				else if (actionTarget.Equals("ibtn_ButtonOk"))
				{
					tutorialTargetObject = TutorialFindGameObject(actionTarget);
				}
				else if (actionTarget.Equals("ibtn_ButtonCancel"))
				{
					tutorialTargetObject = TutorialFindGameObject(actionTarget);
				}
			}
		}
		else
		{
			// "end" clears the tutorial's manager actions and leaves for the tutorial scene.
			if (actionName.Equals("end"))
			{
				Tutorial.Instant.ManagerActionClear();
				GuiFrame.Instant.SceneChange(BattleSword.Scene.TutorialScene);
			}
		}
	}

	public void PushedButton(GameObject touchObject)
	{
		if (touchObject == tutorialTargetObject)
		{
			// The target is cleared before the step finishes, so a repeated click on the same
			// object cannot finish the step twice.
			tutorialTargetObject = null;
			Tutorial.Instant.ManagerActionFinish();
		}
	}
}
