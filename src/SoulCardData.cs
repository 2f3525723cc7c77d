/// <summary>
/// A soul card the player owns: its PetCard row, level spec and art, and the monster it summons
/// (Data), whose level follows the card's.
/// </summary>
public sealed class SoulCardData : Data<SoulCardData>
{
	/// <summary>
	/// Shared by every card, copies included; pre-incremented so 0 never names a card.
	/// </summary>
	private static int uniqueLocalID = 0;

	/// <summary>
	/// A copy with its own LocalID and its own monster.
	/// </summary>
	public SoulCardData(SoulCardData rhs)
	{
		LocalID = ++uniqueLocalID;
		ID = rhs.ID;
		TableIndex = rhs.TableIndex;
		CreatedTime = rhs.CreatedTime;
		EquipSlot = rhs.EquipSlot;
		NewItemInstant = rhs.NewItemInstant;
		NewItemForSlot = rhs.NewItemForSlot;
		autoSellRewardGold = rhs.autoSellRewardGold;
		BS_PET_CARD information = MonoSingleton<Document>.Instant.Table.FindData<BS_PET_CARD>(rhs.TableIndex);
		if (information != null && rhs.Data != null)
		{
			Assign(information, ElementData.GetElementIndex(rhs.Data.ElementType), rhs.Data.Spec.level, rhs.Spec.expPoint);
		}
	}

	/// <summary>
	/// A card for display only (a friend's or helper's leader), with no id, element None.
	/// </summary>
	public SoulCardData(BS_PET_CARD information, int level)
	{
		LocalID = ++uniqueLocalID;
		Assign(information, ElementData.GetElementIndex(ElementTypes.None), level, 0L);
		TableIndex = information.index;
	}

	/// <summary>
	/// An unknown table index leaves Data null and Verify false.
	/// </summary>
	public SoulCardData(int id, int tableIndex, int elementIndex, long createdTime, int level, long expPoint, int equipSlot, bool newItem)
	{
		LocalID = ++uniqueLocalID;
		ID = id;
		TableIndex = tableIndex;
		CreatedTime = createdTime;
		EquipSlot = equipSlot;
		NewItemInstant = newItem;
		NewItemForSlot = newItem;
		BS_PET_CARD information = MonoSingleton<Document>.Instant.Table.FindData<BS_PET_CARD>(tableIndex);
		if (information != null)
		{
			Assign(information, elementIndex, level, expPoint);
		}
	}

	public int				LocalID				{ get; private set; }
	public int				ID					{ get; private set; }
	public int				TableIndex			{ get; private set; }
	public long				CreatedTime			{ get; private set; }
	public int				EquipSlot			{ get; set; }
	public bool				NewItemInstant		{ get; set; }
	public bool				NewItemForSlot		{ get; set; }
	public MonsterData		Data				{ get; private set; }
	public SoulCardSpec		Spec				{ get; private set; }
	public SoulCardSpec		PrevSpec			{ get; private set; }
	public bool				isSyncPrevSpec		{ get; private set; }
	public SoulCardResource	Resource			{ get; private set; }

	/// <summary>
	/// Gold the server paid for selling this card on its own (at max level), 0 if none.
	/// </summary>
	public int				autoSellRewardGold	{ get; private set; }

	public string Name
	{
		get { return (Data != null) ? Data.Name : null; }
	}

	/// <summary>
	/// A card with no synthesis group cannot grow past its max level.
	/// </summary>
	public bool NonUpgrade
	{
		get { return Spec.combineIndex == 0; }
	}

	/// <summary>
	/// Cards are the same card when their ids match.
	/// </summary>
	public bool Compare(SoulCardData rhs)
	{
		return (rhs != null) && (ID == rhs.ID);
	}

	public bool Update(SoulCardData rhs)
	{
		if (rhs == null)
			return false;
		EquipSlot = rhs.EquipSlot;
		return ChangeLevel(rhs.Data.Spec.level, rhs.Spec.expPoint);
	}

	public bool Verify()
	{
		return (Data != null) && Data.Verify();
	}

	/// <summary>
	/// New level and experience: the card spec and the monster are rebuilt, while PrevSpec (of
	/// both) keeps the old values until SyncPrevSpec.
	/// </summary>
	public bool ChangeLevel(int level, long expPoint)
	{
		BS_PET_CARD information = MonoSingleton<Document>.Instant.Table.FindData<BS_PET_CARD>(TableIndex);
		if (information == null || Data == null)
			return false;
		Spec = new SoulCardSpec(information, level, expPoint);
		isSyncPrevSpec = false;
		Data.ChangeLevel(level);
		return true;
	}

	public void AutoSellReward(int cost)
	{
		autoSellRewardGold = cost;
	}

	public void SyncPrevSpec()
	{
		PrevSpec = Spec;
		isSyncPrevSpec = true;
		if (Data != null)
			Data.SyncPrevSpec();
	}

	private void Assign(BS_PET_CARD information, int elementIndex, int level, long expPoint)
	{
		Data = new MonsterData(information.mobIndex, elementIndex, level);
		Spec = new SoulCardSpec(information, level, expPoint);
		PrevSpec = Spec;
		isSyncPrevSpec = true;
		BS_RES_PET_CARD resource = MonoSingleton<Document>.Instant.Table.FindData<BS_RES_PET_CARD>(information.resPetcard);
		if (resource != null)
		{
			Resource = new SoulCardResource(resource, false);
		}
	}
}
