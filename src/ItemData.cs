/// <summary>
/// Base record for one inventory item, filled either by copying another item or by reading the item
/// table row for a table index. Each construction, copies included, draws a new LocalID from a
/// counter shared by all subclasses, while ID and TableIndex come from the caller or from the
/// source item. Subclasses supply the item type, the icon and card paths, and Compare, Update and
/// Verify, which the inventory relies on for lookups and duplicate checks.
/// </summary>
public abstract class ItemData : Data<ItemData>
{
	//--------------------------------------------------------------------------------------------//
	// enum
	//--------------------------------------------------------------------------------------------//
	public enum ItemTypes
	{
		GrowthStone	= 0,
		Equipment	= 1,
		Potion		= 2,
		Money		= 3,
		Etc			= 4,
	}

	public enum UserTypes
	{
		Common		= 0,
		Knight		= 1,
		Assassin	= 2,
		Wizard		= 3,
	}



	/// <summary>
	/// Shared by every ItemData instance of every subclass; it starts at zero and only grows.
	/// </summary>
	private static int uniqueLocalID = 0;

	//--------------------------------------------------------------------------------------------//
	// property
	//--------------------------------------------------------------------------------------------//
	public int			LocalID				{ get; private set; }
	public int			ID 					{ get; private set; }
	public int			TableIndex 			{ get; private set; }
	public string		Name 				{ get; private set; }
	public UserTypes	UserType			{ get; private set; }
	public int			SellGoldValue		{ get; private set; }
	public bool			RareItem			{ get; private set; }
	public bool			NoSaleItem			{ get; private set; }
	public bool			EventItem			{ get; private set; }
	public bool			PayItem				{ get; private set; }
	public bool			PeriodItem			{ get; private set; }
	public bool         NotAutoReinforce    { get; private set; }
	public long			CreatedTime			{ get; private set; }
	public int			Count				{ get; set; }
	public int			ItemFrame			{ get; private set; }

	public abstract ItemTypes ItemType		{ get; }

	//--------------------------------------------------------------------------------------------//
	// method
	//--------------------------------------------------------------------------------------------//
	public bool CheckJobType(AvatarData.JobType job)
	{
		// Common items never match any job, and neither does any job outside these three.
		switch(job)
		{
			case AvatarData.JobType.Knight:		return (UserType == UserTypes.Knight);
			case AvatarData.JobType.Assassin:	return (UserType == UserTypes.Assassin);
			case AvatarData.JobType.Wizard:		return (UserType == UserTypes.Wizard);

			default:							return false;
		}
	}

	/// <summary>
	/// Only ID changes; LocalID and TableIndex stay as they were.
	/// </summary>
	public void	ChangeID(int id)
	{
		ID = id;
	}

	public abstract string GetIconPath(AvatarData.SexType sex);
	public abstract string GetIconPath(Account account);
	
	public abstract string GetCardPath(AvatarData.SexType sex);
	public abstract string GetCardPath(Account account);

	private int RegisterLocalID()
	{
		// The increment comes first, so the first item gets 1 and this method never issues 0.
		return ++uniqueLocalID;
	}

	private UserTypes GetUserType(int index)
	{
		// Any table value outside 1 to 3, including 0, gives Common.
		switch(index)
		{
			case 0:		return UserTypes.Common;
			case 1:		return UserTypes.Knight;
			case 2:		return UserTypes.Assassin;
			case 3:		return UserTypes.Wizard;

			default:	return UserTypes.Common;
		}
	}

	public abstract bool Compare(ItemData rhs);
	public abstract bool Update(ItemData rhs);
	public abstract bool Verify();

	//--------------------------------------------------------------------------------------------//
	// initialize / release
	//--------------------------------------------------------------------------------------------//
	protected ItemData(ItemData rhs)
	{
		// A copy gets its own LocalID but keeps the source's ID, so the two stay distinguishable
		// locally while matching by ID.
		LocalID				= RegisterLocalID();
		ID					= rhs.ID;
		TableIndex			= rhs.TableIndex;
		Name				= rhs.Name;
		UserType			= rhs.UserType;
		SellGoldValue		= rhs.SellGoldValue;
		RareItem			= rhs.RareItem;
		NoSaleItem			= rhs.NoSaleItem;
		EventItem			= rhs.EventItem;
		PayItem				= rhs.PayItem;
		PeriodItem			= rhs.PeriodItem;
		NotAutoReinforce    = rhs.NotAutoReinforce;
		CreatedTime			= rhs.CreatedTime;
		Count				= rhs.Count;
		ItemFrame			= rhs.ItemFrame;
	}

	protected ItemData(int id, int tableIndex, ItemFactor factor)
	{
		// If the table has no row for tableIndex, no property is set: LocalID stays 0 and Name
		// stays null, which makes the equipment Verify return false.
		BS_ITEM_INFO itemInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(tableIndex);
		if (null != itemInfo)
		{
			LocalID				= RegisterLocalID();
			ID					= id;
			TableIndex			= tableIndex;
			Name				= itemInfo.GetName(itemInfo.itemNameLoc);
			UserType			= GetUserType(itemInfo.charClassType);
			SellGoldValue		= itemInfo.sellGold;
			RareItem			= itemInfo.CheckAttribute(BS_ITEM_INFO.AttributeValues.RareItem);
			NoSaleItem			= itemInfo.CheckAttribute(BS_ITEM_INFO.AttributeValues.NoSaleItem);
			EventItem			= itemInfo.CheckAttribute(BS_ITEM_INFO.AttributeValues.EventItem);
			PayItem				= itemInfo.CheckAttribute(BS_ITEM_INFO.AttributeValues.PayItem);
			PeriodItem			= itemInfo.CheckAttribute(BS_ITEM_INFO.AttributeValues.PeriodItem);
			NotAutoReinforce	= itemInfo.CheckAttribute(BS_ITEM_INFO.AttributeValues.NotAutoReinforce);
			// Creation time and stack count come from the factor, and every other descriptive
			// value comes from the table row.
			CreatedTime			= factor.CreatedTime;
			Count				= factor.Count;
			ItemFrame			= itemInfo.itemFrame;
		}
	}
}
