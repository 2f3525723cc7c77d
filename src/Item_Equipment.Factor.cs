/// <summary>
/// Carries the per-instance values an equipment item is created from: creation time, count, new
/// flag, element, level, experience and equip slot, all set once in the constructor.
/// </summary>
public sealed class ItemEquipmentFactor : ItemFactor
{
	//--------------------------------------------------------------------------------------------//
	// property
	//--------------------------------------------------------------------------------------------//
	public long			CreatedTime		{ get; private set; }
	public int			Count			{ get; private set; }

	public bool			NewItem			{ get; private set; }
	public ElementTypes	ElementType		{ get; private set; }
	public int			Level			{ get; private set; }
	public long			ExpPoint		{ get; private set; }
	public int			EquipSlot		{ get; private set; }

	//--------------------------------------------------------------------------------------------//
	// initialize / release
	//--------------------------------------------------------------------------------------------//
	public ItemEquipmentFactor(long createTime, int count, int elementIndex, int level, long expPoint, int equipSlot, bool newItem)
	{
		CreatedTime		= createTime;
		Count			= count;
		NewItem			= newItem;
		// The raw element index is turned into an ElementTypes value here, so items store only the
		// enum.
		ElementType		= ElementData.GetElementType(elementIndex);
		Level			= level;
		ExpPoint		= expPoint;
		EquipSlot		= equipSlot;
	}
}
