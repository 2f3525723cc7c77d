/*
 * Shows one inventory tab's items in a pool of reused slot objects owned by a UIDragAdapter.
 * CreateItemList filters the account inventory for the tab, puts it in display order and records
 * each item ID's position. Init fills the slots once the adapter is ready, and adapter move events
 * refill only the slots that were scrolled into view. Every slot fill also resets the lock and
 * reinforce marks from the parent inventory UI's reinforce state. ReGernerater rebuilds the list
 * at once if the parent object is active; otherwise it sets isRenew so the next OnEnable does it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemInventorySetDataDragItem : MonoBehaviour
{
	/// <summary>
	/// The first three values list equipment usable by that job; Item lists everything that is not
	/// equipment.
	/// </summary>
	public enum TabType
	{
		Knight,
		Assissin,
		Wizard,
		Item
	}

	public TabType tabType;


	private UIDragAdapter					adapter;
	private GuiItemInventoryUI				mainInventoryUI;

	/// <summary>
	/// Becomes true only after Init has run with the adapter ready; until then each OnEnable tries
	/// Init again.
	/// </summary>
	bool	Varify		= false;
	/// <summary>
	/// Set by ReGernerater while the parent is inactive, and cleared by OnEnable when it runs the
	/// rebuild.
	/// </summary>
	bool	isRenew		= false;

	BetterList<ItemData>					itemList		= new BetterList<ItemData>();
	/// <summary>
	/// Filled in the same order as itemList, so each value is that item's index in itemList, which
	/// is also the index passed to adapter.GetItemObject.
	/// </summary>
	Dictionary<int, int>					itemIDToIndexDict	= new Dictionary<int, int>();	// key : item id, index : item index

	private bool IsSetReinforceItem
	{
		get { return mainInventoryUI != null && mainInventoryUI.ReinforceItemID > 0; }
	}

	private bool IsShowReinforcePopup
	{
		get { return mainInventoryUI != null && mainInventoryUI.IsShowReinforcePupup; }
	}

	void Awake()
	{
		// Can be null; the two properties check for that, and IsNotMaterial only runs after
		// IsShowReinforcePopup has proved it non-null.
		mainInventoryUI = NGUITools.FindInParents<GuiItemInventoryUI>(gameObject);
		adapter = GetComponent<UIDragAdapter>();

		if( adapter != null )
		{
			adapter.OnCreateDragItem	+= CreateDragItem;
			adapter.OnMoveDragItem		+= MoveDragItem;
		}
	}

	void OnDestory()
	{
		itemList.Clear();
		itemIDToIndexDict.Clear();
	}
	
	void OnEnable()
	{
		if( !Varify )
			Init();
		
		if( isRenew )
		{
			isRenew = false;
			ReGernerater();
		}
	}
	
	void Init()
	{
		// If the adapter is not ready yet, nothing is set and Varify stays false, so a later
		// OnEnable or create event runs this again.
		if( adapter.Verify )
		{
			CreateItemList();

			for( int index = 0; index < adapter.DragItem_ListSize; index++ )
			{
				GameObject renderObject = adapter.GetItemObject(index);

				renderObject.GetComponent<BoxCollider>().center = new Vector3(-2.22f, 8.8f, -7);
				// On the Item tab each slot loses its ItemInventoryDragDropItem component.
				if(	tabType == TabType.Item )
				{
					Destroy( adapter.GetItemObject(index).GetComponent<ItemInventoryDragDropItem>() );
				}

				// Slots past the end of the list are hidden rather than left showing stale data.
				if( index < itemList.size )
				{
					ItemData itemData = itemList[index];

					renderObject.SetActive( true );
					GuiItemSlotControl control = renderObject.GetComponent<GuiCardDataSet>().AssignItemSlot(itemData);
					SetLockState(itemData, control);
					SetReinforceState(itemData, control);
				}
				else
				{
					renderObject.SetActive( false );
				}
			}
			
			Varify = true;
		}
	}

	/// <summary>
	/// Fills size slots starting at startIndex. For example, with startIndex 10, size 5 and 12
	/// items, slots 10 and 11 get data and slots 12 to 14 are hidden.
	/// </summary>
	void InputItemData(int startIndex, int size)
	{
		for( int index = 0; index < size; index++ )
		{
			int itemIndex = startIndex + index;
			if( itemIndex < itemList.size )
			{
				ItemData itemData = itemList[itemIndex];

				adapter.GetItemObject(itemIndex).SetActive( true );
				// Turns the collider back on, because a recycled slot may come back with it off.
				adapter.GetItemObject(itemIndex).GetComponent<BoxCollider>().enabled = true;
				GuiItemSlotControl control = adapter.GetItemObject(itemIndex).GetComponent<GuiCardDataSet>().AssignItemSlot(itemData);
				SetLockState(itemData, control);
				SetReinforceState(itemData, control);
			}
			else
			{
				adapter.GetItemObject(itemIndex).SetActive( false );
			}
		}
	}

	void CreateItemList()
	{
		itemList.Clear();
		itemIDToIndexDict.Clear();

		BetterList<ItemData> defaultItemList = new BetterList<ItemData>();
		List<int> itemIndex = new List<int>() { 80003, 80006, 80001, 80004, 80002, 80005 };

		if( tabType == TabType.Item )
		{
			for( int index = 0; index < MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.DataCount; index++ )
			{
				if( MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.GetData(index).ItemType != ItemData.ItemTypes.Equipment )
					defaultItemList.Add( MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.GetData(index) );
			}

			// Counts every non-equipment item, but itemList below keeps only the listed table
			// indexes and Etc items, so it can be shorter; the extra slots are then hidden by the
			// size checks.
			adapter.DragItem_MaxSize = defaultItemList.size;
			
			int dic_index = 0;

			// 관련 아이템 먼저 넣고
			foreach (int idx in itemIndex)
			{
				// The outer loop sets the order, so all items with the first listed table index
				// come first, then the second, and so on; dic_index grows with each Add to keep
				// the dictionary in step.
				foreach (ItemData item in defaultItemList)
				{
					if (item.TableIndex == idx)
					{
						itemList.Add(item);
						itemIDToIndexDict.Add(item.ID, dic_index++);
					}
				}
			}

			// 기타 다른 아이템 넣고
			foreach (ItemData item in defaultItemList)
			{
				if (item.ItemType == ItemData.ItemTypes.Etc)
				{
					itemList.Add(item);
					itemIDToIndexDict.Add(item.ID, dic_index++);
				}
			}
		}
		else
		{
			for( int index = 0; index < MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.DataCount; index++ )
			{
				AvatarData.JobType jobType = AvatarData.JobType.Knight;

				if( tabType == TabType.Knight )
					jobType = AvatarData.JobType.Knight;
				else if( tabType == TabType.Assissin )
					jobType = AvatarData.JobType.Assassin;
				else
					jobType = AvatarData.JobType.Wizard;

				// Only equipment that passes CheckJobType for this tab's job is kept.
				if( MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.GetData(index).ItemType == ItemData.ItemTypes.Equipment &&
					MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.GetData(index).CheckJobType(jobType) )
					defaultItemList.Add( MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.GetData(index) );
			}


			adapter.DragItem_MaxSize = defaultItemList.size;

			int dic_index = 0;

			// Groups equipment by part type in enum declaration order, keeping inventory order
			// within each group.
			foreach( ItemEquipmentData.PartsTypes itemPartsType in Enum.GetValues(typeof(ItemEquipmentData.PartsTypes)) )
			{
				// Each entry here passed the Equipment type check above, which is what the cast to
				// ItemEquipmentData relies on.
				foreach( ItemEquipmentData checkData in defaultItemList )
				{
					if(  ((ItemEquipmentData)checkData).PartsType == itemPartsType )
					{
						itemList.Add( checkData );
						itemIDToIndexDict.Add( checkData.ID, dic_index++ );
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns true when the item should be locked. If the reinforce target is RightHand, Underwear
	/// or Costume, items of other part types are locked, and so are items of that part type that
	/// are equipped with Count 1 or less. With any other target, or none, RightHand, Costume and
	/// Underwear items are locked, and so is any equipped item with Count 1 or less.
	/// </summary>
	bool IsNotMaterial( ItemEquipmentData checkData )
	{
		ItemEquipmentData reinforceItem = (ItemEquipmentData)MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(mainInventoryUI.ReinforceItemID);
		if ( reinforceItem != null && reinforceItem.PartsType == ItemEquipmentData.PartsTypes.RightHand )
		{
			return checkData.PartsType != ItemEquipmentData.PartsTypes.RightHand ||
				(checkData.PartsType == ItemEquipmentData.PartsTypes.RightHand && checkData.IsEquip && checkData.Count <= 1);
		}
		else if ( reinforceItem != null && reinforceItem.PartsType == ItemEquipmentData.PartsTypes.Underwear )
		{
			return checkData.PartsType != ItemEquipmentData.PartsTypes.Underwear ||
				(checkData.PartsType == ItemEquipmentData.PartsTypes.Underwear && checkData.IsEquip && checkData.Count <= 1);
		}
		else if ( reinforceItem != null && reinforceItem.PartsType == ItemEquipmentData.PartsTypes.Costume )
		{
			return checkData.PartsType != ItemEquipmentData.PartsTypes.Costume ||
				(checkData.PartsType == ItemEquipmentData.PartsTypes.Costume && checkData.IsEquip && checkData.Count <= 1);
		}
		else
		{
			return checkData.PartsType == ItemEquipmentData.PartsTypes.RightHand || 
				checkData.PartsType == ItemEquipmentData.PartsTypes.Costume || 
				checkData.PartsType == ItemEquipmentData.PartsTypes.Underwear || 
				(checkData.IsEquip && checkData.Count <= 1);
		}
	}

	/// <summary>
	/// Always sets a lock state, so a reused slot never keeps the lock from its last item.
	/// </summary>
	void SetLockState(ItemData data, GuiItemSlotControl control)
	{
		if (IsShowReinforcePopup && data.ItemType == ItemData.ItemTypes.Equipment)
		{
			if (IsNotMaterial((ItemEquipmentData)data))
			{
				control.SetStateLock(true);
			}
			else
			{
				control.SetStateLock(false);
			}
		}
		else
		{
			control.SetStateLock(false);
		}
	}

	/// <summary>
	/// The reinforce target is marked Reinforce and the chosen material is marked Possible; if one
	/// ID is both, Possible wins. Every other case clears the mark.
	/// </summary>
	void SetReinforceState(ItemData data, GuiItemSlotControl control)
	{
		if (IsSetReinforceItem && data.ItemType == ItemData.ItemTypes.Equipment)
		{
			if (data.ID == mainInventoryUI.ReinforceItemID)
			{
				if (data.ID == mainInventoryUI.ReinforceMaterialID)
				{
					control.SetStatePossible();
				}
				else
				{
					control.SetStateReinforce();
				}
			}
			else if (data.ID == mainInventoryUI.ReinforceMaterialID)
			{
				control.SetStatePossible();
			}
			else
			{
				control.SetStateNothing(false);
			}
		}
		else
		{
			control.SetStateNothing(false);
		}
	}

	/// <summary>
	/// Refills the current view from the adapter's first visible index.
	/// </summary>
	public void ReInputData()
	{
		InputItemData( adapter.DragItem_FirstViewIndex, adapter.DragItem_ListSize );
	}

	public void ReGernerater()
	{
		if( transform.parent.gameObject.activeSelf )
		{
			CreateItemList();
			ReInputData();	
		}
		else
		{
			isRenew = true;
		}
	}

	/// <summary>
	/// Returns null for IDs that are not on this tab.
	/// </summary>
	public GuiItemSlotControl GetItemControl(int id)
	{
		if ( itemIDToIndexDict.ContainsKey(id) )
		{
			return adapter.GetItemObject(itemIDToIndexDict[id]).GetComponent<GuiItemSlotControl>();
		}
		return null;
	}
	
	#region UIDragAdapter Event
	
	void CreateDragItem()
	{
		Init();
	}

	/// <summary>
	/// The direction is not used; only the slot range is refilled.
	/// </summary>
	void MoveDragItem(int movingStartIndex, int repeat, UIDragAdapter.Direction dir)
	{
		InputItemData( movingStartIndex, repeat );
	}
	#endregion
}
