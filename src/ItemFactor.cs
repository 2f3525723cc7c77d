/// <summary>
/// Read-only item creation inputs: created time, count, and a new-item flag.
/// </summary>
public interface ItemFactor
{
	long CreatedTime
	{
		get;
	}

	int Count
	{
		get;
	}

	bool NewItem
	{
		get;
	}
}
