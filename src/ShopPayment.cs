/// <summary>
/// One price of a shop product: the currency and the amount.
/// </summary>
public sealed class ShopPayment
{
	public enum Types
	{
		None,
		Gold,
		Ruby,
		Diamond,
		Cash,
		Friendship,
	}

	public ShopPayment(Types type, int cost)
	{
		this.type = type;
		this.cost = cost;
	}

	public Types type { get; private set; }

	public int cost { get; private set; }

	/// <summary>
	/// Table currency codes: 1 gold, 2 ruby, 3 diamond, 4 cash (real money), 5 friendship points;
	/// anything else is None.
	/// </summary>
	public static Types GetTypes(int index)
	{
		switch (index)
		{
			case 1:		return Types.Gold;
			case 2:		return Types.Ruby;
			case 3:		return Types.Diamond;
			case 4:		return Types.Cash;
			case 5:		return Types.Friendship;
			default:	return Types.None;
		}
	}
}
