/// <summary>
/// Two card upgrade kinds, item or monster, with CU_ITEM as zero.
/// </summary>
public enum CardUpgradeType
{
	CU_ITEM,
	CU_MONSTER
}
