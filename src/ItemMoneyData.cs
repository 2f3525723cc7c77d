/// <summary>
/// アイテム通貨種類データ
/// 現在はゴールドのみ
/// </summary>
public sealed class ItemMoneyData : ItemData
{
    public ItemMoneyData(ItemMoneyData rhs)
        : base(rhs)
    {
        Spec = new ItemMoneySpec(rhs.Spec);
    }

    /// <summary>
    /// If either table record is missing, Spec stays default.
    /// </summary>
    public ItemMoneyData(int id, int tableIndex, ItemMoneyFactor factor)
        : base(id, tableIndex, factor)
    {
        // The item row gives the resource index; the spec is built only when both rows exist.
        BS_ITEM_INFO information = Document.Instant.Table.FindData<BS_ITEM_INFO>(tableIndex);
        if (information != null) {
            BS_RES_ITEM resource = Document.Instant.Table.FindData<BS_RES_ITEM>(information.resItemIndex);
            if (resource != null) {
                Spec = new ItemMoneySpec(information, resource);
            }
        }
    }

    #region プロパティ

    public sealed override ItemTypes ItemType
    {
        get { return ItemTypes.Money; }
    }

    public ItemMoneySpec Spec { get; private set; }

    #endregion

    public sealed override string GetIconPath(AvatarData.SexType sex)
    {
        return Spec.iconPath;
    }

    public sealed override string GetIconPath(Account account)
    {
        return Spec.iconPath;
    }

    public sealed override string GetCardPath(AvatarData.SexType sex)
    {
        return Spec.cardPath;
    }

    public sealed override string GetCardPath(Account account)
    {
        return Spec.cardPath;
    }

    public sealed override bool Compare(ItemData rhs)
    {
        // Money items match on ID alone, so two stacks of the same money with different counts
        // compare equal.
        return (rhs != null) && (this.ID == rhs.ID);
    }

    /// <summary>
    /// Returns false and changes nothing when data is not a money item; otherwise Count and Spec
    /// follow data.
    /// </summary>
    public sealed override bool Update(ItemData data)
    {
        ItemMoneyData rhs = data as ItemMoneyData;
        if (rhs != null) {
            Count = rhs.Count;
            Spec = new ItemMoneySpec(rhs.Spec);
            return true;
        }
        return false;
    }

    public sealed override bool Verify()
    {
        // Valid only when the inherited Name is present and not empty.
        return (Name != null) && (Name.Length > 0);
    }
}
