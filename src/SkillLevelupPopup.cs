/*
 * Drives the skill detail popup. It shows one skill-tree slot's name, type, current and next
 * descriptions, requirements and screenshot, and sends level-up and equip requests for that skill.
 * DrawPopupData clears the fields and fills them from the tree, active or passive skill tables and
 * the account's skill inventory. UpdateSkillPopup then writes those fields to labels found through
 * the UICollection, and UpdateButton sets the equip button. SendLevelUp and EquipSkill act on the
 * same fields, so they follow the last DrawPopupData call. Throughout, level 0 means not learned
 * and level 3 is treated as the top.
 */
using UnityEngine;

/// <summary>
/// 기술 아이템 레벨업을 관리하는 클래스
/// </summary>
public class SkillLevelupPopup : GuiPopupBehaviour
{	
	/// <summary>
	/// Fetched lazily by whichever of OnEnable or DrawPopupData runs first.
	/// </summary>
	private UICollection collection;
	
	/// <summary>
	/// Account skill ID, matched against the skill inventory and the three equip slots. It stays 0
	/// after Clear.
	/// </summary>
	private int skillID;
	/// <summary>
	/// 1 for active, 2 for passive, 0 when nothing is drawn; the type label and branches key off
	/// these values.
	/// </summary>
	private int skillType;
	private int reqLevel;
	/// <summary>
	/// Level read from the inventory, 0 when the skill is absent. The 0 and 3 checks below decide
	/// layout and button state.
	/// </summary>
	private int skillLevel;
	
	private int selectSkillIndex;
	private int selectSkillTreeIndex;
	
	private string skillName = string.Empty;
	private string skillExplanationCurr = string.Empty;
	private string skillExplanationNext = string.Empty;
	
	private string skillScreenShotPath = string.Empty;
	
	private string reqSkillName1 = string.Empty;
	private string reqSkillName2 = string.Empty;
	
	private void Clear()
	{
		skillID = 0;
		skillType = 0;
		reqLevel = 0;
		skillLevel = 0;		
		selectSkillIndex = 0;
		selectSkillTreeIndex = 0;
		
		this.skillName = string.Empty;
		this.skillExplanationCurr = string.Empty;
		this.skillExplanationNext = string.Empty;		
		this.skillScreenShotPath = string.Empty;
		
		this.reqSkillName1 = string.Empty;
		this.reqSkillName2 = string.Empty;
	}
	
	private void OnEnable() 
	{
		if( collection == null )
		{
			collection = GetComponent<UICollection>();	
		}
		
		// Enabling wipes the fields, so DrawPopupData must run after the object is activated or
		// its data is lost.
		Clear();
			
		GuiPopupOpen();
	}
	private void OnDisable() 
	{
		GuiPopupClose();
	}
	
	private void OnDestroy()
	{
		Clear();
	}
	
	protected override bool GuiPopupCancel()
	{	
		// Hiding the object runs OnDisable, which calls GuiPopupClose.
		gameObject.SetActive( false );
		return true;	
	}
	
