/*
 * Represents one player character: its identity, level spec, combat ability, a skill inventory
 * with three equipped skill slots, and four soul card slots. The main constructor runs Assign,
 * which builds the spec, the equipment and a skill inventory seeded by CreateBasicSkills. The copy
 * path instead deep-copies those objects and re-binds each slot entry to the copy's own
 * inventories. UpdateAbility rebuilds Ability from equipment, spec, passive skills and bonus, and
 * refreshes the cached passive list first so the passive sum is current. Static helpers convert
 * between the 1-based indices used in data and the enum slots.
 */
using System.Collections.Generic;

public sealed class AvatarData : Data<AvatarData>
{
	public enum SexType
	{
		Man		= 1,
		Woman	= 2,
	}

	public enum JobType
	{
		Knight		= 1,
		Assassin    = 2,
		Wizard		= 3,
	}

	public enum SkillSlot
	{
		First		= 1,
		Second		= 2,
		Third		= 3,
	}

	/// <summary>
	/// Enum values are 0-based, but the EquipSlot stored on a card is 1-based (Leader is 1, Friend
	/// is 4), and 0 marks a card taken out of a slot.
	/// </summary>
	public enum MonsterSlot
	{
		// 채워야 할 펫 슬롯들.
		Leader = 0,
		Secondly = 1,
		Thirdly = 2,
		
		// 인연의 펫
		Friend = 3,
	}

    /// <summary>
    /// Result of GetNextActiveSkillSpec: mana cost and cooldown after passive modifiers are added.
    /// </summary>
    public struct NextActiveSkillSpecStruct
    {
        public int coolTime;
        public int manaValue;
    }

	/// <summary>
	/// Passed to EquipmentSystem on construction; the copy path also uses it to resolve soul cards
	/// through account.MonsterInventory.
	/// </summary>
	private Account											account;

	/// <summary>
	/// Each value is expected to be an entry of this avatar's own SkillInventory; Assign(rhs)
	/// re-binds entries to keep this true after a copy.
	/// </summary>
	private Dictionary<SkillSlot, SkillData>				skills = new Dictionary<SkillSlot, SkillData>();
    /// <summary>
    /// Cards placed here get EquipSlot set to their 1-based slot index, and a displaced card is
    /// reset to 0.
    /// </summary>
    private Dictionary<MonsterSlot, SoulCardData>           monsterCards = new Dictionary<MonsterSlot, SoulCardData>();
	
    /// <summary>
    /// Cache of passive skills, rebuilt by UpdatePassiveList and read by GetPassiveAbility and
    /// GetPassiveData.
    /// </summary>
    private List<SkillPassiveData>                          passiveList = new List<SkillPassiveData>();

	/// <summary>
	/// account is set before Assign because Assign passes it to the new EquipmentSystem.
	/// </summary>
	public AvatarData(Account account, int  CharID, string name, int level, int  sex, int   job, long expPoint, int  skillPoint, int  Energy )
	{
		this.account = account;
		Assign(CharID, name, level, sex, job, expPoint, skillPoint, Energy);
		MotionSystem = new MotionSystem();
	}

	/// <summary>
	/// Assign copies rhs.account before resolving soul cards, which the monster lookups need;
	/// MotionSystem is created fresh rather than copied.
	/// </summary>
	public AvatarData(AvatarData rhs)
	{
		Assign(rhs); 
		MotionSystem = new MotionSystem();
	}

	public int							ID						{ get; private set; }
	public int							TableIndex				{ get; private set; }
	public string						Name					{ get; private set; }
	public SexType						Sex						{ get; private set; }
	public JobType						Job						{ get; private set; }
	public ElementTypes					AttackElementType		{ get; private set; }
	public ElementTypes					DefenceElementType		{ get; private set; }
	public int							DefenceElementCount		{ get; private set; }
	public AvatarSpec					Spec					{ get; private set; }
	public Ability						Ability					{ get; private set; }
	public BonusAbility					BonusAbility			{ get; private set; }
	public EquipmentSystem				EquipmentSystem			{ get; private set; }
	public MotionSystem					MotionSystem			{ get; private set; }
	public SkillInventory				SkillInventory			{ get; private set; }

    public int                          skillPoint              { get; set; }
    public long                         experiencePoint         { get; set; }
	public int 							Energy 					{ get; set; }
	public bool							CharacterLevelUP		{get; set;} // 캐릭터 레벨 상승 체크

