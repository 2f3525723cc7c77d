/// <summary>
/// One soul card of the collection book in one element: a card to show (Data), whether the
/// player ever had it, whether it was sold since, and the highest level it reached.
/// </summary>
public sealed class PictorialSoulCard : PictorialCard
{
	public PictorialSoulCard(ElementTypes elementType, int tableIndex)
	{
		ElementType = elementType;
		TableIndex = tableIndex;
		Data = new SoulCardData(0, tableIndex, ElementData.GetElementIndex(elementType), 0L, 1, 0L, 0, false);
	}

	public ElementTypes		ElementType		{ get; private set; }
	public int				TableIndex		{ get; private set; }
	public SoulCardData		Data			{ get; private set; }
	public bool				IsAcquire		{ get; private set; }
	public bool				IsSell			{ get; private set; }
	public int				RecodedLevel	{ get; private set; }

	/// <summary>
	/// The server's record of the card; a destroy type other than 0 means it was sold or used up.
	/// </summary>
	public void Update(int level, long expPoint, int destroyType, int maxLevel)
	{
		IsAcquire = true;
		IsSell = destroyType != 0;
		RecodedLevel = maxLevel;
		Data = new SoulCardData(0, TableIndex, ElementData.GetElementIndex(ElementType), 0L, level, expPoint, 0, false);
	}
}
