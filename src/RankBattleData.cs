using System.Collections.Generic;

/// <summary>
/// Ranking battle state: the lists by the server's list type (0 top, 1 friends, 2 revenge,
/// 3 around the player), challenges left, the weekly result and the revenge in progress.
/// </summary>
public sealed class RankBattleData
{
	private Dictionary<int, List<RBRankData>> lists = new Dictionary<int, List<RBRankData>>();

	public int RankBattleChallengeCount { get; set; }
	public int RankBattleRevengeID { get; set; }
	public long lastBattlePartner { get; set; }
	public bool weekresultgot { get; private set; }
	public rs_rb_weekresult weekresult { get; private set; }

	/// <summary>
	/// A list replaces the one of its type.
	/// </summary>
	public void OnRankList(rs_rb_ranklist packet)
	{
		var list = new List<RBRankData>();
		for (int i = 0; i < packet.charids.Count; i++)
		{
			var data = new RBRankData();
			data.charId = packet.charids[i];
			data.rank = packet.ranks[i];
			data.nickname = packet.nicknames[i];
			data.classType = packet.classtypes[i];
			data.level = packet.levels[i];
			data.revengeid = packet.revengeids[i];
			data.revenged = packet.revenged[i] != 0;
			data.userSerial = packet.userSerial[i];
			data.country = (i < packet.countries.Count) ? packet.countries[i] : string.Empty;
			list.Add(data);
		}
		lists[packet.listtype] = list;
	}

	public List<RBRankData> GetListData(int listType)
	{
		List<RBRankData> list;
		return lists.TryGetValue(listType, out list) ? list : new List<RBRankData>();
	}

	public int GetCount(int listType)
	{
		return GetListData(listType).Count;
	}

	public void OnWeekResult(rs_rb_weekresult packet)
	{
		weekresult = packet;
		weekresultgot = true;
	}

	/// <summary>
	/// The reward was taken: the result no longer shows (round 0 means none).
	/// </summary>
	public void ConfirmWeekResult()
	{
		if (weekresult != null)
			weekresult.roundid = 0;
	}
}
