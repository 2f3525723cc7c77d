/*
 * Drives one battle avatar on top of BaseCharacter and answers the LogicCharacter interface for
 * the battle logic. It keeps its own copy of AvatarData plus an EquipmentSystem that mirrors the
 * meshes actually shown, and reconciles the two whenever parts change. Health and mana live in
 * prot_int fields, are clamped by SetDamageHealth and SetDamageMana, and have their maxima raised
 * by passive bonuses in UpdateHealthMana. Armor breaking draws parts from two shrinking lists and
 * plays a timed coroutine that swaps meshes. CreateCharacter must succeed first, because
 * AvatarData, the pattern component and the part lists are only set up there.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayerCharacter : BaseCharacter, LogicCharacter
{
    /// <summary>
    /// These three element properties read the per-character AvatarData copy made in
    /// AssignCharacterData or RenewAvatarData, not the object the caller passed in.
    /// </summary>
    public ElementTypes AttackElementType { get { return AvatarData.AttackElementType; } }
    public ElementTypes DefenceElementType { get { return AvatarData.DefenceElementType; } }
    public int DefenceElementCount { get { return AvatarData.DefenceElementCount; } }

    /// <summary>
    /// Added lazily by the first weapon mesh that InsertEquipment manages to attach; a character
    /// without a weapon mesh keeps it null, so every use checks for null first.
    /// </summary>
    WeaponTrail weaponTrail;

    /// <summary>
    /// Mirrors what the model currently shows. UpdateCharacterPartsEx compares it with
    /// avatarData.EquipmentSystem, the wanted state, and only edits meshes where the two differ.
    /// </summary>
    protected EquipmentSystem equipmentSystem;

    /// <summary>
    /// Names of child objects inside a weapon mesh where enchant effects are attached; filled only
    /// by LoadWeaponEffectResource.
    /// </summary>
    List<string> weaponPointList = new List<string>();
    /// <summary>
    /// Live enchant effects keyed by weapon mesh name plus point name, so the same point on two
    /// weapons gives two separate entries.
    /// </summary>
    Dictionary<string, GameObject> weaponEffectList = new Dictionary<string, GameObject>();
    /// <summary>
    /// Effect prefab per element; an element with no entry gets no enchant effect at all.
    /// </summary>
    Dictionary<ElementTypes, string> weaponEffects = new Dictionary<ElementTypes, string>();

    /// <summary>
    /// Armor that can still break. The first list holds Head, Chest, Leg and Shoulder; the second
    /// holds Arm and Foot and is drawn from only after the first is empty. Each break removes one
    /// entry, and GetArmorCount sums both lists.
    /// </summary>
    List<ItemEquipmentData.PartsTypes> partslist1 = new List<ItemEquipmentData.PartsTypes>();
    List<ItemEquipmentData.PartsTypes> partslist2 = new List<ItemEquipmentData.PartsTypes>();

    /// <summary>
    /// Size of the pooled break-effect list. A single break uses up to two effects, one per point
    /// in boneList, and when every entry is in use GetBrokenObject returns null and that effect is
    /// skipped.
    /// </summary>
    readonly int BrokenCount = 9;
    List<BrokenObject> brokenObjectList = new List<BrokenObject>();

    /// <summary>
    /// Added by CreatePattern during AssignCharacterData. SetCoolTime, PlayPattern, StopPattern,
    /// TurnEnd2 and BeginSkill dereference it, so they need the character to have been created
    /// first.
    /// </summary>
    CharacterPattern characterPattern;

    /// <summary>
    /// Backing stores for the health and mana properties. Writes go through Assign, reads convert
    /// to int in the getters, and OnDestroy calls Remove on every one.
    /// </summary>
    prot_int memCurrentMana = 0;
    prot_int memCurrentHealth = 0;
    prot_int memDefaultHealth = 0;
    prot_int memDefaultMana = 0;
    prot_int memCurrentDamageHealth = 0;
    prot_int memCurrentDamageMana = 0;

    /// <summary>
    /// Type decides the pattern branch in BeginSkill and whether Touch can answer true.
    /// </summary>
    public LogicCharacterType Type { get; private set; }
    public LogicCharacter Owner { get; private set; }
    public int Level { get { return AvatarSpec.level; } }
    /// <summary>
    /// Private setters keep every health and mana change inside this class, mainly in
    /// SetDamageHealth, SetDamageMana, Reset and UpdateHealthMana.
    /// </summary>
    public int CurrentMana { get { return (memCurrentMana); } private set { memCurrentMana.Assign(value); } }
    public int CurrentHealth { get { return (memCurrentHealth); } private set { memCurrentHealth.Assign(value); } }
    public int DefaultHealth { get { return (memDefaultHealth); } private set { memDefaultHealth.Assign(value); } }
    public int DefaultMana { get { return (memDefaultMana); } private set { memDefaultMana.Assign(value); } }
    public int CurrentDamageHealth { get { return (memCurrentDamageHealth); } private set { memCurrentDamageHealth.Assign(value); } }
    public int CurrentDamageMana { get { return (memCurrentDamageMana); } private set { memCurrentDamageMana.Assign(value); } }
    /// <summary>
    /// CurrentSkill runs between BeginSkill and EndSkill. SelectedSkill comes from SelectSkill, and
    /// SelectedCombo comes from ReadyEnd and wins in BeginSkill.
    /// </summary>
    public SkillData CurrentSkill { get; private set; }
    public SkillData SelectedSkill { get; private set; }
    public SkillData SelectedCombo { get; private set; }
    public AvatarData AvatarData { get; private set; }
    public AvatarSpec AvatarSpec { get; private set; }

    bool footSound = true;
    bool isWeaponEffect = true;

    /// <summary>
    /// Defaults to true. Costume and underwear display are exclusive: setting either one true
    /// forces the other false, while setting one false leaves the other untouched, so both can be
    /// false together. The setters only change flags, and the model follows them the next time
    /// parts are reconciled.
    /// </summary>
    bool isShowCostume = true;
    public bool IsShowCostume
    {
        get
        {
            return (isShowCostume);
        }
        set
        {
            // Only switching on clears the other flag; switching off does not turn underwear back
            // on.
            if (value == true)
            {
                isShowUnderwear = false;
            }
            isShowCostume = value;
        }
    }

    bool isShowUnderwear;
    /// <summary>
    /// Mirror of IsShowCostume: turning underwear on hides the costume flag, and turning it off
    /// restores nothing.
    /// </summary>
    public bool IsShowUnderwear
    {
        get
        {
            return (isShowUnderwear);
        }
        set
        {
            if (value == true)
            {
                isShowCostume = false;
            }
            isShowUnderwear = value;
        }
    }

    /// <summary>
    /// Null when created through the shorter CreateCharacter overloads. Every call on it is
    /// guarded, and a null manager also skips building the break-effect pool.
    /// </summary>
    PlayerCharacterManager manager;

    void Awake()
    {
    }

    /// <summary>
    /// Releases each prot_int store when Unity destroys the component.
    /// </summary>
    void OnDestroy()
    {
        memCurrentMana.Remove();
        memCurrentHealth.Remove();
        memDefaultHealth.Remove();
        memDefaultMana.Remove();
        memCurrentDamageHealth.Remove();
        memCurrentDamageMana.Remove();
    }

    /// <summary>
    /// Restores mana and health saved under a key that every instance shares. It then calls the
    /// inherited overload with the same key and finally UpdateHealthMana, so the passive maxima are
    /// checked against the restored values and current values above the maximum are clamped.
    /// </summary>
    public void ReadMemory()
    {
        string key = "PlayerCharacter";

        CurrentMana = MonoSingleton<BattleMemory>.Instant.ReadMana(key);
        CurrentHealth = MonoSingleton<BattleMemory>.Instant.ReadHealth(key);

        ReadMemory(key);
        UpdateHealthMana();
    }

    /// <summary>
    /// Counterpart of ReadMemory, using the same fixed key. Every PlayerCharacter therefore writes
    /// to the same BattleMemory slot.
    /// </summary>
    public void WriteMemory()
    {
        string key = "PlayerCharacter";
        
        MonoSingleton<BattleMemory>.Instant.WriteMana(key, CurrentMana);
        MonoSingleton<BattleMemory>.Instant.WriteHealth(key, CurrentHealth);

        WriteMemory(key);
    }

    /// <summary>
    /// Runs once, from CreateCharacter, after the base model exists. The order matters: the stats
    /// are zeroed and the mirror is emptied before UpdateCharacter. The weapon effect tables must
    /// be loaded before UpdateCharacter inserts weapons, and the pattern is built last because it
    /// reads skills from AvatarData.
    /// </summary>
    protected void AssignCharacterData(AvatarData avatarData, PlayerCharacterManager manager, LogicCharacterType type, CharacterPatternManager patternManager)
    {
        Type = type;
        Owner = null;

        this.manager = manager;

        // A private copy is kept so that later ability changes, such as RemoveAbility in PVP
        // breaks, affect only this character's data. AvatarSpec, however, keeps the caller's Spec
        // reference.
        AvatarData = new AvatarData(avatarData);
        AvatarSpec = avatarData.Spec;

        CurrentMana = 0;
        DefaultMana = 0;

        CurrentHealth = 0;
        DefaultHealth = 0;

        CurrentDamageHealth = 0;
        CurrentDamageMana = 0;

        CurrentSkill = null;
        SelectedSkill = null;
        SelectedCombo = null;

        // The mirror starts as a copy of the wanted equipment and is cleared at once, so the first
        // UpdateCharacterParts sees every wanted part as new and inserts its mesh.
        equipmentSystem = new EquipmentSystem(avatarData.EquipmentSystem);
        equipmentSystem.Clear();

        // Break effects are pooled only for characters that have a manager; without a pool,
        // StartBreakParts finds no free effect.
        if (manager != null)
        {
            CreateBrokenObject();
        }

        // 파츠
        partslist1.Add(ItemEquipmentData.PartsTypes.Head);
        partslist1.Add(ItemEquipmentData.PartsTypes.Chest);
        partslist1.Add(ItemEquipmentData.PartsTypes.Leg);
        partslist1.Add(ItemEquipmentData.PartsTypes.Shoulder);

        partslist2.Add(ItemEquipmentData.PartsTypes.Arm);
        partslist2.Add(ItemEquipmentData.PartsTypes.Foot);

        // Must come before UpdateCharacter, because InsertEquipment calls InsertWeaponEffect,
        // which needs weaponPointList and weaponEffects filled and the isWeaponEffect flag as it
        // stands now.
        LoadWeaponEffectResource();
        UpdateCharacter(avatarData);
        CreatePattern(patternManager);
    }

    public void SetWeaponEffect(bool enable)
    {
        isWeaponEffect = enable;
    }

    /// <summary>
    /// Creates a Player-type character with no manager and no pattern manager.
    /// </summary>
    public bool CreateCharacter(AvatarData avatarData)
    {
        return (CreateCharacter(avatarData, null, LogicCharacterType.Player, null));
    }

    public bool CreateCharacter(AvatarData avatarData, LogicCharacterType type)
    {
        return (CreateCharacter(avatarData, null, type, null));
    }

    /// <summary>
    /// Only the first successful call on an instance does anything: once AvatarData is set, every
    /// later call returns false. If Create fails for the bone path, AvatarData stays null, so a
    /// retry is still possible.
    /// </summary>
    public bool CreateCharacter(AvatarData avatarData, PlayerCharacterManager manager, LogicCharacterType type, CharacterPatternManager patternManager)
    {
        if (AvatarData == null)
        {
            if (avatarData != null)
            {
                if (Create(avatarData.Spec.bonePath))
                {
                    AssignCharacterData(avatarData, manager, type, patternManager);
                    return (true);
                }
            }
        }
        return (false);
    }

    /// <summary>
    /// Proceeds only when AvatarData exists and its Compare accepts the argument. It syncs the
    /// meshes and the shader, recomputes abilities from the mirror of shown parts, and then refills
    /// health and mana to the base values. UpdateHealthMana then adds the passive bonus: with base
    /// health 1000 and a bonus of 150, both the maximum and the current health end at 1150.
    /// </summary>
    public bool UpdateCharacter(AvatarData avatarData)
    {
        if ((AvatarData != null) && AvatarData.Compare(avatarData))
        {
            UpdateCharacterParts(avatarData);
            UpdateShader();

            // The ability is recomputed on both the private copy and the caller's object, so the
            // caller's data reflects what is actually equipped.
            AvatarData.UpdateAbility(equipmentSystem);

            avatarData.UpdateAbility(equipmentSystem);

            CurrentMana = AvatarData.Ability.mana;
            DefaultMana = AvatarData.Ability.mana;

            CurrentHealth = AvatarData.Ability.health;
            DefaultHealth = AvatarData.Ability.health;

            CurrentDamageHealth = 0;
            CurrentDamageMana = 0;

            UpdateHealthMana();
            return (true);
        }
        return (false);
    }

    /// <summary>
    /// Breaks armor step by step as health falls, with stricter thresholds for Knight (0.8, 0.6,
    /// 0.5, 0.4, then 0.3 and 0.2 for the second list) than for other jobs (0.7 down to 0.1). The
    /// checks run one after another rather than as alternatives, and each break shrinks a list, so
    /// one call can break several parts. A Knight at ratio 0.45 with four parts left breaks three:
    /// at counts 4, 3 and 2, but not at 1.
    /// </summary>
    public void BreakPartsPVE(bool isShowArmorBreak)
    {
        int decDefence;
        ItemEquipmentData.PartsTypes type;
        // If DefaultHealth is 0, this float division gives NaN or infinity, every comparison below
        // fails and nothing breaks.
        float healthRatio = (float)CurrentHealth / (float)DefaultHealth;

        if (AvatarData.Job == AvatarData.JobType.Knight)
        {
            if (partslist1.Count == 4)
            {
                if (healthRatio <= 0.8f)
                {
                    // PVE breaks pass removeAbility false, so the AvatarData ability is not
                    // reduced and the out values are discarded.
                    BreakPartsEx(isShowArmorBreak, false, out type, out decDefence);
                }
            }

            if (partslist1.Count == 3)
            {
                if (healthRatio <= 0.6f)
                {
                    BreakPartsEx(isShowArmorBreak, false, out type, out decDefence);
                }
            }

            if (partslist1.Count == 2)
            {
                if (healthRatio <= 0.5f)
                {
                    BreakPartsEx(isShowArmorBreak, false, out type, out decDefence);
                }
            }

            if (partslist1.Count == 1)
            {
                if (healthRatio <= 0.4f)
                {
                    BreakPartsEx(isShowArmorBreak, false, out type, out decDefence);
                }
            }

            // The second stage opens only once the first list is empty; this can happen during the
            // same call, right after the block above empties it.
            if ((partslist2.Count > 0) && (partslist1.Count == 0))
            {
                if (partslist2.Count == 2)
                {
                    if (healthRatio <= 0.3f)
                    {
                        BreakPartsEx(isShowArmorBreak, false, out type, out decDefence);
                    }
                }

                if (partslist2.Count == 1)
                {
                    if (healthRatio <= 0.2f)
                    {
                        BreakPartsEx(isShowArmorBreak, false, out type, out decDefence);
                    }
                }
            }
        }
        else
        {
            if (partslist1.Count == 4)
            {
                if (healthRatio <= 0.7f)
                {
                    BreakPartsEx(isShowArmorBreak, false, out type, out decDefence);
                }
            }

            if (partslist1.Count == 3)
            {
                if (healthRatio <= 0.5f)
                {
                    BreakPartsEx(isShowArmorBreak, false, out type, out decDefence);
                }
            }

            if (partslist1.Count == 2)
            {
                if (healthRatio <= 0.4f)
                {
                    BreakPartsEx(isShowArmorBreak, false, out type, out decDefence);
                }
            }

            if (partslist1.Count == 1)
            {
                if (healthRatio <= 0.3f)
                {
                    BreakPartsEx(isShowArmorBreak, false, out type, out decDefence);
                }
            }

            if ((partslist2.Count > 0) && (partslist1.Count == 0))
            {
                if (partslist2.Count == 2)
                {
                    if (healthRatio <= 0.2f)
                    {
                        BreakPartsEx(isShowArmorBreak, false, out type, out decDefence);
                    }
                }

                if (partslist2.Count == 1)
                {
                    if (healthRatio <= 0.1f)
                    {
                        BreakPartsEx(isShowArmorBreak, false, out type, out decDefence);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Breaks exactly one part with no health threshold and strips that equipment's ability from
    /// AvatarData. It reports the part type and the defence it carried; when nothing breaks, the
    /// type is -1 and the defence is 0.
    /// </summary>
    public bool BreakPartsPVP(bool isShowArmorBreak, out ItemEquipmentData.PartsTypes type, out int decDefence)
    {
        return (BreakPartsEx(isShowArmorBreak, true, out type, out decDefence));
    }

    /// <summary>
    /// Chooses a random slot from the first list, or from the second once the first is empty.
    /// Random.Range with int bounds never returns the upper bound, so the index stays within 0 to
    /// Count-1. The slot is removed before the equipment check, so a slot with nothing equipped is
    /// still used up and returns false.
    /// </summary>
    private bool BreakPartsEx(bool isShowArmorBreak, bool removeAbility, out ItemEquipmentData.PartsTypes type, out int decDefence)
    {
        // The cast value -1 is the "no part broken" result that callers receive whenever this
        // returns false.
        type = (ItemEquipmentData.PartsTypes)(-1);
        decDefence = 0;

        // 파츠파괴 
        if (partslist1.Count > 0)
        {
            int target = UnityEngine.Random.Range(0, partslist1.Count);

            ItemEquipmentData.PartsTypes part = partslist1[target];
            partslist1.RemoveAt(target);

            if (BreakPartsExEx(isShowArmorBreak, part, removeAbility, out decDefence))
            {
                // The mirror drops the part only after a successful break, so the ability
                // recomputation and later reconciliation no longer see it as shown.
                equipmentSystem.RemoveParts(part);
                type = part;
                return (true);
            }
        }
        else if (partslist2.Count > 0)
        {
            int target = UnityEngine.Random.Range(0, partslist2.Count);

            ItemEquipmentData.PartsTypes part = partslist2[target];
            partslist2.RemoveAt(target);

            if (BreakPartsExEx(isShowArmorBreak, part, removeAbility, out decDefence))
            {
                equipmentSystem.RemoveParts(part);
                type = part;
                return (true);
            }
        }
        return (false);
    }

    /// <summary>
    /// Reads the equipment's defence and optionally removes its ability. It looks up the costume
    /// group part covering the same body area before anything changes, so the coroutine can remove
    /// that costume piece instead of the armor mesh. Mesh changes happen only inside the coroutine:
    /// with isShowArmorBreak false, the model keeps showing the part even though the mirror no
    /// longer holds it.
    /// </summary>
    private bool BreakPartsExEx(bool isShowArmorBreak, ItemEquipmentData.PartsTypes partsType, bool removeAbility, out int decDefence)
    {
        decDefence = 0;

        ItemEquipmentData costume = equipmentSystem.GetParts(ItemEquipmentData.PartsTypes.Costume);

        ItemEquipmentGroupPartsData costumeGroupParts = null;
        if (costume != null)
        {
            costumeGroupParts = equipmentSystem.GetGroupParts(ItemEquipmentData.PartsTypes.Costume, ItemEquipmentGroupPartsData.GetGroupPartsType(partsType));
        }

        ItemEquipmentData equipment = equipmentSystem.GetParts(partsType);
        if (equipment != null)
        {
            decDefence = equipment.Spec.defencePoint;
            if (removeAbility)
            {
                AvatarData.RemoveAbility(equipment);
            }

            if (isShowArmorBreak)
            {
                StartCoroutine(StartBreakParts(partsType, equipment, costumeGroupParts));
            }
            return (true);
        }
        return (false);
    }

    public void SetFootSound(bool play)
    {
        footSound = play;
    }

    public void ShowWeapon(bool show)
    {
        ShowWeaponEffect(show);
    }

    public void UpdateWeapon()
    {
        UpdateWeaponEffect();
    }

    /// <summary>
    /// Refills mana to the base ability value and sets health to the base value times healthRatio,
    /// truncated toward zero: base 1000 at 0.55 gives 550. If the stored maxima already include the
    /// passive bonus, UpdateHealthMana changes nothing, so no bonus is added on top.
    /// </summary>
    public void Reset(float healthRatio)
    {
        CurrentMana = AvatarData.Ability.mana;
        CurrentHealth = (int)(AvatarData.Ability.health * healthRatio);

        UpdateHealthMana();
    }

    /// <summary>
    /// Replaces the private data copy and resets current and default health and mana to the base
    /// values; UpdateHealthMana then adds the passive bonus to both. It leaves the meshes, the
    /// mirror and the damage fields as they are.
    /// </summary>
    public void RenewAvatarData(AvatarData data)
    {
        AvatarData = new AvatarData(data);

        CurrentMana = AvatarData.Ability.mana;
        DefaultMana = AvatarData.Ability.mana;

        CurrentHealth = AvatarData.Ability.health;
        DefaultHealth = AvatarData.Ability.health;

        UpdateHealthMana();
    }

    /// <summary>
    /// Counts the parts still able to break, not the parts currently equipped.
    /// </summary>
    public int GetArmorCount()
    {
        return (partslist1.Count + partslist2.Count);
    }

    /// <summary>
    /// Returns false before creation; afterwards the comparison is left to AvatarData.Compare.
    /// </summary>
    public bool Verify(AvatarData playerData)
    {
        if (AvatarData != null)
        {
            return (AvatarData.Compare(playerData));
        }
        return (false);
    }

    public void SetCoolTime()
    {
        characterPattern.SetCoolTimeControl(true);
    }

    public void PlayPattern()
    {
        characterPattern.Play();
    }

    public void StopPattern()
    {
        characterPattern.Stop();
    }

    /// <summary>
    /// This method and the short members after it satisfy LogicCharacter by forwarding straight to
    /// the BaseCharacter members with the same names.
    /// </summary>
    public void ReceiveGameCharacterRemoved(LogicCharacter character)
    {
        base.ReceiveGameCharacterRemoved(character);
    }

    public int GetStateTypeCount(SkillStatusData.StateTypes stateType)
    {
        return (base.GetStateTypeCount(stateType));
    }

    public int GetStatusTypeCount(SkillStatusData.StatusTypes statusType)
    {
        return (base.GetStatusTypeCount(statusType));
    }

    public void DecreaseStateType(SkillStatusData.StateTypes stateType)
    {
        base.DecreaseStateType(stateType);
    }

    /// <summary>
    /// Returns the inherited GetDobalAttacker result unchanged.
    /// </summary>
    public LogicCharacter GetAttacker()
    {
        return (GetDobalAttacker());
    }

    public bool CheckStun()
    {
        return (IsStun());
    }

    public bool RemoveStatus(int tableIndex)
    {
        return (base.RemoveStatus(tableIndex));
    }

    public bool CheckStatus(int tableIndex)
    {
        return (base.CheckStatus(tableIndex));
    }

    /// <summary>
    /// With None it asks whether any status heal or damage point is nonzero; any other state is
    /// true while its count is above zero. GetAttackPoint relies on this for
    /// EnemyStateCheckDamageRate.
    /// </summary>
    public bool CheckStatus(SkillStatusData.StateTypes stateType)
    {
        if (stateType == SkillStatusData.StateTypes.None)
        {
            int statusHealPoint = GetStatusHealPoint();
            if (statusHealPoint != 0)
            {
                return (true);
            }

            int statusDamagePoint = GetStatusDamagePoint();
            if (statusDamagePoint != 0)
            {
                return (true);
            }
        }
        else
        {
            if (GetStateTypeCount(stateType) > 0)
            {
                return (true);
            }
        }
        return (false);
    }

    /// <summary>
    /// Applies one status tick. SetDamageHealth adds its argument, so the sign of the status point
    /// decides the direction. Heal is scaled by BattleCalculator while deathblow is active and
    /// returns true without playing an animation. Damage returns true only when it kills and plays
    /// Dead, or when a status animation is available to play.
    /// </summary>
    public bool PlayStatus(bool heal, bool battleFinish)
    {
        if (heal == true)
        {
            int statusHealPoint = GetStatusHealPoint();
            if (statusHealPoint != 0)
            {
                // 데스블로우 체크
                if (IsDeathblow() == true)
                {
                    statusHealPoint = BattleCalculator.GetHealValueDeathblow(statusHealPoint);
                }
                SetDamageHealth(statusHealPoint);
                return (true);
            }
        }
        else
        {
            int statusDamagePoint = GetStatusDamagePoint();
            if (statusDamagePoint != 0)
            {
                bool dead = false;
                SkillAnimation skillAnim = null;

                // When the battle has finished, no damage is applied and no effect plays, so dead
                // stays false and the method returns false.
                if (battleFinish == false)
                {
                    SetDamageHealth(statusDamagePoint);
                    dead = (CurrentHealth <= 0);
                    skillAnim = PlayStatusEffect();
                }
                // Sleeping is decreased on every damage tick, even when battleFinish skips the
                // damage itself.
                DecreaseStateType(SkillStatusData.StateTypes.Sleeping);
                if (dead == true)
                {
                    PlayMotion(MotionData.MotionTypes.Dead);
                    ShowShadow(false);
                    return (true);
                }
                else
                {
                    if (skillAnim != null)
                    {
                        base.PlayMotion(skillAnim);
                        return (true);
                    }
                }
            }
        }
        return (false);
    }

    /// <summary>
    /// The turn end is split into two calls; TurnEnd2 advances the pattern, updates statuses and
    /// then re-applies the passive maxima to the current values.
    /// </summary>
    public void TurnEnd1()
    {
        UpdateStatus1();
    }

    public void TurnEnd2()
    {
        characterPattern.UpdatePattern();

        UpdateStatus2();
        UpdateHealthMana();
    }

    /// <summary>
    /// Only a living Player-type character reacts to touch, through the inherited ray cast.
    /// </summary>
    public bool Touch()
    {
        if ((Type == LogicCharacterType.Player) && (CurrentHealth > 0))
        {
            return (RayCastHit());
        }
        return (false);
    }

    /// <summary>
    /// A combo needs the character alive and at least one armor slot still breakable.
    /// </summary>
    public bool IsCombo()
    {
        if ((CurrentHealth > 0) && (GetArmorCount() > 0))
        {
            return (true);
        }
        return (false);
    }

    /// <summary>
    /// The ready effect plays only when the motion was found and started.
    /// </summary>
    public void ReadySkill(MotionData.MotionTypes motionType)
    {
        if (PlayMotion(motionType) == true)
        {
            PlayReadyEffect();
        }
    }

    /// <summary>
    /// Starts the combo's ready phase with the "START" attack effect and the skill's offensive
    /// motion. Only an Active skill is accepted; anything else returns false.
    /// </summary>
    public bool ReadyStart(bool fullCombo)
    {
        SkillData readySkill = AvatarData.GetComboReadySkill(fullCombo);
        if ((readySkill != null) && (readySkill.SkillType == SkillData.SkillTypes.Active))
        {
            PlayAttackEffect(readySkill, "START");
            PlaySkill(readySkill);
            return (true);
        }
        return (false);
    }

    /// <summary>
    /// Stores the combo attack skill, which BeginSkill will then prefer over every other choice and
    /// which makes IsHyperSkill true.
    /// </summary>
    public bool ReadyEnd(bool fullCombo)
    {
        SelectedCombo = AvatarData.GetComboAttackSkill(fullCombo);
        if (SelectedCombo != null)
        {
            return (true);
        }
        return (false);
    }

    /// <summary>
    /// Returns true when no skill is running. A running skill is finished only once its Check
    /// passes; until then the method returns false and the caller must call again. On finish,
    /// SelectedSkill is cleared only if it was the skill that ran, while the combo is always
    /// cleared.
    /// </summary>
    public bool EndSkill()
    {
        if (CurrentSkill != null)
        {
            if (CurrentSkill.Check() == true)
            {
                CurrentSkill.Reset();
                if (CurrentSkill == SelectedSkill)
                {
                    SelectedSkill = null;
                }
                SelectedCombo = null;
                CurrentSkill = null;
                return (true);
            }
            return (false);
        }
        return (true);
    }

    /// <summary>
    /// When no skill is running it picks one in this order: the combo (even while silenced), then
    /// the selected skill unless silenced, then the pattern's best skill, and finally the basic
    /// skill. A silenced character with a selected skill skips the pattern and gets the basic
    /// skill. A Player uses the pattern only while it is running. The result is the chosen skill's
    /// IsFullCount, and the method returns false when a skill is already running.
    /// </summary>
    public bool BeginSkill(bool critical)
    {
        if (CurrentSkill == null)
        {
            if (SelectedCombo != null)
            {
                CurrentSkill = SelectedCombo;
            }
            else if (SelectedSkill != null)
            {
                if (IsSilence() == false)
                {
                    CurrentSkill = SelectedSkill;
                }
            }
            else if (Type == LogicCharacterType.Player)
            {
                if ((characterPattern.IsRunning() == true) && (IsSilence() == false))
                {
                    CurrentSkill = characterPattern.GetBestSkill();
                }
            }
            else if ((Type != LogicCharacterType.Player) && (IsSilence() == false))
            {
                CurrentSkill = characterPattern.GetBestSkill();
            }

            if (CurrentSkill == null)
            {
                CurrentSkill = AvatarData.GetBasicSkill(critical);
            }
            return (CurrentSkill.IsFullCount());
        }
        return (false);
    }

    /// <summary>
    /// Always succeeds; passing null clears the selection, so BeginSkill falls through to the
    /// pattern or the basic skill.
    /// </summary>
    public bool SelectSkill(SkillData skillData)
    {
        SelectedSkill = skillData;
        return (true);
    }

    /// <summary>
    /// True only for this very instance, compared by reference.
    /// </summary>
    public bool Verify(LogicCharacter gameCharacter)
    {
        PlayerCharacter player = gameCharacter as PlayerCharacter;
        if (player == this)
        {
            return (true);
        }
        return (false);
    }

    /// <summary>
    /// Only active skills carry an offensive animation; any other skill type returns false.
    /// </summary>
    public bool PlaySkill(SkillData skillData)
    {
        SkillActiveData targetSkill = skillData as SkillActiveData;
        if (targetSkill != null)
        {
            return (base.PlayMotion(targetSkill.SkillResource.offensiveAnimation));
        }
        return (false);
    }

    /// <summary>
    /// The motion type must exist in the MotionSystem even for Stop; that type then stops the
    /// current animation instead of playing motion data.
    /// </summary>
    public bool PlayMotion(MotionData.MotionTypes motionType)
    {
        if (AvatarData != null)
        {
            MotionData motionData = AvatarData.MotionSystem.FindData(motionType);
            if (motionData != null)
            {
                if (motionType == MotionData.MotionTypes.Stop)
                {
                    Motion.StopAnimation();
                    return (true);
                }
                return (base.PlayMotion(motionData));
            }
        }
        return (false);
    }

    /// <summary>
    /// Looks a motion up by name and creates it on demand if it is missing, then looks it up again
    /// before playing it.
    /// </summary>
    public bool PlayMotion(string name)
    {
        if (AvatarData != null)
        {
            MotionData motionData = AvatarData.MotionSystem.FindData(name);
            if ((motionData == null) && (AvatarData.MotionSystem.Create(name) == true))
            {
                motionData = AvatarData.MotionSystem.FindData(name);
            }

            if (motionData != null)
            {
                return (base.PlayMotion(motionData));
            }
        }
        return (false);
    }

    public void StopMotion()
    {
        if (AvatarData != null)
        {
            Motion.StopAnimation();
        }
    }

    /// <summary>
    /// False when the character is not created or the motion type is unknown.
    /// </summary>
    public bool IsMotion(MotionData.MotionTypes motionType)
    {
        if (AvatarData != null)
        {
            MotionData motionData = AvatarData.MotionSystem.FindData(motionType);
            if (motionData != null)
            {
                return (IsMotion(motionData));
            }
        }
        return (false);
    }

    /// <summary>
    /// Shows the offensive half of an active skill's effect; PlayNormalEffect shows the defensive
    /// half on this character.
    /// </summary>
    public void PlayAttackEffect(SkillData skillData, string message)
    {
        SkillActiveData targetSkill = skillData as SkillActiveData;
        if (targetSkill != null)
        {
            ShowSkillEffect(SkillTarget.Types.Offensive, targetSkill, message);
        }
    }

    public void PlayNormalEffect(SkillData skillData, string message)
    {
        SkillActiveData targetSkill = skillData as SkillActiveData;
        if (targetSkill != null)
        {
            ShowSkillEffect(SkillTarget.Types.Defensive, targetSkill, message);
        }
    }

    /// <summary>
    /// Flashes when the last SetDamageHealth lowered health, which is the case when the recorded
    /// change is negative. The Dead motion needs both zero health and the last hit, so a multi-hit
    /// skill plays hit reactions until its final hit.
    /// </summary>
    public void PlayDefenceEffect(LogicCharacter attacker, SkillData skillData, string message, bool lastHit)
    {
        SkillActiveData targetSkill = skillData as SkillActiveData;
        if (targetSkill != null)
        {
            if (CurrentDamageHealth < 0)
            {
                Flash();
            }

            ShowSkillEffect(SkillTarget.Types.Defensive, targetSkill, message);
            if ((CurrentHealth <= 0) && (lastHit == true))
            {
                PlayMotion(MotionData.MotionTypes.Dead);
                ShowShadow(false);
            }
            else
            {
                base.PlayMotion(targetSkill.SkillResource.defensiveAnimation);
            }
        }
    }

    /// <summary>
    /// Tells the base whether this character is the attacker, then re-applies the health and mana
    /// maxima.
    /// </summary>
    public void AttachSkillStatus(LogicCharacter attacker, SkillActiveData activeSkill, SkillStatusData statusData, int overlapCount)
    {
        AttachSkillStatus(attacker, activeSkill, statusData, overlapCount, Verify(attacker));
        UpdateHealthMana();
    }

    public bool IsDebuff()
    {
        return (base.IsDebuff());
    }

    public bool IsReflection()
    {
        return (base.IsReflection());
    }

    public bool IsDamageReduce()
    {
        return (base.IsDamageReduce());
    }

    public bool CheckMotion(MotionData.MotionTypes motionType, CharacterAnimationClip clip)
    {
        return (AvatarData.MotionSystem.CheckMotion(motionType, clip));
    }

    public int GetReduceDamage(int damage)
    {
        return (base.GetReduceDamage(damage));
    }

    public int GetReflectionDamage(int damage)
    {
        return (base.GetReflectionDamage(damage));
    }

    public SkillStatusData.ReflectionTypes GetReflectionType()
    {
        return (base.GetReflectionType());
    }

    /// <summary>
    /// The pure value is the raw ability attack; GetAttackPointStatus is the same value after
    /// status adjustments.
    /// </summary>
    public int GetAttackPointPure()
    {
        return (AvatarData.Ability.attack);
    }

    public int GetAttackPointStatus()
    {
        return (GetStatusAttackPoint(AvatarData.Ability.attack));
    }

    /// <summary>
    /// Starts from the skill's damageProportion. If the condition holds, the value is replaced by
    /// the converted second condition parameter; the first parameter, converted the same way, is
    /// the health, mana or state threshold. The power type then scales the value by (1 + ratio ×
    /// converted parameter): with a converted parameter of 0.5, the value grows ×1.5 at full health
    /// and ×1.25 at half. The final figure combines this with the status-adjusted attack.
    /// Non-active skills give 0.
    /// </summary>
    public int GetAttackPoint(SkillData skillData, LogicCharacter target)
    {
        SkillActiveData activeSkill = skillData as SkillActiveData;
        if (activeSkill != null)
        {
            float value;

            value = activeSkill.Spec.damageProportion;
            if (activeSkill.ConditionType == SkillActiveData.ConditionTypes.NoCheck)
            {
            }
            else if (activeSkill.ConditionType == SkillActiveData.ConditionTypes.EnemyHealthCheckDown)
            {
                // The target's ratio is current over default health; "Down" conditions fire at or
                // below the threshold and "Up" conditions fire strictly above it.
                float health = (float)(target.CurrentHealth) / (float)(target.DefaultHealth);
                float needHealth = BattleCalculator.GetIntToPermillage(activeSkill.Spec.conditionParam1);
                if (health <= needHealth)
                {
                    value = BattleCalculator.GetIntToPermillage(activeSkill.Spec.conditionParam2);
                }
            }
            else if (activeSkill.ConditionType == SkillActiveData.ConditionTypes.EnemyHealthCheckUp)
            {
                float health = (float)(target.CurrentHealth) / (float)(target.DefaultHealth);
                float needHealth = BattleCalculator.GetIntToPermillage(activeSkill.Spec.conditionParam1);
                if (health > needHealth)
                {
                    value = BattleCalculator.GetIntToPermillage(activeSkill.Spec.conditionParam2);
                }
            }
            else if (activeSkill.ConditionType == SkillActiveData.ConditionTypes.SelfHealthCheckDown)
            {
                float health = (float)(CurrentHealth) / (float)(DefaultHealth);
                float needHealth = BattleCalculator.GetIntToPermillage(activeSkill.Spec.conditionParam1);
                if (health <= needHealth)
                {
                    value = BattleCalculator.GetIntToPermillage(activeSkill.Spec.conditionParam2);
                }
            }
            else if (activeSkill.ConditionType == SkillActiveData.ConditionTypes.SelfHealthCheckUp)
            {
                float health = (float)(CurrentHealth) / (float)(DefaultHealth);
                float needHealth = BattleCalculator.GetIntToPermillage(activeSkill.Spec.conditionParam1);
                if (health > needHealth)
                {
                    value = BattleCalculator.GetIntToPermillage(activeSkill.Spec.conditionParam2);
                }
            }
            else if (activeSkill.ConditionType == SkillActiveData.ConditionTypes.SelfManaCheckDown)
            {
                float mana = (float)(CurrentMana) / (float)(DefaultMana);
                float needMana = BattleCalculator.GetIntToPermillage(activeSkill.Spec.conditionParam1);
                if (mana <= needMana)
                {
                    value = BattleCalculator.GetIntToPermillage(activeSkill.Spec.conditionParam2);
                }
            }
            else if (activeSkill.ConditionType == SkillActiveData.ConditionTypes.SelfManaCheckUp)
            {
                float mana = (float)(CurrentMana) / (float)(DefaultMana);
                float needMana = BattleCalculator.GetIntToPermillage(activeSkill.Spec.conditionParam1);
                if (mana > needMana)
                {
                    value = BattleCalculator.GetIntToPermillage(activeSkill.Spec.conditionParam2);
                }
            }
            else if (activeSkill.ConditionType == SkillActiveData.ConditionTypes.EnemyStateCheckDamageRate)
            {
                // The first parameter is turned into a state type, and target.CheckStatus treats
                // None as a check for pending heal or damage.
                int type = activeSkill.Spec.conditionParam1;
                SkillStatusData.StateTypes stateType = SkillStatusData.GetStateType(type);

                if (target.CheckStatus(stateType))
                {
                    value = BattleCalculator.GetIntToPermillage(activeSkill.Spec.conditionParam2);
                }
            }
            else if (activeSkill.ConditionType == SkillActiveData.ConditionTypes.EnemyStateCheckAddStatus)
            {
            }

            if (activeSkill.SkillPowerType == SkillActiveData.SkillPowerTypes.NoUse)
            {
            }
            else if (activeSkill.SkillPowerType == SkillActiveData.SkillPowerTypes.MyHealth)
            {
                float health = (float)(CurrentHealth) / (float)(DefaultHealth);
                value *= (1f + (health * BattleCalculator.GetIntToPermillage(activeSkill.Spec.skillPowerByParam)));
            }
            else if (activeSkill.SkillPowerType == SkillActiveData.SkillPowerTypes.MyMana)
            {
                float mana = (float)(CurrentMana) / (float)(DefaultMana);
                value *= (1f + (mana * BattleCalculator.GetIntToPermillage(activeSkill.Spec.skillPowerByParam)));
            }
            else if (activeSkill.SkillPowerType == SkillActiveData.SkillPowerTypes.TargetHealth)
            {
                float health = (float)(target.CurrentHealth) / (float)(target.DefaultHealth);
                value *= (1f + (health * BattleCalculator.GetIntToPermillage(activeSkill.Spec.skillPowerByParam)));
            }

            // Attack is status-adjusted here, while the skill-dependent factor comes from the
            // value computed above.
            int status = GetStatusAttackPoint(AvatarData.Ability.attack);
            return (BattleCalculator.GetAttackValue(value, status));
        }
        return (0);
    }

    /// <summary>
    /// The skill argument is not used: defence is the status-adjusted ability defence.
    /// </summary>
    public int GetDefencePoint(SkillData skillData)
    {
        int status = GetStatusDefencePoint(AvatarData.Ability.defence);
        return (status);
    }

    /// <summary>
    /// Hit starts at 1000 and adds the status bonus, so a status value of 50 gives 1050.
    /// </summary>
    public int GetHitPoint()
    {
        int value = 1000;// 100%
        int status = GetStatusHitPoint();
        return (value + status);
    }

    /// <summary>
    /// Avoid starts at 0 and adds the passive proportion and the status value.
    /// </summary>
    public int GetAvoidPoint()
    {
        int value = 0;
        int passive = GetPassiveAbilityEx().avoidProportion;
        int status = GetStatusAvoidPoint();
        return (value + passive + status);
    }

    /// <summary>
    /// Adds a signed change to health, clamps the result to 0 through DefaultHealth, and stores and
    /// returns the change actually applied. At 300 health, -500 brings health to 0 and returns
    /// -300. At 900 of 1000, +250 caps at 1000 and returns 100. The manager is notified after every
    /// call.
    /// </summary>
    public int SetDamageHealth(int damage)
    {
        int oldHealth = CurrentHealth;

        int dmg = damage;

		int oldPureHealth = oldHealth;

            int tmpCurrentHealth = oldPureHealth;
            tmpCurrentHealth += damage;

            if (tmpCurrentHealth <= 0)
            {
                // An overkill is recorded as the health actually lost, so damage numbers never
                // exceed what remained.
                dmg = -oldHealth;
                tmpCurrentHealth = 0;
            }

            if (tmpCurrentHealth > DefaultHealth)
            {
                // Healing past the maximum is recorded as only the amount gained.
                dmg = DefaultHealth - oldHealth;
                tmpCurrentHealth = DefaultHealth;
            }
            
            CurrentHealth = tmpCurrentHealth;
            CurrentDamageHealth = dmg;

            if (manager != null)
            {
                manager.UpdateHealthMana(this);
            }
        

        return (CurrentDamageHealth);
    }

    /// <summary>
    /// Same clamping as SetDamageHealth, using 0 through DefaultMana: at 40 mana, -100 returns -40.
    /// Unlike health, no manager notification is made.
    /// </summary>
    public int SetDamageMana(int damage)
    {
        int oldMana = CurrentMana;


        int dmg = damage;
        int actualMana = oldMana;

        int tmpCurrentMana = actualMana;
        tmpCurrentMana += damage;

        if (tmpCurrentMana <= 0)
        {
            dmg = -CurrentMana;
            tmpCurrentMana = 0;
        }

        if (tmpCurrentMana > DefaultMana)
        {
            dmg = DefaultMana - oldMana;
            tmpCurrentMana = DefaultMana;
        }

        CurrentMana = tmpCurrentMana;
        CurrentDamageMana = dmg;
        

        return (CurrentDamageMana);
    }

    /// <summary>
    /// Moves to a point 30 percent of the way back from the target toward this character: with the
    /// target at x=10 and self at x=0, the destination is x=7. Only targets that are BaseCharacter
    /// instances move it.
    /// </summary>
    public void MoveTarget(LogicCharacter target, float time)
    {
        BaseCharacter bt = target as BaseCharacter;
        if (bt != null)
        {
            Vector3 p1 = bt.gameObject.transform.position;
            Vector3 p2 = gameObject.transform.position;
            Vector3 toPos = p1 - ((p1 - p2) * 0.3f);
            MoveTo(toPos, time);
        }
    }

    public void LookTarget(LogicCharacter target)
    {
        BaseCharacter bt = target as BaseCharacter;
        if (bt != null)
        {
            Vector3 toPos = bt.GetPosition();
            RotateLookAt(toPos);
        }
    }

    /// <summary>
    /// The parent transform serves as the home position; without a parent, ComeBack, LookBack and
    /// LookFront do nothing.
    /// </summary>
    public void ComeBack(float time)
    {
        if (gameObject.transform.parent != null)
        {
            Vector3 toPos = gameObject.transform.parent.transform.position;
            MoveTo(toPos, time);
        }
    }

    public void LookBack()
    {
        if (gameObject.transform.parent != null)
        {
            Vector3 toPos = gameObject.transform.parent.transform.position;
            RotateLookAt(toPos);
        }
    }

    /// <summary>
    /// Copies the parent transform, restoring the home facing rather than turning toward a point.
    /// </summary>
    public void LookFront()
    {
        if (gameObject.transform.parent != null)
        {
            SetTransform(gameObject.transform.parent.transform);
        }
    }

    public void Select(bool show)
    {
        ShowArrow(show);
    }

    public int ClearEffect(SkillActiveData activeSkill)
    {
        return (ClearStatusEffect(activeSkill));
    }

    public bool IsDeathblow()
    {
        return (base.IsDeathblow());
    }

    public bool IsInvincibility()
    {
        return (base.IsInvincibility());
    }

    /// <summary>
    /// Returns the logged-in account's nickname from the network session, so every instance returns
    /// the same name whatever its AvatarData.
    /// </summary>
    public string GetName()
    {
        NetworkData data = MonoSingleton<NetworkSession>.Instant.Data;
        return data.Account.Nickname;
    }

    /// <summary>
    /// These four methods set or add a default animation only for motions already known to the
    /// MotionSystem; unlike PlayMotion(string), they never create a missing one.
    /// </summary>
    public bool SetDefaultAnimation(MotionData.MotionTypes motionType)
    {
        if (AvatarData != null)
        {
            MotionData motionData = AvatarData.MotionSystem.FindData(motionType);
            if (motionData != null)
            {
                return (Motion.SetDefaultAnimation(motionData));
            }
        }
        return (false);
    }

    public bool AddDefaultAnimation(MotionData.MotionTypes motionType)
    {
        if (AvatarData != null)
        {
            MotionData motionData = AvatarData.MotionSystem.FindData(motionType);
            if (motionData != null)
            {
                return (Motion.AddDefaultAnimation(motionData));
            }
        }
        return (false);
    }

    public bool SetDefaultAnimation(string name)
    {
        if (AvatarData != null)
        {
            MotionData motionData = AvatarData.MotionSystem.FindData(name);
            if (motionData != null)
            {
                return (Motion.SetDefaultAnimation(motionData));
            }
        }
        return (false);
    }

    public bool AddDefaultAnimation(string name)
    {
        if (AvatarData != null)
        {
            MotionData motionData = AvatarData.MotionSystem.FindData(name);
            if (motionData != null)
            {
                return (Motion.AddDefaultAnimation(motionData));
            }
        }
        return (false);
    }

    /// <summary>
    /// Forwards the destruction notice to the manager when there is one.
    /// </summary>
    protected override void ReceiveCharacterDestroyed()
    {
        if (manager != null)
        {
            manager.ReceiveDestroyed(this);
        }
    }

    /// <summary>
    /// Routes animation events by substring. The checks run in order sword, foot, cry, so a message
    /// containing several keywords takes the first branch. Sword and foot messages without a
    /// matching on, off, left or right are dropped, and only messages with none of the three
    /// keywords reach the manager. footSound gates both the foot and the cry sounds.
    /// </summary>
    protected override void ReceiveAnimationEvent(string message)
    {
        if (message.Contains("sword"))
        {
            // "on" is tested before "off", and the trail stays silent until the first weapon
            // insert has created it.
            if (message.Contains("on"))
            {
                if (weaponTrail != null)
                {
                    weaponTrail.Play();
                }
            }
            else if (message.Contains("off"))
            {
                if (weaponTrail != null)
                {
                    weaponTrail.Stop();
                }
            }
        }
        else if (message.Contains("foot"))
        {
            if (footSound == true)
            {
                if (message.Contains("left"))
                {
                    MonoSingleton<JukeBox>.Instant.Play("SND_PLAYER_FOOT_L", false, 0.2f);
                }
                else if (message.Contains("right"))
                {
                    MonoSingleton<JukeBox>.Instant.Play("SND_PLAYER_FOOT_R", false, 0.2f);
                }
            }
        }
        else if (message.Contains("cry"))
        {
            if (footSound == true)
            {
                MonoSingleton<JukeBox>.Instant.Play("CHA_ACTION", false, 0.2f);
            }
        }
        else
        {
            if (manager != null)
            {
                manager.ReceiveAnimationEvent(this, message);
            }
        }
    }

    /// <summary>
    /// Animation ends are only forwarded; the manager decides what follows.
    /// </summary>
    protected override void ReceiveAnimationEnd(CharacterAnimationClip clip)
    {
        if (manager != null)
        {
            manager.ReceiveAnimationEnd(this, clip);
        }
    }

    /// <summary>
    /// Passive ability comes from the avatar data; GetPassiveAbilityExEx below exposes the same
    /// value publicly.
    /// </summary>
    protected override PassiveAbility GetPassiveAbilityEx()
    {
        return (AvatarData.GetPassiveAbility());
    }

    public PassiveAbility GetPassiveAbilityExEx()
    {
        return (AvatarData.GetPassiveAbility());
    }

    public float GetHyperGaugePropration()
    {
        return base.GetHyperGaugePropration();
    }

    public int GetHyperGaugeValue()
    {
        return base.GetHyperGaugeValue();
    }

    /// <summary>
    /// True from ReadyEnd until EndSkill clears the combo.
    /// </summary>
    public bool IsHyperSkill()
    {
        if (SelectedCombo != null)
        {
            return (true);
        }
        return (false);
    }

    public float GetHyperDamagePropration()
    {
        return (GetPassiveAbilityEx().hyperDamageProporation);
    }

    public int GetHyperDamageValue()
    {
        return (GetPassiveAbilityEx().hyperDamageValue);
    }

    public int GetBleedDamagePoint()
    {
        return (GetStatusBleedDamagePoint());
    }
    
    /// <summary>
    /// Needs the passive to grant a head start, then rolls against its success proportion.
    /// </summary>
    public bool IsHeadStart()
    {
        PassiveAbility passive = GetPassiveAbilityEx();
        if (passive.IsHeadStart())
        {
            return(BattleCalculator.IsSuccess(passive.successProportion));
        }
        return (false);
    }

    /// <summary>
    /// Protected shortcuts that run the mesh removal or insertion against this character's own
    /// mirror.
    /// </summary>
    protected bool RemoveParts(ItemEquipmentData removeParts)
    {
        return (RemoveParts(equipmentSystem, removeParts));
    }

    protected bool InsertParts(ItemEquipmentData insertParts)
    {
        return (InsertParts(equipmentSystem, insertParts));
    }

    /// <summary>
    /// Reconciles meshes part by part: Costume first, then every other part type, and Underwear
    /// last, after the regular parts it yields to are settled. A part counts as covered when
    /// underwear is shown (every type except the hands) or when the shown costume has a group piece
    /// in the same area. Covered parts are tracked in the mirror without their own mesh.
    /// </summary>
    private void UpdateCharacterParts(AvatarData avatarData)
    {
        UpdateCharacterPartsEx(avatarData, ItemEquipmentData.PartsTypes.Costume, false);

        foreach (ItemEquipmentData.PartsTypes each in Enum.GetValues(typeof(ItemEquipmentData.PartsTypes)))
        {
            bool overlap = false;
            if (isShowUnderwear == true)
            {
                if ((each != ItemEquipmentData.PartsTypes.LeftHand) &&
                    (each != ItemEquipmentData.PartsTypes.RightHand))
                {
                    overlap = true;
                }
            }
            else
            {
                if (isShowCostume == true)
                {
                    overlap = IsOverlapGroupParts(avatarData.EquipmentSystem, ItemEquipmentData.PartsTypes.Costume, each);
                }
            }

            // Underwear and Costume are skipped in the loop because they are handled explicitly,
            // before and after it.
            if (each == ItemEquipmentData.PartsTypes.Underwear)
            {
                continue;
            }
            else if (each == ItemEquipmentData.PartsTypes.Costume)
            {
                continue;
            }
            UpdateCharacterPartsEx(avatarData, each, overlap);
        }

        UpdateCharacterPartsEx(avatarData, ItemEquipmentData.PartsTypes.Underwear, false);
    }

    /// <summary>
    /// There are three cases. If the wanted part differs from the shown one, the old mesh is
    /// removed and the new part recorded, with a mesh only when uncovered. If it equals the shown
    /// one, a covered part loses its mesh and an uncovered one is refreshed. If it is no longer
    /// wanted but still shown, it is removed.
    /// </summary>
    private void UpdateCharacterPartsEx(AvatarData avatarData, ItemEquipmentData.PartsTypes targetPartsType, bool overlap)
    {
        if (avatarData.EquipmentSystem.ContainsParts(targetPartsType) == true)
        {
            ItemEquipmentData targetParts = avatarData.EquipmentSystem.GetParts(targetPartsType);
            ItemEquipmentData removeParts = equipmentSystem.GetParts(targetPartsType);

            if (targetParts.Compare(removeParts) == false)
            {
                bool update = true;
                if (removeParts != null)
                {
                    update = RemoveParts(removeParts);
                    // In costume or underwear mode, a failed mesh removal still counts as done,
                    // because the mesh may have been hidden under the group parts.
                    if ((isShowCostume == true) || (isShowUnderwear == true))
                    {
                        update = true;
                    }

                    if (update == true)
                    {
                        update = equipmentSystem.RemoveParts(removeParts);
                    }
                }
                if (update == true)
                {
                    // A covered part changes the mirror only, so the costume or underwear stays
                    // the visible layer.
                    if (overlap == true)
                    {
                        equipmentSystem.ChangeParts(targetParts);
                    }
                    else
                    {
                        if (InsertParts(avatarData.EquipmentSystem, targetParts) == true)
                        {
                            equipmentSystem.ChangeParts(targetParts);
                        }
                    }
                }
            }
            else
            {
                if (overlap == true)
                {
                    bool isRemove = RemoveParts(targetParts);
                    // In underwear mode the part stays in the mirror even after its mesh is
                    // removed.
                    if ((isRemove == true) && (isShowUnderwear == false))
                    {
                        isRemove = equipmentSystem.RemoveParts(targetParts);
                    }
                }
                else
                {
                    UpdateParts(avatarData.EquipmentSystem, targetParts);
                }
            }
        }
        else if (equipmentSystem.ContainsParts(targetPartsType) == true)
        {
            ItemEquipmentData removeParts = equipmentSystem.GetParts(targetPartsType);
            bool bRemove = RemoveParts(removeParts);
            if ((isShowCostume == true) || (isShowUnderwear == true))
            {
                bRemove = true;
            }

            if (bRemove == true)
            {
                equipmentSystem.RemoveParts(removeParts);
            }
        }
    }

    /// <summary>
    /// Underwear and Costume are multi-piece sets, removed piece by piece through the given
    /// equipment system; other parts are a single mesh. A null part returns false.
    /// </summary>
    private bool RemoveParts(EquipmentSystem equipments, ItemEquipmentData removeParts)
    {
        if (removeParts != null)
        {
            if (removeParts.PartsType == ItemEquipmentData.PartsTypes.Underwear)
            {
                return (RemoveGroupParts(equipments, removeParts));
            }
            else if (removeParts.PartsType == ItemEquipmentData.PartsTypes.Costume)
            {
                return (RemoveGroupParts(equipments, removeParts));
            }
            else
            {
                return (RemoveEquipment(removeParts));
            }
        }
        return (false);
    }

    /// <summary>
    /// When the costume is hidden, this returns true without inserting anything, so the caller
    /// still records the costume in the mirror.
    /// </summary>
    private bool InsertParts(EquipmentSystem equipments, ItemEquipmentData insertParts)
    {
        if (insertParts != null)
        {
            if (insertParts.PartsType == ItemEquipmentData.PartsTypes.Underwear)
            {
                return (InsertGroupParts(equipments, insertParts));
            }
            else if (insertParts.PartsType == ItemEquipmentData.PartsTypes.Costume)
            {
                if ((isShowCostume == true) && (isShowUnderwear == false))
                {
                    return (InsertGroupParts(equipments, insertParts));
                }
                return (true);
            }
            else
            {
                return (InsertEquipment(insertParts));
            }
        }
        return (false);
    }

    /// <summary>
    /// For a regular part it inserts the mesh only when it is missing and returns false if it is
    /// already present. A hidden costume is removed rather than updated.
    /// </summary>
    private bool UpdateParts(EquipmentSystem equipments, ItemEquipmentData updateParts)
    {
        if (updateParts != null)
        {
            if (updateParts.PartsType == ItemEquipmentData.PartsTypes.Underwear)
            {
                return (UpdateGroupParts(equipments, updateParts));
            }
            else if (updateParts.PartsType == ItemEquipmentData.PartsTypes.Costume)
            {
                if ((isShowCostume == true) && (isShowUnderwear == false))
                {
                    return (UpdateGroupParts(equipments, updateParts));
                }
                return (RemoveGroupParts(equipments, updateParts));
            }
            else
            {
                if (FindEquipment(updateParts) == false)
                {
                    return (InsertEquipment(updateParts));
                }
            }
        }
        return (false);
    }

    /// <summary>
    /// Removes every group piece found for this set type and returns true for any non-null input,
    /// whatever the individual removals did.
    /// </summary>
    private bool RemoveGroupParts(EquipmentSystem equipments, ItemEquipmentData removeParts)
    {
        if (removeParts != null)
        {
            foreach (ItemEquipmentGroupPartsData.GroupPartsTypes each in System.Enum.GetValues(typeof(ItemEquipmentGroupPartsData.GroupPartsTypes)))
            {
                ItemEquipmentGroupPartsData removeItem = equipments.GetGroupParts(removeParts.PartsType, each);
                if (removeItem != null)
                {
                    RemoveEquipment(removeItem);
                }
            }
            return (true);
        }
        return (false);
    }

    /// <summary>
    /// Walks every group slot. Outside underwear mode, an underwear piece is skipped when the
    /// mirror shows a regular part over that area, and hair is skipped when IsShowHair says so.
    /// Costume pieces are never skipped. Always true for non-null input.
    /// </summary>
    private bool InsertGroupParts(EquipmentSystem equipments, ItemEquipmentData insertParts)
    {
        if (insertParts != null)
        {
            foreach (ItemEquipmentGroupPartsData.GroupPartsTypes each in Enum.GetValues(typeof(ItemEquipmentGroupPartsData.GroupPartsTypes)))
            {
                bool overlap = false;
                if (insertParts.PartsType == ItemEquipmentData.PartsTypes.Underwear)
                {
                    if (isShowUnderwear == false)
                    {
                        overlap = IsOverlapParts(equipmentSystem, ItemEquipmentData.PartsTypes.Costume, each);
                    }
                    if (overlap == false)
                    {
                        if ((isShowUnderwear == false) &&
                            (each == ItemEquipmentGroupPartsData.GroupPartsTypes.Hair))
                        {
                            overlap = !(equipments.IsShowHair(isShowUnderwear, isShowCostume));
                        }
                    }
                }
                if (overlap == false)
                {
                    ItemEquipmentGroupPartsData insertItem = equipments.GetGroupParts(insertParts.PartsType, each);

                    if (insertItem != null)
                    {
                        InsertEquipment(insertItem);
                    }
                }
            }
            return (true);
        }
        return (false);
    }

    /// <summary>
    /// Like InsertGroupParts, but covered underwear pieces that are present get removed, and only
    /// missing uncovered pieces get inserted. Here coverage is tested against the equipment system
    /// passed in, which is the wanted state when called from UpdateParts.
    /// </summary>
    private bool UpdateGroupParts(EquipmentSystem equipments, ItemEquipmentData updateParts)
    {
        if (updateParts != null)
        {
            foreach (ItemEquipmentGroupPartsData.GroupPartsTypes each in System.Enum.GetValues(typeof(ItemEquipmentGroupPartsData.GroupPartsTypes)))
            {
                bool overlap = false;
                if (updateParts.PartsType == ItemEquipmentData.PartsTypes.Underwear)
                {
                    if (isShowUnderwear == false)
                    {
                        overlap = IsOverlapParts(equipments, ItemEquipmentData.PartsTypes.Costume, each);
                    }

                    if (overlap == true)
                    {
                        if (isShowUnderwear == false)
                        {
                            ItemEquipmentGroupPartsData removeItem = equipments.GetGroupParts(updateParts.PartsType, each);
                            if ((removeItem != null) && 
                                (FindEquipment(removeItem) == true))
                            {
                                RemoveEquipment(removeItem);
                            }
                        }
                    }
                    else
                    {
                        if (each == ItemEquipmentGroupPartsData.GroupPartsTypes.Hair)
                        {
                            // In underwear mode hair is always kept; otherwise IsShowHair decides,
                            // and hidden hair that is present gets removed.
                            if (isShowUnderwear == true)
                            {
                                overlap = false;
                            }
                            else
                            {
                                overlap = !(equipments.IsShowHair(isShowUnderwear, isShowCostume));
                            }

                            if ((overlap == true) &&
                                (equipments.ContainsGroupParts(updateParts.PartsType, each) == true))
                            {
                                ItemEquipmentGroupPartsData removeItem = equipments.GetGroupParts(updateParts.PartsType, each);
                                if (removeItem != null)
                                {
                                    RemoveEquipment(removeItem);
                                }
                            }
                        }
                    }
                }

                if (overlap == false)
                {
                    ItemEquipmentGroupPartsData insertItem = equipments.GetGroupParts(updateParts.PartsType, each);

                    if ((insertItem != null) &&
                        (FindEquipment(insertItem) == false))
                    {
                        InsertEquipment(insertItem);
                    }
                }
            }
            return (true);
        }
        return (false);
    }

    /// <summary>
    /// Maps a regular part to its group slot and asks whether the target set has a piece there; any
    /// part type outside the eight listed counts as covered.
    /// </summary>
    private bool IsOverlapGroupParts(EquipmentSystem equipments, ItemEquipmentData.PartsTypes target, ItemEquipmentData.PartsTypes partsType)
    {
        switch (partsType)
        {
            case ItemEquipmentData.PartsTypes.Head: return (equipments.ContainsGroupParts(target, ItemEquipmentGroupPartsData.GroupPartsTypes.Head));
            case ItemEquipmentData.PartsTypes.Shoulder: return (equipments.ContainsGroupParts(target, ItemEquipmentGroupPartsData.GroupPartsTypes.Shoulder));
            case ItemEquipmentData.PartsTypes.Chest: return (equipments.ContainsGroupParts(target, ItemEquipmentGroupPartsData.GroupPartsTypes.Chest));
            case ItemEquipmentData.PartsTypes.Leg: return (equipments.ContainsGroupParts(target, ItemEquipmentGroupPartsData.GroupPartsTypes.Leg));
            case ItemEquipmentData.PartsTypes.Foot: return (equipments.ContainsGroupParts(target, ItemEquipmentGroupPartsData.GroupPartsTypes.Foot));
            case ItemEquipmentData.PartsTypes.Arm: return (equipments.ContainsGroupParts(target, ItemEquipmentGroupPartsData.GroupPartsTypes.Arm));
            case ItemEquipmentData.PartsTypes.LeftHand: return (equipments.ContainsGroupParts(target, ItemEquipmentGroupPartsData.GroupPartsTypes.LeftHand));
            case ItemEquipmentData.PartsTypes.RightHand: return (equipments.ContainsGroupParts(target, ItemEquipmentGroupPartsData.GroupPartsTypes.RightHand));
        }
        return (true);
    }

    /// <summary>
    /// The reverse mapping: body slots are covered by the matching equipped regular part, while
    /// face and hair check the target set's own pieces. Unlisted slots count as covered.
    /// </summary>
    private bool IsOverlapParts(EquipmentSystem equipments, ItemEquipmentData.PartsTypes target, ItemEquipmentGroupPartsData.GroupPartsTypes groupPartsType)
    {
        switch (groupPartsType)
        {
            case ItemEquipmentGroupPartsData.GroupPartsTypes.Head:
                return (equipments.ContainsParts(ItemEquipmentData.PartsTypes.Head));
            case ItemEquipmentGroupPartsData.GroupPartsTypes.Shoulder:
                return (equipments.ContainsParts(ItemEquipmentData.PartsTypes.Shoulder));
            case ItemEquipmentGroupPartsData.GroupPartsTypes.Chest:
                return (equipments.ContainsParts(ItemEquipmentData.PartsTypes.Chest));
            case ItemEquipmentGroupPartsData.GroupPartsTypes.Leg:
                return (equipments.ContainsParts(ItemEquipmentData.PartsTypes.Leg));
            case ItemEquipmentGroupPartsData.GroupPartsTypes.Foot:
                return (equipments.ContainsParts(ItemEquipmentData.PartsTypes.Foot));
            case ItemEquipmentGroupPartsData.GroupPartsTypes.Arm:
                return (equipments.ContainsParts(ItemEquipmentData.PartsTypes.Arm));
            case ItemEquipmentGroupPartsData.GroupPartsTypes.LeftHand:
                return (equipments.ContainsParts(ItemEquipmentData.PartsTypes.LeftHand));
            case ItemEquipmentGroupPartsData.GroupPartsTypes.RightHand:
                return (equipments.ContainsParts(ItemEquipmentData.PartsTypes.RightHand));
            case ItemEquipmentGroupPartsData.GroupPartsTypes.Face:
                return (equipments.ContainsGroupParts(target, ItemEquipmentGroupPartsData.GroupPartsTypes.Face));
            case ItemEquipmentGroupPartsData.GroupPartsTypes.Hair:
                return (equipments.ContainsGroupParts(target, ItemEquipmentGroupPartsData.GroupPartsTypes.Hair));
        }
        return (true);
    }

    /// <summary>
    /// Man gets the man colour, Woman the woman colour, and any other value black.
    /// </summary>
    private Color GetMaskColor(ItemEquipmentData item)
    {
        if (AvatarData.Sex == AvatarData.SexType.Man)
        {
            return (item.Resource.manColor);
        }
        else if (AvatarData.Sex == AvatarData.SexType.Woman)
        {
            return (item.Resource.womanColor);
        }
        return (Color.black);
    }

    /// <summary>
    /// Any sex other than Man uses the woman model path.
    /// </summary>
    private string GetPrefabPath(ItemEquipmentData item)
    {
        if (AvatarData.Sex == AvatarData.SexType.Man)
        {
            return (item.Resource.manModelPath);
        }
        else
        {
            return (item.Resource.womanModelPath);
        }
    }

    /// <summary>
    /// Builds a unique mesh name from the prefab file name, with the extension text replaced by
    /// part type, table index and element. For file name "sword" plus the extension, that gives
    /// "sword(RightHand)(12)(Fire)". Find, Remove and the weapon-effect keys all depend on it.
    /// </summary>
    private string GetMeshName(ItemEquipmentData item)
    {
        string tName = GetPrefabPath(item).Substring(GetPrefabPath(item).LastIndexOf("/") + 1);
        string ttName = string.Format("({0})({1})({2})", item.PartsType, item.TableIndex, item.ElementType);
        return (tName.Replace(Configuration.PrefabFileExtension, ttName));
    }

    /// <summary>
    /// The group version adds the group slot, so each piece of a costume or underwear set gets its
    /// own name.
    /// </summary>
    private string GetMeshName(ItemEquipmentGroupPartsData item)
    {
        string tName = GetPrefabPath(item).Substring(GetPrefabPath(item).LastIndexOf("/") + 1);
        string ttName = string.Format("({0})({1})({2})({3})", item.PartsType, item.GroupPartsType, item.TableIndex, item.ElementType);
        return (tName.Replace(Configuration.PrefabFileExtension, ttName));
    }

    /// <summary>
    /// Hand bone used to attach a weapon mesh and its trail: the left hand gets its own bone for
    /// Knight and Assassin, while Wizard and any other job get null.
    /// </summary>
    private string GetBoneName(ItemEquipmentGroupPartsData.GroupPartsTypes gropuPartsType)
    {
        if (AvatarData.Job == AvatarData.JobType.Knight)
        {
            if (gropuPartsType == ItemEquipmentGroupPartsData.GroupPartsTypes.LeftHand)
            {
                return ("Bone08");
            }
            return ("Bone06");
        }
        else if (AvatarData.Job == AvatarData.JobType.Assassin)
        {
            if (gropuPartsType == ItemEquipmentGroupPartsData.GroupPartsTypes.LeftHand)
            {
                return ("Bone80");
            }
            return ("Bone70");
        }
        else if (AvatarData.Job == AvatarData.JobType.Wizard)
        {
            return null;
        }
        return (null);
    }

    /// <summary>
    /// Must return the same bone as the group overload above, because the trail is detached by the
    /// name it was attached with.
    /// </summary>
    private string GetBoneName(ItemEquipmentData.PartsTypes partsType)
    {
        if (AvatarData.Job == AvatarData.JobType.Knight)
        {
            if (partsType == ItemEquipmentData.PartsTypes.LeftHand)
            {
                return ("Bone08");
            }
            return ("Bone06");
        }
        else if (AvatarData.Job == AvatarData.JobType.Assassin)
        {
            if (partsType == ItemEquipmentData.PartsTypes.LeftHand)
            {
                return ("Bone80");
            }
            return ("Bone70");
        }
        else if (AvatarData.Job == AvatarData.JobType.Wizard)
        {
            return null;
        }
        return (null);
    }

    /// <summary>
    /// Every weapon uses the same trail prefab, whatever the equipment.
    /// </summary>
    private string GetWeaponTrailName(ItemEquipmentData equipment)
    {
        return ("Effect/Player/fx_weapon_trail.prefab");
    }

    /// <summary>
    /// Yaw about the up axis per job and hand, applied when a weapon mesh is attached to its bone.
    /// </summary>
    private Quaternion GetQuaternion(ItemEquipmentData equipment)
    {
        if (AvatarData.Job == AvatarData.JobType.Knight)
        {
            if (equipment.PartsType == ItemEquipmentData.PartsTypes.LeftHand)
            {
                return (Quaternion.AngleAxis(180, Vector3.up));
            }
            return (Quaternion.AngleAxis(270, Vector3.up));
        }
        else if (AvatarData.Job == AvatarData.JobType.Assassin)
        {
            if (equipment.PartsType == ItemEquipmentData.PartsTypes.LeftHand)
            {
                return (Quaternion.AngleAxis(270, Vector3.up));
            }
            return (Quaternion.AngleAxis(270, Vector3.up));
        }
        else if (AvatarData.Job == AvatarData.JobType.Wizard)
        {
            if (equipment.PartsType == ItemEquipmentData.PartsTypes.LeftHand)
            {
                return (Quaternion.AngleAxis(180, Vector3.up));
            }
            return (Quaternion.AngleAxis(270, Vector3.up));
        }
        return (Quaternion.AngleAxis(0, Vector3.up));
    }

    /// <summary>
    /// Hand items are rigid meshes on bones; every other part is a skinned mesh on the skeleton.
    /// </summary>
    private bool IsWeapon(ItemEquipmentData equipment)
    {
        return ((equipment.PartsType == ItemEquipmentData.PartsTypes.LeftHand) || (equipment.PartsType == ItemEquipmentData.PartsTypes.RightHand));
    }

    private bool IsWeapon(ItemEquipmentGroupPartsData equipment)
    {
        return ((equipment.GroupPartsType == ItemEquipmentGroupPartsData.GroupPartsTypes.LeftHand) || (equipment.GroupPartsType == ItemEquipmentGroupPartsData.GroupPartsTypes.RightHand));
    }

    /// <summary>
    /// Presence is checked by the generated mesh name, in the renderer kind that matches the part.
    /// </summary>
    private bool FindEquipment(ItemEquipmentData findParts)
    {
        if (IsWeapon(findParts))
        {
            string meshName = GetMeshName(findParts);
            return (FindMeshRenderer(meshName));
        }
        else
        {
            string meshName = GetMeshName(findParts);
            return (FindSkinnedMeshRenderer(meshName));
        }
    }

    private bool FindEquipment(ItemEquipmentGroupPartsData findParts)
    {
        if (IsWeapon(findParts))
        {
            string meshName = GetMeshName(findParts);
            return (FindMeshRenderer(meshName));
        }
        else
        {
            string meshName = GetMeshName(findParts);
            return (FindSkinnedMeshRenderer(meshName));
        }
    }

    /// <summary>
    /// Removing a weapon also detaches the trail from its bone and, at level 6 or above, drops the
    /// enchant-effect entries; other parts are a plain skinned-mesh removal.
    /// </summary>
    private bool RemoveEquipment(ItemEquipmentData removeParts)
    {
        string prefabPath = GetPrefabPath(removeParts);
        string meshName = GetMeshName(removeParts);

        if (IsWeapon(removeParts))
        {
            if (RemoveMeshRenderer(prefabPath, meshName) == true)
            {
                if (weaponTrail != null)
                {
                    string boneName = GetBoneName(removeParts.PartsType);
                    weaponTrail.Detach(boneName);
                }

                if (removeParts.Spec.level >= 6)
                {
                    RemoveWeaponEffect(meshName, removeParts.ElementType);
                }
                return (true);
            }
        }
        else
        {
            return (RemoveSkinnedMeshRenderer(prefabPath, meshName));
        }
        return (false);
    }

    private bool RemoveEquipment(ItemEquipmentGroupPartsData removeGroupParts)
    {
        string prefabPath = GetPrefabPath(removeGroupParts);
        string meshName = GetMeshName(removeGroupParts);

        if (IsWeapon(removeGroupParts))
        {
            if (RemoveMeshRenderer(prefabPath, meshName) == true)
            {
                if (weaponTrail != null)
                {
                    string boneName = GetBoneName(removeGroupParts.GroupPartsType);
                    weaponTrail.Detach(boneName);
                }
                return (true);
            }
        }
        else
        {
            return (RemoveSkinnedMeshRenderer(prefabPath, meshName));
        }
        return (false);
    }

    /// <summary>
    /// A weapon is attached to the job's hand bone with its rotation; the first weapon creates the
    /// trail component, and level 6 or above adds enchant effects. Other parts are inserted as
    /// skinned meshes tinted with the sex-specific mask colour.
    /// </summary>
    private bool InsertEquipment(ItemEquipmentData insertParts)
    {
        if (IsWeapon(insertParts))
        {
            string prefabPath = GetPrefabPath(insertParts);
            string meshName = GetMeshName(insertParts);
            Color color = GetMaskColor(insertParts);
            string boneName = GetBoneName(insertParts.PartsType);

            if (InsertMeshRenderer(prefabPath, meshName, color, boneName, GetQuaternion(insertParts)) == true)
            {
                if (weaponTrail == null)
                {
                    weaponTrail = AssetObject.InsertComponent<WeaponTrail>(gameObject);
                }

                if (weaponTrail != null)
                {
                    weaponTrail.Attach(gameObject, boneName, GetWeaponTrailName(insertParts));
                }

                if (insertParts.Spec.level >= 6)
                {
                    InsertWeaponEffect(meshName, insertParts.ElementType);
                }
                return (true);
            }
        }
        else
        {
            string prefabPath = GetPrefabPath(insertParts);
            string meshName = GetMeshName(insertParts);
            Color color = GetMaskColor(insertParts);

            if (InsertSkinnedMeshRenderer(prefabPath, meshName, color) == true)
            {
                return true;
            }
        }
        return (false);
    }

    private bool InsertEquipment(ItemEquipmentGroupPartsData insertParts)
    {
        if (IsWeapon(insertParts))
        {
            string prefabPath = GetPrefabPath(insertParts);
            string meshName = GetMeshName(insertParts);
            Color color = GetMaskColor(insertParts);
            string boneName = GetBoneName(insertParts.GroupPartsType);

            if (InsertMeshRenderer(prefabPath, meshName, color, boneName, GetQuaternion(insertParts)) == true)
            {
                if (weaponTrail == null)
                {
                    weaponTrail = AssetObject.InsertComponent<WeaponTrail>(gameObject);
                }

                if (weaponTrail != null)
                {
                    weaponTrail.Attach(gameObject, boneName, GetWeaponTrailName(insertParts));
                }

                if (insertParts.Spec.level >= 6)
                {
                    InsertWeaponEffect(meshName, insertParts.ElementType);
                }
                return (true);
            }
        }
        else
        {
            string prefabPath = GetPrefabPath(insertParts);
            string meshName = GetMeshName(insertParts);
            Color color = GetMaskColor(insertParts);

            if (InsertSkinnedMeshRenderer(prefabPath, meshName, color) == true)
            {
                return true;
            }
        }
        return (false);
    }

    /// <summary>
    /// Toggles every enchant effect together; entries whose object has been destroyed compare as
    /// null in Unity and are skipped.
    /// </summary>
    private void ShowWeaponEffect(bool show)
    {
        foreach (var each in weaponEffectList)
        {
            if (each.Value != null)
            {
                each.Value.SetActive(show);
            }
        }
    }

    /// <summary>
    /// Re-applies enchant effects for the hand items in the mirror whose meshes exist;
    /// InsertWeaponEffect skips points already holding an effect, so repeated calls add nothing
    /// twice.
    /// </summary>
    private void UpdateWeaponEffect()
    {
        List<ItemEquipmentData> list = new List<ItemEquipmentData>();
        ItemEquipmentData left = equipmentSystem.GetParts(ItemEquipmentData.PartsTypes.LeftHand);
        ItemEquipmentData right = equipmentSystem.GetParts(ItemEquipmentData.PartsTypes.RightHand);
        if (left != null) { list.Add(left); }
        if (right != null) { list.Add(right); }

        foreach (var each in list)
        {
            string meshName = GetMeshName(each);
            if (FindMeshRenderer(meshName) == true)
            {
                if (each.Spec.level >= 6)
                {
                    InsertWeaponEffect(meshName, each.ElementType);
                }
            }
        }
    }

    /// <summary>
    /// Needs effects enabled, the named weapon mesh under this object, and a prefab for its
    /// element. For each point name found inside that mesh it creates one effect parented to the
    /// point, unless the mesh-and-point key already exists.
    /// </summary>
    private void InsertWeaponEffect(string meshName, ElementTypes elementType)
    {
        if (isWeaponEffect == true)
        {
            GameObject obj = GlobalUtility.FindObjectByName(gameObject, meshName);
            if ((obj != null) && (weaponEffects.ContainsKey(elementType) == true))
            {
                string effectPath = weaponEffects[elementType];
                if (effectPath != null)
                {
                    foreach (var each in weaponPointList)
                    {
                        if (weaponEffectList.ContainsKey(meshName + each) == false)
                        {
                            GameObject bone = GlobalUtility.FindObjectByName(obj, each);
                            if (bone != null)
                            {
                                GameObject fxObj = AssetObject.CreateGameObject(effectPath, bone.transform, true);

                                if (fxObj != null)
                                {
                                    fxObj.transform.Translate(bone.transform.position);
                                    // The local reset after parenting puts the effect exactly on
                                    // the point, with no offset, rotation or scale change.
                                    fxObj.transform.localPosition = Vector3.zero;
                                    fxObj.transform.localRotation = Quaternion.identity;
                                    fxObj.transform.localScale = Vector3.one;
                                    weaponEffectList.Add(meshName + each, fxObj);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops the bookkeeping for every point of this mesh, so a later insert under the same mesh
    /// name creates fresh effects.
    /// </summary>
    private void RemoveWeaponEffect(string meshName, ElementTypes elementType)
    {
        foreach (var each in weaponPointList)
        {
            if (weaponEffectList.ContainsKey(meshName + each) == true)
            {
                weaponEffectList.Remove(meshName + each);
            }
        }
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so this must run only once per instance; here
    /// AssignCharacterData is its only caller, and it runs once.
    /// </summary>
    private void LoadWeaponEffectResource()
    {
        if (isWeaponEffect == true)
        {
            weaponPointList.Add("enchant_a");
            weaponPointList.Add("enchant_b");
            weaponPointList.Add("enchant_c");
            weaponPointList.Add("enchant_d");
            weaponPointList.Add("enchant_e");

            weaponEffects.Add(ElementTypes.Water, "FX/PLAYER/COMMON/FX_ENCHANT_BLUE.prefab");
            weaponEffects.Add(ElementTypes.Wind, "FX/PLAYER/COMMON/FX_ENCHANT_GREEN.prefab");
            weaponEffects.Add(ElementTypes.Earth, "FX/PLAYER/COMMON/FX_ENCHANT_YELLOW.prefab");
            weaponEffects.Add(ElementTypes.Fire, "FX/PLAYER/COMMON/FX_ENCHANT_RED.prefab");
        }
    }

    /// <summary>
    /// One pooled break effect: the effect object, its BattleBroken script, and whether a break
    /// currently holds it.
    /// </summary>
    private class BrokenObject
    {
        public BattleBroken script;
        public GameObject effect;
        public bool use;
    }

    /// <summary>
    /// Entries whose prefab fails to load are skipped, so the pool can hold fewer than BrokenCount.
    /// </summary>
    private void CreateBrokenObject()
    {
        for (int i = 0; i < BrokenCount; i++)
        {
            BrokenObject obj = new BrokenObject();
            obj.effect = AssetObject.CreateGameObject("Effect/Player/fx_broken.prefab", true, Vector3.one);
            if (obj.effect != null)
            {
                obj.script = AssetObject.InsertComponent<BattleBroken>(obj.effect);
                obj.use = false;
                brokenObjectList.Add(obj);
            }
        }
    }

    /// <summary>
    /// Hands out the first free entry and marks it used; StartBreakParts returns it to the pool
    /// when done.
    /// </summary>
    private BrokenObject GetBrokenObject()
    {
        foreach (var each in brokenObjectList)
        {
            if (each.use == false)
            {
                each.use = true;
                return (each);
            }
        }
        return (null);
    }

    /// <summary>
    /// Chooses the break voice by job and sex; Wizard plays nothing.
    /// </summary>
    private void PlayBrokenVoice()
    {
        if (AvatarData.Job == AvatarData.JobType.Knight)
        {
            if (AvatarData.Sex == AvatarData.SexType.Man)
            {
                MonoSingleton<JukeBox>.Instant.Play("KNIGHT_MAN_BREAK", false);
            }
            else if (AvatarData.Sex == AvatarData.SexType.Woman)
            {
                MonoSingleton<JukeBox>.Instant.Play("KNIGHT_WOMAN_BREAK", false);
            }
        }
        else if (AvatarData.Job == AvatarData.JobType.Assassin)
        {
            if (AvatarData.Sex == AvatarData.SexType.Man)
            {
                MonoSingleton<JukeBox>.Instant.Play("ASSASSIN_MAN_BREAK", false);
            }
            else if (AvatarData.Sex == AvatarData.SexType.Woman)
            {
                MonoSingleton<JukeBox>.Instant.Play("ASSASSIN_WOMAN_BREAK", false);
            }
        }
        else if (AvatarData.Job == AvatarData.JobType.Wizard)
        {
            if (AvatarData.Sex == AvatarData.SexType.Man)
            {
            }
            else if (AvatarData.Sex == AvatarData.SexType.Woman)
            {
            }
        }
    }

    /// <summary>
    /// Rows are indexed by the numeric PartsTypes value, so the table must follow the enum's order;
    /// each row lists up to two effect points. A part whose first entry is null gets no break
    /// effect, and StartBreakParts then also leaves its mesh in place.
    /// </summary>
    readonly string[][] boneList = new string[11][] {
        new string[] {null, null}, //none
        new string[] {null, null}, // 보조무기 - L
        new string[] {null, null}, // 보조무기 - R
        new string[] {"Fxpoint_head", null}, // 두상
        new string[] {"Fxpoint_should_left", "Fxpoint_should_right"}, // 어깨
        new string[] {"Fxpoint_tunic", null}, // 투니
        new string[] {"Fxpoint_pants", null}, // 바지
        new string[] {"Fxpoint_glove_left", "Fxpoint_glove_right"}, // 손 R L
        new string[] {"Fxpoint_boots_left", "Fxpoint_boots_right"}, // 발 R L
        new string[] {null, null}, // 무기 - L
        new string[] {null, null} }; // 무기 - R
    
    /// <summary>
    /// Runs the break sequence over about 0.43 seconds: after 0.03 seconds, up to two pooled
    /// effects start at the part's points and the sounds play. After 0.05 more, the mesh swap
    /// happens if the option allows it. After 0.35 more, the effects stop and return to the pool.
    /// </summary>
    IEnumerator StartBreakParts(ItemEquipmentData.PartsTypes part, ItemEquipmentData equipment, ItemEquipmentGroupPartsData groupItem)
    {
        List<Transform> transformList = new List<Transform>();
        transformList.Add(FindTransform(boneList[(int)part][0]));
        transformList.Add(FindTransform(boneList[(int)part][1]));

        if (transformList[0] != null)
        {
            bool insertHair = false;
            
            yield return new WaitForSeconds(0.03f);

            List<BrokenObject> effectList = new List<BrokenObject>();
            foreach (var transform in transformList)
            {
                if (transform != null)
                {
                    BrokenObject obj = GetBrokenObject();
                    if (obj != null)
                    {
                        obj.effect.transform.localPosition = transform.localPosition;
                        obj.effect.transform.position = transform.position;
                        obj.script.Play();
                        effectList.Add(obj);
                    }
                }
            }
            MonoSingleton<JukeBox>.Instant.Play("SND_ARMOR_BREAK", false);
            PlayBrokenVoice();
            

            yield return new WaitForSeconds(0.05f);
            // With the option off, only the effects and sounds play, and the broken part stays
            // visible.
            if (MonoSingleton<OptionData>.Instant.AmorBreakSwitch == true)
            {
                ItemEquipmentGroupPartsData.GroupPartsTypes groupPartsType = ItemEquipmentGroupPartsData.GetGroupPartsType(part);

                ItemEquipmentGroupPartsData underwear = AvatarData.EquipmentSystem.GetGroupParts(ItemEquipmentData.PartsTypes.Underwear, groupPartsType);

                // A covering costume piece is removed in preference to the armor mesh, because it
                // is the one on top.
                if (groupItem != null)
                {
                    RemoveEquipment(groupItem);
                    insertHair = (groupItem.GroupPartsType == ItemEquipmentGroupPartsData.GroupPartsTypes.Head);
                }
                else if (equipment != null)
                {
                    RemoveEquipment(equipment);
                    insertHair = (equipment.PartsType == ItemEquipmentData.PartsTypes.Head);
                }

                // The underwear piece for the same area is shown in the gap the broken part
                // leaves.
                if (underwear != null)
                {
                    InsertEquipment(underwear);
                }
                // Breaking the head may uncover hair, which is re-inserted when the mirror now
                // allows hair.
                if (insertHair == true)
                {
                    if (equipmentSystem.IsShowHair(false, false) == true)
                    {
                        ItemEquipmentGroupPartsData hair = AvatarData.EquipmentSystem.GetGroupParts(ItemEquipmentData.PartsTypes.Underwear, ItemEquipmentGroupPartsData.GroupPartsTypes.Hair);
                
                        if (hair != null)
                        {
                            InsertEquipment(hair);
                        }
                    }
                }
            }

            yield return new WaitForSeconds(0.35f);

            foreach (var each in effectList)
            {
                each.script.Stop();
                each.use = false;
            }
        }
        yield return null;
    }
    
    /// <summary>
    /// Recomputes each maximum as the base value, plus the base times the passive proportion
    /// truncated to int, plus the passive value. Only a change triggers an update: with base 1000,
    /// 0.2 and 50, the maximum becomes 1250, and health at 800 under an old 1000 rises to 1050. The
    /// manager hears of it only when a maximum changed.
    /// </summary>
    private void UpdateHealthMana()
    {
        bool update1 = false;
        bool update2 = false;

        PassiveAbility passive = GetPassiveAbility();

        int maxHealth = (int)(AvatarData.Ability.health * passive.maxHealthProportion) + passive.maxHealthValue;
        int defaultHealth = AvatarData.Ability.health + maxHealth;
        if (DefaultHealth != defaultHealth)
        {
            // With no bonus, the stored maximum is first reset to base, so the difference below is
            // 0 and current health is only clamped.
            if (maxHealth == 0)
            {
                DefaultHealth = AvatarData.Ability.health;
            }

            // The maximum lands on the target, so a change of bonus does not stack on the old one.
            CurrentHealth += Mathf.Max(defaultHealth - DefaultHealth, 0);
            DefaultHealth = defaultHealth;

            if (CurrentHealth > DefaultHealth)
            {
                CurrentHealth = DefaultHealth;
            }
            update1 = true;
        }

        // Mana follows the same rules as health: raised by any increase of the maximum, never
        // lowered except by the clamp.
        int maxMana = (int)(AvatarData.Ability.mana * passive.maxManaProportion) + passive.maxManaValue;
        int defaultMana = AvatarData.Ability.mana + maxMana;
        if (DefaultMana != defaultMana)
        {
            if (maxMana == 0)
            {
                DefaultMana = AvatarData.Ability.mana;
            }

            CurrentMana += Mathf.Max(defaultMana - DefaultMana, 0);
            DefaultMana = defaultMana;

            if (CurrentMana > DefaultMana)
            {
                CurrentMana = DefaultMana;
            }
            update2 = true;
        }

        if ((update1 == true) || (update2 == true))
        {
            if (manager != null)
            {
                manager.ChangeHealthMana(this);
            }
        }
    }

    /// <summary>
    /// Adds the pattern component once and feeds it every active skill found in the avatar's skill
    /// slots, in slot enum order. The pattern manager may be null for the shorter CreateCharacter
    /// overloads.
    /// </summary>
    private void CreatePattern(CharacterPatternManager patternManager)
    {
        if (characterPattern == null)
        {
            characterPattern = AssetObject.InsertComponent<CharacterPattern>(gameObject);
            if (characterPattern != null)
            {
                characterPattern.SetManager(patternManager);

                foreach (AvatarData.SkillSlot each in System.Enum.GetValues(typeof(AvatarData.SkillSlot)))
                {
                    SkillData skillData = AvatarData.GetSkillData(each);
                    if ((skillData != null) && (skillData.SkillType == SkillData.SkillTypes.Active))
                    {
                        SkillActiveData activeSkill = skillData as SkillActiveData;
                        if (activeSkill != null)
                        {
                            characterPattern.InsertSkill(activeSkill);
                        }
                    }
                }
            }
        }
    }

    #region 등치교체

    public void FaceShow()
    {
    }

    /// <summary>
    /// For a female Knight or Assassin, this hides the mesh named "FACE" and inserts a replacement
    /// face under a fixed name; other combinations change nothing. FaceRestore must use the same
    /// path and name to undo it.
    /// </summary>
    public void FaceChange()
    {
        string path = null;

        if (AvatarData.Job == AvatarData.JobType.Knight)
        {
            if (AvatarData.Sex == AvatarData.SexType.Woman)
            {
                path = "Model/Player/KNIGHT/UNDERWEAR/W_A00_PVP/CHR_KNI_UND_W_FACE_A01.prefab";
            }
        }
        else if (AvatarData.Job == AvatarData.JobType.Assassin)
        {
            if (AvatarData.Sex == AvatarData.SexType.Woman)
            {
                path = "Model/Player/ASSASIN/UNDERWEAR/W_A00_PVP/CHR_ASS_UND_W_FACE_A00_PVP.prefab";
            }
        }
        else if (AvatarData.Job == AvatarData.JobType.Wizard)
        {
        }

        if (string.IsNullOrEmpty(path) == false)
        {
            ShowSkinnedMeshRenderer("FACE", false);
            InsertSkinnedMeshRenderer(path, "FFAACEE", Color.white);
        }
    }

    /// <summary>
    /// Reverses FaceChange: it shows "FACE" again and removes the replacement by the same path and
    /// name.
    /// </summary>
    public void FaceRestore()
    {
        string path = null;

        if (AvatarData.Job == AvatarData.JobType.Knight)
        {
            if (AvatarData.Sex == AvatarData.SexType.Woman)
            {
                path = "Model/Player/KNIGHT/UNDERWEAR/W_A00_PVP/CHR_KNI_UND_W_FACE_A01.prefab";
            }
        }
        else if (AvatarData.Job == AvatarData.JobType.Assassin)
        {
            if (AvatarData.Sex == AvatarData.SexType.Woman)
            {
                path = "Model/Player/ASSASIN/UNDERWEAR/W_A00_PVP/CHR_ASS_UND_W_FACE_A00_PVP.prefab";
            }
        }
        else if (AvatarData.Job == AvatarData.JobType.Wizard)
        {
        }

        if (string.IsNullOrEmpty(path) == false)
        {
            ShowSkinnedMeshRenderer("FACE", true);
            RemoveSkinnedMeshRenderer(path, "FFAACEE");
        }
    }

    #endregion

    /// <summary>
    /// Explicit interface implementation, so this forwarding method is reachable only through a
    /// LogicCharacter reference; it returns the inherited position.
    /// </summary>
    Vector3 LogicCharacter.GetPosition()
    {
        return GetPosition();
    }
}
