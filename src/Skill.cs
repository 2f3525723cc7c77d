/// <summary>
/// Builds level-specific stat snapshots for passive skills and status effects from table rows. Each
/// stat is read from a per-level array in the row through SkillData.GetIntFromArray or
/// SkillData.GetFloatFromArray, using the level passed in. SkillPassiveData finds its
/// BS_SKILL_PASSIVE row in one of two ways: directly by index, or through a BS_SKILLTREE_INFO row.
/// It then fills display fields and a SkillPassiveSpec from that row. SkillStatusData loads a
/// BS_STATUS row and turns its integer codes into enums; one of its constructors also adds in the
/// spec of every passive linked to that status. The table on MonoSingleton&lt;Document&gt;.Instant
/// must be loaded before any of these table-based constructors run.
/// </summary>
public struct SkillPassiveSpec
  {
    public float manaProportion;
    public int manaValue;
    public int coolTime;
    public int damageProportion;
    public int damageValue;
    public int successProportion;
    public int duration;
    public int count;
    public float maxHealthProportion;
    public int maxHealthValue;
    public float maxManaProportion;
    public int maxManaValue;
    public float attackProportion;
    public int attackValue;
    public float defenceProportion;
    public int defenceValue;
    public int hitProportion;
    public int avoidProportion;
    public float dotDamageProportion;
    public int dotDamageValue;
    public float damageReduceProportion;
    public int damageReduceValue;
    public int reflectionSuccessProportion;
    public float reflectionDamageProportion;
    public int reflectionDamageValue;
    public float hyperGaugeProportion;
    public int hyperGaugeValue;
    public float hyperDamageProportion;
    public int hyperDamageValue;
    public float manaShieldProportion;
    public int resistElemental;

    /// <summary>
    /// Copies every field one by one. Because this is a struct, plain assignment would produce the
    /// same result.
    /// </summary>
    public SkillPassiveSpec(SkillPassiveSpec rhs)
    {
      this.manaProportion = rhs.manaProportion;
      this.manaValue = rhs.manaValue;
      this.coolTime = rhs.coolTime;
      this.damageProportion = rhs.damageProportion;
      this.damageValue = rhs.damageValue;
      this.successProportion = rhs.successProportion;
      this.duration = rhs.duration;
      this.count = rhs.count;
      this.maxHealthProportion = rhs.maxHealthProportion;
      this.maxHealthValue = rhs.maxHealthValue;
      this.maxManaProportion = rhs.maxManaProportion;
      this.maxManaValue = rhs.maxManaValue;
      this.attackProportion = rhs.attackProportion;
      this.attackValue = rhs.attackValue;
      this.defenceProportion = rhs.defenceProportion;
      this.defenceValue = rhs.defenceValue;
      this.hitProportion = rhs.hitProportion;
      this.avoidProportion = rhs.avoidProportion;
      this.dotDamageProportion = rhs.dotDamageProportion;
      this.dotDamageValue = rhs.dotDamageValue;
      this.damageReduceProportion = rhs.damageReduceProportion;
      this.damageReduceValue = rhs.damageReduceValue;
      this.reflectionSuccessProportion = rhs.reflectionSuccessProportion;
      this.reflectionDamageProportion = rhs.reflectionDamageProportion;
      this.reflectionDamageValue = rhs.reflectionDamageValue;
      this.hyperGaugeProportion = rhs.hyperGaugeProportion;
      this.hyperGaugeValue = rhs.hyperGaugeValue;
      this.hyperDamageProportion = rhs.hyperDamageProportion;
      this.hyperDamageValue = rhs.hyperDamageValue;
      this.manaShieldProportion = rhs.manaShieldProportion;
      this.resistElemental = rhs.resistElemental;
    }

    /// <summary>
    /// Each field takes the entry for the given level from the matching column of the passive row.
    /// Some proportions are stored as int (damage, success, hit, avoid, reflection success) and the
    /// others as float, so code that sums or scales these fields must keep each field's type.
    /// </summary>
    public SkillPassiveSpec(BS_SKILL_PASSIVE passiveSkill, int level)
    {
      this.manaProportion = SkillData.GetFloatFromArray(passiveSkill.useMpProp, level);
      this.manaValue = SkillData.GetIntFromArray(passiveSkill.useMpValue, level);
      this.coolTime = SkillData.GetIntFromArray(passiveSkill.cooltime, level);
      this.damageProportion = SkillData.GetIntFromArray(passiveSkill.damageProp, level);
      this.damageValue = SkillData.GetIntFromArray(passiveSkill.damageValue, level);
      this.successProportion = SkillData.GetIntFromArray(passiveSkill.successProp, level);
      this.duration = SkillData.GetIntFromArray(passiveSkill.duration, level);
      this.count = SkillData.GetIntFromArray(passiveSkill.count, level);
      this.maxHealthProportion = SkillData.GetFloatFromArray(passiveSkill.maxHpProp, level);
      this.maxHealthValue = SkillData.GetIntFromArray(passiveSkill.maxHpValue, level);
      this.maxManaProportion = SkillData.GetFloatFromArray(passiveSkill.maxMpProp, level);
      this.maxManaValue = SkillData.GetIntFromArray(passiveSkill.maxMpValue, level);
      this.attackProportion = SkillData.GetFloatFromArray(passiveSkill.atkProp, level);
      this.attackValue = SkillData.GetIntFromArray(passiveSkill.atkValue, level);
      this.defenceProportion = SkillData.GetFloatFromArray(passiveSkill.defProp, level);
      this.defenceValue = SkillData.GetIntFromArray(passiveSkill.defValue, level);
      this.hitProportion = SkillData.GetIntFromArray(passiveSkill.hitProp, level);
      this.avoidProportion = SkillData.GetIntFromArray(passiveSkill.avoidProp, level);
      this.dotDamageProportion = SkillData.GetFloatFromArray(passiveSkill.dotDamageProp, level);
      this.dotDamageValue = SkillData.GetIntFromArray(passiveSkill.dotDamageValue, level);
      this.damageReduceProportion = SkillData.GetFloatFromArray(passiveSkill.damageReduceProp, level);
      this.damageReduceValue = SkillData.GetIntFromArray(passiveSkill.damageReduceValue, level);
      this.reflectionSuccessProportion = SkillData.GetIntFromArray(passiveSkill.reflectionSuccessProp, level);
      this.reflectionDamageProportion = SkillData.GetFloatFromArray(passiveSkill.reflectionDamageProp, level);
      this.reflectionDamageValue = SkillData.GetIntFromArray(passiveSkill.reflectionDamageValue, level);
      // The source columns are spelled "Gage" while the fields here are spelled "Gauge"; both
      // refer to the same stat pair.
      this.hyperGaugeProportion = SkillData.GetFloatFromArray(passiveSkill.hyperGageGetProp, level);
      this.hyperGaugeValue = SkillData.GetIntFromArray(passiveSkill.hyperGageValue, level);
      this.hyperDamageProportion = SkillData.GetFloatFromArray(passiveSkill.hyperDamageProp, level);
      this.hyperDamageValue = SkillData.GetIntFromArray(passiveSkill.hyperDamageValue, level);
      this.manaShieldProportion = SkillData.GetFloatFromArray(passiveSkill.manaShieldProp, level);
      this.resistElemental = SkillData.GetIntFromArray(passiveSkill.resistElemental, level);
    }
  }

