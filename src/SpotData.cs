using System.Collections.Generic;

/// <summary>
/// A spot of the world map (BS_SPOT_INFO) with its opening state.
/// </summary>
public sealed class SpotData
{
	public BS_SPOT_INFO Info { get; private set; }
	public OpenData.OpenTypes OpenType { get; set; }
	/// <summary>
	/// Spots that clearing this one opens: those naming it in their openSpotIndex.
	/// </summary>
	public List<int> OpenSpotIndex { get; private set; }
	public List<int> MonsterIndexList { get; private set; }
	public List<int> ElementIndexList { get; private set; }
	public SpotResource Resource { get; private set; }

	public SpotData(BS_SPOT_INFO info)
	{
		Info = info;
		// A spot marked Open is playable from the start; the others wait for a spot before them.
		OpenType = info.CheckAttribute(BS_SPOT_INFO.AttributeValues.Open) ? OpenData.OpenTypes.New : OpenData.OpenTypes.Lock;
		OpenSpotIndex = new List<int>();

		MonsterIndexList = new List<int>();
		BS_BATCH_MOB batch = MonoSingleton<Document>.Instant.Table.FindData<BS_BATCH_MOB>(info.batchNormalMobGroup);
		if (batch != null)
		{
			foreach (int monster in batch.batchMobGroup)
				if (monster != 0)
					MonsterIndexList.Add(monster);
		}

		ElementIndexList = new List<int>();
		foreach (int element in info.spotElementSet)
			if (element != 0)
				ElementIndexList.Add(element);

		Resource = new SpotResource(MonoSingleton<Document>.Instant.Table.FindData<BS_RES_SPOT>(info.resSpotIndex));
	}

	public int TableIndex { get { return Info.index; } }
	public string MainTitle { get { return Info.GetName(Info.spotNameLoc); } }
	public int Level { get { return Info.needCharLevel; } }
	public int Energy { get { return Info.useEnegy; } }
	public int ViewStep { get { return Info.spotViewStep; } }
	public int BattleMinCount { get { return Info.battleCount[0]; } }
	public int BattleMaxCount { get { return Info.battleCount[1]; } }
	public int MonsterMinLevel { get { return Info.batchMobLevel[0]; } }
	public int MonsterMaxLevel { get { return Info.batchMobLevel[1]; } }
	public int EliteMonsterIndex { get { return Info.batchClearMob; } }
	public int RewardCount { get { return Info.clearRewardCount; } }
	public bool IsMission { get { return Info.CheckAttribute(BS_SPOT_INFO.AttributeValues.Mission); } }
	public string IntroCinemaPath { get { return GetCinemaPath(Info.cineSpotStart); } }
	public string MeetCinemaPath { get { return GetCinemaPath(Info.cineClearmobMeet); } }
	public string OutroCinemaPath { get { return GetCinemaPath(Info.cineClearmobDead); } }

	/// <summary>
	/// Path of a CineInfo row, or null when the spot has no cinema there.
	/// </summary>
	private static string GetCinemaPath(int cinemaIndex)
	{
		BS_CINE_INFO cinema = MonoSingleton<Document>.Instant.Table.FindData<BS_CINE_INFO>(cinemaIndex);
		return (cinema != null) ? cinema.CombinePath(cinema.cinemaPath, cinema.cinemaFile, BS_DATA.FileTypes.Bytes) : null;
	}
}
