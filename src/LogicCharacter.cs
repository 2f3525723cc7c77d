/*
 * Defines the contract through which battle code queries and drives a character without knowing
 * its concrete class. Its members cover stats and status-effect counts, the two turn-end steps,
 * skill and motion control, damage and hyper calculations, and movement or facing toward other
 * characters. Type classifies each character with LogicCharacterType, and Owner links it to
 * another LogicCharacter.
 */
using System;
using UnityEngine;

public interface LogicCharacter
{
    LogicCharacterType Type { get; }
    LogicCharacter Owner { get; }

    int Level { get; }
    int CurrentMana { get; }
    int DefaultMana { get; }
    int CurrentHealth { get; }
    int DefaultHealth { get; }
    int CurrentDamageHealth { get; }
    int CurrentDamageMana { get; }
    SkillData CurrentSkill { get; }


    ElementTypes AttackElementType { get; }
    ElementTypes DefenceElementType { get; }
    int DefenceElementCount { get; }



    void PlayPattern();
    void StopPattern();

    void ReceiveGameCharacterRemoved(LogicCharacter character);
    LogicCharacter GetAttacker();
    int GetStateTypeCount(SkillStatusData.StateTypes stateType);
    int GetStatusTypeCount(SkillStatusData.StatusTypes statusType);
    void DecreaseStateType(SkillStatusData.StateTypes stateType);
    bool CheckStun();
    bool RemoveStatus(int tableIndex);
    /// <summary>
    /// CheckStatus is overloaded: this form takes a table index and the next takes a state type, so
    /// callers pass whichever key they hold.
    /// </summary>
    bool CheckStatus(int tableIndex);
    bool CheckStatus(SkillStatusData.StateTypes stateType);
    /// <summary>
    /// The battleFinish flag has no counterpart in BattleLogicManager.PlayStatus, which takes only
    /// the character and heal.
    /// </summary>
    bool PlayStatus(bool heal, bool battleFinish);

    // 턴 종료 1단계
    void TurnEnd1();
    // 턴 종료 2단게
    void TurnEnd2();


    // 터치 영향성 알림
    bool Touch();
    bool IsCombo();

    // 스킬레디/시작/종료
    void ReadySkill(MotionData.MotionTypes motionType);
    bool ReadyStart(bool fullCombo);
    bool ReadyEnd(bool fullCombo);
    bool EndSkill();
    bool BeginSkill(bool critical);

    // 스킬 영향성 알림
    bool SelectSkill(SkillData skillData);
    bool Verify(LogicCharacter character);
    bool IsMotion(MotionData.MotionTypes motionType);
    bool PlaySkill(SkillData skillData);
    bool PlayMotion(MotionData.MotionTypes motionType);
    void PlayAttackEffect(SkillData skillData, string message);
    void PlayDefenceEffect(LogicCharacter attacker, SkillData skillData, string message, bool lastHit);
    void PlayNormalEffect(SkillData skillData, string message);
    void AttachSkillStatus(LogicCharacter attacker, SkillActiveData activeSkill, SkillStatusData statusData, int overlapCount);

    // 상태 확인 판정
    bool IsDebuff();
    bool IsReflection();
    bool IsDamageReduce();

    // 모션 판정
    bool CheckMotion(MotionData.MotionTypes motionType, CharacterAnimationClip clip);

    // 데미지 계산
    int GetReduceDamage(int damgae);
    /// <summary>
    /// Reflection is split across three members: IsReflection gives a yes or no, this gives an
    /// amount derived from the incoming damage, and GetReflectionType gives its kind.
    /// </summary>
    int GetReflectionDamage(int damage);
    SkillStatusData.ReflectionTypes GetReflectionType();

    // 공격력 계산(순수)
    int GetAttackPointPure();
    // 공격력 계산(상태)
    int GetAttackPointStatus();
    // 공격력 계산(전체)
    int GetAttackPoint(SkillData skillData, LogicCharacter target);
    // 방어력 계산
    int GetDefencePoint(SkillData skillData);
    // 명중률 계산
    int GetHitPoint();
    // 회피율 계산
    int GetAvoidPoint();
    // 데미지 체력 계산
    int SetDamageHealth(int damage);
    // 데미지 마력 계산
    int SetDamageMana(int damage);
    // 패시브 스킬 정보 확장
    PassiveAbility GetPassiveAbilityExEx();

    // 비례 증가량 계산
    float GetHyperGaugePropration();
    /// <summary>
    /// Hyper values come in pairs, a float proportion and an int fixed value, for both the gauge
    /// and damage.
    /// </summary>
    int GetHyperGaugeValue();
    bool IsHyperSkill();
    // 비례 증가량 계산
    float GetHyperDamagePropration();
    // 고정 증가량 계산
    int GetHyperDamageValue();

    // 출혈 데미지 계산
    int GetBleedDamagePoint();

    // 객체 상태 제어
    bool IsHeadStart();

    // 위치 정보
    Vector3 GetPosition();
    /// <summary>
    /// Only MoveTarget and ComeBack take a time. The Look methods take none.
    /// </summary>
    void MoveTarget(LogicCharacter target, float time);
    void LookTarget(LogicCharacter target);
    void ComeBack(float time);
    void LookBack();
    void LookFront();

    // 실드 스킬
    void Select(bool enable);
    int ClearEffect(SkillActiveData activeSkill);
    bool IsDeathblow();
    bool IsInvincibility();

    // 이름 템프
    string GetName();
}
