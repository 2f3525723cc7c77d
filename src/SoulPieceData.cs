/// <summary>
/// A stack of one soul card piece. A piece not owned yet has ID 0 and Amount 0.
/// </summary>
public sealed class SoulPieceData : Data<SoulPieceData>
{
	/// <summary>
	/// An unknown table index leaves Name null and Verify false.
	/// </summary>
	public SoulPieceData(int id, int tableIndex, int amount, long createdTime)
	{
		ID = id;
		TableIndex = tableIndex;
		Amount = amount;
		CreatedTime = createdTime;
		// Name, piece number, card index and resource come only from the tables. With no piece row
		// they keep their defaults; with no resource row, only Resource stays null.
		BS_PET_CARD_PIECE information = MonoSingleton<Document>.Instant.Table.FindData<BS_PET_CARD_PIECE>(tableIndex);
		if (information != null)
		{
			Name = information.GetName(information.pieceNameLoc);
			PieceNumber = information.pieceNumber;
			SoulCardIndex = information.petCardIndex;
			BS_RES_PET_CARD_PIECE resource = MonoSingleton<Document>.Instant.Table.FindData<BS_RES_PET_CARD_PIECE>(information.resPieceIndex);
			if (resource != null)
			{
				Resource = new SoulPieceResource(resource);
			}
		}
	}

	public int					ID					{ get; private set; }
	public int					TableIndex			{ get; private set; }
	public string				Name				{ get; private set; }
	public int					Amount				{ get; private set; }
	public long					CreatedTime			{ get; private set; }
	public int					PieceNumber			{ get; private set; }
	public int					SoulCardIndex		{ get; private set; }
	public SoulPieceResource	Resource			{ get; private set; }

	/// <summary>
	/// Only ID and Amount change; the table fields stay as built, so the update suits a piece with
	/// the same table index.
	/// </summary>
	public void Update(int id, int amount)
	{
		ID = id;
		Amount = amount;
	}

	public bool Compare(SoulPieceData rhs)
	{
		// Pieces match by table index, so an unowned piece with ID 0 still matches the owned stack
		// of the same piece.
		return (rhs != null) && (TableIndex == rhs.TableIndex);
	}

	public bool Update(SoulPieceData rhs)
	{
		if (rhs == null)
			return false;
		Update(rhs.ID, rhs.Amount);
		return true;
	}

	public bool Verify()
	{
		return (Name != null && Name.Length > 0);
	}
}
