/// <summary>
/// Values follow declaration order, so TYPE_OK_CANCLE is the default zero value.
/// </summary>
public enum MESSAGE_TYPE
{
    /// <summary>
    /// 예 ,  아니요 두가지 버튼
    /// </summary>
    TYPE_OK_CANCLE,
    /// <summary>
    /// 예 1가지 버튼
    /// </summary>
    TYPE_OK,
    /// <summary>
    /// 예 ,  아니요 버튼과 텍스트 입력창
    /// </summary>
    TYPE_INPUT,
    /// <summary>
    /// 버튼 없는 메시지
    /// </summary>
    TYPE_NO_BUTTON
}
