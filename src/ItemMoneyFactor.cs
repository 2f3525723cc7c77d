/// <summary>
/// アイテム通貨種類データ基準群
/// 現在はゴールドのみ
/// </summary>
public sealed class ItemMoneyFactor : ItemFactor
{
    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="createTime">作成時刻</param>
    /// <param name="count">枚数</param>
    public ItemMoneyFactor(long createTime, int count)
    {
        // Stored as given, with no range check on the count.
        this.CreatedTime = createTime;
        this.Count = count;
    }

    #region プロパティ

    /// <summary>
    /// 作成時刻
    /// </summary>
    public long CreatedTime { get; private set; }

    /// <summary>
    /// 枚数
    /// </summary>
    public int Count { get; private set; }

    /// <summary>
    /// 新しいアイテム
    /// </summary>
    public bool NewItem {
        // Always false whatever was passed in, so money is never flagged as new.
        get { return false; }
    }

    #endregion
}
