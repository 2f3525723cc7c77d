/// <summary>
/// A titled group of soul cards of the collection book in one element.
/// </summary>
public sealed class PictorialSoulCardGroup : PictorialCardGroup<PictorialSoulCard>
{
	public PictorialSoulCardGroup(BS_PET_CARD_COLLECTION information, ElementTypes elementType)
	{
		Name = information.GetName(information.groupNameLoc);
		foreach (int tableIndex in information.cardIndexes)
		{
			cardList.Add(new PictorialSoulCard(elementType, tableIndex));
		}
	}
}
