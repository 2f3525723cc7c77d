/// <summary>
/// Choice gacha record (ChoiceGachaCase.bytes): what a choice gacha costs for one set of options.
/// The index is the choice index the purchase names.
/// </summary>
public sealed class BS_CHOICE_GACHA_CASE : BS_BASE_DATA
{
	public const int EQUIPMENT_GACHA = 1;
	public const int SOUL_CARD_GACHA = 2;
	public const int GROWTH_STONE_GACHA = 3;

	public int			gachaType					{ get ; private set ; }
	public int			option						{ get ; private set ; }	// job, role or world (option enum value)
	public int			elementIndex				{ get ; private set ; }
	public int[]		paymentType					{ get ; private set ; }
	public int[]		useCost						{ get ; private set ; }
	public int[]		candidates					{ get ; private set ; }	// items or soul cards one draw picks from

	public BS_CHOICE_GACHA_CASE()
	{
		paymentType					= new int[BS_DATA.MAX_SHOP_PAYMENT_TYPE];
		useCost						= new int[BS_DATA.MAX_SHOP_PAYMENT_TYPE];
	}

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;

		gachaType					= ReadInt(reader) ;
		option						= ReadInt(reader) ;
		elementIndex				= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SHOP_PAYMENT_TYPE; ++i)
			paymentType[i]			= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_SHOP_PAYMENT_TYPE; ++i)
			useCost[i]				= ReadInt(reader) ;
		candidates					= GetArrayInt(ReadString(reader)) ;

		return true ;
	}
}
