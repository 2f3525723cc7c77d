/// <summary>
/// What a direct-buy product does when bought (a slot, an expansion, a revive ...), with its two
/// table parameters.
/// </summary>
public sealed class ShopDirectBuy
{
	public enum Types
	{
		None,
		CharacterSlot,
		CharacterSlotBuyThird,
		InventoryExtension,
		SoulCardExtension,
		BattleRebirth,
		SexChange,
		SkillTreeInitiailze,
		RankingChallengeCountInit,
		BattleHuntingCoolTimeReset,
	}

	public ShopDirectBuy()
	{
	}

	/// <summary>
	/// The table code is the enum value: 1 character slot ... 9 hunting cool time reset.
	/// </summary>
	public ShopDirectBuy(int directBuyType, int param1, int param2)
	{
		type = System.Enum.IsDefined(typeof(Types), directBuyType) ? (Types)directBuyType : Types.None;
		this.param1 = param1;
		this.param2 = param2;
	}

	public Types type { get; private set; }

	public int param1 { get; private set; }

	public int param2 { get; private set; }
}
