/// <summary>
/// A costume (ResCharCostume.bytes): the group part index of each body part. An item model named
/// "#<index>" wears this row.
/// </summary>
public sealed class BS_RES_CHAR_COSTUME : BS_BASE_DATA
{
	public int					face						{ get ; private set ; }
	public int					hair						{ get ; private set ; }
	public int					shoulder					{ get ; private set ; }
	public int					body						{ get ; private set ; }
	public int					hand						{ get ; private set ; }
	public int					leg							{ get ; private set ; }
	public int					foot						{ get ; private set ; }
	public int					head						{ get ; private set ; }

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		face						= ReadInt(reader) ;
		hair						= ReadInt(reader) ;
		shoulder					= ReadInt(reader) ;
		body						= ReadInt(reader) ;
		hand						= ReadInt(reader) ;
		leg							= ReadInt(reader) ;
		foot						= ReadInt(reader) ;
		head						= ReadInt(reader) ;
		return true ;
	}
}
