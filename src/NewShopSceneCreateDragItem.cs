/*
 * Builds the filtered, sorted list of shop items for one category and binds it to the pooled
 * drag-item objects the adapter supplies. CreateItemList filters the catalog, sorts it, maps each
 * shop index to its list position and sets the adapter's maximum size. InputItemData copies items
 * into pool objects by position. Init names the pool objects and fills each slot; OnEnable runs it
 * only until Varify is set, then calls ReGernerater.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewShopSceneCreateDragItem : UIAdapterManager, UIAdapterInterface
{
    /// <summary>
    /// Sorts by orderIndex, then by index, both ascending. It never returns 0, so equal pairs
    /// compare as 1. For A(order 2, index 5) and B(order 2, index 3) it returns 1, placing A after
    /// B.
    /// </summary>
    private class CompareByTabOrder : IComparer<ShopItem>
    {
        public int Compare(ShopItem A, ShopItem B)
        {
            int result = 0;
            if (A.orderIndex == B.orderIndex)
            {
                result = ((A.index >= B.index) ? 1 : (-1));
            }
            else
            {
                result = ((A.orderIndex >= B.orderIndex) ? 1 : (-1));
            }
            return result;
        }
    }

    public bool InstantShopMode;

    public ShopCategory TabMode = ShopCategory.Gacha;

    private List<ShopItem> itemList = new List<ShopItem>();

    private Dictionary<int, int> itemIDToIndexDict = new Dictionary<int, int>();

    public override void Awake()
    {
        base.Awake();
        SetInterface(this);
    }

    public void OnDestory()
    {
        itemList.Clear();
        itemIDToIndexDict.Clear();
    }

    public void OnEnable()
    {
        if (!Varify)
        {
            Init();
        }
        ReGernerater();
    }

    public void Init()
    {
        if (adapter.Verify)
        {
            CreateItemList();
            // The "ShopDragItem_" prefix is what NewShopScene.OnScreenClickObject uses to
            // recognise item clicks. Instant-shop items get another prefix and are not matched
            // there.
            for (int i = 0; i < adapter.DragItem_ListSize; i++)
            {
                if (!InstantShopMode)
                {
                    adapter.GetItemObject(i).name = "ShopDragItem_" + i;
                }
                else
                {
                    adapter.GetItemObject(i).name = "InstantShopDragItem_" + i;
                }
                InputItemData(i, 1);
            }
            Varify = true;
        }
    }

    /// <summary>
    /// Slots past the end of itemList are hidden, so a pool of 10 showing 7 items deactivates slots
    /// 7 to 9.
    /// </summary>
    public void InputItemData(int startIndex, int size)
    {
        for (int i = 0; i < size; i++)
        {
            int itemIndex = startIndex + i;
            if (itemIndex < itemList.Count)
            {
                adapter.GetItemObject(itemIndex).SetActive(value: true);
                ShopItem data = itemList[itemIndex];
                GuiShopSellCard sellCard = adapter.GetItemObject(itemIndex).GetComponent<GuiShopSellCard>();
                sellCard.ApplyData(data);
            }
            else
            {
                adapter.GetItemObject(itemIndex).SetActive(value: false);
            }
        }
    }

    public void CreateItemList()
    {
        itemList.Clear();
        itemIDToIndexDict.Clear();
        foreach (ShopItem item in ScriptSingleton<ShopCatalog>.Instant.GetShopItem(TabMode))
        {
            // In instant-shop mode the item with index 10007 is left out.
            if (InstantShopMode && item.index == 10007)
            {
                continue;
            }
            // ARPU items are hidden when the player's upper-cased country code appears in the
            // item's isoList.
            if (item.isARPUItem && ScriptSingleton<PlayerSetting>.Verify() && item.isoList.Contains(ScriptSingleton<PlayerSetting>.Instant.GetISOCountryCode().ToUpper()))
            {
                continue;
            }
            // Period items are listed only while their timer, named PeriodItemPrefix plus index,
            // is running; index 42 checks PeriodItemPrefix + "42".
            if (item.isPeriod)
            {
                if (MonoSingleton<UIGlobalTimer>.Verify())
                {
                    string timerName = MonoSingleton<UIGlobalTimer>.Instant.PeriodItemPrefix + item.index;
                    if (MonoSingleton<UIGlobalTimer>.Instant.IsPlaying(timerName))
                    {
                        itemList.Add(item);
                    }
                }
            }
            else
            {
                itemList.Add(item);
            }
        }
        itemList.Sort(new CompareByTabOrder());
        int position = 0;
        for (int i = 0; i < itemList.Count; i++)
        {
            // Dictionary.Add throws on a repeated key, so shop indexes must be unique within a
            // tab.
            itemIDToIndexDict.Add(itemList[i].index, position++);
        }
        adapter.DragItem_MaxSize = itemList.Count;
    }
}
