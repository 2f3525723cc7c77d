using System.Collections.Generic;

/// <summary>
/// The products of the ShopItem table sold on this platform (Android), by tab and by index, and
/// the tab the shop opens on.
/// </summary>
public sealed class ShopCatalog
{
	/// <summary>
	/// The instant shop tab (1 to 4) the frame's shop button opens on: the item tab, where energy is sold.
	/// </summary>
	public enum ButtonMode
	{
		StarterPackage = 4,
	}

	private List<ShopItem> itemList;

	public ShopCategory StartingShopTab { get; set; }

	/// <summary>
	/// The products of a tab, in table order.
	/// </summary>
	public ShopItem[] GetShopItem(ShopCategory category)
	{
		return GetItems().FindAll(item => item.category == category).ToArray();
	}

	/// <summary>
	/// Null when no product has that index.
	/// </summary>
	public ShopItem GetShopItemByIndex(int index)
	{
		return GetItems().Find(item => item.index == index);
	}

	public void UpdateEventSalePayment(int index, int rate, int price0, int price1)
	{
		ShopItem item = GetShopItemByIndex(index);
		if (item != null)
		{
			item.UpdateEventSalePayment(rate, price0, price1);
		}
	}

	/// <summary>
	/// Read once from the table; a product marked for iOS only is left out.
	/// </summary>
	private List<ShopItem> GetItems()
	{
		if (itemList == null)
		{
			itemList = new List<ShopItem>();
			int count = MonoSingleton<Document>.Instant.Table.GetDataCount<BS_SHOP_ITEM_NEW>();
			for (int i = 0; i < count; ++i)
			{
				ShopItem item = new ShopItem(MonoSingleton<Document>.Instant.Table.GetData<BS_SHOP_ITEM_NEW>(i));
				if (item.isAndroid || !item.isIOS)
					itemList.Add(item);
			}
		}
		return itemList;
	}
}
