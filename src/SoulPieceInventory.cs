/// <summary>
/// The player's soul card pieces, and the piece groups card hunting shows.
/// </summary>
public sealed class SoulPieceInventory : Inventory<SoulPieceData>
{
	public SoulPieceInventory() : base()
	{
	}

	/// <summary>
	/// Null when the table has no such piece. The level is not kept: pieces have none.
	/// </summary>
	public SoulPieceData CreateSoulPieceData(int id, int tableIndex, int amount, long createdTime, int level)
	{
		SoulPieceData data = new SoulPieceData(id, tableIndex, amount, createdTime);
		return data.Verify() ? data : null;
	}

	public int GetPieceGroupCount()
	{
		return MonoSingleton<Document>.Instant.Table.GetDataCount<BS_PET_CARD_PIECE_GROUP>();
	}

	/// <summary>
	/// The group at that position of the table with every piece of it: the owned stack, or an empty
	/// one. Null past the end.
	/// </summary>
	public SoulPieceGroup GetPieceGroup(int groupOrder)
	{
		if (groupOrder < 0 || groupOrder >= GetPieceGroupCount())
			return null;
		BS_PET_CARD_PIECE_GROUP information = MonoSingleton<Document>.Instant.Table.GetData<BS_PET_CARD_PIECE_GROUP>(groupOrder);
		if (information == null)
			return null;
		SoulPieceGroup group = new SoulPieceGroup(information);
		int pieceCount = MonoSingleton<Document>.Instant.Table.GetDataCount<BS_PET_CARD_PIECE>();
		for (int i = 0; i < pieceCount; ++i)
		{
			BS_PET_CARD_PIECE piece = MonoSingleton<Document>.Instant.Table.GetData<BS_PET_CARD_PIECE>(i);
			if (piece != null && piece.pieceGroupIndex == information.index)
			{
				SoulPieceData data = FindDataByTableIndex(piece.index);
				group.InsertPieceData(data ?? new SoulPieceData(0, piece.index, 0, 0L));
			}
		}
		return group;
	}

	/// <summary>
	/// The group whose pieces make this card, or null.
	/// </summary>
	public SoulPieceGroup GetPieceGroup(SoulCardData soulCardData)
	{
		for (int i = 0; i < GetPieceGroupCount(); ++i)
		{
			SoulPieceGroup group = GetPieceGroup(i);
			if (group != null && group.MonsterIndex == soulCardData.TableIndex)
				return group;
		}
		return null;
	}
}