	/// <summary>
	/// Matches on sex and job only, so two different characters of the same sex and job compare
	/// equal; null gives false.
	/// </summary>
	public bool Compare(AvatarData data)
	{
		if(data != null) 
			return (Sex == data.Sex && Job == data.Job);

		return false;
	}

	/// <summary>
	/// Overwrites every field through Assign and always returns true; MotionSystem is left as it
	/// was.
	/// </summary>
	public bool Update(AvatarData data)
	{
		Assign(data);
		return true;
	}
	
	public bool Verify()
	{
		return (Name != null && Name.Length > 0);
	}

    //! 스킬 정보를 얻어옴
    public SkillData GetBasicSkill(bool critical)
    {
        // Position 0 holds the normal base skill and position 1 the critical one, because
        // CreateBasicSkills adds charBaseSkill before charBaseCriSkill.
        int index = critical ? 1 : 0;
        return SkillInventory.GetData(index);
    }
    /// <summary>
    /// Full combo selects the job's special casting skill, otherwise its normal casting skill; null
    /// comes back when no job branch matches or the inventory has no such entry.
    /// </summary>
    public SkillData GetComboReadySkill(bool fullCombo)
    {
        if (fullCombo)
        {
            if (Job == JobType.Knight)
                return SkillInventory.FindDataByTableIndex(SkillActiveData.ComboSkill.Knight.ComboSpecialCasting);
            else if (Job == JobType.Assassin)
                return SkillInventory.FindDataByTableIndex(SkillActiveData.ComboSkill.Assassin.ComboSpecialCasting);
            else if (Job == JobType.Wizard)
                return SkillInventory.FindDataByTableIndex(SkillActiveData.ComboSkill.Wizard.ComboSpecialCasting);
        }
        else
        {
            if (Job == JobType.Knight)
                return SkillInventory.FindDataByTableIndex(SkillActiveData.ComboSkill.Knight.ComboNormalCasting);
            else if (Job == JobType.Assassin)
                return SkillInventory.FindDataByTableIndex(SkillActiveData.ComboSkill.Assassin.ComboNormalCasting);
            else if (Job == JobType.Wizard)
                return SkillInventory.FindDataByTableIndex(SkillActiveData.ComboSkill.Wizard.ComboNormalCasting);
        }
        return null;
    }
    /// <summary>
    /// Same selection as GetComboReadySkill, but for the attack half of the combo.
    /// </summary>
    public SkillData GetComboAttackSkill(bool fullCombo)
    {
        if (fullCombo)
        {
            if (Job == JobType.Knight)
                return SkillInventory.FindDataByTableIndex(SkillActiveData.ComboSkill.Knight.ComboSpecialAttack);
            else if (Job == JobType.Assassin)
                return SkillInventory.FindDataByTableIndex(SkillActiveData.ComboSkill.Assassin.ComboSpecialAttack);
            else if (Job == JobType.Wizard)
                return SkillInventory.FindDataByTableIndex(SkillActiveData.ComboSkill.Wizard.ComboSpecialAttack);
        }
        else
        {
            if (Job == JobType.Knight)
                return SkillInventory.FindDataByTableIndex(SkillActiveData.ComboSkill.Knight.ComboNormalAttack);
            else if (Job == JobType.Assassin)
                return SkillInventory.FindDataByTableIndex(SkillActiveData.ComboSkill.Assassin.ComboNormalAttack);
            else if (Job == JobType.Wizard)
                return SkillInventory.FindDataByTableIndex(SkillActiveData.ComboSkill.Wizard.ComboNormalAttack);
        }
        return null;
    }

	public void UpdateAbility()
	{
		UpdateAbility(EquipmentSystem);
	}

    /// <summary>
    /// The passive list is refreshed before GetPassiveAbility reads it, and Ability is rebuilt from
    /// a new instance so repeated calls do not accumulate. Element types come from the passed
    /// equipment system, not necessarily the avatar's own.
    /// </summary>
    public void UpdateAbility(EquipmentSystem equipmentSystem)
    {
        UpdatePassiveList();
        PassiveAbility passiveAbility = GetPassiveAbility();
        Ability = new Ability();
        Ability.Add(equipmentSystem.GetAbility());
        Ability.Add(Spec.ability);
        Ability.AddPassiveAbility(passiveAbility);
        Ability.AddBonusAbility(BonusAbility);
        AttackElementType = equipmentSystem.GetAttackElementType();
        DefenceElementType = equipmentSystem.GetDefenceElementType();
        DefenceElementCount = equipmentSystem.GetDefenceElementTypeCount();
    }

