using System.Collections.Generic;

/// <summary>
/// The shop product a choice gacha buys for the chosen options, and its prices.
/// </summary>
public sealed class ShopGachaItem
{
	public ShopGachaItem(int index, List<ShopPayment> paymentList)
	{
		this.index = index;
		this.paymentList = paymentList;
	}

	public int index { get; private set; }

	public List<ShopPayment> paymentList { get; private set; }
}
