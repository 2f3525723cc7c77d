/*
 * Equipment item that adds a slot, an element, an equip state, a stat spec and display resources
 * to the base item. Construction from table data reads the item row and its resource row. AssignEx
 * then sets the equip state from the factor's slot number and builds Spec and Resource, while
 * copying deep-copies Spec and Resource from another item. Upgrade rebuilds Spec, and PrevSpec
 * keeps the earlier spec until SyncPrevSpec is called; isSyncPrevSpec tells whether the two
 * currently match. GetAddStat and its accumulating callers read per-level stat increments from the
 * item table.
 */
using System.Collections.Generic;

public class ItemEquipmentData : ItemData
{
	//--------------------------------------------------------------------------------------------//
	// enum
	//--------------------------------------------------------------------------------------------//
	public enum PartsTypes
	{
		RightHand	= 1,
		LeftHand	= 2,
		Head		= 3,
		Shoulder	= 4,
		Chest		= 5,
		Leg			= 6,
		Arm			= 7,
		Foot		= 8,
		Underwear	= 9,
		Costume		= 10,
	}
	

	//--------------------------------------------------------------------------------------------//
	// property
	//--------------------------------------------------------------------------------------------//
	public bool			IsEquip				{ get; private set; }
	public bool			NewItemInstant		{ get; set; }	// 즉시 new를 띄워주기 위해
	public bool			NewItemForSlot		{ get; set; }	// 보고 있는 슬롯에 대한 new를 띄우기 위해
	public PartsTypes	PartsType			{ get; private set; }
	public ElementTypes	ElementType			{ get; private set; }

	/// <summary>
	/// Cleared when Upgrade replaces Spec and set again when PrevSpec is synced, so a difference
	/// between PrevSpec and Spec can be detected.
	/// </summary>
	public bool				isSyncPrevSpec	{ get; private set; }

	public ItemEquipmentSpec PrevSpec	{ get; private set; }

	public ItemEquipmentSpec Spec		{ get; private set; }

	public ItemEquipmentResource Resource	{ get; private set; }

	public override ItemData.ItemTypes ItemType
	{
		get { return ItemTypes.Equipment; }
	}

	public override string GetIconPath(AvatarData.SexType sex)
	{
		if (AvatarData.SexType.Man == sex)
			return Resource.manIconPath;
		else if (AvatarData.SexType.Woman == sex)
			return Resource.womanIconPath;
		return null;
	}

	public override string GetIconPath(Account account)
	{
		// Items that are neither Knight nor Assassin, Common ones included, use the wizard's
		// equipment sex.
		if (true == CheckJobType(AvatarData.JobType.Knight))
			return GetIconPath(account.KnightEquipSex);
		else if (true == CheckJobType(AvatarData.JobType.Assassin))
			return GetIconPath(account.AssassinEquipSex);
		else
			return GetIconPath(account.WizardEquipSex);
	}

	public override string GetCardPath(AvatarData.SexType sex)
	{
		if (AvatarData.SexType.Man == sex)
			return Resource.manCardPath;
		else if (AvatarData.SexType.Woman == sex)
			return Resource.womanCardPath;
		return null;
	}

	public override string GetCardPath(Account account)
	{
		if (true == CheckJobType(AvatarData.JobType.Knight))
			return GetCardPath(account.KnightEquipSex);
		else if (true == CheckJobType(AvatarData.JobType.Assassin))
			return GetCardPath(account.AssassinEquipSex);
		else
			return GetCardPath(account.WizardEquipSex);
	}

	//--------------------------------------------------------------------------------------------//
	// initialize / release
	//--------------------------------------------------------------------------------------------//
	public ItemEquipmentData(ItemEquipmentData rhs) : base(rhs)
	{
		Assign(rhs);
	}

	/// <summary>
	/// The base constructor fills the common fields from the table first, then Assign adds the
	/// equipment fields. If the item row or its resource row is missing, the equipment fields stay
	/// at their defaults and Spec stays null.
	/// </summary>
	public ItemEquipmentData(int id, int tableIndex, ItemEquipmentFactor factor) : base(id, tableIndex, factor)
	{
		Assign(id, tableIndex, factor);
	}