	/// <summary>
	/// 팝업 하단 버튼 갱신 메서드
	/// 기술장착_장착
	/// 기술장착_해체
	/// 레벨업 버튼 활성, 비활성 
	/// </summary>
	private void UpdateButton( int skillId, SkillData.SkillTypes type )
	{
		// 스킬 레벨이 0일 경우 장착,해제 버튼을 보여줄 수 없다.
		if( skillLevel == 0 )
		{
			// An unlearned skill cannot be equipped, so the equip button is hidden and the type
			// check is skipped.
			GameObject button_Cancel = collection.GetUIGameObject( "_ibtn_ButtonCancel" );
			button_Cancel.SetActive( false );
			return;
		}	
		
		if( type == SkillData.SkillTypes.Active )
		{
			// 장착한 액티브 기술인지 체크
			bool flag_equiped = false;
			
			// Scans equip slots 1 to 3, cast to the SkillSlot enum, for this skill ID.
			for( int i = 1; i <= 3; ++i )
			{
				SkillData skill = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSkillData( (AvatarData.SkillSlot)i );
				
				if( skill != null && skill.ID == skillId )
				{
					flag_equiped = true;
					break;
				}
			}
			
			GameObject button_Cancel = collection.GetUIGameObject( "_ibtn_ButtonCancel" );
			button_Cancel.SetActive( true );
		
			// Shows one label key when the skill is equipped (unequip) and another when it is not
			// (equip), matching the choice EquipSkill makes.
			UILabel label = button_Cancel.transform.FindChild( "Label_Cancel" ).GetComponent<UILabel>();
			
			// 장착해체
			if( flag_equiped )
			{
				label.text = Localization.instance.Get( "10045" );
			}
			// 장착
			else
			{
				label.text = Localization.instance.Get( "10102" );
			}			
		}
		
		// 패시브 스킬인 경우
		else if( type == SkillData.SkillTypes.Passive )
		{			
			// Passive skills never show the equip button. Any other type leaves the button as it
			// was.
			GameObject button_Cancel = collection.GetUIGameObject( "_ibtn_ButtonCancel" );
			button_Cancel.SetActive( false );
		}
	}	
	
	/// <summary>
	/// 스킬 팝업 데이터 갱신 메서드
	/// </summary>
	private void UpdateSkillPopup()
	{
		collection.GetLabel( "_txt_SkillName" ).text     				= skillName;
		string skill_type = string.Empty;
		if( skillType == 1 )
		{
			skill_type = "[ffc600]" + Localization.instance.Get( "10136" );
		}
		else if( skillType == 2 )
		{
			skill_type = "[00baff]" + Localization.instance.Get( "10137" );
		}
		collection.GetLabel( "_txt_SkillType" ).text 					= skill_type;	
		// The screenshot texture is loaded again on every update through GetIcon.
		collection.GetUIComponent<UITexture>( "_SkillScreenShot" ).mainTexture = GetIcon( skillScreenShotPath );
		
		// skill level
		collection.GetLabel( "_txt_SkillExplanation_Current" ).text     = skillExplanationCurr;
		collection.GetLabel( "_txt_SkillExplanation_Next" ).text     = skillExplanationNext;
		
		// 기술 레벨이 0일 경우 버튼 하나만 나오므로  padding , margin
		if( skillLevel == 0)
		{
			// At level 0 the current label holds only the not-learned text, so it is centred at x
			// 169; learned skills align it top-left at x 19.
			collection.GetLabel( "_txt_SkillExplanation_Current" ).pivot = UIWidget.Pivot.Top;
			collection.GetLabel( "_txt_SkillExplanation_Current" ).transform.localPosition = new Vector3(169f, 151f);
		}
		else
		{
			collection.GetLabel( "_txt_SkillExplanation_Current" ).pivot = UIWidget.Pivot.TopLeft;
			collection.GetLabel( "_txt_SkillExplanation_Current" ).transform.localPosition = new Vector3(19f, 151f);
		}
		
		// 배웠을 경우만 설명이 바뀌므로
		if( skillLevel >= 3 )
		{			
			// At level 3 the next label holds only the max-level text, so it is centred as well.
			collection.GetLabel( "_txt_SkillExplanation_Next" ).pivot = UIWidget.Pivot.Center;
			collection.GetLabel( "_txt_SkillExplanation_Next" ).transform.localPosition = new Vector3(169f, -50f);
		}
		else
		{
			collection.GetLabel( "_txt_SkillExplanation_Next" ).pivot = UIWidget.Pivot.Left;
			collection.GetLabel( "_txt_SkillExplanation_Next" ).transform.localPosition = new Vector3(19f, -50f);
		}
		
		// 레벨, 요구스킬
		string reqLabelColor = string.Empty;
		string reqLabel = string.Empty;
		
		if( MonoSingleton<NetworkSession>.Verify() )
		{
			AvatarSpec spec = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Spec;
			// The requirement turns red when the avatar level is below reqLevel. This is checked
			// only while the NetworkSession exists.
			if( spec.level < this.reqLevel )
			{
				reqLabelColor = "[ff0000]";
			}
		}
		
		if( skillLevel < 3 )
		{
			// The label is built in two passes, the second reading back the first. For reqLevel
			// 10, skillLevel 1 and avatar level 8, it gives "[ff0000]<10092> : 10   <10353>: 2".
			collection.GetLabel( "_txt_ReqLevel").text 					= reqLabelColor + Localization.instance.Get( "10092" ) + " : " + reqLevel.ToString();
			reqLabel = collection.GetLabel( "_txt_ReqLevel" ).text;
			collection.GetLabel( "_txt_ReqLevel").text					= reqLabel + "   " + Localization.instance.Get( "10353" ) + ": " + (skillLevel + 1).ToString() ;
		}
		else
		{
			// At the top level there is no next level to require, so the label is blanked.
			collection.GetLabel( "_txt_ReqLevel").text					= string.Empty;
		}
		
		collection.GetLabel( "_txt_NeadFirstSkill1").text			= this.reqSkillName1;	
		collection.GetLabel( "_txt_NeadFirstSkill2").text 			= this.reqSkillName2;
		
		string buttonText = string.Empty;
		
		// One key labels the button for an unlearned skill and another for a learned one, matching
		// the create and upgrade split in SendLevelUp.
		if( this.skillLevel == 0 )
		{
			buttonText = Localization.instance.Get( "10090" );
		}
		else
		{
			buttonText = Localization.instance.Get( "10089" );
		}
		
		collection.GetUIGameObject( "_ibtn_ButtonOk" ).GetComponentInChildren<UILabel>().text = buttonText;

	}
	
