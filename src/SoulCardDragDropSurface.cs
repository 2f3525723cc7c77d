/*
 * Handles a card dropped on this surface, choosing the action from this object's name and the
 * dragged item's name. The cases are a reinforce socket, an attach point, a pet slot (swap or
 * replace), or a pet slot dragged back onto an inventory card. The digits after the last
 * underscore in a name give the slot index. Equip requests go to NetworkSession, and a card that
 * is already equipped is refused with a message dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class SoulCardDragDropSurface : MonoBehaviour
{
	void OnDrop(GameObject go)
	{
		ItemInventoryDragDropItem itemInventoryItem = go.GetComponent<ItemInventoryDragDropItem>();

		// A drop is acted on only when the drag reports success and has a target.
		if (itemInventoryItem != null && itemInventoryItem.Success)
		{
			if (itemInventoryItem.target != null)
			{
				if (name.Equals("ReinforceIcon ( Sprite )") || name.Equals("ItemSlotUI(New)"))
				{
					SoulCardData data = itemInventoryItem.GetComponent<GuiCardDataSet>().monsterData;
					// A card at its max level that is also marked NonUpgrade is not put into the
					// socket.
					if (data.Data.Spec.level >= data.Spec.maxLevel && data.NonUpgrade == true)
						return;

					NGUITools.FindInParents<GuiSoulCardUI>(this.gameObject).InsertSoulCardInSocket(data);
				}
				else if (itemInventoryItem.target != null && name.StartsWith("AttachPoint_"))
				{
					// "AttachPoint_3" keeps the text after the last underscore, "3", giving
					// equipSlot 3; Convert.ToInt32 throws if that text is not an integer.
					string index = name.Remove(0, name.LastIndexOf('_') + 1);

					int equipSlot = Convert.ToInt32(index);
					int changeSlot = 0;
					int monsterID = itemInventoryItem.GetComponent<GuiCardDataSet>().monsterData.ID;


					SoulCardData monsterData = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(monsterID);
					// A card that already has an equip slot is refused with a message, and no
					// request is sent.
					if (monsterData.EquipSlot > 0)
					{
						MessageDlg.Instant.OpneMessageDlg(gameObject, string.Empty, Localization.instance.Get("50038"), Localization.instance.Get("50060"), MESSAGE_TYPE.TYPE_OK);
						return;
					}

					NetworkSession.Instant.On_rq_equip_update((int)BS_CLUSTER_TYPE.Monster,
						monsterID,
						equipSlot,
						changeSlot);
				}
				else if (itemInventoryItem.target != null && name.StartsWith("PetSlotUI_"))
				{
					// When one pet slot is dropped on another, the two cards' IDs and current
					// slots are exchanged; if either ID is 0, nothing is sent.
					if (itemInventoryItem.name.StartsWith("PetSlotUI_") && this.name.StartsWith("PetSlotUI_"))
					{
						string _swapSlot = this.name.Remove(0, this.name.LastIndexOf('_') + 1);
						int equipSlot = Convert.ToInt32(_swapSlot);

						SoulCardData sourceData = this.GetComponent<GuiCardDataSet>().monsterData;
						SoulCardData targetData = itemInventoryItem.GetComponent<GuiCardDataSet>().monsterData;

						if (sourceData != null && sourceData.ID > 0 && targetData != null && targetData.ID > 0)
						{
							NetworkSession.Instant.On_rq_equip_exchange_update((int)BS_CLUSTER_TYPE.Monster,
								sourceData.ID,
								sourceData.EquipSlot,
								targetData.ID,
								targetData.EquipSlot);
						}
					}
					else
					{
						// When an inventory card is dropped on a pet slot, the dropped card's ID
						// is sent with the slot index from this name, and the current occupant's
						// ID goes as the last argument.
						string _swapSlot = this.name.Remove(0, this.name.LastIndexOf('_') + 1);
						int equipSlot = Convert.ToInt32(_swapSlot);
						int monsterID = this.GetComponent<GuiCardDataSet>().monsterData.ID;
						int changeSlot = itemInventoryItem.GetComponent<GuiCardDataSet>().monsterData.ID;

						SoulCardData monsterData = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(changeSlot);
						if (monsterData.EquipSlot > 0)
						{
							MessageDlg.Instant.OpneMessageDlg(gameObject, string.Empty, Localization.instance.Get("50038"), Localization.instance.Get("50060"), MESSAGE_TYPE.TYPE_OK);
							return;
						}

						NetworkSession.Instant.On_rq_equip_update((int)BS_CLUSTER_TYPE.Monster,
							changeSlot,
							equipSlot,
							monsterID);
					}
				}
				else if (itemInventoryItem.target != null && itemInventoryItem.name.StartsWith("PetSlotUI_") && name.StartsWith("dragItem_"))
				{
					// When a pet slot is dragged onto an inventory card, the slot index comes from
					// the dragged name, e.g. "PetSlotUI_2" gives 2, and equipSlot holds this
					// card's ID, which is equipped there in place of the dragged card.
					string index = itemInventoryItem.name.Remove(0, itemInventoryItem.name.LastIndexOf('_') + 1);

					int changeSlot = Convert.ToInt32(index);
					int monsterID = itemInventoryItem.GetComponent<GuiCardDataSet>().monsterData.ID;
					int equipSlot = this.GetComponent<GuiCardDataSet>().monsterData.ID;

					SoulCardData monsterData = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(equipSlot);
					if (monsterData.EquipSlot > 0)
					{
						MessageDlg.Instant.OpneMessageDlg(gameObject, string.Empty, Localization.instance.Get("50038"), Localization.instance.Get("50060"), MESSAGE_TYPE.TYPE_OK);
						return;
					}

					NetworkSession.Instant.On_rq_equip_update((int)BS_CLUSTER_TYPE.Monster,
						equipSlot,
						changeSlot,
						monsterID);
				}
			}
		}
	}
}
