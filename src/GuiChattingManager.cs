using UnityEngine;

/// <summary>
/// Each chat line arrives as a ready GameObject with its width and time.
/// </summary>
public interface GuiChattingManager
{
    /// <summary>
    /// 채팅 내용 출력
    /// </summary>
    void ReceiveChattingMessage(GameObject chattingObject, float width, float time);

}
