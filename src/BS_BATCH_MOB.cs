/// <summary>
/// Monster group record (BatchMob.bytes): the MobInfo rows a spot's battle draws from; 0 ends the
/// list.
/// </summary>
public sealed class BS_BATCH_MOB : BS_BASE_DATA
{
	public const int MAX_BATCH_MOB = 5;

	public int[]		batchMobGroup				{ get ; private set ; }

	public BS_BATCH_MOB()
	{
		batchMobGroup				= new int[MAX_BATCH_MOB];
	}

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;

		for (int i = 0; i < MAX_BATCH_MOB; ++i)
			batchMobGroup[i]		= ReadInt(reader) ;

		return true ;
	}
}
