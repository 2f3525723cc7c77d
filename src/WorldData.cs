using System.Collections.Generic;

/// <summary>
/// A world of the world map (BS_WORLD_INFO) and its areas in table order.
/// </summary>
public sealed class WorldData
{
	private List<AreaData> areas;

	private BS_WORLD_INFO info;

	public WorldData(BS_WORLD_INFO info, List<AreaData> areas)
	{
		this.info = info;
		this.areas = areas;
	}

	public int TableIndex { get { return info.index; } }
	public string MainTitle { get { return info.GetName(info.worldNameLoc); } }
	public WORLD_TYPE WorldType { get { return (WORLD_TYPE)info.worldType; } }
	public int DataCount { get { return areas.Count; } }

	public AreaData GetAreaData(int i)
	{
		return (i >= 0 && i < areas.Count) ? areas[i] : null;
	}

	public AreaData FindAreaData(int tableIndex)
	{
		return areas.Find(area => area.TableIndex == tableIndex);
	}

	public int GetAllSpotCount()
	{
		int count = 0;
		foreach (var area in areas)
			count += area.DataCount;
		return count;
	}

	public int GetClearSpotCount()
	{
		int count = 0;
		foreach (var area in areas)
			count += area.GetClearSpotCount();
		return count;
	}

	/// <summary>
	/// Clear when every area is cleared, None when no area is open, else New.
	/// </summary>
	public OpenData.OpenTypes GetOpenTypes()
	{
		if (areas.Count > 0 && areas.TrueForAll(area => area.GetOpenTypes() == OpenData.OpenTypes.Clear))
			return OpenData.OpenTypes.Clear;
		if (areas.Exists(area => area.GetOpenTypes() != OpenData.OpenTypes.None))
			return OpenData.OpenTypes.New;
		return OpenData.OpenTypes.None;
	}
}
