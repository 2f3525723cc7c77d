using UnityEngine;

/// <summary>
/// Drag & drop item.
/// </summary>
public class SkillTreeDragDropItem : MonoBehaviour
{
	public float z = -2f;
	public float checkTime = 1.5f;  // 스크롤뷰 내부에서 적용되니 1.5f로 수정.
	public GameObject target;		// drag & drop's origin target		
	/// <summary>
	/// float.MaxValue means no long-press is in progress, so Update can never start a drag.
	/// </summary>
	private float pressTime = float.MaxValue;	// 최초 값
	
	public int depth;
	
	private Transform mTrans;
	private bool mIsDragging = false;
	private bool mSticky = false;
	private Transform backTrans = null;	
	private bool dragDropStart = false;
	private bool isPressTimeCheck = false;
	private float elspeedTime = 0.0f;
	
	public bool Success { get; private set; }
	
	private void Awake()
	{		
		if( target != null )
		{
			mTrans = target.transform;
		}
	}
	
	/// <summary>
	/// Updates the grid.
	/// </summary>
	private void UpdateGrid()
	{
		UIGrid grid = NGUITools.FindInParents<UIGrid>( gameObject );
		
		if( grid != null )
		{
			grid.repositionNow = true;
		}
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		if( isPressTimeCheck == true )
		{
			elspeedTime += Time.deltaTime;
		}
		
		// A drag only starts after the press is held longer than checkTime; moving before that
		// cancels it, so short swipes still scroll the panel.
		if(isPressTimeCheck == true && elspeedTime > pressTime)
		{
			isPressTimeCheck = false;
			dragDropStart = true;
			elspeedTime = 0f;
			pressTime = float.MaxValue;
			
			// 데이터가 바뀌었을 경우 target을 바꿔준다
			ModifyTarget();
		}
	}
	
	private void ModifyTarget()
	{
		// The visible target is cloned and the original hidden, so a failed drop can restore the
		// original unchanged.
		GameObject newTarget = AssetObject.CreateGameObject( mTrans.gameObject );		
		newTarget.transform.parent = mTrans.parent;
		newTarget.transform.localPosition = mTrans.localPosition;
		newTarget.transform.localScale = mTrans.localScale;
		
		newTarget.GetComponentInChildren<UIWidget>().depth = depth;
		
		// Back up the source
		backTrans = mTrans;
							
		backTrans.gameObject.SetActive(false);
		
		mTrans = newTarget.transform;
		
		// Translate only Source
		mTrans.Translate( Vector3.right*0.05f + Vector3.up*0.05f);
		
		// Translate the dropped item's parent to Root.
		mTrans.parent = DragDropRoot.root;
			
		// Set the Z position to -2f, so, Slot
		Vector3 pos = mTrans.localPosition;
		pos.z = z;
		mTrans.localPosition = pos;
		
		// drag object에 panel contents 스크립트가 있을 시 드래그 할 경우 스틱킹 현상으로 인해 판단하여 비활성.
		if( GetComponentInChildren<UIDragPanelContents>() != null )
		{
			// The scroll view's drag script is disabled while dragging so the panel does not
			// scroll under the dragged icon.
			GetComponentInChildren<UIDragPanelContents>().enabled = false;
		}
		
		//현재 스킬장착가능한 슬롯이 어딘지 표시
		EnableSkillSlot( true );
	}

	private void OnPress( bool isPressed )
	{		
		if (!enabled) return;
		
		if( isPressed )
		{ 	
			// Presses are ignored for passive skills, while the level-up popup is open, and for
			// unlearned skills, so only learned active skills can be dragged.
			if( isPassiveSkill() )
			{				
				return;
			}
			
			if( ShowSkillLevelupPopup() )
			{
				return;
			}
			
			if( isLevelZero() )
			{
				return;
			}
			
			// Sticky press is set only if nobody else set it, and mSticky records ownership so
			// only this item clears it on release.
			if( !UICamera.current.stickyPress )
			{
				mSticky = true;
				UICamera.current.stickyPress = true;
			}
			
			Success = false;
			
			if( mTrans != null )
			{			
				isPressTimeCheck = true;
				pressTime = checkTime;
				elspeedTime = 0.0f;
			}
		}
		else if (mSticky)
		{
			mSticky = false;
			UICamera.current.stickyPress = false;
		}
		
		// NPGuiDragDropItem : mIsDragging 
		mIsDragging = false;

		// NPGuiDragDropItem : collider
		Collider col = collider;
		if( col != null )
		{
			// The collider is off while pressed so the raycast at release hits the slot under the
			// icon instead of the icon itself.
			col.enabled = !isPressed;
		}
		
		// NPGuiDragDropItem : OnDrop
		if (!isPressed)
		{
			isPressTimeCheck = false;
			Drop();
		}
	}
	
