/// <summary>
/// What a direct-buy product does when bought (a slot, an expansion, a revive ...).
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
	public ShopDirectBuy(int directBuyType)
	{
		type = System.Enum.IsDefined(typeof(Types), directBuyType) ? (Types)directBuyType : Types.None;
	}

	public Types type { get; private set; }
}
