/// <summary>
/// Soul card record (PetCard.bytes). mobIndex names the monster (MobInfo row) the card summons;
/// its stats and skills come from there, scaled by the card's level.
/// </summary>
public sealed class BS_PET_CARD : BS_BASE_DATA
{
	//------------------------------------------------------------------------------
	// variable & property
	//------------------------------------------------------------------------------
	public string		petNoteName					{ get ; private set ; }
	public int			mobIndex					{ get ; private set ; }
	public int			resPetcard					{ get ; private set ; }
	public int			petClassType				{ get ; private set ; }	// 1 tanker, 2 dealer, 3 supporter, 4 healer
	public int			petGrade					{ get ; private set ; }
	public int			cardFrame					{ get ; private set ; }
	public int			cardExp						{ get ; private set ; }	// experience given when used as material
	public int			petStartLevel				{ get ; private set ; }
	public int			petMaxLevel					{ get ; private set ; }
	public int			petLevelupTypeExp			{ get ; private set ; }
	public int			petLevelupTypeGold			{ get ; private set ; }
	public int			sellCost					{ get ; private set ; }
	public int			combineIndex				{ get ; private set ; }	// synthesis group: max-level cards of one group combine; 0 none

	//------------------------------------------------------------------------------
	// method
	//------------------------------------------------------------------------------
	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;

		petNoteName					= ReadString(reader) ;
		mobIndex					= ReadInt(reader) ;
		resPetcard					= ReadInt(reader) ;
		petClassType				= ReadInt(reader) ;
		petGrade					= ReadInt(reader) ;
		cardFrame					= ReadInt(reader) ;
		cardExp						= ReadInt(reader) ;
		petStartLevel				= ReadInt(reader) ;
		petMaxLevel					= ReadInt(reader) ;
		petLevelupTypeExp			= ReadInt(reader) ;
		petLevelupTypeGold			= ReadInt(reader) ;
		sellCost					= ReadInt(reader) ;
		combineIndex				= ReadInt(reader) ;

		return true ;
	}
}
