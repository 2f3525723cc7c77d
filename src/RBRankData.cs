/// <summary>
/// One row of a ranking list (rs_rb_ranklist).
/// </summary>
public sealed class RBRankData
{
	public long charId;
	public int rank;
	public string nickname;
	public int classType;
	public int level;
	public int revengeid;
	public bool revenged;
	public long userSerial;
	public string country;
}
