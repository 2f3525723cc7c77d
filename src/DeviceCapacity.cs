using System;

/// <summary>
/// 디바이스 용량 구조체
/// </summary>
public struct DeviceCapacity {
    /// <summary>
    /// 내부 메모리 전체
    /// </summary>
    public long internalTotal;
    /// <summary>
    /// 내부 메모리 남은 공간
    /// </summary>
    public long internalFree;
    /// <summary>
    /// 외부 메모리 전체
    /// </summary>
    public long externalTotal;
    /// <summary>
    /// 외부 메모리 남은 공간
    /// </summary>
    public long externalFree;

    /// <summary>
    /// nitz에서 온 메시지 파싱
    /// </summary>
    public DeviceCapacity(string message) {
        // The message is expected as "internalTotal/internalFree/externalTotal/externalFree". For
        // example, "100/40" gives 100, 40, -1, -1.
        string[] list = message.Split(new string[] { "/" }, StringSplitOptions.None);

        // Missing trailing fields become -1. A field that is not a number makes Convert.ToInt64
        // throw, and so does an empty one.
        internalTotal = list.Length > 0 ? Convert.ToInt64(list[0]) : -1;
        internalFree = list.Length > 1 ? Convert.ToInt64(list[1]) : -1;
        externalTotal = list.Length > 2 ? Convert.ToInt64(list[2]) : -1;
        externalFree = list.Length > 3 ? Convert.ToInt64(list[3]) : -1;
    }

    /// <summary>
    /// 직접 생성
    /// </summary>
    /// <param name="internalTotal">내부 메모리 전체</param>
    /// <param name="internalFree">내부 메모리 남은 공간</param>
    /// <param name="externalTotal">외부 메모리 전체</param>
    /// <param name="externalFree">외부 메모리 남은 공간</param>
    public DeviceCapacity(long internalTotal, long internalFree, long externalTotal, long externalFree) {
        this.internalTotal = internalTotal;
        this.internalFree = internalFree;
        this.externalTotal = externalTotal;
        this.externalFree = externalFree;
    }
}
