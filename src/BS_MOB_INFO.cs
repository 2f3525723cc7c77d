/// <summary>
/// Monster record (MobInfo.bytes). Stats are formulas of the level (calc index into Formal plus
/// "//"-separated constants); skills are active/passive skill indexes, 0 for none; a phase skill
/// fires once health falls to its limit (permillage of full health).
/// </summary>
public sealed class BS_MOB_INFO : BS_BASE_DATA
{
	/// <summary>
	/// Sets the length of mobSkill and mobSkillProportion and how many skill pairs Read takes;
	/// changing it moves every later column.
	/// </summary>
	public const int MAX_MOB_SKILL = 3;
	/// <summary>
	/// Likewise sets the length of phaseLimit and phaseSkill and the number of phase pairs read.
	/// </summary>
	public const int MAX_MOB_PHASE = 2;

	//------------------------------------------------------------------------------
	// variable & property
	//------------------------------------------------------------------------------
	public string		mobNoteName					{ get ; private set ; }
	public int			mobNameLoc					{ get ; private set ; }
	public int			mobType						{ get ; private set ; }	// 1 normal, 2 elite, 3 boss, 4 raid
	public int			resMobIndex					{ get ; private set ; }
	/// <summary>
	/// Each stat is a calc index column followed by its value string, for HP, MP, attack and
	/// defence in that order.
	/// </summary>
	public int			mobHpCalc					{ get ; private set ; }
	public string		mobHpValue					{ get ; private set ; }
	public int			mobMpCalc					{ get ; private set ; }
	public string		mobMpValue					{ get ; private set ; }
	public int			mobAtkCalc					{ get ; private set ; }
	public string		mobAtkValue					{ get ; private set ; }
	public int			mobDefCalc					{ get ; private set ; }
	public string		mobDefValue					{ get ; private set ; }
	public int			mobResistance				{ get ; private set ; }
	public int			baseSkill					{ get ; private set ; }
	public int			baseCriSkill				{ get ; private set ; }
	public int			specialSkill				{ get ; private set ; }
	public int[]		mobSkill					{ get ; private set ; }
	/// <summary>
	/// mobSkillProportion[i] is the weight of mobSkill[i]; both arrays are filled in one loop so
	/// their indexes stay matched.
	/// </summary>
	public int[]		mobSkillProportion			{ get ; private set ; }
	public int			passiveSkill				{ get ; private set ; }
	public int			warningTurn					{ get ; private set ; }
	/// <summary>
	/// phaseLimit[i] goes with phaseSkill[i]; as a permillage, a limit of 500 means half of full
	/// health.
	/// </summary>
	public int[]		phaseLimit					{ get ; private set ; }
	public int[]		phaseSkill					{ get ; private set ; }
	public string		expValue					{ get ; private set ; }
	public string		dropGoldValue				{ get ; private set ; }

	//------------------------------------------------------------------------------
	// constructor
	//------------------------------------------------------------------------------
	public BS_MOB_INFO()
	{
		mobSkill					= new int[MAX_MOB_SKILL];
		mobSkillProportion			= new int[MAX_MOB_SKILL];
		phaseLimit					= new int[MAX_MOB_PHASE];
		phaseSkill					= new int[MAX_MOB_PHASE];
	}

	//------------------------------------------------------------------------------
	// method
	//------------------------------------------------------------------------------
	public override bool Read(TextAssetReader reader)
	{
		// Load runs first; the reads then follow the file's column order one by one.
		Load(reader) ;

		mobNoteName					= ReadString(reader) ;
		mobNameLoc					= ReadInt(reader) ;
		mobType						= ReadInt(reader) ;
		resMobIndex					= ReadInt(reader) ;
		mobHpCalc					= ReadInt(reader) ;
		mobHpValue					= ReadString(reader) ;
		mobMpCalc					= ReadInt(reader) ;
		mobMpValue					= ReadString(reader) ;
		mobAtkCalc					= ReadInt(reader) ;
		mobAtkValue					= ReadString(reader) ;
		mobDefCalc					= ReadInt(reader) ;
		mobDefValue					= ReadString(reader) ;
		mobResistance				= ReadInt(reader) ;
		baseSkill					= ReadInt(reader) ;
		baseCriSkill				= ReadInt(reader) ;
		// specialSkill is the last single skill column before the weighted pairs.
		specialSkill				= ReadInt(reader) ;
		// Pairs: skill index, then its weight in the pattern.
		for (int i = 0; i < MAX_MOB_SKILL; ++i)
		{
			mobSkill[i]				= ReadInt(reader) ;
			mobSkillProportion[i]	= ReadInt(reader) ;
		}
		passiveSkill				= ReadInt(reader) ;
		warningTurn					= ReadInt(reader) ;
		// Limit and skill alternate, as the skill pairs above do: limit 0, skill 0, limit 1, skill
		// 1.
		for (int i = 0; i < MAX_MOB_PHASE; ++i)
		{
			phaseLimit[i]			= ReadInt(reader) ;
			phaseSkill[i]			= ReadInt(reader) ;
		}
		// Experience and gold drop stay strings and are read as the last two columns.
		expValue					= ReadString(reader) ;
		dropGoldValue				= ReadString(reader) ;

		// Always true; the values are not checked.
		return true ;
	}
}