/// <summary>
/// A passive skill entry loaded from the table. It carries display data, a flag set, a
/// level-resolved SkillPassiveSpec, and a link index that status effects match against.
/// </summary>
public sealed class SkillPassiveData : SkillData
  {
    /// <summary>
    /// The base class copies the shared SkillData state. Assign(rhs) then copies the fields
    /// declared here, and builds Spec through the SkillPassiveSpec copy constructor.
    /// </summary>
    public SkillPassiveData(SkillPassiveData rhs)
      : base(rhs)
    {
      this.Assign(rhs);
    }

    /// <summary>
    /// A negative id makes tableIndex a BS_SKILL_PASSIVE index that is looked up directly. Any
    /// other id treats tableIndex as a BS_SKILLTREE_INFO row that points to the passive. For
    /// example, id -1 with tableIndex 500 loads passive row 500. The Assign result is ignored, so
    /// if the row is missing, Name stays null and Verify() returns false.
    /// </summary>
    public SkillPassiveData(int id, int tableIndex, SkillPassiveFactor factor)
      : base(id, tableIndex, factor)
    {
      if (id < 0)
        this.AssignEx(tableIndex, factor.Level);
      else
        this.Assign(tableIndex, factor.Level);
    }

    public override SkillData.SkillTypes SkillType
    {
      get
      {
        return SkillData.SkillTypes.Passive;
      }
    }

    public override string IconPath { get; protected set; }

    public override string Name { get; protected set; }

    /// <summary>
    /// Mana cost is the flat manaValue only. Spec.manaProportion is not part of this figure.
    /// </summary>
    public override int Mana
    {
      get
      {
        return this.Spec.manaValue;
      }
    }

    public AvatarData.JobType UseJob { get; private set; }

    /// <summary>
    /// Set when the passive row carries the LeadOff attribute flag.
    /// </summary>
    public bool LeadOff { get; private set; }

    /// <summary>
    /// Set when the passive row carries the DeBuffRate attribute flag.
    /// </summary>
    public bool DeBuffRate { get; private set; }

    public SkillPassiveData.PassiveTypes PassiveType { get; private set; }

    public SkillPassiveSpec Spec { get; private set; }

    /// <summary>
    /// Filled from the passive row's linkedIndex. SkillStatusSpec adds this passive's stats to a
    /// status only when this value equals the status row's index.
    /// </summary>
    public int skillIndex { get; private set; }

    /// <summary>
    /// Two passives are equal when their IDs match; level and spec play no part. A null argument
    /// returns false.
    /// </summary>
    public override bool Compare(SkillData rhs)
    {
      if (rhs != null)
        return this.ID == rhs.ID;
      else
        return false;
    }

    /// <summary>
    /// Reloads table data only when data is a SkillPassiveData. It always goes through the
    /// skill-tree lookup, so data.TableIndex is treated as a BS_SKILLTREE_INFO row, and data.Level
    /// chooses the spec entries.
    /// </summary>
    public override bool Update(SkillData data)
    {
      if (data is SkillPassiveData)
        return this.Assign(data.TableIndex, data.Level);
      else
        return false;
    }

    /// <summary>
    /// Acts as the load check. A name is set only when a BS_SKILL_PASSIVE row was found, so an
    /// empty or missing name means the lookup failed.
    /// </summary>
    public override bool Verify()
    {
      if (this.Name != null)
        return this.Name.Length > 0;
      else
        return false;
    }

    /// <summary>
    /// Passives never report a full count.
    /// </summary>
    public override bool IsFullCount()
    {
      return false;
    }

    /// <summary>
    /// Always passes.
    /// </summary>
    public override bool Check()
    {
      return true;
    }

    /// <summary>
    /// Does nothing. This type keeps no runtime counters; all of its state comes from the table
    /// through Assign or Update.
    /// </summary>
    public override void Reset()
    {
    }

    /// <summary>
    /// Returns false and leaves every field unchanged when rhs is null.
    /// </summary>
    private bool Assign(SkillPassiveData rhs)
    {
      if (rhs != null)
      {
        this.IconPath = rhs.IconPath;
        this.Name = rhs.Name;
        this.UseJob = rhs.UseJob;
        this.LeadOff = rhs.LeadOff;
        this.DeBuffRate = rhs.DeBuffRate;
        this.PassiveType = rhs.PassiveType;
        this.Spec = new SkillPassiveSpec(rhs.Spec);
        this.skillIndex = rhs.skillIndex;
        return true;
      }
      else
        return false;
    }

    /// <summary>
    /// This is the first step of a two-step lookup. The skill-tree row supplies skillIndex, which
    /// AssignEx then resolves as a BS_SKILL_PASSIVE row. If the tree row is missing, the method
    /// returns false and leaves all fields as they were.
    /// </summary>
    private bool Assign(int tableIndex, int level)
    {
      BS_SKILLTREE_INFO data = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILLTREE_INFO>(tableIndex);
      if (data != null)
        return this.AssignEx(data.skillIndex, level);
      else
        return false;
    }

    /// <summary>
    /// Fills every field from the BS_SKILL_PASSIVE row at skillIndex and returns true. If no row
    /// exists, it returns false and changes nothing, so any earlier values stay in place.
    /// </summary>
    private bool AssignEx(int skillIndex, int level)
    {
      BS_SKILL_PASSIVE data = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILL_PASSIVE>(skillIndex);
      if(data != null)
      {
        this.IconPath = data.CombinePath(data.iconPath, data.iconFile, BS_DATA.FileTypes.Image);
        this.Name = data.GetName(data.skillNameLoc);
        this.UseJob = AvatarData.GetJobType(data.charClassType);
        this.LeadOff = data.CheckAttribute(BS_SKILL_PASSIVE.AttributeValues.LeadOff);
        this.DeBuffRate = data.CheckAttribute(BS_SKILL_PASSIVE.AttributeValues.DeBuffRate);
        // The raw table code is converted through GetPassiveType instead of being cast, because
        // the enum values do not match the table codes.
        this.PassiveType = this.GetPassiveType(data.passiveType);
        this.Spec = new SkillPassiveSpec(data, level);
        this.skillIndex = data.linkedIndex;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Table codes 1, 2 and 3 map to Character, Skill and Status. Any other code, including 0,
    /// falls back to Character.
    /// </summary>
    private SkillPassiveData.PassiveTypes GetPassiveType(int index)
    {
      switch (index)
      {
        case 1:
          return SkillPassiveData.PassiveTypes.Character;
        case 2:
          return SkillPassiveData.PassiveTypes.Skill;
        case 3:
          return SkillPassiveData.PassiveTypes.Status;
        default:
          return SkillPassiveData.PassiveTypes.Character;
      }
    }

    /// <summary>
    /// Character is 0 here, but in the table it is code 1. Casting the stored int directly would
    /// give the wrong member.
    /// </summary>
    public enum PassiveTypes
    {
      Character,
      Skill,
      Status,
    }
  }

/// <summary>
/// Status stats resolved for one level, with the same stat fields as SkillPassiveSpec except the
/// mana, cooldown and damage fields. This is a class, not a struct, so a copy needs the copy
/// constructor; plain assignment would share one instance.
/// </summary>
public sealed class SkillStatusSpec
  {
    public int successProportion;
    public int duration;
    public int count;
    public float maxHealthProportion;
    public int maxHealthValue;
    public float maxManaProportion;
    public int maxManaValue;
    public float attackProportion;
    public int attackValue;
    public float defenceProportion;
    public int defenceValue;
    public int hitProportion;
    public int avoidProportion;
    public float dotDamageProportion;
    public int dotDamageValue;
    public float damageReduceProportion;
    public int damageReduceValue;
    public int reflectionSuccessProportion;
    public float reflectionDamageProportion;
    public int reflectionDamageValue;
    public float hyperGaugeProportion;
    public int hyperGaugeValue;
    public float hyperDamageProportion;
    public int hyperDamageValue;
    public float manaShieldProportion;
    public int resistElemental;

    /// <summary>
    /// Copies each field into a new instance. A null rhs throws.
    /// </summary>
    public SkillStatusSpec(SkillStatusSpec rhs)
    {
      this.successProportion = rhs.successProportion;
      this.duration = rhs.duration;
      this.count = rhs.count;
      this.maxHealthProportion = rhs.maxHealthProportion;
      this.maxHealthValue = rhs.maxHealthValue;
      this.maxManaProportion = rhs.maxManaProportion;
      this.maxManaValue = rhs.maxManaValue;
      this.attackProportion = rhs.attackProportion;
      this.attackValue = rhs.attackValue;
      this.defenceProportion = rhs.defenceProportion;
      this.defenceValue = rhs.defenceValue;
      this.hitProportion = rhs.hitProportion;
      this.avoidProportion = rhs.avoidProportion;
      this.dotDamageProportion = rhs.dotDamageProportion;
      this.dotDamageValue = rhs.dotDamageValue;
      this.damageReduceProportion = rhs.damageReduceProportion;
      this.damageReduceValue = rhs.damageReduceValue;
      this.reflectionSuccessProportion = rhs.reflectionSuccessProportion;
      this.reflectionDamageProportion = rhs.reflectionDamageProportion;
      this.reflectionDamageValue = rhs.reflectionDamageValue;
      this.hyperGaugeProportion = rhs.hyperGaugeProportion;
      this.hyperGaugeValue = rhs.hyperGaugeValue;
      this.hyperDamageProportion = rhs.hyperDamageProportion;
      this.hyperDamageValue = rhs.hyperDamageValue;
      this.manaShieldProportion = rhs.manaShieldProportion;
      this.resistElemental = rhs.resistElemental;
    }

    /// <summary>
    /// Holds only the status row's own values for the given level. No passive bonuses are added.
    /// </summary>
    public SkillStatusSpec(BS_STATUS status, int level)
    {
      this.successProportion = SkillData.GetIntFromArray(status.successProp, level);
      this.duration = SkillData.GetIntFromArray(status.duration, level);
      this.count = SkillData.GetIntFromArray(status.count, level);
      this.maxHealthProportion = SkillData.GetFloatFromArray(status.maxHpProp, level);
      this.maxHealthValue = SkillData.GetIntFromArray(status.maxHpValue, level);
      this.maxManaProportion = SkillData.GetFloatFromArray(status.maxMpProp, level);
      this.maxManaValue = SkillData.GetIntFromArray(status.maxMpValue, level);
      this.attackProportion = SkillData.GetFloatFromArray(status.atkProp, level);
      this.attackValue = SkillData.GetIntFromArray(status.atkValue, level);
      this.defenceProportion = SkillData.GetFloatFromArray(status.defProp, level);
      this.defenceValue = SkillData.GetIntFromArray(status.defValue, level);
      this.hitProportion = SkillData.GetIntFromArray(status.hitProp, level);
      this.avoidProportion = SkillData.GetIntFromArray(status.avoidProp, level);
      this.dotDamageProportion = SkillData.GetFloatFromArray(status.dotDamageProp, level);
      this.dotDamageValue = SkillData.GetIntFromArray(status.dotDamageValue, level);
      this.damageReduceProportion = SkillData.GetFloatFromArray(status.damageReduceProp, level);
      this.damageReduceValue = SkillData.GetIntFromArray(status.damageReduceValue, level);
      this.reflectionSuccessProportion = SkillData.GetIntFromArray(status.reflectionSuccessProp, level);
      this.reflectionDamageProportion = SkillData.GetFloatFromArray(status.reflectionDamageProp, level);
      this.reflectionDamageValue = SkillData.GetIntFromArray(status.reflectionDamageValue, level);
      this.hyperGaugeProportion = SkillData.GetFloatFromArray(status.hyperGageGetProp, level);
      this.hyperGaugeValue = SkillData.GetIntFromArray(status.hyperGageValue, level);
      this.hyperDamageProportion = SkillData.GetFloatFromArray(status.hyperDamageProp, level);
      this.hyperDamageValue = SkillData.GetIntFromArray(status.hyperDamageValue, level);
      this.manaShieldProportion = SkillData.GetFloatFromArray(status.manaShieldProp, level);
      this.resistElemental = SkillData.GetIntFromArray(status.resistElemental, level);
    }

    /// <summary>
    /// Starts from the row's values at this level, like the two-argument constructor. It then adds
    /// the spec of every passive whose skillIndex equals status.index; proportions are added
    /// together, not multiplied. For example, base attackValue 10 plus matching passives of 5 and 3
    /// gives 18. An empty array leaves the base values. The passive mana, cooldown and damage
    /// fields have no counterpart here and are not used.
    /// </summary>
    public SkillStatusSpec(BS_STATUS status, int level, SkillPassiveData[] passiveArray)
    {
      this.successProportion = SkillData.GetIntFromArray(status.successProp, level);
      this.duration = SkillData.GetIntFromArray(status.duration, level);
      this.count = SkillData.GetIntFromArray(status.count, level);
      this.maxHealthProportion = SkillData.GetFloatFromArray(status.maxHpProp, level);
      this.maxHealthValue = SkillData.GetIntFromArray(status.maxHpValue, level);
      this.maxManaProportion = SkillData.GetFloatFromArray(status.maxMpProp, level);
      this.maxManaValue = SkillData.GetIntFromArray(status.maxMpValue, level);
      this.attackProportion = SkillData.GetFloatFromArray(status.atkProp, level);
      this.attackValue = SkillData.GetIntFromArray(status.atkValue, level);
      this.defenceProportion = SkillData.GetFloatFromArray(status.defProp, level);
      this.defenceValue = SkillData.GetIntFromArray(status.defValue, level);
      this.hitProportion = SkillData.GetIntFromArray(status.hitProp, level);
      this.avoidProportion = SkillData.GetIntFromArray(status.avoidProp, level);
      this.dotDamageProportion = SkillData.GetFloatFromArray(status.dotDamageProp, level);
      this.dotDamageValue = SkillData.GetIntFromArray(status.dotDamageValue, level);
      this.damageReduceProportion = SkillData.GetFloatFromArray(status.damageReduceProp, level);
      this.damageReduceValue = SkillData.GetIntFromArray(status.damageReduceValue, level);
      this.reflectionSuccessProportion = SkillData.GetIntFromArray(status.reflectionSuccessProp, level);
      this.reflectionDamageProportion = SkillData.GetFloatFromArray(status.reflectionDamageProp, level);
      this.reflectionDamageValue = SkillData.GetIntFromArray(status.reflectionDamageValue, level);
      this.hyperGaugeProportion = SkillData.GetFloatFromArray(status.hyperGageGetProp, level);
      this.hyperGaugeValue = SkillData.GetIntFromArray(status.hyperGageValue, level);
      this.hyperDamageProportion = SkillData.GetFloatFromArray(status.hyperDamageProp, level);
      this.hyperDamageValue = SkillData.GetIntFromArray(status.hyperDamageValue, level);
      this.manaShieldProportion = SkillData.GetFloatFromArray(status.manaShieldProp, level);
      this.resistElemental = SkillData.GetIntFromArray(status.resistElemental, level);
      foreach (SkillPassiveData passive in passiveArray)
      {
        if (status.index == passive.skillIndex)
        {
          this.successProportion += passive.Spec.successProportion;
          this.duration += passive.Spec.duration;
          this.count += passive.Spec.count;
          this.maxHealthProportion += passive.Spec.maxHealthProportion;
          this.maxHealthValue += passive.Spec.maxHealthValue;
          this.maxManaProportion += passive.Spec.maxManaProportion;
          this.maxManaValue += passive.Spec.maxManaValue;
          this.attackProportion += passive.Spec.attackProportion;
          this.attackValue += passive.Spec.attackValue;
          this.defenceProportion += passive.Spec.defenceProportion;
          this.defenceValue += passive.Spec.defenceValue;
          this.hitProportion += passive.Spec.hitProportion;
          this.avoidProportion += passive.Spec.avoidProportion;
          this.dotDamageProportion += passive.Spec.dotDamageProportion;
          this.dotDamageValue += passive.Spec.dotDamageValue;
          this.damageReduceProportion += passive.Spec.damageReduceProportion;
          this.damageReduceValue += passive.Spec.damageReduceValue;
          this.reflectionSuccessProportion += passive.Spec.reflectionSuccessProportion;
          this.reflectionDamageProportion += passive.Spec.reflectionDamageProportion;
          this.reflectionDamageValue += passive.Spec.reflectionDamageValue;
          this.hyperGaugeProportion += passive.Spec.hyperGaugeProportion;
          this.hyperGaugeValue += passive.Spec.hyperGaugeValue;
          this.hyperDamageProportion += passive.Spec.hyperDamageProportion;
          this.hyperDamageValue += passive.Spec.hyperDamageValue;
          this.manaShieldProportion += passive.Spec.manaShieldProportion;
          this.resistElemental += passive.Spec.resistElemental;
        }
      }
    }
  }

/// <summary>
/// A status effect loaded from a BS_STATUS row. It holds attribute flags, enum codes converted from
/// the row, and a SkillStatusSpec for one level.
/// </summary>
public sealed class SkillStatusData
  {
    /// <summary>
    /// Spec is rebuilt through its copy constructor, so the new object does not share the
    /// reference-type spec with rhs.
    /// </summary>
    public SkillStatusData(SkillStatusData rhs)
    {
      this.TableIndex = rhs.TableIndex;
      this.MeshPath = rhs.MeshPath;
      this.StrongAttack = rhs.StrongAttack;
      this.Heal = rhs.Heal;
      this.PassiveStatus = rhs.PassiveStatus;
      this.AttackConsumption = rhs.AttackConsumption;
      this.DefenceConsumption = rhs.DefenceConsumption;
      this.SelfDuration = rhs.SelfDuration;
      this.StatusType = rhs.StatusType;
      this.TargetType = rhs.TargetType;
      this.StateType = rhs.StateType;
      this.ReflectionType = rhs.ReflectionType;
      this.Spec = new SkillStatusSpec(rhs.Spec);
    }

    /// <summary>
    /// If no row exists for tableIndex, every property keeps its default: TableIndex 0, MeshPath
    /// null, the flags false, and Spec null. ReflectionType is read per level from an array, while
    /// the other codes are single values.
    /// </summary>
    public SkillStatusData(int tableIndex, int level)
    {
      BS_STATUS data = MonoSingleton<Document>.Instant.Table.FindData<BS_STATUS>(tableIndex);
      if (data != null)
      {
        this.TableIndex = data.index;
        this.MeshPath = data.CombinePath(data.resPath, data.resfile, BS_DATA.FileTypes.Prefab);
        this.StrongAttack = data.CheckAttribute(BS_STATUS.AttributeValues.StrongAttack);
        this.Heal = data.CheckAttribute(BS_STATUS.AttributeValues.Heal);
        this.PassiveStatus = data.CheckAttribute(BS_STATUS.AttributeValues.PassiveStatus);
        this.AttackConsumption = data.CheckAttribute(BS_STATUS.AttributeValues.AttackConsumption);
        this.DefenceConsumption = data.CheckAttribute(BS_STATUS.AttributeValues.DefenceConsumption);
        this.SelfDuration = data.CheckAttribute(BS_STATUS.AttributeValues.SelfDuration);
        this.StatusType = this.GetStatusType(data.statusType);
        this.TargetType = this.GetTargetType(data.targetType);
        this.StateType = SkillStatusData.GetStateType(data.stateType);
        this.ReflectionType = this.GetReflectionType(SkillData.GetIntFromArray(data.reflectionType, level));
        this.Spec = new SkillStatusSpec(data, level);
      }
    }

    /// <summary>
    /// Same loading as the two-argument constructor, except that Spec also includes bonuses from
    /// passives linked to this status. The same defaults apply when no row is found.
    /// </summary>
    public SkillStatusData(int tableIndex, int level, SkillPassiveData[] passiveArray)
    {
      BS_STATUS data = MonoSingleton<Document>.Instant.Table.FindData<BS_STATUS>(tableIndex);
      if (data != null)
      {
        this.TableIndex = data.index;
        this.MeshPath = data.CombinePath(data.resPath, data.resfile, BS_DATA.FileTypes.Prefab);
        this.StrongAttack = data.CheckAttribute(BS_STATUS.AttributeValues.StrongAttack);
        this.Heal = data.CheckAttribute(BS_STATUS.AttributeValues.Heal);
        this.PassiveStatus = data.CheckAttribute(BS_STATUS.AttributeValues.PassiveStatus);
        this.AttackConsumption = data.CheckAttribute(BS_STATUS.AttributeValues.AttackConsumption);
        this.DefenceConsumption = data.CheckAttribute(BS_STATUS.AttributeValues.DefenceConsumption);
        this.SelfDuration = data.CheckAttribute(BS_STATUS.AttributeValues.SelfDuration);
        this.StatusType = this.GetStatusType(data.statusType);
        this.TargetType = this.GetTargetType(data.targetType);
        this.StateType = SkillStatusData.GetStateType(data.stateType);
        this.ReflectionType = this.GetReflectionType(SkillData.GetIntFromArray(data.reflectionType, level));
        this.Spec = new SkillStatusSpec(data, level, passiveArray);
      }
    }

    public int TableIndex { get; private set; }

    public string MeshPath { get; private set; }

    public bool StrongAttack { get; private set; }

    public bool Heal { get; private set; }

    public bool PassiveStatus { get; private set; }

    public bool AttackConsumption { get; private set; }

    public bool DefenceConsumption { get; private set; }

    public bool SelfDuration { get; private set; }

    public SkillStatusData.StatusTypes StatusType { get; private set; }

    public SkillStatusData.TargetTypes TargetType { get; private set; }

    public SkillStatusData.StateTypes StateType { get; private set; }

    public SkillStatusData.ReflectionTypes ReflectionType { get; private set; }

    /// <summary>
    /// Null when the constructor found no table row.
    /// </summary>
    public SkillStatusSpec Spec { get; private set; }

    /// <summary>
    /// Code 2 gives DeBuff. Code 1 and every other code give Buff.
    /// </summary>
    private SkillStatusData.StatusTypes GetStatusType(int index)
    {
      switch (index)
      {
        case 1:
          return SkillStatusData.StatusTypes.Buff;
        case 2:
          return SkillStatusData.StatusTypes.DeBuff;
        default:
          return SkillStatusData.StatusTypes.Buff;
      }
    }

    /// <summary>
    /// Every code returns Target, because it is the only member of TargetTypes.
    /// </summary>
    private SkillStatusData.TargetTypes GetTargetType(int index)
    {
      switch (index)
      {
        case 0:
          return SkillStatusData.TargetTypes.Target;
      }
      return SkillStatusData.TargetTypes.Target;
    }

    /// <summary>
    /// Public and static, so callers can convert a raw state code without an instance. Codes 0 to
    /// 12 map to the member with the same position, for example 7 gives Bleeding. Any other code
    /// gives Normal.
    /// </summary>
    public static SkillStatusData.StateTypes GetStateType(int index)
    {
      switch (index)
      {
        case 0:
          return SkillStatusData.StateTypes.Normal;
        case 1:
          return SkillStatusData.StateTypes.Fainting;
        case 2:
          return SkillStatusData.StateTypes.Silence;
        case 3:
          return SkillStatusData.StateTypes.Invincibility;
        case 4:
          return SkillStatusData.StateTypes.Immunity;
        case 5:
          return SkillStatusData.StateTypes.Toxication;
        case 6:
          return SkillStatusData.StateTypes.Provocation;
        case 7:
          return SkillStatusData.StateTypes.Bleeding;
        case 8:
          return SkillStatusData.StateTypes.Sleeping;
        case 9:
          return SkillStatusData.StateTypes.Horrorstruck;
        case 10:
          return SkillStatusData.StateTypes.Deathblow;
        case 11:
          return SkillStatusData.StateTypes.Death;
        case 12:
          return SkillStatusData.StateTypes.Bait;
        default:
          return SkillStatusData.StateTypes.Normal;
      }
    }

    /// <summary>
    /// Codes 1 and 2 give DamageInvalidate and ReflectionRemove. Code 0 and every unknown code give
    /// DamageValidate.
    /// </summary>
    private SkillStatusData.ReflectionTypes GetReflectionType(int index)
    {
      switch (index)
      {
        case 0:
          return SkillStatusData.ReflectionTypes.DamageValidate;
        case 1:
          return SkillStatusData.ReflectionTypes.DamageInvalidate;
        case 2:
          return SkillStatusData.ReflectionTypes.ReflectionRemove;
        default:
          return SkillStatusData.ReflectionTypes.DamageValidate;
      }
    }

    public enum ReflectionTypes
    {
      DamageValidate,
      DamageInvalidate,
      ReflectionRemove,
    }

    public enum StateTypes
    {
      Normal,
      Fainting,
      Silence,
      Invincibility,
      Immunity,
      Toxication,
      Provocation,
      Bleeding,
      Sleeping,
      Horrorstruck,
      Deathblow,
      Death,
      Bait,
      /// <summary>
      /// GetStateType never returns this member, since its fallback is Normal.
      /// </summary>
      None,
    }

    public enum StatusTypes
    {
      Buff,
      DeBuff,
    }

    public enum TargetTypes
    {
      Target,
    }
  }
