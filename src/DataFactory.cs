/// <summary>
/// Builds a TData from an id, a table index and a TFactor input.
/// </summary>
public interface DataFactory<TData, TFactor>
{
	TData CreateData(int id, int TableIndex, TFactor factor);
}
