/*
 * Assign splits the reward rows into participation rewards and rank rewards. Each lookup then
 * returns the first row of the matching list whose IsInRange accepts the type and value.
 */
using System.Collections.Generic;

/// <summary>
/// The weekly ranking rewards of RankBattleReward.bytes, filled by DocumentTable once loaded. A
/// lookup that finds no reward gives an empty item (index 0).
/// </summary>
public sealed class RankBattleRewardData : ScriptSingleton<RankBattleRewardData>
{
	private List<RankRewadItem> rankRewards = new List<RankRewadItem>();
	private List<RankRewadItem> joinRewards = new List<RankRewadItem>();

	public void Assign(DocumentTable table)
	{
		// Clearing first lets Assign run again after a reload without duplicating rows.
		rankRewards.Clear();
		joinRewards.Clear();
		for (int i = 0; i < table.GetDataCount<RankRewadItem>(); i++)
		{
			RankRewadItem item = table.GetData<RankRewadItem>(i);
			if (item.rewardType == RankRewadItem.Join)
				joinRewards.Add(item);
			else
				rankRewards.Add(item);
		}
	}

	public List<RankRewadItem> GetRankRewardData() { return rankRewards; }
	public List<RankRewadItem> GetJoinRewardData() { return joinRewards; }

	public RankRewadItem GetRankRewardDataByABS(int rank) { return Find(rankRewards, RankRewadItem.RankABS, rank); }
	public RankRewadItem GetRankRewardDataByREL(int rankRate) { return Find(rankRewards, RankRewadItem.RankREL, rankRate); }
	public RankRewadItem GetJoinRewardDataByCount(int joinCount) { return Find(joinRewards, RankRewadItem.Join, joinCount); }

	private static RankRewadItem Find(List<RankRewadItem> list, int type, int value)
	{
		// The empty fallback is a new object on each call, never null, so callers detect "no
		// match" by its contents.
		return list.Find(item => item.IsInRange(type, value)) ?? new RankRewadItem();
	}
}
