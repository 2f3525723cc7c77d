/// <summary>
/// The choice of a growth stone gacha: the world whose stones are drawn.
/// </summary>
public sealed class ShopGrowthStoneGachaOption
{
	public enum WorldTypes
	{
		World_1,
		World_2,
		World_3,
		World_4,
		World_5,
		World_6,
		World_7,
		World_8,
		World_9,
	}

	public WorldTypes worldType { get; set; }
}
