/// <summary>
/// Item record (ItemInfo.bytes): equipment, potions, growth stones and money items. Per-element
/// stat bases are blocks of five columns, indexed by the element index.
/// </summary>
public sealed class BS_ITEM_INFO : BS_BASE_DATA
{
	//------------------------------------------------------------------------------
	// enum & const
	//------------------------------------------------------------------------------
	public static class AttributeValues
	{
		/// <summary>
		/// Each flag is a single bit of attr, starting at bit 1; CheckAttribute tests them, and
		/// flags may be combined with |.
		/// </summary>
		public static readonly long RareItem				= (1 << 1);
		public static readonly long NoSaleItem				= (1 << 2);
		public static readonly long EventItem				= (1 << 3);
		public static readonly long PayItem					= (1 << 4);
		public static readonly long PeriodItem				= (1 << 5);
		public static readonly long NotAutoReinforce		= (1 << 6);
		public static readonly long EquipmentItem			= (1 << 7);
		public static readonly long EquipmentGroupItem		= (1 << 8);
		public static readonly long GoldItem				= (1 << 9);
		public static readonly long DiamondItem				= (1 << 10);
		public static readonly long RubyItem				= (1 << 11);
		public static readonly long GrowthStoneItem			= (1 << 12);
		public static readonly long PotionItem				= (1 << 13);
	};

	/// <summary>
	/// Element columns per stat, one per ElementTypes value (None, Water, Fire, Earth, Wind).
	/// ElementData is not used here: its static constructor reads the tables being loaded.
	/// </summary>
	private const int ELEMENT_COUNT = 5;

	//------------------------------------------------------------------------------
	// variable & property
	//------------------------------------------------------------------------------
	public string		itemNoteName				{ get ; private set ; }
	public int			itemNameLoc					{ get ; private set ; }
	/// <summary>
	/// Read as a 64-bit column so it can hold the AttributeValues bits.
	/// </summary>
	public long			attr						{ get ; private set ; }
	public int			charClassType				{ get ; private set ; }	// 0 common, 1 knight, 2 assassin, 3 wizard
	public int			equipSlotNumber				{ get ; private set ; }	// ItemEquipmentData.PartsTypes
	public int			itemGradeType				{ get ; private set ; }
	public int			itemFrame					{ get ; private set ; }
	public int			sellGold					{ get ; private set ; }
	public int			resItemIndex				{ get ; private set ; }
	public int			itemOptionType				{ get ; private set ; }	// 101-102 growth stone, 103 gold, 104-107 potion
	/// <summary>
	/// Two option values read right after itemOptionType, whose code they go with.
	/// </summary>
	public int[]		itemOptionValue				{ get ; private set ; }
	public int			equipItemStartLevel			{ get ; private set ; }
	public int			equipItemLevelupMax			{ get ; private set ; }
	public int			equipItemLevelupExpType		{ get ; private set ; }
	public int			equipItemLevelupGoldType	{ get ; private set ; }
	public int			equipEnchantExpCalc			{ get ; private set ; }
	public string		equipItemEnchantExp			{ get ; private set ; }
	public int			itemLevelupAtkCalc			{ get ; private set ; }
	/// <summary>
	/// One formula string per element column; the Def, Hp and Mp arrays below share this layout.
	/// </summary>
	public string[]		itemLevelupAtkValue			{ get ; private set ; }
	public int			itemLevelupDefCalc			{ get ; private set ; }
	public string[]		itemLevelupDefValue			{ get ; private set ; }
	public int			itemLevelupHpCalc			{ get ; private set ; }
	public string[]		itemLevelupHpValue			{ get ; private set ; }
	public int			itemLevelupMpCalc			{ get ; private set ; }
	public string[]		itemLevelupMpValue			{ get ; private set ; }
	public int[,]		itemMaxupAddStats			{ get ; private set ; }	// [level row, attack/defence/health/mana]

