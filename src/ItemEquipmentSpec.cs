/// <summary>
/// Stat snapshot of one equipment item at one level, built from an item table row and an element or
/// copied from another spec. Level and the four combat stats are held in prot_int wrappers behind
/// int properties, and the finalizer calls Remove on each wrapper. Table-derived values such as
/// upgrade gold, enchant experience and experience capacity are all computed for the same level.
/// </summary>
public class ItemEquipmentSpec
{
	//--------------------------------------------------------------------------------------------//
	// property
	//--------------------------------------------------------------------------------------------//
	public int		upgradeGold;
	public int		levelMaxValue;
	public int		levelStartValue;
	public int		equipmentSlotNumber;
	public int		enchantExpValue;
	public float	autoEquipPoint;

	public long		expPoint;
	public long		expCapacity;

	public int		grade;

	private prot_int	memLevel = (prot_int)0;
	private prot_int	memAttackPoint = (prot_int)0;
	private prot_int	memDefencePoint = (prot_int)0;
	private prot_int	memHealthPoint = (prot_int)0;
	private prot_int	memManaPoint = (prot_int)0;

	public int		level
	{
		get { return memLevel; }
		// The level setter replaces the wrapper, while the stat setters call Assign on the
		// existing one.
		set { memLevel = (prot_int)value; }
	}

	public int		attackPoint
	{
		get { return memAttackPoint; }
		set { memAttackPoint.Assign(value); }
	}

	public int		defencePoint
	{
		get { return memDefencePoint; }
		set { memDefencePoint.Assign(value); }
	}

	public int		healthPoint
	{
		get { return memHealthPoint; }
		set { memHealthPoint.Assign(value); }
	}

	public int		manaPoint
	{
		get { return memManaPoint; }
		set { memManaPoint.Assign(value); }
	}

	//--------------------------------------------------------------------------------------------//
	// initialize / release
	//--------------------------------------------------------------------------------------------//
	~ItemEquipmentSpec()
	{
		memLevel.Remove();
		memAttackPoint.Remove();
		memDefencePoint.Remove();
		memHealthPoint.Remove();
		memManaPoint.Remove();
	}

	public ItemEquipmentSpec(ItemEquipmentSpec rhs)
	{
		level				= rhs.level;
		upgradeGold			= rhs.upgradeGold;
		levelMaxValue		= rhs.levelMaxValue;
		levelStartValue		= rhs.levelStartValue;
		equipmentSlotNumber	= rhs.equipmentSlotNumber;
		enchantExpValue		= rhs.enchantExpValue;

		attackPoint			= rhs.attackPoint;		
		defencePoint		= rhs.defencePoint;	
		healthPoint			= rhs.healthPoint;	
		manaPoint			= rhs.manaPoint;
		autoEquipPoint		= rhs.autoEquipPoint;

		expPoint			= rhs.expPoint;
		expCapacity			= rhs.expCapacity;

		grade				= rhs.grade;
	}

	public ItemEquipmentSpec(ElementTypes elementType, BS_ITEM_INFO information, int level, long expPoint)
	{
		int	elementIndex	= ElementData.GetElementIndex(elementType);

		// A level of 0 means one above the table's level cap. With equipItemLevelupMax 10, the
		// spec is built at level 11, and every value below uses that level.
		level				= (0 == level) ? (information.equipItemLevelupMax + 1) : level;
		this.level			= level;
		upgradeGold			= MonoSingleton<Document>.Instant.Table.GetItemLevelGoldValue(level, information.equipItemLevelupGoldType);
		levelMaxValue		= information.equipItemLevelupMax;
		levelStartValue		= information.equipItemStartLevel;
		equipmentSlotNumber	= information.equipSlotNumber;
		enchantExpValue		= AbilityCalculator.GetValue(information.equipEnchantExpCalc, information.equipItemEnchantExp, level);

		// Each stat picks the table value for this item's element index and then scales it by
		// level.
		attackPoint			= AbilityCalculator.GetValue(information.itemLevelupAtkCalc, information.itemLevelupAtkValue[elementIndex], level);
		defencePoint		= AbilityCalculator.GetValue(information.itemLevelupDefCalc, information.itemLevelupDefValue[elementIndex], level);
		healthPoint			= AbilityCalculator.GetValue(information.itemLevelupHpCalc, information.itemLevelupHpValue[elementIndex], level);
		manaPoint			= AbilityCalculator.GetValue(information.itemLevelupMpCalc, information.itemLevelupMpValue[elementIndex], level);
		// Weighted sum of the four stats: attack 100, defence 37, mana 200 and health 400 give 100
		// + 80 + 10 + 100 = 290.
		autoEquipPoint		= (attackPoint / 1.0f) + (defencePoint / 0.4625f) + (manaPoint / 20f) + (healthPoint / 4.0f);

		this.expPoint		= expPoint;
		expCapacity			= MonoSingleton<Document>.Instant.Table.GetItemLevelExperienceCapacity(level, information.equipItemLevelupExpType);

		grade				= information.itemGradeType;
	}
}
