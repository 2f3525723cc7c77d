/// <summary>
/// Factory for growth stone items that mirrors the equipment factory but checks the row's growth
/// stone attribute; a missing or unflagged row makes either method return null.
/// </summary>
public sealed class ItemGrowthStoneDataFactory : ItemDataFactory, DataFactory<ItemData, ItemFactor>
{
	public ItemFactor CreateFactor(int tableIndex, long createdTime, int count, int elementIndex, int level, long expPoint, int extraValue, bool newItem)
	{
		BS_ITEM_INFO itemInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(tableIndex);
		if (null != itemInfo)
		{
			if (itemInfo.CheckAttribute(BS_ITEM_INFO.AttributeValues.GrowthStoneItem))
			{
				// Level, experience points and extraValue are dropped, since this factor keeps
				// only the creation time, count, element and new flag.
				ItemGrowthStoneFactor factor = new ItemGrowthStoneFactor(createdTime, count, elementIndex, newItem);
				return factor;
			}
		}
		return null;
	}

	public ItemData CreateData(int id, int tableIndex, ItemFactor factor)
	{
		BS_ITEM_INFO itemInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(tableIndex);
		if (null != itemInfo)
		{
			if (itemInfo.CheckAttribute(BS_ITEM_INFO.AttributeValues.GrowthStoneItem))
			{
				ItemGrowthStoneData data = new ItemGrowthStoneData(id, tableIndex, factor as ItemGrowthStoneFactor);
				return data;
			}
		}
		return null;
	}
}
