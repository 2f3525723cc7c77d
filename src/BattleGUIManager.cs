using UnityEngine;
using System.Xml.Schema;

/// <summary>
/// Callbacks the battle screen raises for button presses and screen touches. The meaning of each
/// bool result is set by the implementing class.
/// </summary>
public interface BattleGUIManager
{
    // 백버턴
    bool PushedBackButton();

    // 버튼 푸시
    void PushedButton(GameObject targetObject);
    // 펫슬롯 버튼 푸시
    bool PushedPetSlotButton(AvatarData.MonsterSlot slot);
    // 자동플레이 버튼 푸시
    void PushedAutomaticPlayButton(bool automaticPlay);
    // 자동스킬 버튼 푸시
    void PushedAutomaticSkillButton(bool automaticSkill);
    // 스피드업 버튼 푸시
    void PushedSpeedUpButton(bool speedUp);
    // 스크린 터치
    bool TouchScreen(bool autoTouch);
    // 메인 로비
    void PushedMainLobby();
    // 월드맵
    void PushedWorldMap();
    // 플레이
    void PushedPlay();
    // 메인 로비(사망)
    void PushedMainLobbyByDeath();
    // 월드맵(사망)
    void PushedWorldMapByDeath();
    // 재도전
    void PushedRePlay();
    // 다이얼로그 버튼
    void DialogButton(bool ok);

    bool IsNoneBattle();
}
