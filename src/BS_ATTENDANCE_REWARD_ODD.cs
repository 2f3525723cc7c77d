/// <summary>
/// Attendance reward of one day in odd months (AttendenceRewardOdd.bytes); index is the day.
/// postIndex and itemCount are "a/b" lists read with GetArrayInt.
/// </summary>
public sealed class BS_ATTENDANCE_REWARD_ODD : BS_BASE_DATA
{
	public string				postIndex					{ get ; private set ; }	// PostInfo index list
	public string				itemCount					{ get ; private set ; }	// amount list
	public string				iconPath					{ get ; private set ; }
	public string				iconFile					{ get ; private set ; }

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		postIndex					= ReadString(reader) ;
		itemCount					= ReadString(reader) ;
		iconPath					= ReadString(reader) ;
		iconFile					= ReadString(reader) ;
		return true ;
	}
}
