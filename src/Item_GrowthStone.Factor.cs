/// <summary>
/// Carries the values a growth stone item is created from: creation time, count, new flag and
/// element, all fixed at construction.
/// </summary>
public sealed class ItemGrowthStoneFactor : ItemFactor
{
	//--------------------------------------------------------------------------------------------//
	// property
	//--------------------------------------------------------------------------------------------//
	public long			CreatedTime		{ get; private set; }
	public int			Count			{ get; private set; }

	public bool			NewItem			{ get; private set; }
	public ElementTypes	ElementType		{ get; private set; }

	//--------------------------------------------------------------------------------------------//
	// initialize / release
	//--------------------------------------------------------------------------------------------//
	public ItemGrowthStoneFactor(long createTime, int count, int elementIndex, bool newItem)
	{
		CreatedTime		= createTime;
		Count			= count;
		NewItem			= newItem;
		// The element index from the caller is converted to ElementTypes once, here.
		ElementType		= ElementData.GetElementType(elementIndex);
	}
}
