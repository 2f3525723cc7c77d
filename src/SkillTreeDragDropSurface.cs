using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 스킬트리 장착_해체 체크
/// dragDropStart(true), success(true)
/// </summary>
public class SkillTreeDragDropSurface : MonoBehaviour
{
  public bool rotatePlacedObject = false;
	
	/// <summary>
	/// ki is never read or written in this class.
	/// </summary>
	private static Dictionary<string, int> ki;
	
	private void OnDrop( GameObject go )
	{	
		// 스킬 슬롯 인덱스
		int slotID = 0;
		
		// 슬롯 번호 받기
		if( name == "Slot1" )
		{
			slotID = 1;
		}
		else if( name == "Slot2" )
		{
			slotID = 2;
		}
		else if( name == "Slot3" )
		{
			slotID = 3;
		}
				
		SkillTreeSlotData sData;
		
		GuiSkillTree skillTree = AssetObject.FindGameObject( "SkillTreeUI" ).GetComponent<GuiSkillTree>();		
		
		sData = skillTree.GetSkillTreeSkillData( go.name, skillTree.curSelectTreeType );
		
		// An object that is no slot of the shown tree equips nothing.
		if( sData.linkSlot == null )
		{
			return;
		}
		
		SkillTreeDragDropItem skillTreeDragDropItem = sData.linkSlot.GetComponent<SkillTreeDragDropItem>();
		
		// Equipping happens only after a completed long-press drag, not on a simple tap release.
		if( skillTreeDragDropItem != null && skillTreeDragDropItem.Success )
		{
			for( int i = 1; i <= 3; ++i )
			{
				SkillData skill = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSkillData( ( AvatarData.SkillSlot )i );
			
				// A skill already in any slot is not equipped again, so dragging between slots
				// does nothing.
				if( skill != null && sData.skillID == skill.ID )
				{
					return;
				}
			}
						
			SkillData destSkill = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSkillData( ( AvatarData.SkillSlot )slotID );
		
			int destSkillID = 0;
			if( destSkill != null )
			{
				destSkillID = destSkill.ID;
			}
			
			// The skill currently in the target slot, or 0 if the slot is empty, is sent so the
			// server can replace it.
			MonoSingleton<NetworkSession>.Instant.On_rq_equip_update( 2, sData.skillID, slotID, destSkillID );
		}		
	}	
	
	/// <summary>
	/// 슬롯에 장착된 스킬의 레벨업 팝업창을 연다
	/// </summary>
	/// <param name="isPressed">If set to <c>true</c> is pressed.</param>
	private void OnPress( bool isPressed )
	{		
		if( !isPressed )
		{
			return;
		}
				
		MonoSingleton<JukeBox>.Instant.Play( "UI_16", false );
		
		// 스킬이 있는 슬롯 판단
		SkillData skillData = null;
		
		switch( name )
		{
		case "Slot1":
			skillData = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSkillData( AvatarData.SkillSlot.First );	
			break;
		case "Slot2":
			skillData = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSkillData( AvatarData.SkillSlot.Second );	
			break;
		case "Slot3":
			skillData = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSkillData( AvatarData.SkillSlot.Third );	
			break;				
		}
		
		// 스킬이 없을 경우 리턴
		if( skillData == null )
		{
			return;
		}
		
		// 강화 버튼 클릭 판단(Levelup 클릭한 상황을 판단.)
		GameObject popup = AssetObject.FindGameObject( "SkillTree" ).transform.FindChild( "SkillLevelupPopup" ).gameObject;
		
		// Nothing happens while the popup is already open, so a second press on a slot cannot
		// reload it.
		if( popup == null || popup.activeSelf )
		{
			return;
		}
		
		SkillLevelupPopup levelupPopup = popup.GetComponent<SkillLevelupPopup>();
		
		if( levelupPopup == null )
		{
			return;
		}
		
		GameObject obj_skill_tree = AssetObject.FindGameObject( "SkillTreeUI" );
			
		if( obj_skill_tree == null )
		{
			return;
		}				
		
		GuiSkillTree skillTree = obj_skill_tree.GetComponent<GuiSkillTree>();
		
		if( skillTree == null )
		{
			return;
		}
		
		SkillTreeSlotData treeSkillData = new SkillTreeSlotData();			
			
		// 스킬 트리의 인덱스 찾기
		treeSkillData = skillTree.FindSlotDataByID( skillData.ID );
						
		if( treeSkillData == null )
		{
			return;
		}
			
		// 스킬 버튼 클릭한 상태 판단
		// 선택된 스킬 트리 종류에 맞는 탭이 팝업으로 올라온 상황 판단
		switch( ( TREE_TYPE )treeSkillData.treeType )
		{
		// The tab of the skill's tree is selected before the popup is filled in, so the tree shown
		// behind the popup matches the skill.
		case TREE_TYPE.COMMON_SKILL_TREE:
			UICheckbox tempbutton1 = AssetObject.FindGameObject( "ckb_SkillTreeTab1" ).GetComponent<UICheckbox>();		
			if( !tempbutton1.isChecked ){ tempbutton1.isChecked = true; }
			break;
			
		case TREE_TYPE.FIRST_SKILL_TREE:
			UICheckbox tempbutton2 = AssetObject.FindGameObject( "ckb_SkillTreeTab2" ).GetComponent<UICheckbox>();		
			if( !tempbutton2.isChecked ){ tempbutton2.isChecked = true; }
			break;
			
		case TREE_TYPE.SECOND_SKILL_TREE:
			UICheckbox tempbutton3 = AssetObject.FindGameObject( "ckb_SkillTreeTab3" ).GetComponent<UICheckbox>();		
			if( !tempbutton3.isChecked ){ tempbutton3.isChecked = true; }
			break;
		}
		
		// 팝업창 셋팅
		popup.SetActive( true );
		
		// 팝업창에 puble data 대입
		levelupPopup.DrawPopupData( treeSkillData );
		
		// 팝업창에 스킬레벨업 버튼 활성 부분 체크
		bool buttonEnable = skillTree.IsEnableSlot( treeSkillData );
		// Whether level-up is allowed comes from the skill tree, but level 3 still forces the
		// button off inside the popup.
		levelupPopup.EnableSkillLevelUpBtn( buttonEnable );
	}
}
