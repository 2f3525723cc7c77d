using System.Collections.Generic;

/// <summary>
/// The pieces (numbered 1 to 6) that combine into one soul card, owned or not.
/// </summary>
public sealed class SoulPieceGroup
{
	private List<SoulPieceData> pieceList = new List<SoulPieceData>();

	public SoulPieceGroup(BS_PET_CARD_PIECE_GROUP information)
	{
		TableIndex = information.index;
		Name = information.GetName(information.groupNameLoc);
		MonsterIndex = information.petCardIndex;
	}

	public int		TableIndex		{ get; private set; }
	public string	Name			{ get; private set; }

	/// <summary>
	/// The soul card (PetCard row) the pieces make.
	/// </summary>
	public int		MonsterIndex	{ get; private set; }

	public void InsertPieceData(SoulPieceData pieceData)
	{
		pieceList.Add(pieceData);
	}

	/// <summary>
	/// The piece with that number, or null.
	/// </summary>
	public SoulPieceData FindPieceData(int pieceNumber)
	{
		foreach (SoulPieceData pieceData in pieceList)
		{
			if (pieceData.PieceNumber == pieceNumber)
				return pieceData;
		}
		return null;
	}
}
