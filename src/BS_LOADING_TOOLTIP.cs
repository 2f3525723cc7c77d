/// <summary>
/// A loading screen tip (LoadingTooltip.bytes); attr tells on which loading screens it shows.
/// </summary>
public sealed class BS_LOADING_TOOLTIP : BS_BASE_DATA
{
	public static class AttributeValues
	{
		public static readonly long Init					= (1 << 1);		// 게임 시작
		public static readonly long Battle					= (1 << 2);		// 전투
		public static readonly long WorldMap				= (1 << 3);		// 월드맵
		public static readonly long Tutorial				= (1 << 4);		// 튜토리얼
	};

	public long					attr						{ get ; private set ; }
	public int					loadingTooltipLoc			{ get ; private set ; }

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		attr						= ReadInt64(reader) ;
		loadingTooltipLoc			= ReadInt(reader) ;
		return true ;
	}

	public bool CheckAttribute(long value)
	{
		return (attr & value) != 0;
	}
}
