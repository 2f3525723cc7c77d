/// <summary>
/// Single parameterless callback that signals card piece extraction has completed.
/// </summary>
public interface CardPieceExtractManager
{
	void CardPieceExtractComplete();
}
