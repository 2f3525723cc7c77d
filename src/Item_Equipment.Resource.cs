/// <summary>
/// Display data for an equipment item in two sets, one per avatar sex, each holding model, icon and
/// card paths, a scale, a hair flag and a tint color, plus background indexes per level. It is
/// built from a resource table row and an element type, or copied from another resource.
/// </summary>
public struct ItemEquipmentResource
{
	//--------------------------------------------------------------------------------------------//
	// property
	//--------------------------------------------------------------------------------------------//
	public string		manModelPath;
	public string		manIconPath;
	public string		manCardPath;
	public int			manScale;
	public bool			manWithHair;
	public UnityEngine.Color	manColor;

	public string		womanModelPath;
	public string		womanIconPath;
	public string		womanCardPath;
	public int			womanScale;
	public bool			womanWithHair;
	public UnityEngine.Color	womanColor;

	public int[]		backgroundIndexesByLevel;

	//--------------------------------------------------------------------------------------------//
	// initialize / release
	//--------------------------------------------------------------------------------------------//
	public ItemEquipmentResource(ItemEquipmentResource rhs)
	{
		manModelPath	= rhs.manModelPath;
		manIconPath		= rhs.manIconPath;
		manCardPath		= rhs.manCardPath;
		manScale		= rhs.manScale;
		manWithHair		= rhs.manWithHair;
		manColor		= rhs.manColor;

		womanModelPath	= rhs.womanModelPath;
		womanIconPath	= rhs.womanIconPath;
		womanCardPath	= rhs.womanCardPath;
		womanScale		= rhs.womanScale;
		womanWithHair	= rhs.womanWithHair;
		womanColor		= rhs.womanColor;

		// The array is copied element by element, so the copy does not share the source's array as
		// a plain struct copy would.
		backgroundIndexesByLevel	= new int[rhs.backgroundIndexesByLevel.Length];
		for (int i = 0; i < rhs.backgroundIndexesByLevel.Length; i++)
		{
			backgroundIndexesByLevel[i] = rhs.backgroundIndexesByLevel[i];
		}
	}
	
	public ItemEquipmentResource(ElementTypes elementType, BS_RES_ITEM resource)
	{
		manModelPath	= resource.CombinePath(resource.modelPerfabManPath, resource.modelPerfabMan, BS_DATA.FileTypes.Prefab);
		manIconPath		= resource.CombinePath(resource.iconManPath, resource.iconMan, BS_DATA.FileTypes.Image);
		manCardPath		= resource.CombinePath(resource.cardManPath, resource.cardMan, BS_DATA.FileTypes.Image);
		manScale		= resource.scaleMan;
		// Any nonzero attach value counts as showing hair with the model.
		manWithHair		= (0 != resource.modelAttachMan);
		// The tint depends on the element; true asks for the man's color and false, below, for the
		// woman's.
		manColor		= resource.GetColor(elementType, true);

		womanModelPath	= resource.CombinePath(resource.modelPerfabWomanPath, resource.modelPerfabWoman, BS_DATA.FileTypes.Prefab);
		womanIconPath	= resource.CombinePath(resource.iconWomanPath, resource.iconWoman, BS_DATA.FileTypes.Image);
		womanCardPath	= resource.CombinePath(resource.cardWomanPath, resource.cardWoman, BS_DATA.FileTypes.Image);
		womanScale		= resource.scaleWoman;
		womanWithHair	= (0 != resource.modelAttachWoman);
		womanColor		= resource.GetColor(elementType, false);

		// Always exactly MAX_ITEM_LEVEL_INNER_BG entries, read from the start of the row's array.
		backgroundIndexesByLevel	= new int[BS_DATA.MAX_ITEM_LEVEL_INNER_BG];
		for (int i = 0; i < BS_DATA.MAX_ITEM_LEVEL_INNER_BG; i++)
		{
			backgroundIndexesByLevel[i] = resource.itemLevelInnerBG[i];
		}
	}
}
