/// <summary>
/// Buff/debuff record (Status.bytes), linked from active skills. After the single columns come the
/// per-level blocks, each MAX_SKILL_LEVEL columns wide, in the declaration order below.
/// </summary>
public sealed class BS_STATUS : BS_BASE_DATA
{
	//------------------------------------------------------------------------------
	// enum & const
	//------------------------------------------------------------------------------
	public static class AttributeValues
	{
		/// <summary>
		/// Each flag is one bit of attr, starting at bit 1; test them with CheckAttribute, singly
		/// or combined with |.
		/// </summary>
		public static readonly long StrongAttack			= (1 << 1);
		public static readonly long Heal					= (1 << 2);
		public static readonly long PassiveStatus			= (1 << 3);
		public static readonly long AttackConsumption		= (1 << 4);
		public static readonly long DefenceConsumption		= (1 << 5);
		public static readonly long SelfDuration			= (1 << 6);
	};

	//------------------------------------------------------------------------------
	// variable & property
	//------------------------------------------------------------------------------
	public string		statusNoteName				{ get ; private set ; }
	public string		resPath						{ get ; private set ; }
	public string		resfile						{ get ; private set ; }
	/// <summary>
	/// Read as a 64-bit column to hold the AttributeValues bits.
	/// </summary>
	public long			attr						{ get ; private set ; }
	public int			statusType					{ get ; private set ; }	// 1 buff, 2 debuff
	public int			targetType					{ get ; private set ; }
	public int			stateType					{ get ; private set ; }	// SkillStatusData.GetStateType code
	/// <summary>
	/// Every array from here on holds one value per level column, so index i is the i-th column of
	/// its block.
	/// </summary>
	public int[]		successProp					{ get ; private set ; }
	public int[]		duration					{ get ; private set ; }
	public int[]		count						{ get ; private set ; }
	/// <summary>
	/// The Prop and Value arrays of one stat are separate blocks read back to back, Prop first.
	/// </summary>
	public int[]		maxHpProp					{ get ; private set ; }
	public int[]		maxHpValue					{ get ; private set ; }
	public int[]		maxMpProp					{ get ; private set ; }
	public int[]		maxMpValue					{ get ; private set ; }
	public int[]		atkProp						{ get ; private set ; }
	public int[]		atkValue					{ get ; private set ; }
	public int[]		defProp						{ get ; private set ; }
	public int[]		defValue					{ get ; private set ; }
	public int[]		hitProp						{ get ; private set ; }
	public int[]		avoidProp					{ get ; private set ; }
	public int[]		dotDamageProp				{ get ; private set ; }
	public int[]		dotDamageValue				{ get ; private set ; }
	public int[]		damageReduceProp			{ get ; private set ; }
	public int[]		damageReduceValue			{ get ; private set ; }
	/// <summary>
	/// The four reflection arrays form consecutive blocks: success, damage prop, damage value,
	/// type.
	/// </summary>
	public int[]		reflectionSuccessProp		{ get ; private set ; }
	public int[]		reflectionDamageProp		{ get ; private set ; }
	public int[]		reflectionDamageValue		{ get ; private set ; }
	public int[]		reflectionType				{ get ; private set ; }
	/// <summary>
	/// Hyper blocks come in declared order: gauge value, gauge get prop, damage prop, damage value.
	/// </summary>
	public int[]		hyperGageValue				{ get ; private set ; }
	public int[]		hyperGageGetProp			{ get ; private set ; }
	public int[]		hyperDamageProp				{ get ; private set ; }
	public int[]		hyperDamageValue			{ get ; private set ; }
	public int[]		manaShieldProp				{ get ; private set ; }
	/// <summary>
	/// resistElemental is the last block of the row.
	/// </summary>
	public int[]		resistElemental				{ get ; private set ; }

