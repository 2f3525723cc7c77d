/*
 * Wraps one area row and its spot list, and derives area-wide values from the spots on every call:
 * the monster level range, the clear count and an open state.
 */
using System.Collections.Generic;

/// <summary>
/// An area of a world (BS_AREA_INFO) and its spots in play order.
/// </summary>
public sealed class AreaData
{
	public enum AreaTypes
	{
		Dungeon = 1,
		Tower	= 2,
		Boss	= 3,
	}

	private List<SpotData> spots;

	private BS_AREA_INFO info;

	public AreaData(BS_AREA_INFO info, List<SpotData> spots)
	{
		this.info = info;
		this.spots = spots;
	}

	public int TableIndex { get { return info.index; } }
	public string MainTitle { get { return info.GetName(info.areaNameLoc); } }
	public AreaTypes AreaType { get { return (AreaTypes)info.areaType; } }
	public int DataCount { get { return spots.Count; } }

	public int MonsterMinLevel
	{
		get
		{
			// Starts at int.MaxValue so any spot lowers it: spot minimums 7 and 4 give 4.
			int level = int.MaxValue;
			foreach (var spot in spots)
				level = System.Math.Min(level, spot.MonsterMinLevel);
			// An empty area reports 0, never the start value.
			return (spots.Count > 0) ? level : 0;
		}
	}

	public int MonsterMaxLevel
	{
		get
		{
			// Starting at 0 also makes an empty area report 0.
			int level = 0;
			foreach (var spot in spots)
				level = System.Math.Max(level, spot.MonsterMaxLevel);
			return level;
		}
	}

	public SpotData GetSpotData(int i)
	{
		return (i >= 0 && i < spots.Count) ? spots[i] : null;
	}

	public SpotData FindSpotData(int tableIndex)
	{
		return spots.Find(spot => spot.TableIndex == tableIndex);
	}

	public int GetClearSpotCount()
	{
		return spots.FindAll(spot => spot.OpenType == OpenData.OpenTypes.Clear).Count;
	}

	/// <summary>
	/// Clear when every spot is cleared, New when some spot is open or cleared, else None.
	/// </summary>
	public OpenData.OpenTypes GetOpenTypes()
	{
		// The Count check stops an empty area from counting as cleared through 0 == 0.
		if (spots.Count > 0 && GetClearSpotCount() == spots.Count)
			return OpenData.OpenTypes.Clear;
		// Playing counts too: spots Clear, Clear, Playing give 2 of 3 cleared, so the result is
		// New.
		if (spots.Exists(spot => spot.OpenType == OpenData.OpenTypes.New || spot.OpenType == OpenData.OpenTypes.Playing || spot.OpenType == OpenData.OpenTypes.Clear))
			return OpenData.OpenTypes.New;
		return OpenData.OpenTypes.None;
	}
}
