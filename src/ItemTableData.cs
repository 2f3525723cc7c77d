/// <summary>
/// ItemInfo rows the battle code names directly.
/// </summary>
public static class ItemTableData
{
	public enum PresetIndexes
	{
		HEALTH_POTION		= 80001,
		MANA_POTION			= 80002,
		PLUS_HEALTH_POTION	= 80004,
		PLUS_MANA_POTION	= 80005,
	}
}