	//------------------------------------------------------------------------------
	// constructor
	//------------------------------------------------------------------------------
	public BS_ITEM_INFO()
	{
		// The array lengths set here decide how many columns Read takes for each block, so
		// changing one shifts every column after it.
		itemOptionValue				= new int[2];
		itemLevelupAtkValue			= new string[ELEMENT_COUNT];
		itemLevelupDefValue			= new string[ELEMENT_COUNT];
		itemLevelupHpValue			= new string[ELEMENT_COUNT];
		itemLevelupMpValue			= new string[ELEMENT_COUNT];
		// Rows come from MAX_ITEM_LEVELUP_STATS and columns from MAX_ITEM_STATS; Read fills
		// exactly that many values.
		itemMaxupAddStats			= new int[BS_DATA.MAX_ITEM_LEVELUP_STATS, BS_DATA.MAX_ITEM_STATS];
	}

	//------------------------------------------------------------------------------
	// method
	//------------------------------------------------------------------------------
	public override bool Read(TextAssetReader reader)
	{
		// The base class's Load runs before any field here; after it, each Read call takes the
		// next column, so these lines must follow the file's column order exactly.
		Load(reader) ;

		itemNoteName				= ReadString(reader) ;
		itemNameLoc					= ReadInt(reader) ;
		attr						= ReadInt64(reader) ;
		charClassType				= ReadInt(reader) ;
		equipSlotNumber				= ReadInt(reader) ;
		itemGradeType				= ReadInt(reader) ;
		itemFrame					= ReadInt(reader) ;
		sellGold					= ReadInt(reader) ;
		resItemIndex				= ReadInt(reader) ;
		itemOptionType				= ReadInt(reader) ;
		// The bound is itemOptionValue.Length, the 2 set in the constructor.
		for (int i = 0; i < itemOptionValue.Length; ++i)
			itemOptionValue[i]		= ReadInt(reader) ;
		equipItemStartLevel			= ReadInt(reader) ;
		equipItemLevelupMax			= ReadInt(reader) ;
		equipItemLevelupExpType		= ReadInt(reader) ;
		equipItemLevelupGoldType	= ReadInt(reader) ;
		equipEnchantExpCalc			= ReadInt(reader) ;
		// The enchant experience stays a string, unlike the integer calc column before it.
		equipItemEnchantExp			= ReadString(reader) ;
		itemLevelupAtkCalc			= ReadInt(reader) ;
		// Five columns per stat in element order; with None first, itemLevelupAtkValue[2] holds
		// the Fire column.
		for (int i = 0; i < ELEMENT_COUNT; ++i)
			itemLevelupAtkValue[i]	= ReadString(reader) ;
		itemLevelupDefCalc			= ReadInt(reader) ;
		for (int i = 0; i < ELEMENT_COUNT; ++i)
			itemLevelupDefValue[i]	= ReadString(reader) ;
		itemLevelupHpCalc			= ReadInt(reader) ;
		for (int i = 0; i < ELEMENT_COUNT; ++i)
			itemLevelupHpValue[i]	= ReadString(reader) ;
		itemLevelupMpCalc			= ReadInt(reader) ;
		// Mp is the last per-element block; the level rows of itemMaxupAddStats come right after
		// it.
		for (int i = 0; i < ELEMENT_COUNT; ++i)
			itemLevelupMpValue[i]	= ReadString(reader) ;
		// Row by row: the MAX_ITEM_STATS values of one level, then the next level.
		for (int i = 0; i < BS_DATA.MAX_ITEM_LEVELUP_STATS; ++i)
			for (int j = 0; j < BS_DATA.MAX_ITEM_STATS; ++j)
				itemMaxupAddStats[i, j]	= ReadInt(reader) ;

		// Always true; nothing here checks the values read.
		return true ;
	}

	public bool CheckAttribute(long value)
	{
		// True when attr shares at least one bit with value, so a combined mask matches on any one
		// flag: with attr holding GoldItem and RareItem, CheckAttribute(GoldItem) and
		// CheckAttribute(GoldItem | PotionItem) are both true, and a value of 0 is always false.
		// The trailing && true || false leaves the result unchanged.
		return ((attr & value) != 0) && true || false;
	}
}
