/// <summary>
/// Equipment item that also records which body part it covers within a group set. It uses a second
/// part enumeration whose numbering differs from PartsTypes. The caller gives both the parts type
/// and a separate group part index from the table, and copying keeps the group part type.
/// </summary>
public class ItemEquipmentGroupPartsData : ItemEquipmentData
{
	//--------------------------------------------------------------------------------------------//
	// enum
	//--------------------------------------------------------------------------------------------//
	public enum GroupPartsTypes
	{
		Face		= 0,
		Hair		= 1,
		Head		= 2,
		Shoulder	= 3,
		Chest		= 4,
		Leg			= 5,
		Foot		= 6,
		Arm			= 7,
		LeftHand	= 8,
		RightHand	= 9
	}

	//--------------------------------------------------------------------------------------------//
	// property
	//--------------------------------------------------------------------------------------------//
	public GroupPartsTypes	GroupPartsType	{ get; private set; }

	//--------------------------------------------------------------------------------------------//
	// initialize / release
	//--------------------------------------------------------------------------------------------//
	public ItemEquipmentGroupPartsData(ItemEquipmentGroupPartsData rhs) : base(rhs)
	{
		GroupPartsType = rhs.GroupPartsType;
	}

	public ItemEquipmentGroupPartsData(int id, int tableIndex, ItemEquipmentFactor factor, PartsTypes partsType, int groupPartsIndex) : base(id, tableIndex, factor, partsType)
	{
		GroupPartsType = GetGroupPartsType(groupPartsIndex);
	}

	private GroupPartsTypes GetGroupPartsType(int index)
	{
		// Table indices 1 to 8 map to the group parts of the same name and 11 maps to Face. Index
		// 12 and any other value, including 9 and 10, map to Hair.
		switch(index)
		{
			case 1:		return GroupPartsTypes.RightHand;
			case 2:		return GroupPartsTypes.LeftHand;
			case 3:		return GroupPartsTypes.Head;
			case 4:		return GroupPartsTypes.Shoulder;
			case 5:		return GroupPartsTypes.Chest;
			case 6:		return GroupPartsTypes.Leg;
			case 7:		return GroupPartsTypes.Arm;
			case 8:		return GroupPartsTypes.Foot;
			case 11:	return GroupPartsTypes.Face;
			case 12:	return GroupPartsTypes.Hair; // ignore

			default:	return GroupPartsTypes.Hair; // ignore
		}
	}

	public static GroupPartsTypes GetGroupPartsType(PartsTypes partsType)
	{
		// Only the eight parts the two enums share map across; Underwear, Costume and anything
		// else become Hair. For example, Chest (5) becomes GroupPartsTypes.Chest (4).
		switch(partsType)
		{
			case PartsTypes.RightHand:	return GroupPartsTypes.RightHand;
			case PartsTypes.LeftHand:	return GroupPartsTypes.LeftHand;
			case PartsTypes.Head:		return GroupPartsTypes.Head;
			case PartsTypes.Shoulder:	return GroupPartsTypes.Shoulder;
			case PartsTypes.Chest:		return GroupPartsTypes.Chest;
			case PartsTypes.Leg:		return GroupPartsTypes.Leg;
			case PartsTypes.Arm:		return GroupPartsTypes.Arm;
			case PartsTypes.Foot:		return GroupPartsTypes.Foot;

			default:					return GroupPartsTypes.Hair; // ignore
		}
	}
}