	/// <summary>
	/// 기술 팝업창에 필요한 데이터를 BS 에서 가져온다
	/// </summary>
	/// <param name="slotData">Slot data.</param>
	public void DrawPopupData( SkillTreeSlotData slotData )
	{
		// Fetched here too, because callers can draw before OnEnable has run.
		if( collection == null )
		{
			collection = GetComponent<UICollection>();	
		}
		
		// Resets old values so a slot type other than 1 or 2 shows blank fields, not the previous
		// skill.
		Clear();
			
		// 스킬 트리 BS 번호 받기
		selectSkillTreeIndex = slotData.skillTreeIndex;
		// This tree row supplies the required level, required skills, passive descriptions and
		// screenshot for both branches.
		BS_SKILLTREE_INFO skilltreeData = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILLTREE_INFO>( selectSkillTreeIndex );
		
		// 선택한 스킬이 액티브
		if( slotData.skillType == 1 )
		{
			BS_SKILL_ACTIVE skillActive = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILL_ACTIVE>( slotData.skillIndex );
			selectSkillIndex = slotData.skillIndex;
			
			skillType = 1;
			skillID = slotData.skillID;
			skillLevel = GetSkillLevel( slotData.skillID );
							
			// 스킬이름
			skillName = Localization.instance.Get( skillActive.skillNameLoc.ToString() );
			// A learned skill gets a level prefix, for example "Lv2. " before its name; an
			// unlearned one shows the bare name.
			skillName = (skillLevel == 0) ? skillName : "Lv" + skillLevel.ToString() + ". " + skillName;
			// 스킬설명
			skillExplanationCurr = SkillData.GetSkillExplainPlayerByTree( skillLevel , selectSkillTreeIndex );
			// Levels 1 and 2 show the next level's text. Level 0 moves the level-0 text into the
			// next label and puts the not-learned text in the current one. Level 3 shows the
			// max-level text.
			if( skillLevel > 0 && skillLevel < 3 )
			{
				skillExplanationNext = "\n" + SkillData.GetSkillExplainPlayerByTree( skillLevel + 1 , selectSkillTreeIndex , true );
			}
			else if( skillLevel == 0 )
			{
				skillExplanationNext = skillExplanationCurr;
				skillExplanationCurr = "\n" + Localization.instance.Get( "10355" ) + "   ";
			}
			else
			{
				skillExplanationNext = "\n" + Localization.instance.Get( "10354" ) + "  " ;
			}
			
			// 요구 레벨
			reqLevel = skilltreeData.reqCharLv;
			
			// 요구 스킬
			reqSkillName1 = GetReqSkillName( skilltreeData, 0 );
			// Each required skill is looked up from one row of reqSkillInfo. An empty result means
			// no requirement, and the label stays blank.
			reqSkillName2 = GetReqSkillName( skilltreeData, 1 );
			
			if( !string.IsNullOrEmpty( reqSkillName1 ) )
			{
				 reqSkillName1 = Localization.instance.Get( "400023" ) + " Lv.1 " + reqSkillName1;					
			}
			
			if( !string.IsNullOrEmpty( reqSkillName2 ) )
			{
				reqSkillName2 = Localization.instance.Get( "400024" ) + " Lv.1 " + reqSkillName2;
			}
			
			string documentPath = "/ICON/SKILL/SkillScreenshot";
			// The screenshot file comes from the tree row, placed under the skill-screenshot
			// folder.
			skillScreenShotPath = skillActive.CombinePath( documentPath, skilltreeData.skillScreenshot, BS_DATA.FileTypes.Image );
		}	
		else if( slotData.skillType == 2 )
		{
			BS_SKILL_PASSIVE skillPassive = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILL_PASSIVE>( slotData.skillIndex );
			selectSkillIndex = slotData.skillIndex;
			
			skillID = slotData.skillID;
			skillType = 2;
			skillLevel = GetSkillLevel( slotData.skillID );
			
			// 스킬이름
			skillName = Localization.instance.Get( skillPassive.skillNameLoc.ToString() );
			skillName = (skillLevel == 0) ? skillName : "Lv" + skillLevel.ToString() + ". " + skillName;			
			// 스킬설명		
			if( skillLevel >= 3 )
			{
				skillExplanationCurr = "\n" + Localization.instance.Get( skilltreeData.skillDescLoc[2].ToString() );
			}
			else
			{
				// Picks the description for the current level: index level minus 1, clamped to 0,
				// with level 3 or more fixed at index 2. For example, level 0 or 1 reads index 0
				// and level 2 reads index 1.
				skillExplanationCurr = "\n" + Localization.instance.Get( skilltreeData.skillDescLoc[skillLevel-1 <= 0 ? 0 : skillLevel-1].ToString() );
			}
			
			if( skillLevel > 0 && skillLevel < 3 )
			{
				// The next description reads index skillLevel, one past the current one, so level
				// 2 reads index 2.
				skillExplanationNext = "\n" + Localization.instance.Get( skilltreeData.skillDescLoc[skillLevel].ToString() );
			}
			else if( skillLevel == 0 )
			{
				skillExplanationNext = skillExplanationCurr;
				skillExplanationCurr = "\n" + Localization.instance.Get( "10355" ) + "   ";
			}
			else
			{
				skillExplanationNext = "\n" + Localization.instance.Get( "10354" ) + "  "; 
			}
			
			// 요구 레벨
			reqLevel = skilltreeData.reqCharLv;
							
			// 요구 스킬
			reqSkillName1 = GetReqSkillName( skilltreeData, 0 );
			reqSkillName2 = GetReqSkillName( skilltreeData, 1 );
			
			if( !string.IsNullOrEmpty( reqSkillName1 ) )
			{
				 reqSkillName1 = Localization.instance.Get( "400023" ) + " Lv1. " + reqSkillName1;					
			}
			
			if( !string.IsNullOrEmpty( reqSkillName2 ) )
			{
				reqSkillName2 = Localization.instance.Get( "400024" ) + " Lv1. " + reqSkillName2;
			}
			
			string documentPath = "/ICON/SKILL/SkillScreenshot";
			skillScreenShotPath = skillPassive.CombinePath( documentPath, skilltreeData.skillScreenshot, BS_DATA.FileTypes.Image );
		}
			
		// 스킬 팝업 갱신
		UpdateSkillPopup();
		
		// 하단 버튼 갱신
		UpdateButton( slotData.skillID, ( SkillData.SkillTypes )slotData.skillType );		
	}
	
