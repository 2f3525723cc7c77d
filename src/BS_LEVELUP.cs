/// <summary>
/// Per level values (Level.bytes; index = level): character experience to the next level,
/// energy, skill points, and for soul cards one column per growth type (type 1 first).
/// </summary>
public sealed class BS_LEVELUP : BS_BASE_DATA
{
	public const int PET_TYPE_COUNT = 3;

	public long					charLVupExp					{ get ; private set ; }
	public int					charLVEnegy					{ get ; private set ; }	// maximum energy
	public int					charSkillPoint				{ get ; private set ; }
	public long[]				petLVupExp					{ get ; private set ; }
	public int[]				petSellCost					{ get ; private set ; }
	public int[]				petLVupNeedGold				{ get ; private set ; }	// gold per growth stone

	public BS_LEVELUP()
	{
		petLVupExp					= new long[PET_TYPE_COUNT];
		petSellCost					= new int[PET_TYPE_COUNT];
		petLVupNeedGold				= new int[PET_TYPE_COUNT];
	}

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		charLVupExp					= ReadInt64(reader) ;
		charLVEnegy					= ReadInt(reader) ;
		charSkillPoint				= ReadInt(reader) ;
		for (int i = 0; i < PET_TYPE_COUNT; ++i)
			petLVupExp[i]			= ReadInt64(reader) ;
		for (int i = 0; i < PET_TYPE_COUNT; ++i)
			petSellCost[i]			= ReadInt(reader) ;
		for (int i = 0; i < PET_TYPE_COUNT; ++i)
			petLVupNeedGold[i]		= ReadInt(reader) ;
		return true ;
	}
}