	private void OnDrag( Vector2 delta )
	{	
		if (!enabled || UICamera.currentTouchID < -1) return;
		
		if (dragDropStart == true)
		{
			if (!mIsDragging)
			{
				mIsDragging = true;
				NGUITools.MarkParentAsChanged(gameObject);
			}
			else
			{
				// 컨텐츠 씬에서 데이터 변경으로 인해 사용자가 지정한 target이 바뀌니 지정한 target을 수정해야 함. ModifyTarget() 간다. 
				Vector3 tempPos = MonoSingleton<GuiFrame>.Instant.GetScreenToWorldPoint( Input.mousePosition );
				
				// On 4:3 screens the drag position is shifted down by 78 units to keep the icon
				// under the finger.
				if( ScreenDevice.Ratio.x == 4 && ScreenDevice.Ratio.y == 3 )
				{
					tempPos.y += -78f;
				}
				
				mTrans.localPosition = tempPos;
			}
		}
		else
		{
			isPressTimeCheck = false;
		}
	}
	
	private void Drop()
	{	
		// Success records whether a real drag happened; the slot's OnDrop reads it to decide
		// whether to send an equip request.
		Success = dragDropStart;
		dragDropStart = false;
		
		Collider col = UICamera.lastHit.collider;
		
		DragDropContainer container = ( col != null ) ? col.gameObject.GetComponent<DragDropContainer>() : null;
		
		// 꽝이 아니면...
		if( container != null )
		{
			mTrans.parent = container.transform;
			Vector3 pos = mTrans.localPosition;
			pos.z = 0f;
			mTrans.localPosition = pos;
		}
		
		if( backTrans != null )
		{	
			// After the drop the clone is destroyed and the hidden original is
			// shown again.
			Object.Destroy( mTrans.gameObject );
			
			mTrans = backTrans;
		
			mTrans.gameObject.SetActive( true );
			
			backTrans = null;
		}
		
		// 드래그 도중 스크롤 패널이 넘어가지 않았을 경우 활성화 드래그 스크롤View.
		if( GetComponentInChildren<UIDragPanelContents>() != null )
		{
			GetComponentInChildren<UIDragPanelContents>().enabled = true;
		}
		
		//스킬장착가능한 슬롯이 어딘지 표시 비활성화
		EnableSkillSlot( false );
		
		NGUITools.MarkParentAsChanged( gameObject );
	}
	
	/// <summary>
	/// 패시브 스킬 체크 메서드
	/// 패시브는 레벨 업 팝업창이 X
	/// </summary>
	public bool isPassiveSkill()
	{
		GameObject obj_skill_tree = AssetObject.FindGameObject( "SkillTreeUI" );
			
		if( obj_skill_tree == null )
		{
			return false;
		}		
		
		GuiSkillTree skillTree = obj_skill_tree.GetComponent<GuiSkillTree>();
		if( skillTree == null )
		{
			return false;
		}
		
		if( skillTree.isPassiveSkill( name ) )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// 스킬 레벨이 0일 경우 슬롯에서 움직이지 못하게 판정…
	/// </summary>
	private bool isLevelZero()
	{
		GameObject objSkillTree = AssetObject.FindGameObject( "SkillTreeUI" );
		if( objSkillTree == null )
		{
			return false;
		}		
		
		GuiSkillTree skillTree = objSkillTree.GetComponent<GuiSkillTree>();
		if( skillTree == null )
		{
			return false;
		}
		
		SkillTreeSlotData treeSkillData = skillTree.GetSkillTreeSkillData( name, skillTree.curSelectTreeType );
		
		// 기술 레벨에 따른 판정
		if( treeSkillData == null )
		{
			return true;
		}
		else if( treeSkillData.skillLevel == 0 )
		{
			return true;
		}
		
		return false;	
	}
	
	/// <summary>
	/// 스킬 팝업창이 떠있는지 체크
	/// </summary>
	/// <returns><c>true</c>, if skill levelup popup was shown, <c>false</c> otherwise.</returns>
	private bool ShowSkillLevelupPopup()
	{
		// FindChild returns null if the popup is missing, so .gameObject would throw before the
		// null check can catch it.
		GameObject popup = AssetObject.FindGameObject( "SkillTree" ).transform.FindChild( "SkillLevelupPopup" ).gameObject;
		
		if( popup == null || popup.activeSelf == false )
		{
			return false;
		}
		
		return true;
	}
		
	/// <summary>
	/// 스킬 장착가능한 슬롯 활성화
	/// </summary>
	private void EnableSkillSlot( bool bOn )
	{
		for( int i = 1; i <= 3; ++i )
		{
			GameObject objSkillSlotFx = AssetObject.FindGameObject( "Slot" + i ).transform.FindChild( "PossibleFx ( Sprite )" ).gameObject;			
			objSkillSlotFx.SetActive( bOn );
		}
	}
}