	/// <summary>
	/// 스킬 레벨업 서버 요청
	/// 스킬트리 Group 생성 혹은 스킬 레벨업
	/// </summary>
	public void SendLevelUp()
	{
		// An unlearned skill is created from its tree index; a learned one is upgraded by its
		// skill ID. Only creation is routed to the tutorial.
		if( skillLevel == 0 )
		{
			// 튜토리얼 처리
			if( MonoSingleton<Tutorial>.Instant.IsPlaying )
			{
				MonoSingleton<Tutorial>.Instant.On_rq_item_create( 2,		// 스킬
															selectSkillTreeIndex,  // 실제로는 BS 키값
															MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID );  
			}
			else
			{
				MonoSingleton<NetworkSession>.Instant.On_rq_item_create( 2,		// 스킬
									selectSkillTreeIndex,  // 실제로는 BS 키값
									MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID );  
			}
		}
		else
		{
			MonoSingleton<NetworkSession>.Instant.On_rq_item_upgrade( 2,	
												MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID, 
																																   skillID, 0 , 0 , 0 );
		}	
	}
	
	/// <summary>
	/// 스킬 장착 해체 서버 요청
	/// </summary>
	public void EquipSkill()
	{	
		// 장착 해체의 판단은 장착한 스킬이냐로 판단한다
		bool equip = false;
		
		// Uses the same equipped scan as UpdateButton, so the button label and the action agree.
		for( int i = 1; i <= 3; ++i )
		{
			SkillData skill = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSkillData( ( AvatarData.SkillSlot )i );
			
			if( skill != null && skill.ID == this.skillID )
			{
				equip = true;
				break;
			}
		}		
		
		// 해체
		if( equip )
		{
			// Unequipping sends the skill ID in the last argument with skill 0 and slot 0.
			MonoSingleton<NetworkSession>.Instant.On_rq_equip_update( 2, 0, 0, this.skillID );	
		}
		// 장착
		else
		{			
			int skillcount = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSkillDataCount();			
			
			// With fewer than three skills equipped, the skill goes into the first empty slot
			// found from 1 to 3. dest_index stays 0 if the scan finds none.
			if( skillcount < 3 )
			{				
				int dest_index = 0;
				
				// 비여 있는 슬롯을 찾는다
				for( int i = 1; i <= 3; ++i )
				{
					SkillData skill = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSkillData( ( AvatarData.SkillSlot )i );
					
					if( skill == null )
					{
						dest_index = i;
						break;
					}
				}				
				
				// 튜토리얼 처리
				if( MonoSingleton<Tutorial>.Instant.IsPlaying )
				{
					MonoSingleton<Tutorial>.Instant.On_rq_equip_update( 2, this.skillID, dest_index , 0 );
				}
				else
				{
					MonoSingleton<NetworkSession>.Instant.On_rq_equip_update( 2, this.skillID, dest_index , 0 );	
				}
			}	
			else
			{
				// When all three slots are full, an error message is shown and no request is sent.
				MonoSingleton<MessageDlg>.Instant.ShowErrorMessageDlg( "50026" );	
			}
		}
	}
	
