/// <summary>
/// A floor of the spatiotemporal tower (TowerSet.bytes; index = floor, from 1): its battle spot
/// and the post rewards of the normal and the gold (loop) room.
/// </summary>
public sealed class BS_TOWERSET : BS_BASE_DATA
{
	public int					spotIndex					{ get ; private set ; }
	public int[]				basePostIndex				{ get ; private set ; }
	public int[]				basePostCount				{ get ; private set ; }
	public int[]				loopPostIndex				{ get ; private set ; }
	public int[]				loopPostCount				{ get ; private set ; }

	public BS_TOWERSET()
	{
		basePostIndex				= new int[BS_DATA.MAX_TOWERSET_BASE_POST_COUNT];
		basePostCount				= new int[BS_DATA.MAX_TOWERSET_BASE_POST_COUNT];
		loopPostIndex				= new int[BS_DATA.MAX_TOWERSET_LOOP_POST_COUNT];
		loopPostCount				= new int[BS_DATA.MAX_TOWERSET_LOOP_POST_COUNT];
	}

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		spotIndex					= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_TOWERSET_BASE_POST_COUNT; ++i)
		{
			basePostIndex[i]		= ReadInt(reader) ;
			basePostCount[i]		= ReadInt(reader) ;
		}
		for (int i = 0; i < BS_DATA.MAX_TOWERSET_LOOP_POST_COUNT; ++i)
		{
			loopPostIndex[i]		= ReadInt(reader) ;
			loopPostCount[i]		= ReadInt(reader) ;
		}
		return true ;
	}
}
