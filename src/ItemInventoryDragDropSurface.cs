/*
 * Handles an inventory item dropped on this surface, acting only when the item's hold-to-drag
 * succeeded. It picks the action from this object's name: swapping equipment into a slot,
 * unequipping a costume, or opening reinforcement.
 */
using UnityEngine;
using Network;

[AddComponentMenu("NGUI/Interaction/Item Inventory - Drag & Drop Surface")]
public class ItemInventoryDragDropSurface : MonoBehaviour
{
    void OnDrop(GameObject go)
    {
        ItemInventoryDragDropItem ddi = go.GetComponent<ItemInventoryDragDropItem>();
 
 		//	장비 장착 & 인벤토리 & 강화
 		if ( ddi != null && ddi.Success )
		{
			//	 : 여기는 장비 장착 창
			if ( name.StartsWith("EquipSlotUI_") && ddi.target != null )
			{
				//	여기서 장비 타입 비교하는거
				ItemEquipmentData beforeData = (ItemEquipmentData)ddi.GetComponent<GuiCardDataSet>().itemData;				
				// A swap needs the same parts type and a different ID. Dropping an item onto the
				// slot that already holds that same ID sends nothing.
				ItemEquipmentData slotData = (ItemEquipmentData)GetComponent<GuiCardDataSet>().itemData;
				//	그리고, 해당 UID도 비교
				if ( beforeData.PartsType == slotData.PartsType && beforeData.ID != slotData.ID )
				{							
					//	여기서 실제 적용
					int equipId = beforeData.ID;
					int backId = slotData.ID;
					// Sends the equip change request and locks input through UIBlind with 0.4.
					MonoSingleton<NetworkSession>.Instant.On_rq_equip_update( 1, equipId, (int)beforeData.PartsType, backId );
					MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock( 0.4f );
				}
			}
			//	장비창에서 코스툼 장착상태 해제
			else if ( name.StartsWith("EquipSlot_") && ddi.target != null )
			{
				ItemEquipmentData beforeData = (ItemEquipmentData)ddi.GetComponent<GuiCardDataSet>().itemData;
				//	코스툼만 해제 가능하도록
				if ( beforeData.PartsType == ItemEquipmentData.PartsTypes.Costume )
				{
					int equipId = beforeData.ID;
					// Sends 0 as the back ID because no item replaces the costume.
					int backId = 0;					
					MonoSingleton<NetworkSession>.Instant.On_rq_equip_update( 1, equipId, (int)beforeData.PartsType, backId );
					MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock( 0.4f );
				}
			}
 			//	여기는 드레그 인벤토리 아이템들 옮길때 쓰는거
			else if ( ddi.target != null )
			{
				//	강화창
				if( name.Equals("ReinforceIcon ( Sprite )") || name.Equals("ItemSlotUI(New)") )
				{
					ItemEquipmentData data = (ItemEquipmentData)ddi.GetComponent<GuiCardDataSet>().itemData;

					// Only equipment whose level does not exceed its max value opens the reinforce
					// popup. Both messages tolerate a missing receiver.
					if( data.ItemType == ItemData.ItemTypes.Equipment && data.Spec.level <= data.Spec.levelMaxValue )
					{
						NGUITools.FindInParents<GuiItemInventoryUI>(gameObject).SendMessage( "SetActiveCardInfoPopup", SendMessageOptions.DontRequireReceiver );
						NGUITools.FindInParents<GuiItemInventoryUI>(gameObject).SendMessage( "SetReinforceID", data, SendMessageOptions.DontRequireReceiver );
					}
				}
			}
		}
    }
}
