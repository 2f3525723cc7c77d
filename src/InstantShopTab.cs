/// <summary>
/// Shop tab values are set explicitly to 1, 3 and 4; no member has the value 2.
/// </summary>
public enum InstantShopTab
{
	INSTANTSHOP_TAB_DIA = 1,
	INSTANTSHOP_TAB_GOLD = 3,
	INSTANTSHOP_TAB_ITEM = 4
}
