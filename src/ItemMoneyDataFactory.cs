/// <summary>
/// アイテム通貨種類データの生成器
/// </summary>
public sealed class ItemMoneyDataFactory : ItemDataFactory, DataFactory<ItemData, ItemFactor>
{
    /// <summary>
    /// アイテムの基準群を作る
    /// </summary>
    /// <param name="tableIndex">データテーブルの索引番号</param>
    /// <param name="createdTime">作成時刻</param>
    /// <param name="count">枚数</param>
    /// <param name="elementIndex">エレメント索引</param>
    /// <param name="level">レベル</param>
    /// <param name="expPoint">経験値</param>
    /// <param name="extraValue">追加数値</param>
    /// <param name="newItem">新しいアイテムかどうか</param>
    /// <returns>アイテムの基準群</returns>
    public ItemFactor CreateFactor(int tableIndex, long createdTime, int count, int elementIndex, int level, long expPoint, int extraValue, bool newItem)
    {
        // Only items with the GoldItem attribute are handled; others return null so the inventory
        // tries the next factory.
        BS_ITEM_INFO information = Document.Instant.Table.FindData<BS_ITEM_INFO>(tableIndex);
        if (information != null) {
            // 通貨種類(アイテムとして管理)です
            if (information.CheckAttribute(BS_ITEM_INFO.AttributeValues.GoldItem)) {
                // Only the time and count are kept; the element, level, experience, extra value
                // and new flag are discarded.
                ItemMoneyFactor factor = new ItemMoneyFactor(createdTime, count);
                return factor;
            }
        }
        return null;
    }

    /// <summary>
    /// アイテムのデータを作る
    /// </summary>
    /// <param name="id">アイテム固有ID</param>
    /// <param name="tableIndex">データテーブルインデックス</param>
    /// <param name="factor">アイテムの基準群</param>
    /// <returns>アイテムのデータ</returns>
    public ItemData CreateData(int id, int tableIndex, ItemFactor factor)
    {
        BS_ITEM_INFO information = Document.Instant.Table.FindData<BS_ITEM_INFO>(tableIndex);
        if (information != null) {
            // 通貨種類(アイテムとして管理)です
            if (information.CheckAttribute(BS_ITEM_INFO.AttributeValues.GoldItem)) {
                // A factor that is not an ItemMoneyFactor is passed on as null.
                ItemMoneyData data = new ItemMoneyData(id, tableIndex, factor as ItemMoneyFactor);
                return data;
            }
        }
        return null;
    }
}
