/*
 * While this object is enabled, the parent inventory UI's popup list is turned on, and it is
 * turned off again when the object is disabled.
 */
using UnityEngine;

public class ItemInventorySortTabItem : MonoBehaviour
{
	private GuiItemInventoryUI				inventoryUI;

	void Awake()
	{
		inventoryUI = NGUITools.FindInParents<GuiItemInventoryUI>(gameObject);
	}

	void OnEnable()
	{
		if ( inventoryUI )
		{
			inventoryUI.SetPopupList(true);
		}
	}

	void OnDisable()
	{
		if ( inventoryUI )
		{
			inventoryUI.SetPopupList(false);
		}
	}
}
