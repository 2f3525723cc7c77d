/// <summary>
/// Skill presentation record (ResSkill.bytes): motions, camera prefabs, and mesh and sound effects
/// fired by motion events. Empty file names mean "none".
/// </summary>
public sealed class BS_RES_SKILL : BS_BASE_DATA
{
	/// <summary>
	/// Sets the length of all four mesh arrays and how many mesh effect groups Read takes.
	/// </summary>
	public const int MAX_MESH_EFFECT = 3;
	/// <summary>
	/// Same for the three sound arrays.
	/// </summary>
	public const int MAX_SOUND_EFFECT = 2;

	//------------------------------------------------------------------------------
	// variable & property
	//------------------------------------------------------------------------------
	public string		offensiveAnimation			{ get ; private set ; }
	public string		defensiveAnimation			{ get ; private set ; }
	/// <summary>
	/// The three camera file names follow one cameraPath, one each for PvE, PvP and boss battles.
	/// </summary>
	public string		cameraPath					{ get ; private set ; }
	public string		pveCameraFile				{ get ; private set ; }
	public string		pvpCameraFile				{ get ; private set ; }
	public string		bossCameraFile				{ get ; private set ; }
	public string		meshPath					{ get ; private set ; }
	/// <summary>
	/// Index i across meshEventName, meshTargetType, meshFile and meshPointName is one effect.
	/// </summary>
	public string[]		meshEventName				{ get ; private set ; }
	public int[]		meshTargetType				{ get ; private set ; }	// SkillTarget.Types
	public string[]		meshFile					{ get ; private set ; }
	public string[]		meshPointName				{ get ; private set ; }
	/// <summary>
	/// Likewise, index i across soundEventName, soundTargetType and soundID is one sound.
	/// </summary>
	public string[]		soundEventName				{ get ; private set ; }
	public int[]		soundTargetType				{ get ; private set ; }
	public string[]		soundID						{ get ; private set ; }

	//------------------------------------------------------------------------------
	// constructor
	//------------------------------------------------------------------------------
	public BS_RES_SKILL()
	{
		// Changing either constant shifts every later column, since the loops in Read use the same
		// constants.
		meshEventName				= new string[MAX_MESH_EFFECT];
		meshTargetType				= new int[MAX_MESH_EFFECT];
		meshFile					= new string[MAX_MESH_EFFECT];
		meshPointName				= new string[MAX_MESH_EFFECT];
		soundEventName				= new string[MAX_SOUND_EFFECT];
		soundTargetType				= new int[MAX_SOUND_EFFECT];
		soundID						= new string[MAX_SOUND_EFFECT];
	}

	//------------------------------------------------------------------------------
	// method
	//------------------------------------------------------------------------------
	public override bool Read(TextAssetReader reader)
	{
		// Load runs first; the reads then follow the file's columns in order.
		Load(reader) ;

		offensiveAnimation			= ReadString(reader) ;
		defensiveAnimation			= ReadString(reader) ;
		cameraPath					= ReadString(reader) ;
		pveCameraFile				= ReadString(reader) ;
		pvpCameraFile				= ReadString(reader) ;
		bossCameraFile				= ReadString(reader) ;
		meshPath					= ReadString(reader) ;
		// One effect after another: event, target, file, point.
		for (int i = 0; i < MAX_MESH_EFFECT; ++i)
		{
			meshEventName[i]		= ReadString(reader) ;
			meshTargetType[i]		= ReadInt(reader) ;
			meshFile[i]				= ReadString(reader) ;
			meshPointName[i]		= ReadString(reader) ;
		}
		// Sound groups take three columns each (event, target and ID) and come after all mesh
		// groups: 3 × 4 mesh columns, then 2 × 3 sound columns.
		for (int i = 0; i < MAX_SOUND_EFFECT; ++i)
		{
			soundEventName[i]		= ReadString(reader) ;
			soundTargetType[i]		= ReadInt(reader) ;
			soundID[i]				= ReadString(reader) ;
		}

		// Always true.
		return true ;
	}
}