	public ItemEquipmentData(int id, int tableIndex, ItemEquipmentFactor factor, PartsTypes partsType) : base(id, tableIndex, factor)
	{
		Assign(id, tableIndex, factor, partsType);
	}

	public override bool Compare(ItemData rhs)
	{
		// Identity is ID only, so two items with different LocalIDs but the same ID count as
		// equal, and the inventory treats them as duplicates.
		if (null != rhs)
			return (ID == rhs.ID);
		return false;
	}

	public override bool Update(ItemData data)
	{
		ItemEquipmentData ieData = data as ItemEquipmentData;
		if (null != ieData)
			return Assign(ieData);

		return false;
	}

	public override bool Verify()
	{
		return (null != Name && 0 < Name.Length);
	}

	//--------------------------------------------------------------------------------------------//
	// method
	//--------------------------------------------------------------------------------------------//
	public void	ChangeElement(ElementTypes elementType)
	{
		ElementType = elementType;
	}

	public bool Upgrade(int level, long expPoint)
	{
		// When the item is not equipped, passing 0 makes SetEquip store false, since 0 is outside
		// 1 to 10. When it is equipped, the slot index of PartsType keeps the flag true.
		int	equipSlot = IsEquip ? GetPartsTypeIndex(PartsType) : 0;
		return Upgrade(level, expPoint, equipSlot);
	}

	public bool	Upgrade(int level, long expPoint, int equipSlot)
	{
		BS_ITEM_INFO information = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(TableIndex);
		if (null != information)
		{
			// Only Spec is replaced. PrevSpec still holds the old spec, and the cleared flag marks
			// the two as out of sync until SyncPrevSpec runs.
			Spec			= new ItemEquipmentSpec(ElementType, information, level, expPoint);
			NewItemInstant	= false;
			isSyncPrevSpec	= false;
			SetEquip(equipSlot);

			return true;
		}
		return false;
	}

	// 증가스탯 가져오기
	public List<int> GetAddStat(int level)
	{
		List<int> addStatList = new List<int>();

		// Levels of 1 and below have no increment and return a list of MAX_ITEM_STATS zeros.
		if (level <= 1)
		{
			for (int i = 0; i < BS_DATA.MAX_ITEM_STATS; ++i)
			{
				addStatList.Add(0);
			}
		}
		else
		{
			// Level 2 reads row 0 of the increment table and level 5 reads row 3. A row index at
			// or past MAX_ITEM_LEVELUP_STATS leaves the list empty.
			level = level - 2 >= 0 ? level - 2 : 0;

			if (level < (int)BS_DATA.MAX_ITEM_LEVELUP_STATS && level >= 0)
			{
				var info = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(TableIndex);
				for (int i = 0; i < BS_DATA.MAX_ITEM_STATS; ++i)
				{
					addStatList.Add(info.itemMaxupAddStats[level, i]);
				}
			}
		}

		return addStatList;
	}

	public List<int> GetAddStatAcc(int level)
	{
		List<int> addStatList = new List<int>() { 0, 0, 0, 0 };
		List<int> addStat;

		// Sums the first four stat increments from level 2 up to the given level inclusive. For
		// level 4 that adds rows 0, 1 and 2, and any level below 2 returns four zeros.
		for (int i = 2; i <= level; ++i)
		{
			addStat = GetAddStat(i);
			addStatList[0] += addStat[0];
			addStatList[1] += addStat[1];
			addStatList[2] += addStat[2];
			addStatList[3] += addStat[3];
		}

		return addStatList;
	}

	public List<int> GetAddStatMAX()
	{
		// The upper bound is one above levelMaxValue, which is the level a spec uses when given
		// level 0. With a max of 10 this sums levels 2 through 11, which are rows 0 to 9.
		return GetAddStatAcc(Spec.levelMaxValue + 1);
	}
	
	//--------------------------------------------------------------------------------------------//
	// subroutine / etc
	//--------------------------------------------------------------------------------------------//
	private bool Assign(ItemEquipmentData rhs)
	{
		if (null != rhs)
		{
			IsEquip			= rhs.IsEquip;
			NewItemInstant	= rhs.NewItemInstant;
			NewItemForSlot	= rhs.NewItemForSlot;
			PartsType		= rhs.PartsType;
			ElementType		= rhs.ElementType;

			// Spec is copied rather than shared, but PrevSpec is set to that same new copy, so a
			// copied item starts in sync.
			Spec			= new ItemEquipmentSpec(rhs.Spec);
			PrevSpec		= Spec;
			isSyncPrevSpec	= true;

			Resource		= new ItemEquipmentResource(rhs.Resource);
			return true;
		}
		return false;
	}

