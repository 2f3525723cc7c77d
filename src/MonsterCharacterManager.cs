using UnityEngine;

/// <summary>
/// Callbacks a MonsterCharacter raises for animation events, animation end, destruction and its
/// health and mana gauges.
/// </summary>
public interface MonsterCharacterManager
{
    // 애니메이션 이벤트 알림
    void ReceiveAnimationEvent(MonsterCharacter monster, string messasg);
    // 애니메이션 종료 알림
    void ReceiveAnimationEnd(MonsterCharacter monster, CharacterAnimationClip clip);
    // 몬스터 제거 알림
    void ReceiveDestroyed(MonsterCharacter monster);
    
    // 체력/마력 패시브 스킬 변경 설정
    void ChangeHealthMana(MonsterCharacter monster);
    // 체력/마력 게이지 설정
    void UpdateHealthMana(MonsterCharacter monster);
}
