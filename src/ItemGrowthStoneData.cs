/// <summary>
/// 成長の石データ
/// </summary>
public struct ItemGrowthStoneSpec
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
    /// 強化経験値
    /// </summary>
    public int enchantExpValue;

    /// <summary>
    /// グレード
    /// </summary>
    public int grade;

    /// <summary>
    /// Every field is a string or an int, so this member-by-member copy gives a spec that shares no
    /// mutable state with rhs.
    /// </summary>
    public ItemGrowthStoneSpec(ItemGrowthStoneSpec rhs)
    {
        iconPath = rhs.iconPath;
        cardPath = rhs.cardPath;
        enchantExpValue = rhs.enchantExpValue;
        grade = rhs.grade;
    }

    public ItemGrowthStoneSpec(BS_ITEM_INFO information, BS_RES_ITEM resource)
    {
        // Icon and card paths come from the same resource fields whatever the owner, which is why
        // the GetIconPath and GetCardPath overloads ignore their sex and account arguments.
        iconPath = resource.CombinePath(resource.iconManPath, resource.iconMan, BS_DATA.FileTypes.Image);
        cardPath = resource.CombinePath(resource.cardManPath, resource.cardMan, BS_DATA.FileTypes.Image);
        // Evaluated once here with a fixed last argument of 1; the stored value never changes
        // afterwards.
        enchantExpValue = AbilityCalculator.GetValue(information.equipEnchantExpCalc, information.equipItemEnchantExp, 1);
        grade = information.itemGradeType;
    }
}

/// <summary>
/// 成長の石データ
/// </summary>
public sealed class ItemGrowthStoneData : ItemData
{
    /// <summary>
    /// 成長石の種類
    /// </summary>
    public enum GrowthStoneTypes
    {
        /// <summary>
        /// テスト種類
        /// </summary>
        SampleType1 = 0,

        /// <summary>
        /// テスト種類
        /// </summary>
        SampleType2,
    }

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="rhs">rhs</param>
    public ItemGrowthStoneData(ItemGrowthStoneData rhs)
        : base(rhs)
    {
        // The base constructor copies the common fields; this copies the spec, stone type and
        // element.
        Assign(rhs);
    }

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="id">アイテム固有ID</param>
    /// <param name="tableIndex">データテーブルインデックス</param>
    /// <param name="factor">基準群</param>
    public ItemGrowthStoneData(int id, int tableIndex, ItemGrowthStoneFactor factor)
        : base(id, tableIndex, factor)
    {
        // The result is ignored: if either table record is missing, Spec stays default (null
        // paths, zero exp and grade) and the element and stone type keep their defaults.
        Assign(tableIndex, factor);
    }

    #region プロパティ

    /// <summary>
    /// アイテムの種類
    /// </summary>
    public sealed override ItemTypes ItemType
    {
        get {
            return ItemTypes.GrowthStone;
        }
    }

    /// <summary>
    /// エレメント
    /// </summary>
    public ElementTypes ElementType { get; private set; }

    /// <summary>
    /// 成長石の種類
    /// </summary>
    public GrowthStoneTypes GrowthStoneType { get; private set; }

    /// <summary>
    /// 成長石の情報
    /// </summary>
    public ItemGrowthStoneSpec Spec { get; private set; }

    #endregion

    /// <summary>
    /// アイコンのパスを取得する
    /// </summary>
    /// <param name="sex">アイテムを装備しているキャラクターの性別</param>
    /// <returns>アイコンのパス</returns>
    public sealed override string GetIconPath(AvatarData.SexType sex)
    {
        return Spec.iconPath;
    }

    /// <summary>
    /// アイコンのパスを取得する
    /// </summary>
    /// <param name="account">所有者</param>
    /// <returns>アイコンのパス</returns>
    public sealed override string GetIconPath(Account account)
    {
        return Spec.iconPath;
    }

