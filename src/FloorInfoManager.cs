using System.Collections.Generic;

/// <summary>
/// The floors of the spatiotemporal tower in TowerSet table order (floor 1 first).
/// </summary>
public sealed class FloorInfoManager
{
	private static FloorInfoManager instance;

	public static FloorInfoManager Instance
	{
		get
		{
			if (instance == null)
				instance = new FloorInfoManager();
			return instance;
		}
	}

	public List<FloorInfo> floorInfos { get; private set; }

	private FloorInfoManager()
	{
		floorInfos = new List<FloorInfo>();
		DocumentTable table = MonoSingleton<Document>.Instant.Table;
		for (int i = 0; i < table.GetDataCount<BS_TOWERSET>(); i++)
			floorInfos.Add(new FloorInfo(table.GetData<BS_TOWERSET>(i)));
	}

	/// <summary>
	/// The floor at that 0-based position, or null.
	/// </summary>
	public FloorInfo FindFloor(int arrayIndex)
	{
		return (arrayIndex >= 0 && arrayIndex < floorInfos.Count) ? floorInfos[arrayIndex] : null;
	}

	/// <summary>
	/// Position of the floor with that number, or -1.
	/// </summary>
	public int FindFloorKeyIndex(int floor)
	{
		return floorInfos.FindIndex(info => info.Index == floor);
	}
}
