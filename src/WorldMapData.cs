using System.Collections.Generic;

/// <summary>
/// The world map built from WorldInfo, AreaInfo and SpotInfo: worlds, their areas and spots, and
/// which spots are open or cleared.
/// </summary>
public sealed class WorldMapData
{
	/// <summary>
	/// Table index of the tower world and of its one area.
	/// </summary>
	public const int SpatiotemporalTowerIndex = 900;

	private List<WorldData> worlds;

	private List<WorldData> Worlds
	{
		get
		{
			if (worlds == null)
				ReGerneraterWorldData();
			return worlds;
		}
	}

	public int DataCount { get { return Worlds.Count; } }

	/// <summary>
	/// Rebuilds every world from the tables, so all opening states start over: spots marked Open
	/// are New, the others Lock, until the server reports cleared spots.
	/// </summary>
	public void ReGerneraterWorldData()
	{
		worlds = new List<WorldData>();
		var spots = new Dictionary<int, SpotData>();
		DocumentTable table = MonoSingleton<Document>.Instant.Table;

		for (int w = 0; w < table.GetDataCount<BS_WORLD_INFO>(); w++)
		{
			BS_WORLD_INFO worldInfo = table.GetData<BS_WORLD_INFO>(w);
			var areas = new List<AreaData>();
			for (int a = 0; a < table.GetDataCount<BS_AREA_INFO>(); a++)
			{
				BS_AREA_INFO areaInfo = table.GetData<BS_AREA_INFO>(a);
				if (areaInfo.worldIndex != worldInfo.index)
					continue;

				var areaSpots = new List<SpotData>();
				foreach (int index in areaInfo.GetArrayInt(areaInfo.spotIndex))
				{
					BS_SPOT_INFO spotInfo = table.FindData<BS_SPOT_INFO>(index);
					if (spotInfo != null && !spots.ContainsKey(index))
					{
						var spot = new SpotData(spotInfo);
						spots.Add(index, spot);
						areaSpots.Add(spot);
					}
				}
				areas.Add(new AreaData(areaInfo, areaSpots));
			}
			worlds.Add(new WorldData(worldInfo, areas));
		}

		foreach (var spot in spots.Values)
		{
			foreach (int before in spot.Info.openSpotIndex)
			{
				SpotData opener;
				if (before != 0 && spots.TryGetValue(before, out opener))
					opener.OpenSpotIndex.Add(spot.TableIndex);
			}
		}
	}

	public WorldData GetWorldData(int i)
	{
		return (i >= 0 && i < Worlds.Count) ? Worlds[i] : null;
	}

	public WorldData FindWorldData(int tableIndex)
	{
		return Worlds.Find(world => world.TableIndex == tableIndex);
	}

	public WorldData GetTutorialWorldData()
	{
		return Worlds.Find(world => world.WorldType == WORLD_TYPE.TYPE_1);
	}

	public WorldData GetSpatiotemporalTowerData()
	{
		return FindWorldData(SpatiotemporalTowerIndex);
	}

	public SpotData FindSpotDataToTableIndex(int tableIndex)
	{
		int area = 0, world = 0;
		return FindSpot(tableIndex, ref area, ref world);
	}

	public bool GetCurrentSpotAreaWorld(int spotIndex, ref int areaIndex, ref int worldIndex)
	{
		return FindSpot(spotIndex, ref areaIndex, ref worldIndex) != null;
	}

	private SpotData FindSpot(int spotIndex, ref int areaIndex, ref int worldIndex)
	{
		foreach (var world in Worlds)
		{
			for (int a = 0; a < world.DataCount; a++)
			{
				SpotData spot = world.GetAreaData(a).FindSpotData(spotIndex);
				if (spot != null)
				{
					areaIndex = world.GetAreaData(a).TableIndex;
					worldIndex = world.TableIndex;
					return spot;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The spot after the latest one in its world (the next in its area, else the first of the
	/// next area), when it is open.
	/// </summary>
	public bool GetNextSpotAreaWorld(ref int spotIndex, ref int areaIndex, ref int worldIndex)
	{
		LatestPoint point = MonoSingleton<NetworkSession>.Instant.Data.LatestPoint;
		WorldData world = FindWorldData(point.worldIndex);
		if (world == null)
			return false;

		bool found = false;
		for (int a = 0; a < world.DataCount; a++)
		{
			AreaData area = world.GetAreaData(a);
			for (int s = 0; s < area.DataCount; s++)
			{
				SpotData spot = area.GetSpotData(s);
				if (found)
				{
					if (spot.OpenType == OpenData.OpenTypes.None || spot.OpenType == OpenData.OpenTypes.Lock)
						return false;
					spotIndex = spot.TableIndex;
					areaIndex = area.TableIndex;
					worldIndex = world.TableIndex;
					return true;
				}
				found = (area.TableIndex == point.AreaIndex && spot.TableIndex == point.spotIndex);
			}
		}
		return false;
	}

	public bool CheckNextSpotData()
	{
		int s = 0, a = 0, w = 0;
		return GetNextSpotAreaWorld(ref s, ref a, ref w);
	}

	/// <summary>
	/// Once after the server reports a cleared spot (NetworkData.OpenNextSpotIndex): names the
	/// spots that clearing it opened.
	/// </summary>
	public bool GetNextOpenSpotMessage(ref string message)
	{
		NetworkData data = MonoSingleton<NetworkSession>.Instant.Data;
		SpotData cleared = FindSpotDataToTableIndex(data.OpenNextSpotIndex);
		data.OpenNextSpotIndex = 0;
		if (cleared == null)
			return false;

		var names = new List<string>();
		foreach (int next in cleared.OpenSpotIndex)
		{
			SpotData spot = FindSpotDataToTableIndex(next);
			if (spot != null && spot.OpenType == OpenData.OpenTypes.New)
				names.Add(spot.MainTitle);
		}
		if (names.Count == 0)
			return false;

		message = string.Format(Localization.instance.Get("700000"), string.Join(", ", names.ToArray()));
		return true;
	}

	/// <summary>
	/// Whether the boss area of that order (0 = the first boss area of the map) has a cleared spot.
	/// </summary>
	public bool IsBossClear(int bossOrder)
	{
		foreach (var world in Worlds)
		{
			for (int a = 0; a < world.DataCount; a++)
			{
				AreaData area = world.GetAreaData(a);
				if (area.AreaType == AreaData.AreaTypes.Boss && bossOrder-- == 0)
					return area.GetClearSpotCount() > 0;
			}
		}
		return false;
	}
}