	private bool Assign(int id, int tableIndex, ItemEquipmentFactor factor)
	{
		BS_ITEM_INFO information = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(tableIndex);
		if (null != information)
		{
			BS_RES_ITEM resource = MonoSingleton<Document>.Instant.Table.FindData<BS_RES_ITEM>(information.resItemIndex);
			if (null != resource)
			{
				// The parts type comes from the row's equipment slot number, and unknown numbers
				// map to Costume.
				AssignEx(id, information, resource, factor, GetPartsType(information.equipSlotNumber));
				return true;
			}
		}
		return false;
	}

	private bool Assign(int id, int tableIndex, ItemEquipmentFactor factor, PartsTypes partsType)
	{
		BS_ITEM_INFO information = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(tableIndex);
		if (null != information)
		{
			BS_RES_ITEM resource = MonoSingleton<Document>.Instant.Table.FindData<BS_RES_ITEM>(information.resItemIndex);
			if (null != resource)
			{
				AssignEx(id, information, resource, factor, partsType);
				return true;
			}
		}
		return false;
	}

	private void AssignEx(int id, BS_ITEM_INFO information, BS_RES_ITEM resource, ItemEquipmentFactor factor, PartsTypes partsType)
	{
		// Slot numbers 1 to 10 mark the item as equipped, and anything else, such as 0, leaves it
		// unequipped.
		SetEquip(factor.EquipSlot);
		NewItemInstant	= factor.NewItem;
		NewItemForSlot	= factor.NewItem;
		PartsType		= partsType;
		ElementType		= factor.ElementType;

		Spec			= new ItemEquipmentSpec(ElementType, information, factor.Level, factor.ExpPoint);
		PrevSpec		= Spec;
		isSyncPrevSpec	= true;

		Resource		= new ItemEquipmentResource(ElementType, resource);
	}
	
	internal void SetEquip(int equipIndex)
	{
		IsEquip = IsPartsTypeIndex(equipIndex);
	}

	internal void SetEquip(bool isEquip)
	{
		IsEquip = isEquip;
	}

	private bool IsPartsTypeIndex(int index)
	{
		if (1 <= index && index <= 10)
			return true;

		return false;
	}

	private PartsTypes GetPartsType(int index)
	{
		switch(index)
		{
			case 1:		return PartsTypes.RightHand;
			case 2:		return PartsTypes.LeftHand;
			case 3:		return PartsTypes.Head;
			case 4:		return PartsTypes.Shoulder;
			case 5:		return PartsTypes.Chest;
			case 6:		return PartsTypes.Leg;
			case 7:		return PartsTypes.Arm;
			case 8:		return PartsTypes.Foot;
			case 9:		return PartsTypes.Underwear;
			case 10:	return PartsTypes.Costume;

			// Unknown slot numbers fall back to Costume, and GetPartsTypeIndex maps Costume back
			// to 10, so both conversions round-trip for 1 to 10.
			default:	return PartsTypes.Costume;
		}
	}

	private int GetPartsTypeIndex(PartsTypes partsType)
	{
		switch(partsType)
		{
			case PartsTypes.RightHand:	return 1;
			case PartsTypes.LeftHand:	return 2;
			case PartsTypes.Head:		return 3;
			case PartsTypes.Shoulder:	return 4;
			case PartsTypes.Chest:		return 5;
			case PartsTypes.Leg:		return 6;
			case PartsTypes.Arm:		return 7;
			case PartsTypes.Foot:		return 8;
			case PartsTypes.Underwear:	return 9;
			case PartsTypes.Costume:	return 10;

			default:					return 10;
		}
	}

	public void SyncPrevSpec()
	{
		// PrevSpec now refers to the same object as Spec until the next Upgrade builds a new one.
		PrevSpec		= Spec;
		isSyncPrevSpec	= true;
	}
}
