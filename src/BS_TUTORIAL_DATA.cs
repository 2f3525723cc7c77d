/// <summary>
/// A tutorial entry (TutorialData.bytes): the scene it runs in and its spot; its steps are the
/// TutorialStep rows naming this index, in table order.
/// </summary>
public sealed class BS_TUTORIAL_DATA : BS_BASE_DATA
{
	public string				sceneName					{ get ; private set ; }
	public int					spotIndex					{ get ; private set ; }

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		sceneName					= ReadString(reader) ;
		spotIndex					= ReadInt(reader) ;
		return true ;
	}
}
