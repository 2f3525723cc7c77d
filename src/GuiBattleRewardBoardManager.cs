using UnityEngine;

/// <summary>
/// Callbacks for the board shown after a battle: next, replay, world map and picking a reward.
/// </summary>
public interface GuiBattleRewardBoardManager
{
    // 다음 버튼
    void PushedNextButton();
    // 재도전 버튼
    void PushedReplayButton();
    // 월드맵 버튼
    void PushedWorldMapButton();

    // 보상 선택
    void SelectReward(int index, int tableIndex, int count, int remainCount);
}
