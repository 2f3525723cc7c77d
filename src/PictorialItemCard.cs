/// <summary>
/// One equipment of the collection book in one element: a card to show (Data) and whether the
/// player ever had it.
/// </summary>
public sealed class PictorialItemCard : PictorialCard
{
	public PictorialItemCard(ElementTypes elementType, int tableIndex)
	{
		ElementType = elementType;
		TableIndex = tableIndex;
		Data = CreateData(elementType, tableIndex, 1, 0);
	}

	public ElementTypes			ElementType		{ get; private set; }
	public int					TableIndex		{ get; private set; }
	public ItemEquipmentData	Data			{ get; private set; }
	public bool					IsAcquire		{ get; private set; }

	/// <summary>
	/// The server's record of the item: it was acquired, shown at the recorded level.
	/// </summary>
	public void Update(int level, long expPoint)
	{
		IsAcquire = true;
		Data = CreateData(ElementType, TableIndex, level, expPoint);
	}

	/// <summary>
	/// An equipment card built the inventory's way with no owner id; null for a non-equipment row.
	/// </summary>
	public static ItemEquipmentData CreateData(ElementTypes elementType, int tableIndex, int level, long expPoint)
	{
		ItemInventory inventory = new ItemInventory();
		ItemFactor factor = inventory.CreateItemFactor(tableIndex, 0L, 1, ElementData.GetElementIndex(elementType), level, expPoint, 0, false);
		return (factor != null) ? inventory.CreateItemData(0, tableIndex, factor) as ItemEquipmentData : null;
	}
}
