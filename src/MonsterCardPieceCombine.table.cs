/// <summary>
/// Holds two item IDs, getPieceItemID and combinePetItemID, set together by the constructor or
/// copied from another instance.
/// </summary>
public sealed class MonsterCardPieceCombine
{
    public int getPieceItemID;
    public int combinePetItemID;

    public MonsterCardPieceCombine(MonsterCardPieceCombine rhs)
    {
        getPieceItemID = rhs.getPieceItemID;
        combinePetItemID = rhs.combinePetItemID;
    }

    public MonsterCardPieceCombine(int getPieceItemID, int combinePetItemID)
    {
        this.getPieceItemID = getPieceItemID;
        this.combinePetItemID = combinePetItemID;
    }
}
