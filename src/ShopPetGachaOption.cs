/// <summary>
/// The choices of a soul card choice gacha: role and element.
/// </summary>
public sealed class ShopPetGachaOption
{
	public enum RoleTypes
	{
		None,
		TankerAndSupporter,
		DealerAndHealer,
	}

	public RoleTypes roleType { get; set; }

	public ElementTypes elementType { get; set; }
}
