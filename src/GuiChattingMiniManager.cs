using UnityEngine;

/// <summary>
/// Only member is the more button of the mini chat window.
/// </summary>
public interface GuiChattingMiniManager
{
    // 채팅창 더보기 버튼
    void PushedChattingMiniButton();
}
