/// <summary>
/// A card of the collection book: its table row, and whether the player ever had it.
/// </summary>
public interface PictorialCard
{
	int TableIndex { get; }
	bool IsAcquire { get; }
}
