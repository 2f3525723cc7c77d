/// <summary>
/// Monster art record (ResMob.bytes): model prefab, a tint per element index (0xRRGGBB) and the
/// model scale per scene kind in permillage.
/// </summary>
public sealed class BS_RES_MOB : BS_BASE_DATA
{
	public string		modelPath					{ get ; private set ; }
	public string		modelFile					{ get ; private set ; }
	public int[]		color						{ get ; private set ; }
	public int			pveScale					{ get ; private set ; }
	public int			pvpScale					{ get ; private set ; }
	public int			bossScale					{ get ; private set ; }
	public int			cinemaScale					{ get ; private set ; }

	public BS_RES_MOB()
	{
		color						= new int[5];
	}

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;

		modelPath					= ReadString(reader) ;
		modelFile					= ReadString(reader) ;
		for (int i = 0; i < color.Length; ++i)
			color[i]				= ReadInt(reader) ;
		pveScale					= ReadInt(reader) ;
		pvpScale					= ReadInt(reader) ;
		bossScale					= ReadInt(reader) ;
		cinemaScale					= ReadInt(reader) ;

		return true ;
	}
}
