/*
 * Fills the synthesis material scroll list with cards that can be combined with the card inserted
 * in the parent GuiSoulCardUI. CreateItemList picks cards of the same combineIndex that have
 * reached maximum level, leaves out the inserted card itself, and sorts them by element.
 * InputItemData binds them to pooled items and sets their lock or possible state. After binding,
 * CheckPopupState updates the synthesis popup's notice and OK button from the list and the chosen
 * material.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GuiSoulCardSynthesizeDrag : UIAdapterManager, UIAdapterInterface
{
    private GuiSoulCardUI  soulCardUI;
    
    private List<SoulCardData> itemList = new List<SoulCardData>();
    
    public override void Awake()
    {
        base.Awake();
        
        SetInterface(this);
        
        soulCardUI = NGUITools.FindInParents<GuiSoulCardUI>(this.gameObject);
    }
    
    public void OnDestory()
    {
        itemList.Clear();
    }
    
    /// <summary>
    /// Regenerates only once the adapter is verified.
    /// </summary>
    public void OnEnable()
    {
        if (adapter.Verify)
        {
            ReGernerater();
        }    
    }

    /// <summary>
    /// Orders cards by ElementType, lower values first.
    /// </summary>
    private class CompareByElement : IComparer<SoulCardData>
    {
        public int Compare( SoulCardData A, SoulCardData B )
        {
            int compareValue = 0;
            
            if ((int)A.Data.ElementType < (int)B.Data.ElementType)
            {
                compareValue = -1;
            }
            else
            {
                compareValue = 1;
            }
            
            return compareValue;
        }
    }
    
    /// <summary>
    /// Pooled items are renamed SynthDragItem_0, SynthDragItem_1 and so on, and each is bound to
    /// the entry at the same index.
    /// </summary>
    public void Init()
    {
        if (adapter.Verify)
        {
            CreateItemList();
            
            for (int i = 0; i < adapter.DragItem_ListSize; ++i)
            {
                adapter.GetItemObject(i).name = "SynthDragItem_" + i.ToString();
                
                adapter.GetItemObject(i).GetComponent<BoxCollider>().size = new Vector3(119.9f, 114.5f, 1f);
                                
                InputItemData(i, 1);
            }
            
            Varify = true;
        }
    }
    
    public void InputItemData( int startIndex, int size )
    {
        for(int i = 0; i < size; ++i)
        {
            int curIndex = startIndex + i;
            
            if (curIndex < itemList.Count)
            {
                adapter.GetItemObject(curIndex).SetActive(true);
                
                SoulCardData socketCardData = itemList[curIndex];

                GuiItemSlotControl slotControl = adapter.GetItemObject(curIndex).GetComponent<GuiCardDataSet>().AssignMonsterSlot(socketCardData);

                // Equipped cards are locked, the card chosen as material shows the possible state,
                // and the others show no state.
                if (socketCardData.EquipSlot > 0)
                {
                    slotControl.SetStateLock(true);
                }
                else if(!IsInsertSocket(socketCardData.ID))
                {
                    slotControl.SetStateNothing(false);
                    
                    slotControl.SetStateLock(false);
                }
                else
                {
                    slotControl.SetStatePossible();
                    
                    slotControl.SetStateLock(false);
                }   
            }
            else
            {
                adapter.GetItemObject(curIndex).SetActive(false);
            }
        }
        
        CheckPopupState();
    }
    
    public void CreateItemList()
    {
        this.itemList.Clear();
        
        // Example: with an inserted card of combineIndex 5, another card of combineIndex 5
        // qualifies only once its level has reached its spec's maxLevel.
        SoulCardData soulCardData = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(soulCardUI.InsertedSoulCardID);

        if(soulCardData != null)
        {
            for (int i = 0; i < MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.DataCount; ++i )
            {
                SoulCardData socketCardData = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.GetData( i );
                
                if (socketCardData != null && 
                    socketCardData.Spec.combineIndex == soulCardData.Spec.combineIndex && 
                    socketCardData.ID != soulCardData.ID && 
                    socketCardData.Data.Spec.level >= socketCardData.Spec.maxLevel)
                {
                    itemList.Add(socketCardData);
                }
            }

            itemList.Sort(new CompareByElement());
            
            adapter.DragItem_MaxSize = itemList.Count;
        }
        else
        {
            // With no inserted card the list stays empty and one item is reported, which
            // InputItemData then hides.
            adapter.DragItem_MaxSize = 1;
        }
    }

    private bool IsInsertSocket(int id)
    {
        return soulCardUI.SynthesizeMeterialID == id;
    }
    
    /// <summary>
    /// An empty list shows the disable comment; otherwise the comment is hidden. While no material
    /// is chosen (ID 0), DisableSynthesizePopupOkButton is also called with false.
    /// </summary>
    private void CheckPopupState()
    {
        if(itemList.Count == 0)
        {
            soulCardUI.SetSynthPopupDisableComment(true);
        }
        else
        {
            if(soulCardUI.SynthesizeMeterialID == 0)
            {
                soulCardUI.SetSynthPopupDisableComment(false);
        
                soulCardUI.DisableSynthesizePopupOkButton(false);
            }
            else
            {
                soulCardUI.SetSynthPopupDisableComment(false);
            }
        }
    }
}
