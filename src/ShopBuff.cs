/// <summary>
/// A timed boost a shop product grants: its kind and size.
/// </summary>
public sealed class ShopBuff
{
	public enum Types
	{
		SpeedUp,
		GoldUp,
		ExpUp,
	}

	public ShopBuff(Types type, int percentage)
	{
		this.type = type;
		this.percentage = percentage;
	}

	public Types type { get; private set; }

	/// <summary>
	/// The boost in percent, e.g. 50 for half again as much gold.
	/// </summary>
	public int percentage { get; private set; }

	/// <summary>
	/// Buff codes of the table and the server: 1 speed, 2 gold, 3 experience; others give SpeedUp.
	/// </summary>
	public static Types GetTypes(int index)
	{
		switch (index)
		{
			case 2:		return Types.GoldUp;
			case 3:		return Types.ExpUp;
			default:	return Types.SpeedUp;
		}
	}
}