	/// <summary>
	/// Subtracts only the item's attack and defence from the current Ability; the next
	/// UpdateAbility rebuilds everything and overrides this.
	/// </summary>
	public void RemoveAbility(ItemEquipmentData item)
	{
		this.Ability.attack -= item.Spec.attackPoint;
		this.Ability.defence -= item.Spec.defencePoint;
	}

	/// <summary>
	/// Rebuilds Spec only; Ability keeps the old spec's values until UpdateAbility runs.
	/// </summary>
	public void SetLevel(int level)
	{
		this.Spec = new AvatarSpec(this.Sex, this.Job, level);
	}

	public void SetGender(int type)
	{
		this.Sex = GetSexType(type);
		// Keeps the current level by reading it from the old Spec before replacing it.
		this.Spec = new AvatarSpec(this.Sex, this.Job, this.Spec.level);
	}

	public bool CheckSexIndex(int sexIndex)
	{
		// Unknown indices map to Woman in GetSexType, so for a Woman avatar CheckSexIndex(0) also
		// returns true.
		return (this.Sex == GetSexType(sexIndex));
	}

	public bool CheckJobIndex(int jobIndex)
	{
		// Unknown indices map to Knight, so CheckJobIndex(7) is true for a Knight.
		return (this.Job == GetJobType(jobIndex));
	}

	public int GetSkillDataCount()
	{ return skills.Count; }

    public SkillData GetSkillData(SkillSlot slot)
	{
        return (skills.ContainsKey(slot)) ? skills[slot] : null;
	}

