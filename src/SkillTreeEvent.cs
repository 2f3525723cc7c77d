/*
 * Sets the skill tree type chosen on the shared GuiSkillTree from the name of the panel being
 * enabled, and plays a sound. When a slot is clicked, it opens the level-up popup with that slot's
 * data for the chosen tree. OnSkillSlotClick reads the curSelectTreeType that OnEnable stored, so
 * the panel must be enabled before its slots can show the right data.
 */
using UnityEngine;

public class SkillTreeEvent : MonoBehaviour
{
	void OnEnable()
	{
		GameObject obj = AssetObject.FindGameObject("SkillTreeUI");
		if (obj == null)
			return;

		GuiSkillTree skillTree = obj.GetComponent<GuiSkillTree>();
		if (skillTree == null)
			return;

		// The switch keys on this GameObject's name, so any other name leaves curSelectTreeType
		// unchanged, though the sound still plays.
		switch (name)
		{
		case "CommonSkillTreePanel":
			skillTree.curSelectTreeType = (int)TREE_TYPE.COMMON_SKILL_TREE;
			break;

		case "FirstSkillTreePanel":
			skillTree.curSelectTreeType = (int)TREE_TYPE.FIRST_SKILL_TREE;
			break;

		case "SecondSkillTreePanel":
			skillTree.curSelectTreeType = (int)TREE_TYPE.SECOND_SKILL_TREE;
			break;
		}

		JukeBox.Instant.Play("UI_19", false);
	}

	public void OnSkillSlotClick(GameObject Slot)
	{
		JukeBox.Instant.Play("UI_16", false);

		// The click sound plays first, so a click that is ignored because a message dialog is open
		// is still heard.
		if (MessageDlg.Instant.isOpenDlg)
			return;
		
		GameObject popup = AssetObject.FindGameObject("SkillTree").transform.FindChild("SkillLevelupPopup").gameObject;
		// If the popup is already open, a second slot click neither redraws it nor re-marks the
		// button.
		if (popup == null || popup.activeSelf == true)
			return;

		SkillLevelupPopup popupControl = popup.GetComponent<SkillLevelupPopup>();
		if (popupControl == null)
			return;
		
		GameObject obj = AssetObject.FindGameObject("SkillTreeUI");
		if (obj == null)
			return;

		GuiSkillTree skillTreeControl = obj.GetComponent<GuiSkillTree>();
		if (skillTreeControl == null)
			return;

		SkillTreeSlotData data = new SkillTreeSlotData();
		data = skillTreeControl.GetSkillTreeSkillData(Slot.name, skillTreeControl.curSelectTreeType);
		popup.SetActive(true);
		popupControl.DrawPopupData(data);

		// The enable state is read from the same slot data the popup was drawn with, before
		// PushedButton updates the tree.
		bool isEnableLevelup = skillTreeControl.IsEnableSlot(data);

		skillTreeControl.PushedButton(Slot);

		popupControl.EnableSkillLevelUpBtn(isEnableLevelup);
	}
}
