using System.Collections.Generic;

/// <summary>
/// The player's soul cards.
/// </summary>
public sealed class MonsterInventory : Inventory<SoulCardData>
{
	public MonsterInventory() : base()
	{
	}

	/// <summary>
	/// Card slots the account has bought.
	/// </summary>
	public int SlotCount { get; set; }

	public SoulCardData CreateSoulCardData(int id, int tableIndex, int elementIndex, long createdTime, int level, long expPoint, int equipSlot)
	{
		return CreateSoulCardData(id, tableIndex, elementIndex, createdTime, level, expPoint, equipSlot, false);
	}

	/// <summary>
	/// Null when the table has no such card.
	/// </summary>
	public SoulCardData CreateSoulCardData(int id, int tableIndex, int elementIndex, long createdTime, int level, long expPoint, int equipSlot, bool newItem)
	{
		SoulCardData data = new SoulCardData(id, tableIndex, elementIndex, createdTime, level, expPoint, equipSlot, newItem);
		return data.Verify() ? data : null;
	}

	/// <summary>
	/// Sets the level and experience of the owned card with that id; false if there is none.
	/// </summary>
	public bool UpdateSoulCardData(int id, int tableIndex, int level, long expPoint)
	{
		SoulCardData data = FindDataByID(id);
		if (data != null && data.TableIndex == tableIndex)
		{
			return data.ChangeLevel(level, expPoint);
		}
		return false;
	}

	/// <summary>
	/// With the same rule as ItemInventory: full only when the cards exceed the slots.
	/// </summary>
	public bool IsFull()
	{
		return DataCount > SlotCount;
	}

	public void Sorting(object option)
	{
		dataList.Sort((IComparer<SoulCardData>)option);
	}

	/// <summary>
	/// Reading tells whether any card is new for its slot; assigning false clears both new flags
	/// of every card (true is ignored).
	/// </summary>
	public bool HaveNewSoulCard
	{
		get {
			foreach (SoulCardData data in dataList) {
				if (data.NewItemForSlot)
					return true;
			}
			return false;
		}
		set {
			if (value != false)
				return;
			foreach (SoulCardData data in dataList) {
				data.NewItemForSlot = false;
				data.NewItemInstant = false;
			}
		}
	}

	/// <summary>
	/// One normal icon path per card, in inventory order.
	/// </summary>
	public void GetHaveIconPath(out List<string> listIcons)
	{
		listIcons = new List<string>();
		foreach (SoulCardData data in dataList) {
			listIcons.Add(data.Resource.normalIconPath);
		}
	}
}
