/// <summary>
/// Factory that makes equipment factors and equipment items, but only for table rows flagged as
/// equipment or equipment group items; for any other row, or a missing one, both methods return
/// null.
/// </summary>
public sealed class ItemEquipmentDataFactory : ItemDataFactory, DataFactory<ItemData, ItemFactor>
{
	public ItemFactor CreateFactor(int tableIndex, long createdTime, int count, int elementIndex, int level, long expPoint, int extraValue, bool newItem)
	{
		BS_ITEM_INFO itemInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(tableIndex);
		if (null != itemInfo)
		{
			if (itemInfo.CheckAttribute(BS_ITEM_INFO.AttributeValues.EquipmentGroupItem) ||
				itemInfo.CheckAttribute(BS_ITEM_INFO.AttributeValues.EquipmentItem))
			{
				// extraValue is passed on as the equip slot, which later decides whether the item
				// counts as equipped.
				ItemEquipmentFactor factor = new ItemEquipmentFactor(createdTime, count, elementIndex, level, expPoint, extraValue, newItem);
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
			if (itemInfo.CheckAttribute(BS_ITEM_INFO.AttributeValues.EquipmentGroupItem) ||
				itemInfo.CheckAttribute(BS_ITEM_INFO.AttributeValues.EquipmentItem))
			{
				ItemEquipmentData data = new ItemEquipmentData(id, tableIndex, factor as ItemEquipmentFactor);
				return data;
			}
		}
		return null;
	}
}
