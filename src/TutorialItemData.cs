/// <summary>
/// One drop of a tutorial battle: an item or soul card index and its element index.
/// </summary>
public sealed class TutorialItemData
{
	public int tableIndex { get; private set; }
	public int element { get; private set; }

	public TutorialItemData(int tableIndex, int element)
	{
		this.tableIndex = tableIndex;
		this.element = element;
	}
}
