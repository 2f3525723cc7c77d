/// <summary>
/// Art of a soul card piece.
/// </summary>
public struct SoulPieceResource
{
	public string iconPath;

	public SoulPieceResource(BS_RES_PET_CARD_PIECE resource)
	{
		iconPath = resource.CombinePath(resource.iconPath, resource.iconFile, BS_DATA.FileTypes.Image);
	}
}
