/// <summary>
/// アイテム通貨種類データ
/// 現在はゴールドのみ
/// </summary>
public struct ItemMoneySpec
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
    /// アイテムのオプション値
    /// </summary>
    public int[] optionValues;

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="rhs">rhs</param>
    public ItemMoneySpec(ItemMoneySpec rhs)
    {
        // The strings are shared, but the option array is copied element by element so that
        // changing one spec's optionValues does not change the other.
        iconPath = rhs.iconPath;
        cardPath = rhs.cardPath;
        optionValues = new int[rhs.optionValues.Length];
        for (int i = 0; i < rhs.optionValues.Length; ++i) {
            optionValues[i] = rhs.optionValues[i];
        }
    }

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="information">アイテム情報テーブル</param>
    /// <param name="resource">アイテムリソーステーブル</param>
    public ItemMoneySpec(BS_ITEM_INFO information, BS_RES_ITEM resource)
    {
        iconPath = resource.CombinePath(resource.iconManPath, resource.iconMan, BS_DATA.FileTypes.Image);
        cardPath = resource.CombinePath(resource.cardManPath, resource.cardMan, BS_DATA.FileTypes.Image);
        // A fresh array sized to the table row's option count takes the values, so the spec keeps
        // its own copy apart from the table row, and a row with no options gives an empty array.
        optionValues = new int[information.itemOptionValue.Length];
        for (int i = 0; i < information.itemOptionValue.Length; ++i) {
            optionValues[i] = information.itemOptionValue[i];
        }
    }
}
