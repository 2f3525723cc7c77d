/// <summary>
/// Element resistance step record (ElementResistStep.bytes): with equipElementCount pieces of one
/// element equipped, the resistance (permillage) against a connected and an unconnected element.
/// </summary>
public sealed class BS_ELEMENT_RESIST_STEP : BS_BASE_DATA
{
	public int			resistStep					{ get ; private set ; }
	public int			equipElementCount			{ get ; private set ; }
	public int			connect						{ get ; private set ; }
	public int			unconnect					{ get ; private set ; }

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;

		resistStep					= ReadInt(reader) ;
		equipElementCount			= ReadInt(reader) ;
		connect						= ReadInt(reader) ;
		unconnect					= ReadInt(reader) ;

		return true ;
	}
}
