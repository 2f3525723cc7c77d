/// <summary>
/// Data record with an ID, table index and name; it compares and updates against another TData and
/// verifies itself.
/// </summary>
public interface Data<TData>
{
	int ID
	{
		get;
	}

	int TableIndex
	{
		get;
	}

	string Name
	{
		get;
	}

	bool Compare(TData rhs);

	bool Update(TData rhs);

	bool Verify();
}
