/*
 * Feeds a pooled, adapter-driven scroll list with the account's soul cards filtered by the current
 * tab, and sets each shown item's lock, check or reinforce state. CreateItemList rebuilds itemList
 * and itemIDToIndexDict from the monster inventory. InputItemData binds list entries to pooled
 * item objects, and ReGernerater reruns both. When regeneration is asked for while the parent is
 * inactive, isRenew defers it to OnEnable. Item states depend on the parent GuiSoulCardUI: which
 * card is inserted and whether the mix-sell popup is open.
 */
using UnityEngine;

using System.Collections.Generic;

public class GuiSoulCardDragDataSet : UIAdapterManager, UIAdapterInterface
{
    private bool isUpMoving = false;
    
    private GuiSoulCardUI soulCardUI;

    /// <summary>
    /// Values are compared with the card spec's petClass; All (99) turns the filter off.
    /// </summary>
    public enum Tabs
    {
        Tanker = 1, 
        Dealer = 2,
        Supporter = 3,
        Healer = 4,
        All = 99,
    }
    
    public Tabs currentTabs = Tabs.Tanker;
    
    private BetterList<SoulCardData>   itemList       = new BetterList<SoulCardData>();
    /// <summary>
    /// Maps a card ID to its position in itemList and is rebuilt together with it. Dictionary.Add
    /// throws if the inventory yields the same ID twice.
    /// </summary>
    private Dictionary<int, int>       itemIDToIndexDict  = new Dictionary<int, int>();
    
    public override void Awake()
    {
        base.Awake();
        
        SetInterface(this);
        
        soulCardUI = NGUITools.FindInParents<GuiSoulCardUI>(this.gameObject);
    }
    
    public void OnDestory()
    {
        itemList.Clear();
        
        itemIDToIndexDict.Clear();
    }
    
    /// <summary>
    /// Init runs once, guarded by Varify. A regeneration requested while inactive is carried out
    /// here with the stored isUpMoving.
    /// </summary>
    public void OnEnable()
    {
        if(!Varify)
        {
            Init();
        }
        
        if(isRenew)
        {
            isRenew = false;

            ReGernerater(isUpMoving);
        }
    }
    
    /// <summary>
    /// Proceeds only once the adapter reports Verify; otherwise Varify stays false and the next
    /// OnEnable tries again. Each pooled item gets its collider shape and a drop surface, then is
    /// bound to the entry at its own index.
    /// </summary>
    public void Init()
    {
        if (adapter.Verify)
        {
            CreateItemList();
            
            for (int i = 0; i < adapter.DragItem_ListSize; ++i)
            {
                adapter.GetItemObject(i).GetComponent<BoxCollider>().center = new Vector3(-2.22f, 8.8f, 0.0f);
                
                adapter.GetItemObject(i).GetComponent<BoxCollider>().size = new Vector3(119.9f, 119.5f, 1f);
                
                adapter.GetItemObject(i).AddComponent<SoulCardDragDropSurface>();
                
                InputItemData(i, 1);
            }
            
            Varify = true;
        }
    }
    
    /// <summary>
    /// Items past the end of itemList are hidden. Outside mix-sell mode, the card inserted in the
    /// socket shows the reinforce state. In mix-sell mode, equipped cards (EquipSlot above 0) are
    /// locked and cards already in the popup are checked.
    /// </summary>
    public void InputItemData( int startIndex, int size )
    {
        for(int i = 0; i < size; ++i)
        {
            int curIndex = startIndex + i;
            
            if (curIndex < itemList.size)
            {
                adapter.GetItemObject(curIndex).SetActive(true);
                
                SoulCardData socketCardData = itemList[curIndex];

                adapter.GetItemObject(curIndex).GetComponent<BoxCollider>().enabled = true;

                GuiItemSlotControl slotControl = adapter.GetItemObject(curIndex).GetComponent<GuiCardDataSet>().AssignMonsterSlot(socketCardData);
                
                if (!soulCardUI.IsActiveMixSellPopup)
                {
                    slotControl.SetStateLock(false);
                    
                    if (!IsInsertSocket(socketCardData.ID))
                    {
                        slotControl.SetStateNothing(false);
                    }
                    else
                    {
                        slotControl.SetStateReinforce();
                    }
                }
                else
                {
                    if (socketCardData.EquipSlot > 0)
                    {
                        slotControl.SetStateLock(true);
                    }
                    else  if (IsMixSellPopupContainData(socketCardData))
                    {
                        slotControl.SetStateLock(false);
                        
                        slotControl.SetStateCheck();
                    }
                    else
                    {
                        slotControl.SetStateLock(false);
                    
                        slotControl.SetStateNothing(false);
                    }
                }
            }
            else
            {
                adapter.GetItemObject(curIndex).SetActive(false);
            }
        }
    }
    
    public void CreateItemList()
    {
        this.itemList.Clear();
        
        this.itemIDToIndexDict.Clear();
        
        int tempIndex = 0;
        if (currentTabs != Tabs.All)
        {
            for (int i = 0; i < MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.DataCount; ++i )
            {
                SoulCardData linkData = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.GetData( i );
                
                if (linkData != null && linkData.Spec.petClass == (int)currentTabs)
                {
                    itemList.Add(linkData);
                    
                    itemIDToIndexDict.Add(linkData.ID, tempIndex++);
                }
            }
        }
        else
        {
            for (int i = 0; i < MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.DataCount; ++i )
            {
                SoulCardData linkData = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.GetData( i );
                
                if (linkData != null)
                {
                    itemList.Add(linkData);
                    
                    itemIDToIndexDict.Add(linkData.ID, tempIndex++);
                }
            }
        }
        
        // Gives the adapter the entry count; for example, five cards of the Dealer class give 5.
        adapter.DragItem_MaxSize = itemList.size;
    }
    
    /// <summary>
    /// The flag is stored in the field first, so a deferred run from OnEnable uses the same value.
    /// Clearing isUpMoving below changes only the parameter.
    /// </summary>
    public void ReGernerater(bool isUpMoving)
    {
        this.isUpMoving = isUpMoving;
        
        if (transform.parent.gameObject.activeSelf)
        {
            CreateItemList();

            ReInputData();
            
            if(isUpMoving)
            {
                isUpMoving = false;
                
                adapter.AdapterRepositionHeight();
            }
        }
        else
        {
            isRenew = true; 
        }    
    }
    
    private bool IsInsertSocket(int id)
    {
        return soulCardUI.InsertedSoulCardID == id;
    }
    
    /// <summary>
    /// Returns false when no popup component is found among the UI's children.
    /// </summary>
    private bool IsMixSellPopupContainData(SoulCardData data)
    {
        GuiSoulCardMixSellPopup mixSellPopup = soulCardUI.GetComponentInChildren<GuiSoulCardMixSellPopup>();
        
        if (mixSellPopup != null)
        {
            return mixSellPopup.IsContainData(data);
        }
        
        return false;
    }
}