	/// <summary>
	/// 스킬 레벨업 버튼을 비활성 혹은 활성하는 메서드
	/// </summary>
	/// <param name="bOn">If set to <c>true</c> b on.</param>
	public void EnableSkillLevelUpBtn( bool bOn )
	{
		// 레벨 3일 경우 강제로 비활성
		UIImageButton levelupBtn = collection.GetImageButton( "_ibtn_ButtonOk" );
		// Level 3 always disables the button, whatever bOn says.
		levelupBtn.isEnabled = ( skillLevel >= 3 ) ? false : bOn;
	}
	
	/// <summary>
	/// 스킬 레벨 체크 메서드
	/// 3일 경우 비활성화
	/// </summary>
	private void SetActiveNextExplainObject()
	{
		// 레벨 0보다 크고 3보다 작을 경우에는 설명 카드가 활성화, 나머지는 제거
		if( skillLevel > 0 && skillLevel < 3 )
		{
			// The next-level explanation group is shown only for levels 1 and 2.
			collection.SetActive( "_txt_NextSkillExplainObjectGroup", true );
		}
		else
		{
			collection.SetActive( "_txt_NextSkillExplainObjectGroup", false );	
		}	
	}
	
	/// <summary>
	/// 서버의 스킬 레벨 게터 메서드
	/// </summary>
	/// <returns>The skill level.</returns>
	private int GetSkillLevel( int skillID )
	{	
		int result = 0;
		
		// ID 0 returns level 0 without scanning the inventory.
		if( skillID == 0 )
		{
			return result;
		}
		
		for( int i = 0; i < MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.DataCount; ++i )
		{
			SkillData data = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.GetData( i );
			
			if( data != null && data.ID == skillID )
			{	
				// There is no break, so the last matching inventory entry wins; no match leaves 0.
				result = data.Level;
			}
		}		
		
		return result;
	}
	
