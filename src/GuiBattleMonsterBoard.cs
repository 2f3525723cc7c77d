/*
 * Drives the battle screen's board of monster skill buttons, with one ButtonUnit per monster slot
 * that pairs a GuiSkillPet button with the soul card, logic monster and active skill bound to it.
 * Awake builds the units from child objects. SetButton binds cards and monsters, and battle code
 * then calls the summon, reserve, skill, cooldown, turn and health methods, which mostly find a
 * unit by slot, card comparison or monster and forward the change to its button. The Friend slot
 * behaves differently: it has no collider, counts down turns while summoned, and is handled by
 * separate lookups. Turn counts, button state and skill cooldowns persist through BattleMemory via
 * ReadMemory and WriteMemory.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class GuiBattleMonsterBoard : MonoBehaviour, GuiCoolTimeManager
{
    /// <summary>
    /// Per-slot state. The flags change as follows: turn counts down for the Friend slot, reserve
    /// marks a selection waiting to summon or to cast, and isSummon marks the unit as currently on
    /// the field.
    /// </summary>
    private class ButtonUnit
    {
        public int turn = 0;
        public bool reserve = false;
        public bool isSummon = false;

        public SkillActiveData activeSkill = null;
        public GuiSkillPet button = null;
        public SoulCardData card = null;
        public MonsterCharacter monster = null;
        public AvatarData.MonsterSlot slot = AvatarData.MonsterSlot.Leader;
        public BoxCollider boxCollider = null;

        public int health = -1;

        public ButtonUnit(AvatarData.MonsterSlot slot, GuiSkillPet button, BoxCollider boxCollider)
        {
            this.slot = slot;
            this.button = button;
            this.boxCollider = boxCollider;
        }
    }

    /// <summary>
    /// Number of turns a Friend summon lasts, assigned when it is summoned with a turn count of
    /// zero.
    /// </summary>
    private readonly int DefaultTurnCount = 5;

    /// <summary>
    /// Filled once in Awake, in the declaration order of the MonsterSlot enum. Every lookup below
    /// scans it in that order and acts on the first match.
    /// </summary>
    private readonly List<ButtonUnit> buttonUnitList = new List<ButtonUnit>();
    /// <summary>
    /// Holds the "offset_PetUI" object of each button found in Awake. Show moves these objects.
    /// </summary>
    private readonly List<GameObject> offsetObjectList = new List<GameObject>();

    /// <summary>
    /// Moves every offset object 1000 units right when showing and left when hiding. No visibility
    /// state is kept, so calls must alternate. Two Show(false) calls in a row shift the objects
    /// 2000 units left.
    /// </summary>
    public void Show(bool show)
    {
        #region 전투 화면에서 보스 몬스터 보드 숨기기 임시 코드
        foreach (var obj in offsetObjectList)
        {
            if (true == show)
            {
                obj.transform.localPosition = Vector.X(obj.transform.localPosition, obj.transform.localPosition.x + 1000.0f);
            }
            else
            {
                obj.transform.localPosition = Vector.X(obj.transform.localPosition, obj.transform.localPosition.x - 1000.0f);
            }
        }
        #endregion
    }

    /// <summary>
    /// Enables the box collider of every unit that has one. The Friend unit holds a null collider
    /// because Awake destroys it, so that unit is skipped.
    /// </summary>
    public void Lock()
    {
        foreach (var unit in buttonUnitList)
        {
            if (null != unit.boxCollider)
            {
                unit.boxCollider.enabled = true;
            }
        }
    }

    /// <summary>
    /// Disables the same colliders that Lock enables.
    /// </summary>
    public void Unlock()
    {
        foreach (var unit in buttonUnitList)
        {
            if (null != unit.boxCollider)
            {
                unit.boxCollider.enabled = false;
            }
        }
    }

    /// <summary>
    /// Binds a card and monster to the first unit with the given slot and a button. A null card
    /// hides that slot's button. Returns false only when no such unit exists.
    /// </summary>
    public bool SetButton(AvatarData.MonsterSlot slot, SoulCardData card, MonsterCharacter monster)
    {
        foreach (var unit in buttonUnitList)
        {
            if (unit.slot == slot && null != unit.button)
            {
                if (null == card)
                {
                    unit.button.ShowButton(slot, false);
                }
                else
                {
                    if (null != monster)
                    {
                        // Health kept on the button takes priority over the monster's own value.
                        // If the button reads 0, it has no saved health and takes the monster's
                        // health. Otherwise, the button's value is pushed into the monster.
                        // Example: the button holds 120 and the monster is fresh at 300, so the
                        // monster is set to 120 and the bar shows 120/300.
                        int current = (int)unit.button.GetHealth();
                        if (0 == current)
                        {
                            unit.button.ResetHealth(monster.CurrentHealth, monster.DefaultHealth);
                        }
                        else
                        {
                            monster.SetCurrentHealth(current);
                            unit.button.ResetHealth(current, monster.DefaultHealth);
                        }
                    }
                    else
                    {
                        // With no monster yet, the bar shows full health from the card's spec.
                        unit.button.ResetHealth(card.Data.Spec.ability.health, card.Data.Spec.ability.health);
                    }

                    unit.card = card;
                    unit.monster = monster;
                    // The special skill is kept only when it is an active skill. Otherwise
                    // activeSkill is null and the skill and cooldown paths skip this unit.
                    unit.activeSkill = card.Data.GetSpecialSkill() as SkillActiveData;

                    unit.button.SetSoulCardData(slot, card);
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Applies only to units whose monster passes Verify against the given one. It also clears any
    /// selected skill, focus and description, so a pending skill choice is dropped.
    /// </summary>
    public void EnableButtons(bool enable, MonsterCharacter monster)
    {
        foreach (var unit in buttonUnitList)
        {
            if (null != unit.button && null != unit.monster && unit.monster.Verify(monster))
            {
                unit.monster.SelectSkill(null);
                unit.button.EnableButton(enable);
                unit.button.ShowFocus(false);
                unit.button.ShowDescription(false);
            }
        }
    }

    /// <summary>
    /// Enabling turns on only buttons whose health is above zero. Disabling leaves summoned units
    /// alone. With helper set, a living Friend button is enabled instead of disabled.
    /// </summary>
    public void EnableButtons(bool enable, bool helper)
    {
        foreach (var unit in buttonUnitList)
        {
            if (null != unit.button)
            {
                if (true == enable)
                {
                    int current = (int)unit.button.GetHealth();
                    if (0 < current)
                    {
                        unit.button.EnableButton(true);
                    }
                }
                else
                {
                    if (false == unit.isSummon)
                    {
                        if (helper && unit.slot == AvatarData.MonsterSlot.Friend)
                        {
                            int current = (int)unit.button.GetHealth();
                            if (0 < current)
                            {
                                unit.button.EnableButton(true);
                            }
                        }
                        else
                        {
                            unit.button.EnableButton(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restores every non-Friend unit that has a card to full spec health and clears its skill
    /// cooldown in memory and on the button. The active parameter is not read.
    /// </summary>
    public void Reset(bool active)
    {
        foreach (var unit in buttonUnitList)
        {
            if (null != unit.card && AvatarData.MonsterSlot.Friend != unit.slot)
            {
                if (null != unit.activeSkill)
                {
                    unit.activeSkill.skillMemory.Clear();
                }
                unit.button.ResetHealth(unit.card.Data.Spec.ability.health, unit.card.Data.Spec.ability.health);
                unit.button.CoolTime.Show(false);
                unit.button.UpdateSkillCoolCount();
            }
        }
    }

    /// <summary>
    /// Only the first unit whose monster verifies against the given one receives the change,
    /// because of the break.
    /// </summary>
    public void AddHealth(MonsterCharacter monster, int value)
    {
        foreach (var unit in buttonUnitList)
        {
            if (null != unit.monster && true == unit.monster.Verify(monster))
            {
                unit.button.AddHealth(value);
                break;
            }
        }
    }

    /// <summary>
    /// Matches by reference equality rather than Verify and copies the monster's current and
    /// default health into the bar.
    /// </summary>
    public bool ChangeHealthMana(MonsterCharacter monster)
    {
        foreach (var unit in buttonUnitList)
        {
            if ((unit.monster == monster) && (null != unit.button))
            {
                unit.button.ResetHealth(monster.CurrentHealth, monster.DefaultHealth);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Called per character. It only ticks the summoned unit bound to that same monster object.
    /// Non-monster characters are ignored.
    /// </summary>
    public void UpdateCoolTime(LogicCharacter character)
    {
        var monster = character as MonsterCharacter;
        if (null != monster)
        {
            foreach (var unit in buttonUnitList)
            {
                if (true == unit.isSummon && null != unit.monster && unit.monster == monster && null != unit.activeSkill)
                {
                    // The button's counter drops only when the memory decrement reports success,
                    // which keeps the two in step. A cooldown already at zero is cleared instead.
                    if (0 < unit.activeSkill.skillMemory.coolTime)
                    {
                        if (true == unit.activeSkill.skillMemory.Decrease())
                        {
                            unit.button.CoolTime.Decrease();
                        }
                    }
                    else
                    {
                        unit.activeSkill.skillMemory.Clear();
                    }

                    // The displayed cool count is refreshed whether or not the cooldown moved.
                    unit.button.UpdateSkillCoolCount();
                }
            }
        }
    }

    /// <summary>
    /// Finds the first summoned unit that is not reserved and whose active skill has zero cooldown.
    /// </summary>
    public SoulCardData GetSkillAvailableSoulCardData()
    {
        foreach (var unit in buttonUnitList)
        {
            if ((true == unit.isSummon) && (false == unit.reserve) && (null != unit.activeSkill) && (0 == unit.activeSkill.skillMemory.coolTime))
            {
                return unit.card;
            }
        }

        return null;
    }

    /// <summary>
    /// With friend set, it finds a Friend unit that has a card, is not summoned and still has turns
    /// left.
    /// </summary>
    public SoulCardData GetSummonAvailableSoulCardData(bool friend)
    {
        if (true == friend)
        {
            foreach (var unit in buttonUnitList)
            {
                if (AvatarData.MonsterSlot.Friend == unit.slot && null != unit.card && false == unit.isSummon && 0 < unit.turn)
                {
                    return unit.card;
                }
            }
        }
        else
        {
            // A non-friend summon is refused while any unit is already on the field. Otherwise it
            // takes the first living non-Friend card.
            foreach (var unit in buttonUnitList)
            {
                if (true == unit.isSummon)
                {
                    return null;
                }
            }

            foreach (var unit in buttonUnitList)
            {
                if (null != unit.card && AvatarData.MonsterSlot.Friend != unit.slot && 0 < unit.button.GetHealth())
                {
                    return unit.card;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Finds the first reserved, unsummoned non-Friend slot. The fallback value equals the Leader
    /// slot, so callers cannot tell "Leader" from "none" by the result alone.
    /// </summary>
    public AvatarData.MonsterSlot GetSummonAvailableSlot()
    {
        foreach (var unit in buttonUnitList)
        {
            if (AvatarData.MonsterSlot.Friend != unit.slot && false == unit.isSummon && true == unit.reserve)
            {
                return unit.slot;
            }
        }

        return AvatarData.MonsterSlot.Leader;
    }

    /// <summary>
    /// Resolves a touched object to its GuiSkillPet by searching up its parents, then maps that
    /// button back to its unit's card.
    /// </summary>
    public SoulCardData GetSoulCardData(GameObject touchObject)
    {
        var skillPet = NGUITools.FindInParents<GuiSkillPet>(touchObject);
        if (null != skillPet)
        {
            foreach (var unit in buttonUnitList)
            {
                if (unit.button == skillPet)
                {
                    return unit.card;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Uses the same Leader fallback as GetSummonAvailableSlot when no card compares equal.
    /// </summary>
    public AvatarData.MonsterSlot GetSlot(SoulCardData cardData)
    {
        foreach (var unit in buttonUnitList)
        {
            if (null != unit.card && true == unit.card.Compare(cardData))
            {
                return unit.slot;
            }
        }

        return AvatarData.MonsterSlot.Leader;
    }

    /// <summary>
    /// Returns 0 both for an empty slot and for a dead monster.
    /// </summary>
    public int GetHealth(AvatarData.MonsterSlot slot)
    {
        foreach (var unit in buttonUnitList)
        {
            if (null != unit.card && slot == unit.slot)
            {
                return (int)unit.button.GetHealth();
            }
        }

        return 0;
    }

    public int GetTurn(AvatarData.MonsterSlot slot)
    {
        foreach (var unit in buttonUnitList)
        {
            if (null != unit.card && slot == unit.slot)
            {
                return unit.turn;
            }
        }

        return 0;
    }

    /// <summary>
    /// Counts down only Friend units whose monster verifies against the acting character. Example:
    /// with turn at 1, it drops to 0 and the monster is set to 0 health, which zeroes the bar. A
    /// unit already at 0 stays at 0 and is zeroed again.
    /// </summary>
    public void UpdateTurn(LogicCharacter character)
    {
        var monster = character as MonsterCharacter;
        if (null != monster)
        {
            foreach (var unit in buttonUnitList)
            {
                if (AvatarData.MonsterSlot.Friend == unit.slot && null != unit.monster && unit.monster.Verify(monster))
                {
                    if (0 < unit.turn)
                    {
                        unit.turn--;
                    }

                    if (unit.turn <= 0)
                    {
                        monster.SetCurrentHealth(0);
                        unit.button.ResetHealth(0.0f, monster.DefaultHealth);
                    }

                    unit.button.ShowTurnCount(unit.turn);
                }
            }
        }
    }

    /// <summary>
    /// Checks every unit, not only the Friend slot, for a card that is off the field with a
    /// non-zero turn count.
    /// </summary>
    public bool IsActiveFriend()
    {
        foreach (var unit in buttonUnitList)
        {
            if (null != unit && null != unit.card && false == unit.isSummon && 0 != unit.turn)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsSummon(SoulCardData cardData)
    {
        foreach (var unit in buttonUnitList)
        {
            if (null != unit.card && unit.card.Compare(cardData))
            {
                return unit.isSummon;
            }
        }

        return false;
    }

    /// <summary>
    /// Matches by card comparison. The first match decides the result, and a match without a button
    /// returns false without searching further.
    /// </summary>
    public bool Summon(SoulCardData cardData, bool summon)
    {
        foreach (var unit in buttonUnitList)
        {
            if (null != unit.card && unit.card.Compare(cardData))
            {
                if (null != unit.button)
                {
                    Summon(unit, summon);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same as the card overload, but matches the monster by reference.
    /// </summary>
    public bool Summon(MonsterCharacter monster, bool summon)
    {
        foreach (var unit in buttonUnitList)
        {
            if (unit.monster == monster)
            {
                if (null != unit.button)
                {
                    Summon(unit, summon);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        return false;
    }

    public bool ShowArrow(SoulCardData cardData, bool show)
    {
        foreach (var unit in buttonUnitList)
        {
            if (null != unit.card && unit.card.Compare(cardData))
            {
                if (null != unit.button)
                {
                    unit.button.ShowArrow(show);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Makes the arrow exclusive. The matching unit gets the requested state and every other button
    /// is forced off.
    /// </summary>
    public void ShowArrow(MonsterCharacter monster, bool show)
    {
        foreach (var unit in buttonUnitList)
        {
            if (unit.monster == monster)
            {
                if (null != unit.button)
                {
                    unit.button.ShowArrow(show);
                }
            }
            else
            {
                if (null != unit.button)
                {
                    unit.button.ShowArrow(false);
                }
            }
        }
    }

    /// <summary>
    /// Returns the skill only when summoned, holding an active skill and off cooldown, the same
    /// null check as in the other lookups.
    /// </summary>
    public SkillData GetSkill(SoulCardData cardData)
    {
        foreach (var unit in buttonUnitList)
        {
            if (true == unit.isSummon && null != unit.card && unit.card.Compare(cardData) && null != unit.activeSkill && (0 == unit.activeSkill.skillMemory.coolTime))
            {
                return unit.activeSkill;
            }
        }

        return null;
    }

    /// <summary>
    /// Toggles a summoned unit's skill selection. Selecting focuses the button, hands the active
    /// skill to the monster and shows its description. A second call deselects and clears the
    /// monster's skill.
    /// </summary>
    public bool SetSkill(SoulCardData cardData)
    {
        foreach (var unit in buttonUnitList)
        {
            if (true == unit.isSummon && null != unit.card && unit.card.Compare(cardData) && null != unit.monster)
            {
                if (true == unit.reserve)
                {
                    unit.reserve = false;
                    unit.button.ShowFocus(false);
                    unit.monster.SelectSkill(null);
                    unit.button.ShowDescription(false);
                }
                else
                {
                    unit.reserve = true;
                    unit.button.ShowFocus(true);
                    unit.monster.SelectSkill(unit.activeSkill);
                    unit.button.ShowDescription(true);
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The first unit whose active skill compares equal starts the spec cooldown in memory and on
    /// the button. It registers this board as the cooldown manager so that EndCoolTime is called
    /// back. A matching skill that is not an active skill returns false.
    /// </summary>
    public bool UseSkill(SkillData skillData)
    {
        foreach (var unit in buttonUnitList)
        {
            if (null != unit.activeSkill && null != skillData && unit.activeSkill.Compare(skillData))
            {
                var skillActiveData = skillData as SkillActiveData;
                if (null != skillActiveData)
                {
                    unit.reserve = false;
                    unit.activeSkill.skillMemory.Reset(skillActiveData.Spec.coolTime);
                    unit.button.CoolTime.Show(true);

                    unit.button.CoolTime.Reset(skillActiveData.Spec.coolTime);
                    unit.button.CoolTime.SetMangaer(this);

                    unit.button.ShowFocus(false);
                    unit.button.ShowDescription(false);

                    unit.button.UpdateSkillCoolCount();

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Runs as the cooldown manager callback. It hides the cooldown overlay of every unit whose
    /// skill memory has reached zero.
    /// </summary>
    public void EndCoolTime()
    {
        foreach (var unit in buttonUnitList)
        {
            if (null != unit.activeSkill && 0 == unit.activeSkill.skillMemory.coolTime)
            {
                unit.button.CoolTime.Show(false);
            }
        }
    }

    /// <summary>
    /// Reports the reservation of the first unsummoned Friend unit.
    /// </summary>
    public bool IsReserve()
    {
        foreach (var unit in buttonUnitList)
        {
            if (AvatarData.MonsterSlot.Friend == unit.slot && false == unit.isSummon)
            {
                return unit.reserve;
            }
        }

        return false;
    }

    /// <summary>
    /// True when any unsummoned non-Friend unit is reserved.
    /// </summary>
    public bool IsReservePet()
    {
        foreach (var unit in buttonUnitList)
        {
            if (AvatarData.MonsterSlot.Friend != unit.slot && false == unit.isSummon && true == unit.reserve)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Clears the first reserved, unsummoned Friend unit's selection. The enable argument is not
    /// read.
    /// </summary>
    public bool Reserve(bool enable)
    {
        foreach (var unit in buttonUnitList)
        {
            if (AvatarData.MonsterSlot.Friend == unit.slot && false == unit.isSummon && true == unit.reserve)
            {
                unit.reserve = false;
                unit.button.ShowFocus(false);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// In friend mode, it toggles the first unit whose card matches, in any slot, and returns the
    /// new state.
    /// </summary>
    public bool Reserve(SoulCardData cardData, bool isFriend)
    {
        bool ret = false;

        foreach (var unit in buttonUnitList)
        {
            if (null != unit.card)
            {
                if (true == isFriend)
                {
                    if (unit.card.Compare(cardData))
                    {
                        if (true == unit.reserve)
                        {
                            unit.reserve = false;
                            unit.button.ShowFocus(false);
                            return false;
                        }
                        else
                        {
                            unit.reserve = true;
                            unit.button.ShowFocus(true);
                            return true;
                        }
                    }
                }
                else
                {
                    // In pet mode, the Friend unit is skipped. The matching pet is toggled, and
                    // every other unsummoned pet loses its reservation and focus, so the new
                    // choice replaces older ones. ret is reassigned for each unit touched, not
                    // only for the match.
                    if (AvatarData.MonsterSlot.Friend != unit.slot)
                    {
                        if (unit.card.Compare(cardData))
                        {
                            if (true == unit.reserve)
                            {
                                unit.reserve = false;
                                unit.button.ShowFocus(false);
                                ret = false;
                            }
                            else
                            {
                                unit.reserve = true;
                                unit.button.ShowFocus(true);
                                ret = true;
                            }
                        }
                        else
                        {
                            if (false == unit.isSummon)
                            {
                                unit.reserve = false;
                                unit.button.ShowFocus(false);
                                ret = false;
                            }
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            else
            {
                continue;
            }
        }

        return ret;
    }

    /// <summary>
    /// Mirrors WriteMemory with the same keys. The turn count is keyed by slot name plus "TurnCnt",
    /// and the skill cooldown by the skill's table index. Units without a card keep their turn
    /// count.
    /// </summary>
    public void ReadMemory()
    {
        foreach (var unit in buttonUnitList)
        {
            if (null != unit)
            {
                if (null != unit.card)
                {
                    var key = unit.slot.ToString() + "TurnCnt";
                    unit.turn = MonoSingleton<BattleMemory>.Instant.ReadValue(key);
                }

                if (null != unit.button)
                {
                    unit.button.ReadMemory();
                }

                if ((null != unit.activeSkill) && (null != unit.activeSkill.skillMemory))
                {
                    unit.activeSkill.skillMemory.ReadMemory(unit.activeSkill.TableIndex.ToString());
                }
            }
        }
    }

    public void WriteMemory()
    {
        foreach (var unit in buttonUnitList)
        {
            if (null != unit)
            {
                if (null != unit.card)
                {
                    var key = unit.slot.ToString() + "TurnCnt";
                    MonoSingleton<BattleMemory>.Instant.WriteValue(key, unit.turn);
                }

                if (null != unit.button)
                {
                    unit.button.WriteMemory();
                }

                if ((null != unit.activeSkill) && (null != unit.activeSkill.skillMemory))
                {
                    unit.activeSkill.skillMemory.WriteMemory(unit.activeSkill.TableIndex.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Pairs each MonsterSlot value, in enum order, with the child named "MonsterSkillButton" plus
    /// its 1-based position. The index advances even when a child is missing. Example: the third
    /// enum value always looks for "MonsterSkillButton3".
    /// </summary>
    void Awake()
    {
        var index = 1;
        var slots = System.Enum.GetValues(typeof(AvatarData.MonsterSlot));
        foreach (AvatarData.MonsterSlot slot in slots)
        {
            var name = "MonsterSkillButton" + index.ToString();
            var skillPet = AssetObject.FindComponent<GuiSkillPet>(this.gameObject, name);
            if (null != skillPet)
            {
                var offsetObj = AssetObject.FindGameObject(skillPet.gameObject, "offset_PetUI");
                var boxCollider = AssetObject.FindComponent<BoxCollider>(skillPet.gameObject, "offset_PetUI");
                // The Friend unit is stored with a null collider, so Lock and Unlock never touch
                // it.
                if (AvatarData.MonsterSlot.Friend == slot)
                {
                    // F/B 삭제
                    UnityEngine.Object.Destroy(boxCollider);
                    this.buttonUnitList.Add(new ButtonUnit(slot, skillPet, null));
                }
                else
                {
                    buttonUnitList.Add(new ButtonUnit(slot, skillPet, boxCollider));
                }

                offsetObjectList.Add(offsetObj);
            }

            index += 1;
        }
    }

    /// <summary>
    /// Summoning re-shows a running cooldown, clears the reservation and shows the skill.
    /// Unsummoning disables a dead button and hides all skill UI. Both paths reset reserve.
    /// </summary>
    void Summon(ButtonUnit buttonUnit, bool summon)
    {
        if (true == summon)
        {
            if (null != buttonUnit.activeSkill && 0 != buttonUnit.activeSkill.skillMemory.coolTime)
            {
                buttonUnit.button.CoolTime.Show(true);
            }

            buttonUnit.reserve = false;
            buttonUnit.button.ShowFocus(false);
            buttonUnit.button.ShowSkill(true);
            buttonUnit.isSummon = true;
        }
        else
        {
            int health = (int)buttonUnit.button.GetHealth();
            if (0 < health)
            {
            }
            else
            {
                buttonUnit.button.EnableButton(false);
            }

            buttonUnit.button.CoolTime.Show(false);
            buttonUnit.button.ShowDescription(false);
            buttonUnit.button.ShowSkill(false);
            buttonUnit.button.ShowFocus(false);

            buttonUnit.isSummon = false;
            buttonUnit.reserve = false;
        }

        // A Friend summon starts at DefaultTurnCount only when no turns remain, so a Friend
        // summoned again with turns left keeps its remaining count. Unsummoning sets its count
        // back to 0.
        if (true == summon)
        {
            if (AvatarData.MonsterSlot.Friend == buttonUnit.slot)
            {
                if (0 == buttonUnit.turn)
                {
                    buttonUnit.turn = DefaultTurnCount;
                }

                buttonUnit.button.ShowTurnCount(buttonUnit.turn);
            }
        }
        else
        {
            if (AvatarData.MonsterSlot.Friend == buttonUnit.slot)
            {
                buttonUnit.turn = 0;
                buttonUnit.button.ShowTurnCount(0);
            }
        }
    }
}
