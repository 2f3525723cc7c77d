/// <summary>
/// アイテムポーションデータの生成器
/// </summary>
public sealed class ItemPotionDataFactory : ItemDataFactory, DataFactory<ItemData, ItemFactor>
{
    /// <summary>
    /// アイテムの基準群を作る
    /// </summary>
    public ItemFactor CreateFactor(int tableIndex, long createdTime, int count, int elementIndex, int level, long expPoint, int extraValue, bool newItem)
    {
        // Only entries with the PotionItem attribute; others give null for the next factory.
        BS_ITEM_INFO information = Document.Instant.Table.FindData<BS_ITEM_INFO>(tableIndex);
        if (information != null && information.CheckAttribute(BS_ITEM_INFO.AttributeValues.PotionItem)) {
            return new ItemPotionFactor(createdTime, count, newItem);
        }
        return null;
    }

    /// <summary>
    /// アイテムのデータを作る
    /// </summary>
    public ItemData CreateData(int id, int tableIndex, ItemFactor factor)
    {
        BS_ITEM_INFO information = Document.Instant.Table.FindData<BS_ITEM_INFO>(tableIndex);
        if (information != null && information.CheckAttribute(BS_ITEM_INFO.AttributeValues.PotionItem)) {
            return new ItemPotionData(id, tableIndex, factor);
        }
        return null;
    }
}
