/// <summary>
/// The choices of an equipment choice gacha: job and element.
/// </summary>
public sealed class ShopEquipmentGachaOption
{
	public enum JobTypes
	{
		None,
		Knight,
		Assasin,
		Wizard,
	}

	public JobTypes jobType { get; set; }

	public ElementTypes elementType { get; set; }
}
