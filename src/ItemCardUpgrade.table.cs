/// <summary>
/// Record of an item card's upgrade state: ID, table index, level, current experience and
/// experience capacity, set together by the constructor or copied field by field from another
/// instance.
/// </summary>
public sealed class ItemCardUpgrade
{
    public int ID;
    public int TableIndex;
    public int level;
    public long expPoint;
    public long expCapacity;

    public ItemCardUpgrade(ItemCardUpgrade rhs)
    {
        ID = rhs.ID;
        TableIndex = rhs.TableIndex;
        level = rhs.level;
        expPoint = rhs.expPoint;
        expCapacity = rhs.expCapacity;
    }

    public ItemCardUpgrade(int id, int tableIndex, int level, long expPoint, long expCapacity)
    {
        this.ID = id;
        this.TableIndex = tableIndex;
        this.level = level;
        this.expPoint = expPoint;
        this.expCapacity = expCapacity;
    }
}