    /// <summary>
    /// A filled slot is emptied first; passing null therefore clears the slot and still returns
    /// false.
    /// </summary>
    public bool SetSkillData(SkillSlot slot, SkillData skillData)
    {
        // if already exist key, check remove
        if (skills.ContainsKey(slot) && !skills.Remove(slot))
            return false;
        if (skillData != null)
        {
            skills.Add(slot, skillData);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The inventory is reseeded with basic and combo skills right after clearing, and the slots
    /// are cleared because they referenced the removed skills.
    /// </summary>
    public void ClearSkillInformation()
    {
        SkillInventory.ClearData();
        CreateBasicSkills();
        skills.Clear();
    }

    public void ClearSkillSlot()
    {
        skills.Clear();
    }

    public void ClearSkillSlot(int tableIndex)
    {
        // Removes only the first slot holding a skill with this TableIndex, and returns at once so
        // the dictionary is not enumerated after it changes.
        foreach (var item in skills)
        {
            SkillData skill = item.Value;
            if (skill.TableIndex == tableIndex)
            { skills.Remove(item.Key); return; }
        }
    }

    /// <summary>
    /// Maps 1 to 3 onto the slots; any other value, such as 0 or 4, falls back to First.
    /// </summary>
    public static SkillSlot GetSkillSlot(int index)
    {
        switch (index)
        {
            case 1:  return SkillSlot.First;
            case 2:  return SkillSlot.Second;
            case 3:  return SkillSlot.Third;
            default: return SkillSlot.First;
        }
    }

    public static int GetSkillSlotIndex(SkillSlot slot)
    {
        switch (slot)
        {
            case SkillSlot.First:   return 1;
            case SkillSlot.Second:  return 2;
            case SkillSlot.Third:   return 3;
            default:                return 1;
        }
    }

    public int GetSoulCardDataCount()
    {
        return monsterCards.Count;
    }

    public SoulCardData GetSoulCardData(MonsterSlot slot)
    {
        return (monsterCards.ContainsKey(slot)) ? monsterCards[slot] : null;
    }

    /// <summary>
    /// A displaced card has EquipSlot reset to 0. The new card gets its 1-based index, so placing a
    /// card in Friend (enum 3) stores EquipSlot 4. Passing null just empties the slot and returns
    /// false.
    /// </summary>
    public bool SetSoulCardData(MonsterSlot slot, SoulCardData monsterCardData)
    {
        if (monsterCards.ContainsKey(slot))
        {
            SoulCardData lastInSlot = monsterCards[slot];
            if (monsterCards.Remove(slot))
            {
                lastInSlot.EquipSlot = 0;
            }
            else
            {
                return false;
            }
        }
        if(monsterCardData != null)
        {
            monsterCardData.EquipSlot = GetMonsterSlotIndex(slot);
            monsterCards.Add(slot, monsterCardData);
			return true;
        }
        return false;
    }
    
    /// <summary>
    /// Both slots are emptied only when both are occupied. The new cards are installed only when
    /// neither is null, each with EquipSlot set to its slot's 1-based index.
    /// </summary>
    public bool SoulCardEquipExchange(MonsterSlot targetSlot_A, SoulCardData targetData_A, MonsterSlot targetSlot_B, SoulCardData targetData_B)
    {   
        //일단 이전 정보를 레퍼런스 하고, 이후 전부 삭제 후 교환할 데이터를 설정해준다.
        if (monsterCards.ContainsKey(targetSlot_A) && monsterCards.ContainsKey(targetSlot_B))
        { 
            SoulCardData before_A = monsterCards[targetSlot_A]; 
            SoulCardData before_B = monsterCards[targetSlot_B];

            if (!monsterCards.Remove(targetSlot_A))
            {
                return false;
            }

            if (!monsterCards.Remove(targetSlot_B))
            {
                return false;
            }
        }
        
        if (targetData_A != null && targetData_B != null)
        {
            targetData_A.EquipSlot = GetMonsterSlotIndex(targetSlot_A);
            targetData_B.EquipSlot = GetMonsterSlotIndex(targetSlot_B);

            monsterCards.Add(targetSlot_A, targetData_A);
            monsterCards.Add(targetSlot_B, targetData_B);
            return true;
        }

        return false;
    }

    public void ClearSoulCardSkillMemory()
    {
        foreach (var card in monsterCards.Values)
        {
            if (card != null)
            {
                // Only cards whose special skill is a SkillActiveData have a skillMemory to clear;
                // other cards are skipped.
                var skill = card.Data.GetSpecialSkill() as SkillActiveData;
                if (skill != null)
                {
                    skill.skillMemory.Clear();
                }
            }
        }
    }

    /// <summary>
    /// Converts a 1-based index to the 0-based enum: 1 gives Leader (0) and 4 gives Friend (3);
    /// anything else gives Leader.
    /// </summary>
    public static MonsterSlot GetMonsterSlot(int index)
    {
        switch (index)
        {
            case 1:  return MonsterSlot.Leader;
            case 2:  return MonsterSlot.Secondly;
            case 3:  return MonsterSlot.Thirdly;
            case 4:  return MonsterSlot.Friend;      
            default: return MonsterSlot.Leader;
        }
    }

    /// <summary>
    /// Friend maps to 4, matching GetMonsterSlot; any other value falls back to 1.
    /// </summary>
    public static int GetMonsterSlotIndex(MonsterSlot slot)
    {
        switch (slot)
        {
            case MonsterSlot.Leader:        return 1;
            case MonsterSlot.Secondly:      return 2;
            case MonsterSlot.Thirdly:       return 3;
            case MonsterSlot.Friend:        return 4;
            default:                        return 1;
        }
    }

    #region Utility

	/// <summary>
	/// Value fields are copied, and spec, ability, bonus, skill inventory and equipment are rebuilt
	/// through their copy constructors. The slot maps are then rebuilt by lookup, so this avatar
	/// never points into rhs's objects.
	/// </summary>
	private void Assign(AvatarData rhs)
	{
		this.ID						= rhs.ID;
		this.TableIndex				= rhs.TableIndex;
		this.Name					= rhs.Name;
		this.Sex					= rhs.Sex;
		this.Job					= rhs.Job;
		this.AttackElementType		= rhs.AttackElementType;
		this.DefenceElementType		= rhs.DefenceElementType;
		this.DefenceElementCount	= rhs.DefenceElementCount;
		this.experiencePoint        = rhs.experiencePoint;
        this.skillPoint             = rhs.skillPoint;
		this.Energy        	  		= rhs.Energy;      	

		this.account = rhs.account;
		this.Spec					= new AvatarSpec(rhs.Spec);
		this.Ability				= new Ability(rhs.Ability);
		this.BonusAbility			= new BonusAbility(rhs.BonusAbility);
		this.SkillInventory			= new SkillInventory(rhs.SkillInventory);
		this.EquipmentSystem		= new EquipmentSystem(rhs.EquipmentSystem);

		this.skills.Clear();

		// Reference Assgin
        foreach (var item in rhs.skills)
        {
            // FindData is called on the new SkillInventory, so the slot gets this copy's entry;
            // slots where it returns null are dropped.
            SkillData skillData = SkillInventory.FindData(item.Value);
            if (skillData != null)
			{
                skills.Add(item.Key, skillData);
			}
        }

		this.monsterCards.Clear();

		// Reference Assgin
		foreach (var item in rhs.monsterCards)
		{
            // Uses the account just copied from rhs; cards with no match are left out of the slot
            // map.
            SoulCardData monsterData = account.MonsterInventory.FindData(item.Value);
            if (monsterData != null)
			{
                monsterCards.Add(item.Key, monsterData);
			}
		}
	}

	/// <summary>
	/// TableIndex is set to the raw job number, while Sex and Job pass through the fallback
	/// mapping, so job 9 gives Job Knight with TableIndex 9.
	/// </summary>
	public void Assign( int CharID, string name, int level, int  sex, int  job, long expPoint, int  skillPoint, int  Energy)
	{
		this.ID						= CharID;
        this.TableIndex             = job;
		this.Name					= name;
		this.Sex					= GetSexType(sex);
		this.Job					= GetJobType(job); 
		this.AttackElementType		= ElementTypes.None;
		this.DefenceElementType		= ElementTypes.None;
		this.DefenceElementCount	= 0;
		this.experiencePoint        = expPoint;
        this.skillPoint             = skillPoint;
		this.Energy					= Energy;
		
		this.Spec					= new AvatarSpec(this.Sex, this.Job, level);
		this.Ability				= new Ability();
		this.BonusAbility			= new BonusAbility();
		this.SkillInventory			= new SkillInventory();
		// Uses the account field, which must be set before this runs.
		this.EquipmentSystem		= new EquipmentSystem(this,account);		
			
		CreateBasicSkills();
	}

    /// <summary>
    /// Adds the base, critical and four combo skills of the current job to SkillInventory.
    /// </summary>
    private void CreateBasicSkills()
    {
        int jobIndex = GetJobIndex(Job);
        // The BS_CHAR_STAT row is keyed by job index 1 to 3; when no row is found, no skills are
        // added.
        BS_CHAR_STAT stat = Document.Instant.Table.FindData<BS_CHAR_STAT>(jobIndex);
        if (stat != null)
        {
            List<int> skillList = new List<int>();
            skillList.Add(stat.charBaseSkill);
            skillList.Add(stat.charBaseCriSkill);

            if (Job == JobType.Knight)
            {
                skillList.Add(SkillActiveData.ComboSkill.Knight.ComboNormalCasting);
                skillList.Add(SkillActiveData.ComboSkill.Knight.ComboNormalAttack);
                skillList.Add(SkillActiveData.ComboSkill.Knight.ComboSpecialCasting);
                skillList.Add(SkillActiveData.ComboSkill.Knight.ComboSpecialAttack);
            }
            else if (Job == JobType.Assassin)
            {
                skillList.Add(SkillActiveData.ComboSkill.Assassin.ComboNormalCasting);
                skillList.Add(SkillActiveData.ComboSkill.Assassin.ComboNormalAttack);
                skillList.Add(SkillActiveData.ComboSkill.Assassin.ComboSpecialCasting);
                skillList.Add(SkillActiveData.ComboSkill.Assassin.ComboSpecialAttack);
            }
            else if (Job == JobType.Wizard)
            {
                skillList.Add(SkillActiveData.ComboSkill.Wizard.ComboNormalCasting);
                skillList.Add(SkillActiveData.ComboSkill.Wizard.ComboNormalAttack);
                skillList.Add(SkillActiveData.ComboSkill.Wizard.ComboSpecialCasting);
                skillList.Add(SkillActiveData.ComboSkill.Wizard.ComboSpecialAttack);
            }

            for (int i = 0; i < skillList.Count; ++i)
            {
                
                int skillTalbeIndex = skillList[i];
                // An index whose factor or skill data comes back null is skipped without error.
                SkillFactor skillFactor = SkillInventory.CraeteSkillFactor(skillTalbeIndex, 1);
                if (skillFactor != null)
                {
                    SkillData skillData = SkillInventory.CreateSkillData(skillTalbeIndex, skillFactor);
                    if (skillData != null)
                    {
                        SkillInventory.InsertData(skillData);
                    }
                }
            }

        }
    }

	/// <summary>
	/// 1 gives Man and 2 gives Woman; any other value defaults to Woman.
	/// </summary>
	public static SexType GetSexType(int index)
	{
		if (index == (int)SexType.Man)
            return SexType.Man;
		else if (index == (int)SexType.Woman)
            return SexType.Woman;
		else
            return SexType.Woman;
	}

	public static int GetSexIndex(SexType sex)
	{
		if (sex == SexType.Man)
			return (int)SexType.Man;
		else if (sex == SexType.Woman)
			return (int)SexType.Woman;
		else
			return (int)SexType.Woman;
	}

	/// <summary>
	/// 1 to 3 map to Knight, Assassin and Wizard; any other value defaults to Knight.
	/// </summary>
	public static JobType GetJobType(int index)
	{
		if (index == (int)JobType.Knight)
			return JobType.Knight;
		else if (index == (int)JobType.Assassin)
			return JobType.Assassin;
		else if (index == (int)JobType.Wizard)
			return JobType.Wizard;
		else
			return JobType.Knight;
	}

	public static int GetJobIndex(JobType job)
	{
		if (job == JobType.Knight)
			return (int)JobType.Knight;
		else if (job == JobType.Assassin)
			return (int)JobType.Assassin;
		else if (job == JobType.Wizard)
			return (int)JobType.Wizard;
		else
			return (int)JobType.Knight;
    }
    #endregion

    //! 패시브 추가
    public PassiveAbility GetPassiveAbility()
    {
        // Sums every Character-type passive from passiveList, so it reflects only what the last
        // UpdatePassiveList collected. For example, attackValue 5 and 10 give 15. isHeadStart
        // becomes true if any one of them has LeadOff.
        PassiveAbility ability = new PassiveAbility();
        foreach (var passive in passiveList)
        {
            if (passive.PassiveType == SkillPassiveData.PassiveTypes.Character
                && passive.PassiveType == SkillPassiveData.PassiveTypes.Character)
            {
                ability.maxHealthProportion += passive.Spec.maxHealthProportion;
                ability.maxHealthValue += passive.Spec.maxHealthValue;

                ability.maxManaProportion += passive.Spec.maxManaProportion;
                ability.maxManaValue += passive.Spec.maxManaValue;

                ability.attackProportion += passive.Spec.attackProportion;
                ability.attackValue += passive.Spec.attackValue;

                ability.defenceProportion += passive.Spec.defenceProportion;
                ability.defenceValue += passive.Spec.defenceValue;

                ability.successProportion += passive.Spec.successProportion;
                ability.hitProportion += passive.Spec.hitProportion;
                ability.avoidProportion += passive.Spec.avoidProportion;

                ability.hyperDamageProporation += passive.Spec.hyperDamageProportion;
                ability.hyperDamageValue += passive.Spec.hyperDamageValue;

                ability.elementRegistProporation += passive.Spec.resistElemental;

                if (passive.LeadOff == true)
                    ability.isHeadStart = true;
            }
        }
        return ability;
    }

    //! 패시브 업데이트
    private void UpdatePassiveList()
    {
        // Two passes are used so that the full passive list exists before any active skill is
        // matched against it, whatever the inventory order.
        passiveList.Clear();
        // 패시브 어빌리티만 리스트창에 넣어준다.
        for (int i = 0; i < SkillInventory.DataCount; ++i)
        {
            SkillData fetchData = SkillInventory.GetData(i);
            if (fetchData != null && fetchData.SkillType == SkillData.SkillTypes.Passive)
                passiveList.Add(fetchData as SkillPassiveData);
        }
        // 액티브 중 패시브설정이 있는 스킬에 적용
        for (int i = 0; i < SkillInventory.DataCount; ++i)
        {
            SkillData fetchData = SkillInventory.GetData(i);
            if (fetchData != null && fetchData.SkillType == SkillData.SkillTypes.Active)
            {
                SkillActiveData activeData = fetchData as SkillActiveData;
                if (activeData != null)
                {
                    SkillPassiveData[] passiveArray = GetPassiveData(activeData);
                    // A null array means no passive matched, so UpdatePassive is only called when
                    // there is something to apply.
                    if (passiveArray != null)
                        activeData.UpdatePassive(activeData, passiveArray);
                }
            }
        }
    }

    //! 액티브에 의해 적용되는 패시브들
    private SkillPassiveData[] GetPassiveData(SkillActiveData activeSkill)
    {
        // A passive matches when its skillIndex equals the active skill's SkillIndex or the
        // TableIndex of any of its status data. Each passive is added at most once.
        List<SkillPassiveData> _passiveList = new List<SkillPassiveData>();

        foreach (var passiveData in passiveList)
        {
            // 우선 자신의 인덱스와 비교
            if (passiveData.skillIndex == activeSkill.SkillIndex)
            {
                _passiveList.Add(passiveData);
                continue;
            }
            else
            {
                // 현재 액티브에 설정된 패시브 스킬들과 비교
                for (int i=0; i<activeSkill.GetStatusDataCount(); ++i)
                {
                    SkillStatusData statusData = activeSkill.GetStatusData(i);
                    if (statusData != null && passiveData.skillIndex == statusData.TableIndex)
                    {
                        _passiveList.Add(passiveData);
                        break;
                    }
                }
            }
        }

        if (_passiveList.Count > 0)
            return _passiveList.ToArray();
        return null;
    }

    public NextActiveSkillSpecStruct GetNextActiveSkillSpec(int skillTableIndex, int skillTreeIndex, int level)
    {
        NextActiveSkillSpecStruct ret = new NextActiveSkillSpecStruct();
        ret.coolTime = 0;
        ret.manaValue = 0;

        // 기본 스펙에서 스킬 정보
        BS_SKILL_ACTIVE skillTable = Document.Instant.Table.FindData<BS_SKILL_ACTIVE>(skillTableIndex);
        if (skillTable != null)
        {
            // 지정한 스킬레벨까지 마나소모, 쿨타임
            ret.manaValue = SkillData.GetIntFromArray(skillTable.useMpValue, level);
            ret.coolTime = SkillData.GetIntFromArray(skillTable.cooltime, level);
        }

        // 패시브 스킬 가져오기
        List<SkillPassiveData> _passiveList = new List<SkillPassiveData>();
        // Passives are read directly from the inventory rather than from passiveList, so this
        // works without UpdatePassiveList having run.
        for (int i = 0; i < SkillInventory.DataCount; ++i)
        {
            SkillData fetchData = SkillInventory.GetData(i);
            if (fetchData != null && fetchData.SkillType == SkillData.SkillTypes.Passive)
                _passiveList.Add(fetchData as SkillPassiveData);
        }
        
        // 스킬 가져오기
        SkillActiveData activeSkill = null;
        // The skill is found by TableIndex equal to skillTreeIndex, which can differ from
        // skillTableIndex used for the base row.
        for (int i = 0; i < SkillInventory.DataCount; ++i)
        {
            SkillData fetchData = SkillInventory.GetData(i);
            if (fetchData != null && fetchData.TableIndex == skillTreeIndex)
            {
                activeSkill = (SkillActiveData)fetchData;
                break;
            }
        }

        // 스킬에 영향을 끼치는 패시브 추출
        List<SkillPassiveData> resultPassivList = new List<SkillPassiveData>();
        // Uses the same matching rule as GetPassiveData.
        foreach (var passiveData in _passiveList)
        {
            // 우선 자신의 인덱스와 비교
            if (passiveData.skillIndex == activeSkill.SkillIndex)
            {
                resultPassivList.Add(passiveData);
                continue;
            }
            else
            {
                // 현재 액티브에 설정된 패시브 스킬들과 비교
                for (int i = 0; i < activeSkill.GetStatusDataCount(); ++i)
                {
                    SkillStatusData statusData = activeSkill.GetStatusData(i);
                    if (statusData != null && passiveData.skillIndex == statusData.TableIndex)
                    {
                        resultPassivList.Add(passiveData);
                        break;
                    }
                }
            }
        }
        
        // 멤버에 패시브 중첩
        foreach (var passive in resultPassivList.ToArray())
        {
            ret.manaValue += passive.Spec.manaValue;
            ret.coolTime += passive.Spec.coolTime;
        }

        return ret;
    }
}
