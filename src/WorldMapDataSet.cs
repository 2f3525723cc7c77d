using UnityEngine;

/// <summary>
/// Table index of the world, area or spot a world map list button stands for.
/// </summary>
public class WorldMapDataSet : MonoBehaviour
{
	public int TableIndex { get; private set; }

	public void SetTableIndex(int tableIndex)
	{
		TableIndex = tableIndex;
	}
}