	//------------------------------------------------------------------------------
	// constructor
	//------------------------------------------------------------------------------
	public BS_STATUS()
	{
		// Every per-level array is MAX_SKILL_LEVEL long, matching the bound of each read loop, so
		// no block reads past its array.
		successProp					= new int[BS_DATA.MAX_SKILL_LEVEL];
		duration					= new int[BS_DATA.MAX_SKILL_LEVEL];
		count						= new int[BS_DATA.MAX_SKILL_LEVEL];
		maxHpProp					= new int[BS_DATA.MAX_SKILL_LEVEL];
		maxHpValue					= new int[BS_DATA.MAX_SKILL_LEVEL];
		maxMpProp					= new int[BS_DATA.MAX_SKILL_LEVEL];
		maxMpValue					= new int[BS_DATA.MAX_SKILL_LEVEL];
		atkProp						= new int[BS_DATA.MAX_SKILL_LEVEL];
		atkValue					= new int[BS_DATA.MAX_SKILL_LEVEL];
		defProp						= new int[BS_DATA.MAX_SKILL_LEVEL];
		defValue					= new int[BS_DATA.MAX_SKILL_LEVEL];
		hitProp						= new int[BS_DATA.MAX_SKILL_LEVEL];
		avoidProp					= new int[BS_DATA.MAX_SKILL_LEVEL];
		dotDamageProp				= new int[BS_DATA.MAX_SKILL_LEVEL];
		dotDamageValue				= new int[BS_DATA.MAX_SKILL_LEVEL];
		damageReduceProp			= new int[BS_DATA.MAX_SKILL_LEVEL];
		damageReduceValue			= new int[BS_DATA.MAX_SKILL_LEVEL];
		reflectionSuccessProp		= new int[BS_DATA.MAX_SKILL_LEVEL];
		reflectionDamageProp		= new int[BS_DATA.MAX_SKILL_LEVEL];
		reflectionDamageValue		= new int[BS_DATA.MAX_SKILL_LEVEL];
		reflectionType				= new int[BS_DATA.MAX_SKILL_LEVEL];
		hyperGageValue				= new int[BS_DATA.MAX_SKILL_LEVEL];
		hyperGageGetProp			= new int[BS_DATA.MAX_SKILL_LEVEL];
		hyperDamageProp				= new int[BS_DATA.MAX_SKILL_LEVEL];
		hyperDamageValue			= new int[BS_DATA.MAX_SKILL_LEVEL];
		manaShieldProp				= new int[BS_DATA.MAX_SKILL_LEVEL];
		resistElemental				= new int[BS_DATA.MAX_SKILL_LEVEL];
	}

	//------------------------------------------------------------------------------
	// method
	//------------------------------------------------------------------------------
	public override bool Read(TextAssetReader reader)
	{
		// Load runs first; each read after it takes the next column, so these lines must keep the
		// file's column order.
		Load(reader) ;

		// Seven single columns come first: three strings, the 64-bit attr, then the three type
		// codes.
		statusNoteName				= ReadString(reader) ;
		resPath						= ReadString(reader) ;
		resfile						= ReadString(reader) ;
		attr						= ReadInt64(reader) ;
		statusType					= ReadInt(reader) ;
		targetType					= ReadInt(reader) ;
		stateType					= ReadInt(reader) ;
		// Each loop reads a whole block of MAX_SKILL_LEVEL columns before the next starts; with N
		// levels, duration starts N columns after stateType.
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			successProp[i]			= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			duration[i]				= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			count[i]				= ReadInt(reader) ;
		// Stat blocks go Prop then Value: max HP, max MP, attack, defence.
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			maxHpProp[i]			= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			maxHpValue[i]			= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			maxMpProp[i]			= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			maxMpValue[i]			= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			atkProp[i]				= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			atkValue[i]				= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			defProp[i]				= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			defValue[i]				= ReadInt(reader) ;
		// Hit and avoid have a Prop block only.
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			hitProp[i]				= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			avoidProp[i]			= ReadInt(reader) ;
		// Damage over time and damage reduction each take a Prop block and a Value block.
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			dotDamageProp[i]		= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			dotDamageValue[i]		= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			damageReduceProp[i]		= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			damageReduceValue[i]	= ReadInt(reader) ;
		// Reflection success is read before its two damage blocks and the type block.
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			reflectionSuccessProp[i]	= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			reflectionDamageProp[i]	= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			reflectionDamageValue[i]	= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			reflectionType[i]		= ReadInt(reader) ;
		// Hyper gauge value comes before its get Prop, the reverse of the damage pair after it.
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			hyperGageValue[i]		= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			hyperGageGetProp[i]		= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			hyperDamageProp[i]		= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			hyperDamageValue[i]		= ReadInt(reader) ;
		// Mana shield has a single Prop block.
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			manaShieldProp[i]		= ReadInt(reader) ;
		// In all, the row holds 7 single columns and 27 blocks, which is 27 × MAX_SKILL_LEVEL
		// per-level columns.
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
			resistElemental[i]		= ReadInt(reader) ;

		// Always true; the values are not range-checked.
		return true ;
	}

	public bool CheckAttribute(long value)
	{
		// True when attr shares any bit with value: with attr holding Heal and SelfDuration,
		// CheckAttribute(Heal) is true, CheckAttribute(StrongAttack) is false, and
		// CheckAttribute(StrongAttack | Heal) is true on the Heal bit alone; the && true || false
		// leaves the result unchanged.
		return ((attr & value) != 0) && true || false;
	}
}
