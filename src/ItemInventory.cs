/*
 * Keeps the owner's items and turns table rows into item objects by asking an ordered chain of
 * factories, where the first factory that returns a non-null result decides the item kind. A
 * factor made by CreateItemFactor for a table index is meant to go back into CreateItemData with
 * the same index, because a factory such as the money one casts the factor to its own type with
 * "as" and gets null otherwise. The other members query the stored list: fullness, equipment
 * new-item flags, equipment lookup and icon paths.
 */
using System.Collections.Generic;

/// <summary>
/// アイテムのインベントリ
/// </summary>
public sealed class ItemInventory : Inventory<ItemData>
{
    /// <summary>
    /// アイテムの生成器リスト
    /// </summary>
    private List<ItemDataFactory> factoryList = new List<ItemDataFactory>();

    /// <summary>
    /// 初期化
    /// </summary>
    public ItemInventory() : base()
    {
        // Order matters: the money factory is tried first and claims any row with the gold-item
        // attribute, so it takes such a row before the later factories see it.
        this.factoryList.Add(new ItemMoneyDataFactory());
        this.factoryList.Add(new ItemPotionDataFactory());
        this.factoryList.Add(new ItemEquipmentDataFactory());
        this.factoryList.Add(new ItemGrowthStoneDataFactory());
    }

    #region プロパティ
    
    /// <summary>
    /// スロット数
    /// </summary>
    public int SlotCount { get; set; }

    #endregion

    /// <summary>
    /// アイテムの基準を作成する
    /// </summary>
    /// <param name="tableIndex">データテーブルインデックス</param>
    /// <param name="createdTime">作成時刻</param>
    /// <param name="count">枚数</param>
    /// <param name="elementIndex">属性インデックス</param>
    /// <param name="level">レベル</param>
    /// <param name="expPoint">経験値</param>
    /// <param name="extraValue">追加数値</param>
    /// <param name="newItem">新しいアイテム</param>
    /// <returns>アイテムの基準群</returns>
    public ItemFactor CreateItemFactor(int tableIndex, long createdTime, int count, int elementIndex, int level, long expPoint, int extraValue, bool newItem)
    {
        // The first factory that recognises the table index wins; when none does, null is
        // returned, so callers must check the result.
        foreach (ItemDataFactory factory in this.factoryList) {
            ItemFactor factor = factory.CreateFactor(tableIndex, createdTime, count, elementIndex, level, expPoint, extraValue, newItem);
            if (factor != null) {
                return factor;
            }
        }
        return null;
    }

    /// <summary>
    /// アイテムのデータを作成する
    /// </summary>
    /// <param name="id">アイテム固有ID</param>
    /// <param name="tableIndex">データテーブルインデックス</param>
    /// <param name="factor">アイテムの基準群</param>
    /// <returns>アイテムのデータ</returns>
    public ItemData CreateItemData(int id, int tableIndex, ItemFactor factor)
    {
        // Same first-match walk over the same factory order as CreateItemFactor, so an index
        // resolves to the same factory in both steps.
        foreach (ItemDataFactory factory in this.factoryList) {
            ItemData data = factory.CreateData(id, tableIndex, factor);
            if (data != null) {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// 割り振る
    /// </summary>
    /// <param name="rhs">割り振り元</param>
    public void Assign(ItemInventory rhs)
    {
        
    }

    /// <summary>
    /// 絞り込み
    /// </summary>
    /// <param name="option">絞り込みオプション</param>
    public void Filtering(object option)
    {
    }

    /// <summary>
    /// 並び替え
    /// </summary>
    /// <param name="option">並び替えオプション</param>
    public void Sorting(object option)
    {
        // The option is cast to IComparer<ItemData>, so passing an object of another type throws
        // InvalidCastException here.
        dataList.Sort((IComparer<ItemData>)option);
    }

    /// <summary>
    /// アイテムがいっぱいになっているかを確認する
    /// </summary>
    /// <returns>いっぱいかどうか</returns>
    public bool IsFull()
    {
        // Strictly greater: with SlotCount 10, ten items give false and eleven give true.
        return DataCount > SlotCount;
    }

    /// <summary>
    /// 新しいアイテムが所有しているかを確認する
    /// </summary>
    public bool HaveNewItem {
        get {
            // True as soon as any equipment item has NewItemForSlot set; other item kinds and null
            // entries are ignored.
            bool flag = false;
            for (int i = 0; i < dataList.Count; ++i) {
                ItemData data = dataList[i];
                if (data != null && data.ItemType == ItemData.ItemTypes.Equipment) {
                    ItemEquipmentData equipment = (ItemEquipmentData)data;
                    if (equipment.NewItemForSlot) {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }
        set {
            // Setting true does nothing; only setting false clears both new-item flags on every
            // equipment item.
            if (value != false) {
                return;
            }
            for (int i = 0; i < dataList.Count; ++i) {
                ItemData data = dataList[i];
                if (data != null && data.ItemType == ItemData.ItemTypes.Equipment) {
                    ((ItemEquipmentData)data).NewItemInstant = false;
                    ((ItemEquipmentData)data).NewItemForSlot = false;
                }
            }
        }
    }

    /// <summary>
    /// 装備品を検索する
    /// </summary>
    /// <param name="tableIndex">データテーブルの索引番号</param>
    /// <param name="elementType">エレメントの種類</param>
    /// <returns>アイテムデータ</returns>
    public ItemData FindEquipment(int tableIndex, ElementTypes elementType)
    {
        // Returns the first equipment item with this table index and element, or null; an item
        // with the right index but another element is skipped.
        foreach (ItemData data in this.dataList) {
            if (data.ItemType == ItemData.ItemTypes.Equipment && data.TableIndex == tableIndex) {
                ItemEquipmentData equipment = data as ItemEquipmentData;
                if (equipment != null && equipment.ElementType == elementType) {
                    return data;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 所有者が持っているアイテムのアイコンのパスを取得する
    /// </summary>
    /// <param name="account">所有者</param>
    /// <param name="listIcons">アイコンリスト</param>
    public void GetHaveIconPath(Account account, out List<string> listIcons)
    {
        listIcons = new List<string>();
        for (int i = 0; i < DataCount; ++i)
        {
            ItemData item = GetData(i);
            AvatarData.SexType avatarSex = AvatarData.SexType.Woman;
            // Jobs are checked in order Knight, Assassin, then any other job uses the wizard sex,
            // so an item passing both checks takes the knight setting.
            if (item.CheckJobType(AvatarData.JobType.Knight)) {
                avatarSex = account.KnightEquipSex;
            } else if (item.CheckJobType(AvatarData.JobType.Assassin)) {
                avatarSex = account.AssassinEquipSex;
            } else {
                avatarSex = account.WizardEquipSex;
            }

            // One path per item in list order, so listIcons lines up index by index with GetData.
            string iconPath = item.GetIconPath(avatarSex);
            listIcons.Add(iconPath);
        }
    }
}
