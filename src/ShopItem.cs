/*
 * Builds a shop product from its table row. The row constructor first runs the blank one through
 * this(), so the lists and the direct-buy effect already exist. It then copies the texts, tab and
 * attribute flags, and turns the paired payment-type and cost columns into price lists. It also
 * turns the "//"-separated buff columns into buffs. The row's payment types are kept so that
 * UpdateEventSalePayment can later rebuild the event prices in the same currencies with amounts
 * sent by the server.
 */
using System.Collections.Generic;

/// <summary>
/// A shop product, read from its ShopItem row (BS_SHOP_ITEM_NEW): texts, tab and order, prices,
/// the kind flags of the row's attributes, granted buffs and the direct-buy effect.
/// </summary>
public sealed class ShopItem
{
	/// <summary>
	/// A blank product (index 0), which callers read as "not found".
	/// </summary>
	public ShopItem()
	{
		normalPaymentList = new List<ShopPayment>();
		eventPaymentList = new List<ShopPayment>();
		buffList = new List<ShopBuff>();
		isoList = new List<string>();
		directBuy = new ShopDirectBuy();
	}

	public ShopItem(BS_SHOP_ITEM_NEW data) : this()
	{
		index = data.index;
		name = data.GetName(data.shopLoc);
		description = data.GetName(data.shopDescLoc);
		amountDescription = data.GetName(data.shopAmountDescLoc);
		useDescription = data.GetName(data.shopUseDescLoc);
		category = (ShopCategory)data.tabIndex;
		orderIndex = data.tabOrder;
		// When CombinePath yields null, the icon path becomes an empty string instead.
		iconPath = data.CombinePath(data.iconPath, data.iconFile, BS_DATA.FileTypes.Image) ?? string.Empty;
		bgFileName = data.bgFile;
		isPeriod = data.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.Period);
		isDirectGacha = data.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.DirectGacha);
		isChoiceGacha = data.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.ChoiceGacha);
		isEquipmentGacha = data.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.EquipmentGacha);
		isSoulCardGacha = data.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.SoulCardGacha);
		isSexChange = data.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.SexChange);
		isBuffItem = data.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.BuffItem);
		isGrowthStone = data.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.GrowthStone);
		isNotBuffTimer = data.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.NotCreateBuffTimer);
		isARPUItem = data.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.ARPUItem);
		isInAppGoods = data.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.InAppGoods);
		isAndroid = data.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.Android);
		isIOS = data.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.iOS);
		// isoList was created by the blank constructor, so the row's entries are appended to an
		// empty list.
		isoList.AddRange(data.isoList);
		// Kept only for UpdateEventSalePayment, which reuses these codes as the currencies of a
		// server sale.
		paymentTypes = data.paymentType;
		// A payment type of 0 is an unused column, so a product has one or two prices.
		for (int i = 0; i < BS_DATA.MAX_SHOP_PAYMENT_TYPE; ++i)
		{
			if (data.paymentType[i] != 0)
				normalPaymentList.Add(new ShopPayment(ShopPayment.GetTypes(data.paymentType[i]), data.useCost[i]));
		}
		eventPercentage = data.eventSalePercent;
		// Event prices are read the same way as the normal ones, so an event type of 0 leaves that
		// column out.
		for (int i = 0; i < BS_DATA.MAX_SHOP_PAYMENT_TYPE; ++i)
		{
			if (data.eventSalePaymentType[i] != 0)
				eventPaymentList.Add(new ShopPayment(ShopPayment.GetTypes(data.eventSalePaymentType[i]), data.eventSaleUseCost[i]));
		}
		// Buff columns are "//"-separated lists, one entry per buff: type code, percentage.
		string[] buffTypes = Split(data.buyBuffType);
		string[] buffValues = Split(data.buyBuffValue);
		// The count of buffs follows the type column. If types are "1//2" and values are "50", two
		// buffs are added, with percentages 50 and 0.
		for (int i = 0; i < buffTypes.Length; ++i)
		{
			buffList.Add(new ShopBuff(ShopBuff.GetTypes(ToInt(buffTypes, i)), ToInt(buffValues, i)));
		}
		directBuy = new ShopDirectBuy(data.directBuyType);
	}

	public int					index				{ get; private set; }
	public string				name				{ get; private set; }
	public string				description			{ get; private set; }
	public string				amountDescription	{ get; private set; }
	public string				useDescription		{ get; private set; }
	public ShopCategory			category			{ get; private set; }
	public int					orderIndex			{ get; private set; }
	public string				iconPath			{ get; private set; }
	public string				bgFileName			{ get; private set; }
	public bool					isPeriod			{ get; private set; }
	public bool					isDirectGacha		{ get; private set; }
	public bool					isChoiceGacha		{ get; private set; }
	public bool					isEquipmentGacha	{ get; private set; }
	public bool					isSoulCardGacha		{ get; private set; }
	public bool					isSexChange			{ get; private set; }
	public bool					isBuffItem			{ get; private set; }
	public bool					isGrowthStone		{ get; private set; }
	public bool					isNotBuffTimer		{ get; private set; }
	public bool					isARPUItem			{ get; private set; }
	public bool					isInAppGoods		{ get; private set; }
	public bool					isAndroid			{ get; private set; }
	public bool					isIOS				{ get; private set; }
	public List<string>			isoList				{ get; private set; }
	public List<ShopPayment>	normalPaymentList	{ get; private set; }
	public List<ShopPayment>	eventPaymentList	{ get; private set; }
	public int					eventPercentage		{ get; private set; }
	public List<ShopBuff>		buffList			{ get; private set; }
	public ShopDirectBuy		directBuy			{ get; private set; }

	private int[] paymentTypes;

	/// <summary>
	/// A sale the server announced: rate is the share of the price still paid (80 = 20% off), the
	/// two prices replace the event prices in the currencies of the normal prices.
	/// </summary>
	public void UpdateEventSalePayment(int rate, int price0, int price1)
	{
		// The percentage shown is the discount. For example, a rate of 80 stores 20.
		eventPercentage = 100 - rate;
		eventPaymentList.Clear();
		int[] prices = { price0, price1 };
		// The loop is bounded by both arrays, so at most two prices are made. If the types are {3,
		// 0} and the prices are 500 and 300, one Diamond price of 500 results.
		for (int i = 0; i < paymentTypes.Length && i < prices.Length; ++i)
		{
			if (paymentTypes[i] != 0)
				eventPaymentList.Add(new ShopPayment(ShopPayment.GetTypes(paymentTypes[i]), prices[i]));
		}
	}

	private static string[] Split(string text)
	{
		// Null or empty text gives no entries. RemoveEmptyEntries drops the blanks, so "1////2"
		// splits into "1" and "2".
		return string.IsNullOrEmpty(text) ? new string[0] : text.Split(new string[] { "//" }, System.StringSplitOptions.RemoveEmptyEntries);
	}

	private static int ToInt(string[] values, int i)
	{
		int value;
		// A missing position or a non-numeric entry reads as 0, which keeps a short value column
		// from throwing.
		return (i < values.Length && int.TryParse(values[i], out value)) ? value : 0;
	}
}
