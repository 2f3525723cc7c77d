/// <summary>
/// A level formula of AbilityCalculator (Formal.bytes), e.g. "A/3/V/1/B" = A * level + B.
/// AbilityCalculator reads rows 0..count-1 by index, so indexes run from 0 without gaps.
/// </summary>
public sealed class BS_FORMAL : BS_BASE_DATA
{
	public string				formal						{ get ; private set ; }

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		formal						= ReadString(reader) ;
		return true ;
	}
}
