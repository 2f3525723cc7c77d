/*
 * Draws one row of card slots for the illustrated book. AttachSlotObject fills the row's Grid once
 * with slot instances, and each InputSlotData call fills them from a group starting at a card
 * index, one coroutine per slot.
 */
using UnityEngine;
using System.Collections;

public class GuiIllustratedCardListItem : MonoBehaviour
{
	// 라인에 필요한 라운드 슬롯 참조들
	BetterList<GuiCardDataSet> slotList = new BetterList<GuiCardDataSet>(); 
	
	void OnDestory()
	{
		slotList.Clear();
	}

	/// <summary>
	/// UIDragPanelContents passes drags that start on a slot to the scroll panel.
	/// </summary>
	public void AttachSlotObject(Object slotObject, int count)
	{
		for(int i=0; i<count; i++)
		{
			GameObject slotInst = (GameObject) AssetObject.CreateGameObject(slotObject, transform.FindChild("Grid"), Vector3.one);
			slotInst.GetComponent<BoxCollider>().center = new Vector3(-2.2f, 8.8f, -1.0f);
			slotInst.AddComponent<UIDragPanelContents>();
			slotInst.AddComponent<UIAccumulatedDepth>().AdjustDepth(10);
			slotList.Add(slotInst.GetComponent<GuiCardDataSet>());
		}
		
		transform.FindChild("Grid").GetComponent<UIGrid>().Reposition();
	}

	public void InputSlotData(PictorialItemCardGroup groupData, int startIndex, int count)
	{
		for(int i=0; i<slotList.size; i++)
		{
			// Slot i shows card startIndex+i, so a row starting at card 12 shows cards 12, 13 and
			// on.
			int index = startIndex+i;
			PictorialItemCard data = groupData.GetCard(index);
			// Unity runs a coroutine up to its first yield inside StartCoroutine, so each slot is
			// set before the grid is repositioned.
			StartCoroutine(this.IEnumeratorItemSlotInput(data, i));
		}
		
		transform.FindChild("Grid").GetComponent<UIGrid>().Reposition();
	}
	
	public void InputSlotData(PictorialSoulCardGroup groupData, int startIndex, int count)
	{
		for(int i=0; i<slotList.size; i++)
		{
			int index = startIndex+i;
			PictorialSoulCard data = groupData.GetCard(index);
			StartCoroutine(this.IEnumeratorSoulSlotInput(data, i));
		}
		
		transform.FindChild("Grid").GetComponent<UIGrid>().Reposition();
	}
	
	IEnumerator IEnumeratorItemSlotInput(PictorialItemCard itemCard, int i)
	{
		// A missing card or card data hides the slot.
		if(itemCard != null && itemCard.Data != null)
		{
			slotList[i].gameObject.SetActive(true);
			slotList[i].AssignItemSlot(itemCard.Data);
			
			if(!itemCard.IsAcquire)
			{
				slotList[i].GetComponent<GuiItemSlotControl>().SetStateLock(true);
				slotList[i].GetComponent<GuiItemSlotControl>().SetLabelAmount(0);
			}
			else
			{
				slotList[i].GetComponent<GuiItemSlotControl>().SetStateLock(false);
			}
		}
		else
		{
			slotList[i].gameObject.SetActive(false);
		}
		yield return null;
	}
	
	IEnumerator IEnumeratorSoulSlotInput(PictorialSoulCard soulCard, int i)
	{
		if(soulCard != null && soulCard.Data != null)
		{
			slotList[i].gameObject.SetActive(true);
			
			// Not acquired is locked with SetRewardDia; acquired and sold is unlocked with
			// SetStateBliend, showing maxLevel/maxLevel at max level; otherwise unlocked, with
			// SetRewardDia below max level.
			GuiItemSlotControl slotControl = slotList[i].AssignMonsterSlot(soulCard.Data);
			
			if(!soulCard.IsAcquire)
			{
				slotControl.SetStateNothing(false);
				slotControl.SetStateLock(true);
				slotControl.SetRewardDia();
			}
			else if(soulCard.IsAcquire && soulCard.IsSell)
			{
				slotControl.SetStateLock(false);
				slotControl.SetStateBliend();
				
				if(IsRecordedMaxLevel(soulCard))
				{
					slotControl.SetPetAttribute(ElementTypes.None);
					slotControl.SetLabelLevel(soulCard.Data.Spec.maxLevel, soulCard.Data.Spec.maxLevel);
				}
				else
				{
					slotControl.SetRewardDia();
				}
			}
			else
			{
				slotControl.SetStateNothing(false);
				slotControl.SetStateLock(false);
				
				if(IsRecordedMaxLevel(soulCard))
				{
					slotControl.SetPetAttribute(ElementTypes.None);
				}
				else
				{
					slotControl.SetRewardDia();
				}
			}
		}
		else
		{
			slotList[i].gameObject.SetActive(false);
		}
		yield return null;
	}
	
	bool IsRecordedMaxLevel(PictorialSoulCard soulCard)
	{
		return soulCard.RecodedLevel >= soulCard.Data.Spec.maxLevel ;
	}
}
