/// <summary>
/// Starting set of a new character (CharCreate.bytes), one row per sex and job.
/// </summary>
public sealed class BS_CHARACTER_CREATE_DATA : BS_BASE_DATA
{
	public int					charSex						{ get ; private set ; }	// AvatarData.SexType
	public int					charClass					{ get ; private set ; }	// AvatarData.JobType
	public string				boneSet						{ get ; private set ; }	// "\" + bone prefab path without extension
	public int[]				itemEquipSlot				{ get ; private set ; }	// item index per slot, 0 = empty
	public int[]				petEquipSlot				{ get ; private set ; }	// pet card index for Leader, Secondly, Thirdly

	public BS_CHARACTER_CREATE_DATA()
	{
		itemEquipSlot				= new int[BS_DATA.MAX_ITEM_EQUIP_SLOT];
		petEquipSlot				= new int[3];
	}

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		charSex						= ReadInt(reader) ;
		charClass					= ReadInt(reader) ;
		boneSet						= ReadString(reader) ;
		for (int i = 0; i < itemEquipSlot.Length; ++i)
			itemEquipSlot[i]		= ReadInt(reader) ;
		for (int i = 0; i < petEquipSlot.Length; ++i)
			petEquipSlot[i]			= ReadInt(reader) ;
		return true ;
	}
}
