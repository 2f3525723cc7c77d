/// <summary>
/// ShopItem rows the code names directly.
/// </summary>
public static class ShopTableData
{
	public enum ShopIndexes
	{
		BUY_BATTLE_REBIRTH	= 10002,
	}
}
