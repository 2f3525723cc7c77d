/// <summary>
/// Card selection callback that carries an index, a table index and a count.
/// </summary>
public interface GuiBattleCardBoardManager
{
	void SelectCard(int index, int tableIndex, int count);
}
