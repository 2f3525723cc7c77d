/// <summary>
/// Equipment of a dummy character (CharCreateDummy.bytes): indexes below 1000 dress the dummy
/// account, 1000..1999 the enemy account; cinema characters name a row by index.
/// </summary>
public sealed class BS_CHARACTER_CREATE_DUMMY : BS_BASE_DATA
{
	public int					charSex						{ get ; private set ; }
	public int					charClass					{ get ; private set ; }
	public int[]				itemEquipSlot				{ get ; private set ; }

	public BS_CHARACTER_CREATE_DUMMY()
	{
		itemEquipSlot				= new int[BS_DATA.MAX_ITEM_EQUIP_SLOT];
	}

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		charSex						= ReadInt(reader) ;
		charClass					= ReadInt(reader) ;
		for (int i = 0; i < itemEquipSlot.Length; ++i)
			itemEquipSlot[i]		= ReadInt(reader) ;
		return true ;
	}
}
