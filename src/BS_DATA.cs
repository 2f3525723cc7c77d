/// <summary>
/// Fixed column counts of the table records and the kinds of files their paths name.
/// </summary>
public static class BS_DATA
{
	/// <summary>
	/// CombinePath adds the extension that GetExtension gives a kind when the file name has none,
	/// so ("ICON", "A", Image) becomes "ICON/A.png".
	/// </summary>
	public enum FileTypes
	{
		Image,
		Wave,
		LightMap,
		Prefab,
		Bytes,
	}

	/// <summary>
	/// Each Read loop takes exactly this many ints per row, so changing it shifts every later
	/// column of CharCreate and CharCreateDummy rows.
	/// </summary>
	public const int MAX_ITEM_EQUIP_SLOT				= 10;	// ItemEquipmentData.PartsTypes 1..10
	public const int MAX_ITEM_STATS						= 4;	// attack, defence, health, mana
	public const int MAX_ITEM_LEVELUP_STATS				= 9;	// levels 2..10
	public const int MAX_ITEM_LEVEL_INNER_BG			= 10;
	public const int MAX_ITEM_COLLECTION_COLUM_DATA		= 5;
	public const int MAX_LINKED_STATUS					= 3;
	public const int MAX_OPEN_SPOT_INDEX				= 2;
	public const int MAX_REQ_SKILL_INFO					= 3;
	public const int MAX_SHOP_ITEM_GROUP				= 5;
	/// <summary>
	/// Sizes both paymentType and useCost of a choice gacha row, read one after the other.
	/// </summary>
	public const int MAX_SHOP_PAYMENT_TYPE				= 2;
	public const int MAX_SKILL_LEVEL					= 10;
	public const int MAX_STATUS_TARGET_TYPE				= 2;
	public const int MAX_TOWERSET_BASE_POST_COUNT		= 5;
	public const int MAX_TOWERSET_LOOP_POST_COUNT		= 3;

	public static string GetExtension(FileTypes type)
	{
		switch (type)
		{
			case FileTypes.Image:		return ".png";
			case FileTypes.Wave:		return ".wav";
			case FileTypes.LightMap:	return ".exr";
			case FileTypes.Prefab:		return Configuration.PrefabFileExtension;
			// Bytes, and any value not named above, fall here.
			default:					return ".bytes";
		}
	}
}
