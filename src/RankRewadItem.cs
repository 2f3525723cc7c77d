/// <summary>
/// A weekly ranking reward (RankBattleReward.bytes): for a rank range (rewardType 1), a rank
/// rate range in tenths of a percent (2), or a count of battles joined (3); the rewards are post
/// rows ("a/b").
/// </summary>
public sealed class RankRewadItem : BS_BASE_DATA
{
	public const int RankABS = 1;
	public const int RankREL = 2;
	public const int Join = 3;

	public int					rewardType					{ get ; private set ; }
	public int					rangeMin					{ get ; private set ; }
	public int					rangeMax					{ get ; private set ; }
	public int					rankNameLoc					{ get ; private set ; }
	public int					rankRewardNameLoc			{ get ; private set ; }
	public int[]				postIndex					{ get ; private set ; }

	public RankRewadItem()
	{
		postIndex					= new int[0];
	}

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		rewardType					= ReadInt(reader) ;
		rangeMin					= ReadInt(reader) ;
		rangeMax					= ReadInt(reader) ;
		rankNameLoc					= ReadInt(reader) ;
		rankRewardNameLoc			= ReadInt(reader) ;
		postIndex					= GetArrayInt(ReadString(reader)) ;
		return true ;
	}

	public string rankName { get { return GetName(rankNameLoc); } }
	public string rankRewardName { get { return GetName(rankRewardNameLoc); } }

	public bool IsInRange(int type, int value)
	{
		return rewardType == type && rangeMin <= value && value <= rangeMax;
	}

	/// <summary>
	/// Icon of the i-th reward's item, or null.
	/// </summary>
	public string GetIconPath(int i)
	{
		if (i < 0 || i >= postIndex.Length)
			return null;
		DocumentTable table = MonoSingleton<Document>.Instant.Table;
		BS_POST_INFO post = table.FindData<BS_POST_INFO>(postIndex[i]);
		BS_ITEM_INFO item = (post != null) ? table.FindData<BS_ITEM_INFO>(post.attachmentItemIndex) : null;
		BS_RES_ITEM res = (item != null) ? table.FindData<BS_RES_ITEM>(item.resItemIndex) : null;
		return (res != null) ? res.CombinePath(res.iconWomanPath, res.iconWoman, BS_DATA.FileTypes.Image) : null;
	}
}
