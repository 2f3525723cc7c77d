/// <summary>
/// Item data factory that also builds ItemFactor inputs from table index, time, count, element,
/// level, exp, extra value and a new flag.
/// </summary>
public interface ItemDataFactory : DataFactory<ItemData, ItemFactor>
{
	ItemFactor CreateFactor(int tableIndex, long createdTime, int count, int elementIndex, int level, long expPoint, int extraValue, bool newItem);
}
