/*
 * Lets an inventory item be dragged only after it has been held for checkTime seconds. A press
 * starts a timer that Update advances, and when the timer runs out the target is cloned, the
 * original is hidden, and the clone is moved under the drag root to follow the pointer. Release
 * restores the original, destroys the clone and records in Success whether the hold threshold was
 * reached, so a drop surface can read it.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Item Inventory - Drag & Drop Item")]
public class ItemInventoryDragDropItem : MonoBehaviour
{
	public GameObject target = null;
	public int depth = 0;

	private Transform _mTrans;
	private bool mIsDragging = false;
	private bool mSticky = false;
	private Transform backTrans;
	private bool dragDropStart = false;

	private bool isPressTimeCheck = false;
	private float elspeedTime = 0;

	public float z = -2;
	
	public float checkTime = 1.5f;
	/// <summary>
	/// Stays at float.MaxValue whenever no press is being timed, so the check in Update cannot
	/// fire.
	/// </summary>
	private float pressTime = float.MaxValue;
	public bool Success { get; private set; }
	private Transform mTrans
	{
		get 
		{ 
			if (_mTrans == null && target != null )
			{ 
				_mTrans = target.transform;

				return _mTrans; 
			}
			
			return _mTrans; 
		} 
		set { _mTrans = value; }
	}

	void Awake()
	{
		if (target != null) mTrans = target.transform;
	}

	void UpdateGrid()
	{
		UIGrid grid = NGUITools.FindInParents<UIGrid>(gameObject);
		if (grid != null) grid.repositionNow = true;
	}

	void Update()
	{
		if (isPressTimeCheck)
			elspeedTime += Time.deltaTime;

		// With the default checkTime of 1.5, a hold of just over 1.5 seconds starts the drag.
		if ( isPressTimeCheck && elspeedTime > pressTime )
		{
			isPressTimeCheck = false;
			dragDropStart = true;
			elspeedTime = 0;
			pressTime = float.MaxValue;

			ModifyTarget();
		}
	}

	void ModifyTarget()
	{
		// The clone is dragged, not the original. Its widget depths are raised by depth so it
		// draws above its former siblings.
		GameObject tmpTarget = AssetObject.CreateGameObject( mTrans.gameObject );
		tmpTarget.transform.parent = mTrans.parent;

		tmpTarget.transform.localPosition = mTrans.localPosition;
		tmpTarget.transform.localScale = mTrans.localScale;

		UIWidget[] widgets = tmpTarget.GetComponentsInChildren<UIWidget>();
		foreach ( UIWidget widget in widgets )
		{
			widget.depth += depth; 
		}

		backTrans = mTrans;
		backTrans.gameObject.SetActive( false );
		mTrans = tmpTarget.transform;

		mTrans.Translate( Vector3.right * 0.05f + Vector3.up * 0.05f );
		mTrans.parent = DragDropRoot.root;
		Vector3 localpos = mTrans.localPosition;
		localpos.z = z;
		mTrans.localPosition = localpos;

		// Disabling the panel drag contents keeps the scroll view still while the clone moves.
		// Drop turns it back on.
		if( GetComponentInChildren<UIDragPanelContents>() != null )
			GetComponentInChildren<UIDragPanelContents>().enabled = false;
	}

	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if (isPressed)
			{
				if (!UICamera.current.stickyPress)
				{
					mSticky = true;
					UICamera.current.stickyPress = true;
				}
				Success = false;

				if (mTrans != null)
				{
					isPressTimeCheck = true;
					pressTime = checkTime;
					elspeedTime = 0;
				}
			}
			else if (mSticky)
			{
				mSticky = false;
				UICamera.current.stickyPress = false;
			}

			mIsDragging = false;

			Collider col = collider;
			// The collider is off while pressed so that it does not block hit tests for what lies
			// under the pointer.
			if (col != null) col.enabled = !isPressed;

			if (!isPressed)
			{
				isPressTimeCheck = false;

				Drop ();
			}
		}
	}
    
	void OnDrag (Vector2 delta)

	{
		if (enabled && UICamera.currentTouchID > -2 ) 
		{
			if ( dragDropStart )
			{
				if ( !mIsDragging )
				{
					mIsDragging = true;
					NGUITools.MarkParentAsChanged( gameObject );
				}
				else
				{
				
					Vector3 virtualMousePos = MonoSingleton<GuiFrame>.Instant.GetScreenToWorldPoint( Input.mousePosition );
					if (ScreenDevice.Ratio.x == 4.0f)
					{
						if (ScreenDevice.Ratio.y == 3.0f)
						{
							// On a 4:3 screen ratio the pointer position is shifted down by 78
							// units (-6.5 times 12).
							virtualMousePos.y = virtualMousePos.y + (-6.5f * 12);
						}
					}
					mTrans.localPosition = virtualMousePos;
				}
			}
			else
			{
				// A drag that starts before the hold time elapses cancels the timer, so a quick
				// drag never turns into an item drag.
				isPressTimeCheck = false;
			}
		}
	}

	void Drop ()
	{
		// True only when the hold threshold was reached during this press.
		Success = dragDropStart;

		dragDropStart = false;

		if( backTrans != null )
		{
			Destroy( mTrans.gameObject );
			mTrans = backTrans;
			mTrans.gameObject.SetActive( true );

			backTrans = null;
		}

		if( GetComponentInChildren<UIDragPanelContents>() != null )
			GetComponentInChildren<UIDragPanelContents>().enabled = true;

		NGUITools.MarkParentAsChanged( gameObject );
	}
}
