using UnityEngine;

/// <summary>
/// Battle flow contract that fighters report back to during a battle: turn start and end, skill
/// start and end, hits, combo gauge, rebirth, death, removal and the finish. Each bool result is
/// defined by the implementing class. Callers should read it from there rather than assume success.
/// </summary>
public interface BattleLogicManager
{
    // 콤보 값 조정
    float GetComboValue();
    // 타워 여부
    bool IsTower();
    // 조력자 여부
    bool IsHelper();
    // 펫 소환 여부
    bool IsPushedPet();
    // 아이템 사용 여부
    bool IsItemUse();
    // 풀콤보 여부
    bool IsFullCombo();
    // 풀 콤보 게이지 여부
    bool IsFullComboGauge(LogicCharacter attacker, LogicCharacter target);
    // 콤보공격 판단
    bool IsComboAttack();

    // 조력자 사용 시작
    void StartHelper();
    // 펫 소환 시작
    void StartPetSummon();
    // 아이템 사용 시작
    void StartItemUse(LogicCharacter character);
    // 콤보 입력 시작
    void StartComboInput(LogicCharacter target);

    // 케릭터 부활
    bool CharacterRebirth(LogicCharacter character, float healthRatio);
    // 케릭터 사망
    void CharacterDead(LogicCharacter character);
    // 케릭터 삭제
    void CharacterRemoved(LogicCharacter character);
    // 스킬종료
    void CharacterSkillEnd(LogicCharacter character);
    // 스킬시작
    void CharacterSkillStart(LogicCharacter character, SkillData skillData);

    // 콤보 게이지 채움
    void FillComboGauge(LogicCharacter attacker, LogicCharacter defender, int damage, float ratio, int value);
    // 캐릭터 스킬 타격 알림(실제)
    void BattleHitNotify(LogicCharacter attacker, LogicCharacter defender, SkillActiveData activeSkill, int damage, bool miss);
    // 전투 종료
    void BattleFinish(bool win);
    // 상태 적용 확인
    bool PlayStatus(LogicCharacter character, bool heal);

    // 턴 시작
    void TurnStart(LogicCharacter character);
    // 턴 종료
    bool TurnEnd(LogicCharacter character);

    // 스킬 카메라 설정
    bool CameraStart(LogicCharacter character, SkillData skillData);
    // 스킬 카메라 해제
    void CameraEnd();
    // 스킬 카메라 흔들기
    void CameraShake(string message);
    // 케릭터 HP/MP 패시브 스킬 변화
    void ChangeHealthMana(LogicCharacter character);
    // 케릭터 HP/MP 상태 업데이트
    void UpdateHealthMana(LogicCharacter character);

    // 전투시간 체크
    void CheckBattleTimer();
}
