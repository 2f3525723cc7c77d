/*
 * Declares queries that pattern logic can make about a side of the battle. Each is keyed by a
 * CharacterPatternTargetTypes value and returns an int count, mana amount or float health ratio.
 */
using UnityEngine;

public interface CharacterPatternManager
{
    int GetManaPoint(CharacterPatternTargetTypes targetType);
    int GetLiveCount(CharacterPatternTargetTypes targetType);
    float GetHealthRatio(CharacterPatternTargetTypes targetType);
    int GetStateTypeCount(CharacterPatternTargetTypes targetType, SkillStatusData.StateTypes stateType);
    int GetStatusTypeCount(CharacterPatternTargetTypes targetType, SkillStatusData.StatusTypes statusType);
    int GetStateTypeCharacterCount(CharacterPatternTargetTypes targetType, SkillStatusData.StateTypes stateType);
    int GetStatusTypeCharacterCount(CharacterPatternTargetTypes targetType, SkillStatusData.StatusTypes statusType);
    /// <summary>
    /// Unlike the other queries, this one also takes a SkillActiveData, so its count depends on the
    /// skill as well as the target type.
    /// </summary>
    int GetSkillMatchCharacterCount(CharacterPatternTargetTypes targetType, SkillActiveData activeSkill);
}
