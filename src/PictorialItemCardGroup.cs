using System.Collections.Generic;

/// <summary>
/// A titled group of the collection book in one element, shown in lines of
/// BS_DATA.MAX_ITEM_COLLECTION_COLUM_DATA cards.
/// </summary>
public sealed class PictorialItemCardGroup
{
	private List<PictorialItemCard> cardList = new List<PictorialItemCard>();

	public PictorialItemCardGroup(BS_ITEM_COLLECTION information, ElementTypes elementType)
	{
		Name = information.GetName(information.groupNameLoc);
		foreach (int tableIndex in information.cardIndexes)
		{
			cardList.Add(new PictorialItemCard(elementType, tableIndex));
		}
	}

	public string Name { get; private set; }

	/// <summary>
	/// Null past the end, so a group's last line may show fewer cards.
	/// </summary>
	public PictorialItemCard GetCard(int index)
	{
		return (index >= 0 && index < cardList.Count) ? cardList[index] : null;
	}

	public PictorialItemCard FindCard(int tableIndex)
	{
		return cardList.Find(card => card.TableIndex == tableIndex);
	}

	public int GetCardCount()
	{
		return cardList.Count;
	}

	/// <summary>
	/// Lines needed for the cards, e.g. 7 cards in lines of 5 take 2.
	/// </summary>
	public int GetLineCount()
	{
		int column = BS_DATA.MAX_ITEM_COLLECTION_COLUM_DATA;
		return (cardList.Count + column - 1) / column;
	}

	/// <summary>
	/// Cards of the group the player has had.
	/// </summary>
	public int GetLineAcquireCount()
	{
		return cardList.FindAll(card => card.IsAcquire).Count;
	}
}