	/// <summary>
	/// 요구 스킬 읽어오기
	/// </summary>
	/// <param name="skilltreeData">skillTreeData</param>
	/// <param name="number">0 or 1.</param>
	private string GetReqSkillName( BS_SKILLTREE_INFO skilltreeData, int number )
	{		
		// skilltreeKey : 스킬트리 BS번호
		int skilltreeKey = skilltreeData.reqSkillInfo[number, 0];
		
		// 0일 땐 바로 리턴
		if( skilltreeKey == 0 )
		{			
			return string.Empty;
		}
		
		// Names are shortened past 10 characters, or past 20 when the system language is English.
		int count_limitter = 10;
		
		if( ScriptSingleton<PlayerSetting>.Instant.GetSystemLanguage() == "English" )
		{
			count_limitter = 20;		
		}
		
		BS_SKILLTREE_INFO req_skilltree_info = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILLTREE_INFO>( skilltreeKey );
		
		// 액티브 스킬	
		if( req_skilltree_info.skillType == 1 )
		{
			// A skill type of 1 reads the active table; any other value reads the passive table.
			BS_SKILL_ACTIVE skillActive = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILL_ACTIVE>( req_skilltree_info.skillIndex );
			
			string result = Localization.instance.Get( skillActive.skillNameLoc.ToString() );
			
			if( result.Length > count_limitter )
			{
				// Drops the last three characters and adds "...", so the length is unchanged. For
				// example, a 12-character name with limit 10 becomes 9 characters plus "...".
				result = result.Remove( result.Length-3 );
				result += "...";
			}
			
			return result;
		}
		// 패시브 스킬			
		else
		{
			BS_SKILL_PASSIVE skillPassive = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILL_PASSIVE>( req_skilltree_info.skillIndex );
					
			string result = Localization.instance.Get( skillPassive.skillNameLoc.ToString() );
			
			if( result.Length > count_limitter )
			{
				result = result.Remove( result.Length-3 );
				result += "...";
			}

			return result;
		}
	}
	
	
	Texture2D GetIcon( string IconPath )
	{
		Texture2D newIcon = null;
			
		// The "as" cast yields null if the asset is not a Texture2D.
		newIcon = ScriptSingleton<AssetFiles>.Instant.LoadAsset( IconPath ) as Texture2D;		

		return newIcon;
	}
}
