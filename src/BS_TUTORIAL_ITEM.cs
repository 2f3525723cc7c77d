/// <summary>
/// Drops of one tutorial battle (TutorialItem.bytes), per job (Knight, Assassin, Wizard): an
/// "a/b" list of item or soul card indexes and the matching element index list.
/// </summary>
public sealed class BS_TUTORIAL_ITEM : BS_BASE_DATA
{
	public const int JOB_COUNT = 3;

	public string[]				itemIndex					{ get ; private set ; }
	public string[]				itemElement					{ get ; private set ; }

	public BS_TUTORIAL_ITEM()
	{
		itemIndex					= new string[JOB_COUNT];
		itemElement					= new string[JOB_COUNT];
	}

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		for (int i = 0; i < JOB_COUNT; ++i)
		{
			itemIndex[i]			= ReadString(reader) ;
			itemElement[i]			= ReadString(reader) ;
		}
		return true ;
	}
}
