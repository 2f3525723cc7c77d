/// <summary>
/// A titled group of equipment of the collection book in one element.
/// </summary>
public sealed class PictorialItemCardGroup : PictorialCardGroup<PictorialItemCard>
{
	public PictorialItemCardGroup(BS_ITEM_COLLECTION information, ElementTypes elementType)
	{
		Name = information.GetName(information.groupNameLoc);
		foreach (int tableIndex in information.cardIndexes)
		{
			cardList.Add(new PictorialItemCard(elementType, tableIndex));
		}
	}
}
