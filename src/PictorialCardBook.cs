/*
 * Builds and caches, per element, one group for each row of the item and pet card collection
 * tables, the first time that element is read. Lookups and counts walk those groups in table
 * order. The Find methods return the first card that matches, and the Data methods fall back to a
 * newly made card when none does. The Update methods write server values into existing cards only.
 * Because the groups are cached, every count reflects the updates made since the element was first
 * read.
 */
using System.Collections.Generic;

/// <summary>
/// The collection book: per element, the equipment and soul card groups of the collection tables,
/// with what the server reported the player has had.
/// </summary>
public sealed class PictorialCardBook
{
	/// <summary>
	/// One cached list per element; once created, an entry is never removed or rebuilt.
	/// </summary>
	private Dictionary<ElementTypes, List<PictorialItemCardGroup>> itemGroups = new Dictionary<ElementTypes, List<PictorialItemCardGroup>>();
	private Dictionary<ElementTypes, List<PictorialSoulCardGroup>> soulGroups = new Dictionary<ElementTypes, List<PictorialSoulCardGroup>>();

	/// <summary>
	/// Built from the table the first time an element is asked for.
	/// </summary>
	public List<PictorialItemCardGroup> GetPictorialItemCardGroup(ElementTypes elementType)
	{
		List<PictorialItemCardGroup> groups;
		if (!itemGroups.TryGetValue(elementType, out groups))
		{
			groups = new List<PictorialItemCardGroup>();
			// With 12 collection rows, each element gets 12 groups, each built with the element
			// passed in.
			for (int i = 0; i < MonoSingleton<Document>.Instant.Table.GetDataCount<BS_ITEM_COLLECTION>(); ++i)
			{
				groups.Add(new PictorialItemCardGroup(MonoSingleton<Document>.Instant.Table.GetData<BS_ITEM_COLLECTION>(i), elementType));
			}
			itemGroups.Add(elementType, groups);
		}
		return groups;
	}

	public List<PictorialSoulCardGroup> GetPictorialSoulCardGroup(ElementTypes elementType)
	{
		List<PictorialSoulCardGroup> groups;
		if (!soulGroups.TryGetValue(elementType, out groups))
		{
			groups = new List<PictorialSoulCardGroup>();
			for (int i = 0; i < MonoSingleton<Document>.Instant.Table.GetDataCount<BS_PET_CARD_COLLECTION>(); ++i)
			{
				groups.Add(new PictorialSoulCardGroup(MonoSingleton<Document>.Instant.Table.GetData<BS_PET_CARD_COLLECTION>(i), elementType));
			}
			soulGroups.Add(elementType, groups);
		}
		return groups;
	}

	/// <summary>
	/// The book's card of that element and index, or null when no group lists it.
	/// </summary>
	public PictorialItemCard FindPictorialItemCard(ElementTypes elementType, int tableIndex)
	{
		foreach (PictorialItemCardGroup group in GetPictorialItemCardGroup(elementType))
		{
			// Stops at the first group that lists the index, so an index in two groups always
			// resolves to the earlier one.
			PictorialItemCard card = group.FindCard(tableIndex);
			if (card != null)
				return card;
		}
		return null;
	}

	public PictorialSoulCard FindPictorialSoulCard(ElementTypes elementType, int tableIndex)
	{
		foreach (PictorialSoulCardGroup group in GetPictorialSoulCardGroup(elementType))
		{
			PictorialSoulCard card = group.FindCard(tableIndex);
			if (card != null)
				return card;
		}
		return null;
	}

	/// <summary>
	/// The book's card, or a level 1 card of that element when the book does not list it.
	/// </summary>
	public ItemEquipmentData FindItemCardData(ElementTypes elementType, int tableIndex)
	{
		PictorialItemCard card = FindPictorialItemCard(elementType, tableIndex);
		// The fallback card is made anew on every call and is not stored in the book.
		return (card != null) ? card.Data : PictorialItemCard.CreateData(elementType, tableIndex, 1, 0);
	}

	public SoulCardData FindSoulCardData(ElementTypes elementType, int tableIndex)
	{
		PictorialSoulCard card = FindPictorialSoulCard(elementType, tableIndex);
		if (card != null)
			return card.Data;
		// Unlike the item fallback, this one is returned only when it passes Verify; otherwise the
		// result is null.
		SoulCardData data = new SoulCardData(0, tableIndex, ElementData.GetElementIndex(elementType), 0L, 1, 0L, 0, false);
		return data.Verify() ? data : null;
	}

	public void UpdateItemCardData(ElementTypes elementType, int tableIndex, int level, long expPoint)
	{
		PictorialItemCard card = FindPictorialItemCard(elementType, tableIndex);
		// An index the book does not list is ignored without error.
		if (card != null)
			card.Update(level, expPoint);
	}

	public void UpdateSoulCardData(ElementTypes elementType, int tableIndex, int level, long expPoint, int destroyType, int maxLevel)
	{
		PictorialSoulCard card = FindPictorialSoulCard(elementType, tableIndex);
		if (card != null)
			card.Update(level, expPoint, destroyType, maxLevel);
	}

	public int GetItemCardCount(ElementTypes elementType)
	{
		int count = 0;
		foreach (PictorialItemCardGroup group in GetPictorialItemCardGroup(elementType))
			count += group.GetCardCount();
		return count;
	}

	public int GetItemAllAcquireCount(ElementTypes elementType)
	{
		int count = 0;
		foreach (PictorialItemCardGroup group in GetPictorialItemCardGroup(elementType))
			count += group.GetLineAcquireCount();
		return count;
	}

	public int GetSoulCardCount(ElementTypes elementType)
	{
		int count = 0;
		foreach (PictorialSoulCardGroup group in GetPictorialSoulCardGroup(elementType))
			count += group.GetCardCount();
		return count;
	}

	public int GetSoulAllAcquireCount(ElementTypes elementType)
	{
		int count = 0;
		foreach (PictorialSoulCardGroup group in GetPictorialSoulCardGroup(elementType))
			count += group.GetLineAcquireCount();
		return count;
	}
}
