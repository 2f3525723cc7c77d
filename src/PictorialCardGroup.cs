using System.Collections.Generic;

/// <summary>
/// A titled group of the collection book in one element, shown in lines of
/// BS_DATA.MAX_ITEM_COLLECTION_COLUM_DATA cards.
/// </summary>
public abstract class PictorialCardGroup<TCard> where TCard : class, PictorialCard
{
	protected readonly List<TCard> cardList = new List<TCard>();

	public string Name { get; protected set; }

	/// <summary>
	/// Null past the end, so a group's last line may show fewer cards.
	/// </summary>
	public TCard GetCard(int index)
	{
		return (index >= 0 && index < cardList.Count) ? cardList[index] : null;
	}

	public TCard FindCard(int tableIndex)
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
