/// <summary>
/// A win message a ranking player can pick (RankBattleMsg.bytes).
/// </summary>
public sealed class BS_RANK_BATTLE_MSG : BS_BASE_DATA
{
	public int					rankBattleMsgLoc			{ get ; private set ; }

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		rankBattleMsgLoc			= ReadInt(reader) ;
		return true ;
	}
}
