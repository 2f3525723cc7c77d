using System.Collections.Generic;

/// <summary>
/// Finds what a choice gacha costs for the options a player picked (ChoiceGachaCase rows).
/// </summary>
public sealed class ShopChoiceGacha
{
	public ShopGachaItem GetGachaItem(ShopEquipmentGachaOption option)
	{
		return Find(BS_CHOICE_GACHA_CASE.EQUIPMENT_GACHA, (int)option.jobType, ElementData.GetElementIndex(option.elementType));
	}

	public ShopGachaItem GetGachaItem(ShopPetGachaOption option)
	{
		return Find(BS_CHOICE_GACHA_CASE.SOUL_CARD_GACHA, (int)option.roleType, ElementData.GetElementIndex(option.elementType));
	}

	/// <summary>
	/// Growth stones have no element; the world is 1-based in the table.
	/// </summary>
	public ShopGachaItem GetGachaItem(ShopGrowthStoneGachaOption option)
	{
		return Find(BS_CHOICE_GACHA_CASE.GROWTH_STONE_GACHA, (int)option.worldType + 1, 0);
	}

	/// <summary>
	/// Null when no row has these options. Unused payment columns (type 0) are left out.
	/// </summary>
	private ShopGachaItem Find(int gachaType, int option, int elementIndex)
	{
		for (int i = 0; i < MonoSingleton<Document>.Instant.Table.GetDataCount<BS_CHOICE_GACHA_CASE>(); ++i)
		{
			BS_CHOICE_GACHA_CASE data = MonoSingleton<Document>.Instant.Table.GetData<BS_CHOICE_GACHA_CASE>(i);
			if (data.gachaType == gachaType && data.option == option && data.elementIndex == elementIndex)
			{
				List<ShopPayment> paymentList = new List<ShopPayment>();
				for (int j = 0; j < data.paymentType.Length; ++j)
				{
					if (data.paymentType[j] != 0)
						paymentList.Add(new ShopPayment(ShopPayment.GetTypes(data.paymentType[j]), data.useCost[j]));
				}
				return new ShopGachaItem(data.index, paymentList);
			}
		}
		return null;
	}
}
