/// <summary>
/// ポーションデータ
/// </summary>
public struct ItemPotionSpec
{
    /// <summary>
    /// アイコンのパス
    /// </summary>
    public string iconPath;

    /// <summary>
    /// カードアイコンのパス
    /// </summary>
    public string cardPath;

    /// <summary>
    /// アイテムのオプション値 (0: flat amount, or rate in permillage for the rate kinds)
    /// </summary>
    public int[] optionValues;

    public ItemPotionSpec(ItemPotionSpec rhs)
    {
        iconPath = rhs.iconPath;
        cardPath = rhs.cardPath;
        optionValues = (int[])rhs.optionValues.Clone();
    }

    public ItemPotionSpec(BS_ITEM_INFO information, BS_RES_ITEM resource)
    {
        iconPath = resource.CombinePath(resource.iconManPath, resource.iconMan, BS_DATA.FileTypes.Image);
        cardPath = resource.CombinePath(resource.cardManPath, resource.cardMan, BS_DATA.FileTypes.Image);
        optionValues = (int[])information.itemOptionValue.Clone();
    }
}

/// <summary>
/// ポーションデータ (health and mana potions, energy packs)
/// </summary>
public sealed class ItemPotionData : ItemData
{
    /// <summary>
    /// ポーションの種類
    /// </summary>
    public enum PotionTypes
    {
        Health,
        HealthRate,
        ManaPlus,
        ManaRate,
    }

    public ItemPotionData(ItemPotionData rhs)
        : base(rhs)
    {
        Assign(rhs);
    }

    /// <summary>
    /// If either table record is missing, Spec stays default.
    /// </summary>
    public ItemPotionData(int id, int tableIndex, ItemFactor factor)
        : base(id, tableIndex, factor)
    {
        BS_ITEM_INFO information = Document.Instant.Table.FindData<BS_ITEM_INFO>(tableIndex);
        if (information != null) {
            BS_RES_ITEM resource = Document.Instant.Table.FindData<BS_RES_ITEM>(information.resItemIndex);
            if (resource != null) {
                Spec = new ItemPotionSpec(information, resource);
                PotionType = GetPotionType(information.itemOptionType);
            }
        }
    }

    #region プロパティ

    public sealed override ItemTypes ItemType
    {
        get { return ItemTypes.Potion; }
    }

    public PotionTypes PotionType { get; private set; }

    public ItemPotionSpec Spec { get; private set; }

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
        return (rhs != null) && (this.ID == rhs.ID);
    }

    /// <summary>
    /// Only another potion is accepted; its count is taken over too.
    /// </summary>
    public sealed override bool Update(ItemData data)
    {
        ItemPotionData rhs = data as ItemPotionData;
        if (rhs != null) {
            Count = rhs.Count;
            return Assign(rhs);
        }
        return false;
    }

    public sealed override bool Verify()
    {
        return (Name != null) && (Name.Length > 0);
    }

    #region 私用メソッド

    private bool Assign(ItemPotionData rhs)
    {
        Spec = new ItemPotionSpec(rhs.Spec);
        PotionType = rhs.PotionType;
        return true;
    }

    /// <summary>
    /// Option 104 is a health rate, 105 a mana rate, 107 a flat heal and 108 flat mana; anything
    /// else (106, the energy pack) counts as Health.
    /// </summary>
    private static PotionTypes GetPotionType(int optionType)
    {
        switch (optionType) {
        case 104:
            return PotionTypes.HealthRate;
        case 105:
            return PotionTypes.ManaRate;
        case 108:
            return PotionTypes.ManaPlus;
        default:
            return PotionTypes.Health;
        }
    }

    #endregion
}
