/// <summary>
/// A tutorial step (TutorialStep.bytes), see TutorialStep for the meaning of the types.
/// </summary>
public sealed class BS_TUTORIAL_STEP : BS_BASE_DATA
{
	public int					dataIndex					{ get ; private set ; }	// BS_TUTORIAL_DATA index
	public int					stepType					{ get ; private set ; }
	public int					actionType					{ get ; private set ; }
	public int					locationType				{ get ; private set ; }
	public int					messageLoc					{ get ; private set ; }	// 0 = no message
	public string				actionName					{ get ; private set ; }
	public string				targetName					{ get ; private set ; }	// "" = no target, "Screen" = the whole screen

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		dataIndex					= ReadInt(reader) ;
		stepType					= ReadInt(reader) ;
		actionType					= ReadInt(reader) ;
		locationType				= ReadInt(reader) ;
		messageLoc					= ReadInt(reader) ;
		actionName					= ReadString(reader) ;
		targetName					= ReadString(reader) ;
		return true ;
	}
}