    /// <summary>
    /// カードアイコンのパスを取得する
    /// </summary>
    /// <param name="sex">アイテムを装備しているキャラクターの性別</param>
    /// <returns>カードアイコンのパス</returns>
    public sealed override string GetCardPath(AvatarData.SexType sex)
    {
        return Spec.cardPath;
    }

    /// <summary>
    /// カードアイコンのパスを取得する
    /// </summary>
    /// <param name="account">所有者</param>
    /// <returns>カードアイコンのパス</returns>
    public sealed override string GetCardPath(Account account)
    {
        return Spec.cardPath;
    }

    /// <summary>
    /// 比較する
    /// </summary>
    /// <param name="rhs">rhs</param>
    /// <returns>比較結果</returns>
    public sealed override bool Compare(ItemData rhs)
    {
        // Equality is by ID alone, so two stones with different element or spec still compare
        // equal; null never matches.
        if (rhs != null) {
            return this.ID == rhs.ID;
        }
        return false;
    }

    /// <summary>
    /// 更新する
    /// </summary>
    /// <param name="data">更新元のデータ</param>
    /// <returns>変更したかを返します</returns>
    public sealed override bool Update(ItemData data)
    {
        // Only another growth stone is accepted; any other item type returns false and leaves this
        // one unchanged.
        ItemGrowthStoneData rhs = data as ItemGrowthStoneData;
        if (rhs != null) {
            return Assign(rhs);
        }
        return false;
    }

    /// <summary>
    /// 検証する
    /// </summary>
    /// <returns>名前が設定されているか</returns>
    public sealed override bool Verify()
    {
        return (Name != null) && (Name.Length > 0);
    }

    /// <summary>
    /// エレメントを変更しましょう。
    /// </summary>
    /// <param name="elementType">エレメント</param>
    public void ChangeElement(ElementTypes elementType)
    {
        ElementType = elementType;
    }

    #region 私用メソッド

    /// <summary>
    /// 割り振りを実行する
    /// </summary>
    /// <param name="rhs">rhs</param>
    /// <returns>設定結果</returns>
    private bool Assign(ItemGrowthStoneData rhs)
    {
        if (rhs != null) {
            // A fresh spec is built rather than sharing rhs's copy.
            Spec = new ItemGrowthStoneSpec(rhs.Spec);
            GrowthStoneType = rhs.GrowthStoneType;
            // Reports true even when every copied value was already equal.
            ElementType = rhs.ElementType;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 割り振りを実行する
    /// </summary>
    /// <param name="tableIndex">データテーブルインデックス</param>
    /// <param name="factor">基準群</param>
    /// <returns>設定結果</returns>
    private bool Assign(int tableIndex, ItemGrowthStoneFactor factor)
    {
        // The item record must be found before its resource index can be read; if either lookup
        // fails, nothing is assigned.
        BS_ITEM_INFO information = Document.Instant.Table.FindData<BS_ITEM_INFO>(tableIndex);
        if (information != null) {
            BS_RES_ITEM resource = Document.Instant.Table.FindData<BS_RES_ITEM>(information.resItemIndex);
            if (resource != null) {
                Spec = new ItemGrowthStoneSpec(information, resource);
                ElementType = factor.ElementType;
                GrowthStoneType = GetGrowthStoneTypes(information.itemOptionType);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 成長の石の種類を取得する
    /// </summary>
    /// <param name="index">インデックス</param>
    /// <returns>成長の石の種類</returns>
    private GrowthStoneTypes GetGrowthStoneTypes(int index)
    {
        // Option 101 maps to SampleType1 and 102 to SampleType2; any other value also falls back
        // to SampleType1.
        switch (index) {
        case 101:
            return GrowthStoneTypes.SampleType1;
        case 102:
            return GrowthStoneTypes.SampleType2;
        default:
            return GrowthStoneTypes.SampleType1;
        }
    }

    #endregion
}
