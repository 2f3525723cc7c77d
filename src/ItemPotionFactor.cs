/// <summary>
/// アイテムポーションデータ基準群
/// </summary>
public sealed class ItemPotionFactor : ItemFactor
{
    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="createTime">作成時刻</param>
    /// <param name="count">枚数</param>
    /// <param name="newItem">新しいアイテム</param>
    public ItemPotionFactor(long createTime, int count, bool newItem)
    {
        this.CreatedTime = createTime;
        this.Count = count;
        this.NewItem = newItem;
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
    public bool NewItem { get; private set; }

    #endregion
}
