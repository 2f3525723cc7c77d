/*
 * Builds four in-memory test accounts from table data and fixed ids: dummy, enemy and tutorial
 * characters for each job and sex pairing, plus one custom Man Knight. Initialize drives the
 * builders. Each builder works in the same order: equipment goes into the account inventory, then
 * the avatar is created, then slotted skills, passive skills and, where present, pets. Every
 * created item, avatar, skill and soul card takes its id from one shared counter, so ids are
 * unique across all four accounts. The getters hand out the built accounts, and GetEnemyAvatarData
 * picks an enemy avatar by a remapped sex and job.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 튜토리얼, 맵선택, 더미 계정 정보
/// </summary>
struct ItemInformation
{
	/// <summary>
	/// Index is the table id of an item, skill or pet, depending on which builder uses it. Level is
	/// the level it is created at, and element is the element index stored with it.
	/// </summary>
	public int index;
	public int level;
    public int element;

	/// <summary>
	/// In this class, only skills use this form, so element stays 0.
	/// </summary>
	public ItemInformation(int index, int level)
	{
		this.index = index;
		this.level = level;
        this.element = 0;
	}

    /// <summary>
    /// Converts the element enum to the stored index through ElementData. Equipment and pets use
    /// this form.
    /// </summary>
    public ItemInformation(int index, int level, ElementTypes elementType)
    {
        this.index = index;
        this.level = level;
        this.element = ElementData.GetElementIndex(elementType);
    }
}

/// <summary>
/// 더미 계정 관리 클래스
/// </summary>
public sealed class DummyData : ScriptSingleton<DummyData>
{
    #region 더미계정 변수
    /// <summary>
    /// Initialize fills each account. The getters return these same instances, so a change one
    /// caller makes is visible to every later caller.
    /// </summary>
    private Account                             dummyAccount        = new Account();
    private Account                             enemyAccount        = new Account();
    private Account                             customAccount       = new Account();
    private Account                             tutorialAccount     = new Account();
    #endregion
	
    /// <summary>
    /// Holds the last id handed out by GetDummyIndex. Items, avatars, skills and soul cards of all
    /// four accounts share it.
    /// </summary>
    private int                                 dummyIndex          = 0;
    #region Property
    /// <summary>
    /// Every generated item and pet gets this element, because the dummy data carries no element of
    /// its own.
    /// </summary>
    private ElementTypes DefaultElementType { get { return ElementTypes.Water; } }
    #endregion

    /// <summary>
    /// 테스트를 위한 더미 계정생성
    /// </summary>
    public void Initialize()
    {
        // Visits every job and sex pairing and builds one dummy, one enemy and one tutorial avatar
        // for each. A builder skips the pairing when its table row is missing.
        foreach (AvatarData.JobType job in Enum.GetValues(typeof(AvatarData.JobType)))
        {
            foreach (AvatarData.SexType sex in Enum.GetValues(typeof(AvatarData.SexType)))
            {
                CreateDummyCharacter(dummyAccount, sex, job);
                CreateEnemyCharacter(enemyAccount, sex, job);
                CreateTutorialCharacter(tutorialAccount, sex, job);
            }
        }

        // The custom account gets a single Man Knight, built from fixed ids rather than table
        // rows.
        CreateCustomCharacter(customAccount, AvatarData.SexType.Man, AvatarData.JobType.Knight);
    }
    /// <summary>
    /// Builds one dummy-account avatar from the dummy table row found for this sex and job with the
    /// arguments 0 and 1000. If no row is found, nothing is added. Gear is level 6, and the name is
    /// "Dummy" plus job and sex, e.g. "DummyKnightMan".
    /// </summary>
    private void CreateDummyCharacter(Account account, AvatarData.SexType sex, AvatarData.JobType job)
    {
        // 더미
        BS_CHARACTER_CREATE_DUMMY dummyData = Document.Instant.Table.FindCharacerDummyData(sex, job, 0, 1000);

        if (dummyData != null)
        {
            int avatarLevel = 1;
            string avatarName = "Dummy" + GetNameString(sex, job);
            int itemLevel = 6;

            // equip
            List<ItemInformation> itemList = new List<ItemInformation>();
            // A zero in an equip slot marks the slot as empty, so only non-zero ids become items.
            for (int i = 0; i < BS_DATA.MAX_ITEM_EQUIP_SLOT; ++i)
            {
                if (0 != dummyData.itemEquipSlot[i])
                {
                    itemList.Add(new ItemInformation(dummyData.itemEquipSlot[i], itemLevel, DefaultElementType));
                }
            }
            // Items are inserted before the avatar is created. They are therefore already in the
            // account inventory when CreateAvatar calls UpdateParts on the new avatar's equipment
            // system.
            CreateItems(account, itemList);

            // avatar
            AvatarData avatarData = CreateAvatar(account, sex, job, avatarLevel, avatarName);
            //skill
            Dictionary<AvatarData.SkillSlot, ItemInformation> skillList = new Dictionary<AvatarData.SkillSlot, ItemInformation>();
            switch (job)
            {
                case AvatarData.JobType.Knight:
                    {
                    }
                    break;
                case AvatarData.JobType.Assassin:
                    {
                    }
                    break;
                case AvatarData.JobType.Wizard:
                    {
                    }
                    break;
            }
            CreateSkills(avatarData, skillList);

            // passive
            List<ItemInformation> passiveList = new List<ItemInformation>();
            switch (job)
            {
                case AvatarData.JobType.Knight:
                    {
                    }
                    break;
                case AvatarData.JobType.Assassin:
                    {
                    }
                    break;
                case AvatarData.JobType.Wizard:
                    {
                    }
                    break;
            }
            CreatePassive(avatarData, passiveList);
        }
    }
    /// <summary>
    /// Follows the same flow as the dummy builder, with these differences: the row is looked up
    /// with 1000 and 2000, the name is localized, gear is level 1, Knight and Assassin get two
    /// slotted skills, and pets come from the character-create row.
    /// </summary>
    private void CreateEnemyCharacter(Account account, AvatarData.SexType sex, AvatarData.JobType job)
    {
        // 적
        BS_CHARACTER_CREATE_DUMMY dummyData = Document.Instant.Table.FindCharacerDummyData(sex, job, 1000, 2000);
        if (dummyData != null)
        {
            int avatarLevel = 1;
            // Every enemy avatar gets the same localized name, looked up by this key.
            string avatarName = Localization.instance.Get("801000");
            int itemLevel = 1;

            // equip
            List<ItemInformation> itemList = new List<ItemInformation>();
            for (int i = 0; i < BS_DATA.MAX_ITEM_EQUIP_SLOT; ++i)
            {
                if (0 != dummyData.itemEquipSlot[i])
                {
                    itemList.Add(new ItemInformation(dummyData.itemEquipSlot[i], itemLevel, DefaultElementType));
                }
            }
            CreateItems(account, itemList);

            // avatar
            AvatarData avatarData = CreateAvatar(account, sex, job, avatarLevel, avatarName);
            // skill
            int skilllevel = 1;
            Dictionary<AvatarData.SkillSlot, ItemInformation> skillList = new Dictionary<AvatarData.SkillSlot, ItemInformation>();
            // Knight gets skills 801 and 802, and Assassin gets 901 and 902, all at level 1.
            // Wizard gets none, so CreateSkills leaves its slots empty.
            switch (job)
            {
                case AvatarData.JobType.Knight:
                    {
                        skillList.Add(AvatarData.SkillSlot.First, new ItemInformation(801, skilllevel));
                        skillList.Add(AvatarData.SkillSlot.Second, new ItemInformation(802, skilllevel));
                    }
                    break;
                case AvatarData.JobType.Assassin:
                    {
                        skillList.Add(AvatarData.SkillSlot.First, new ItemInformation(901, skilllevel));
                        skillList.Add(AvatarData.SkillSlot.Second, new ItemInformation(902, skilllevel));
                    }
                    break;
                case AvatarData.JobType.Wizard:
                    {
                    }
                    break;
            }
            CreateSkills(avatarData, skillList);

            // passive
            List<ItemInformation> passiveList = new List<ItemInformation>();
            switch (job)
            {
                case AvatarData.JobType.Knight:
                    {
                    }
                    break;
                case AvatarData.JobType.Assassin:
                    {
                    }
                    break;
                case AvatarData.JobType.Wizard:
                    {
                    }
                    break;
            }
            CreatePassive(avatarData, passiveList);

            // pet
            int petLevel = 1;
            // Pets come from the character-create row, not from the dummy row. Without that row,
            // the enemy keeps its gear and skills but gets no pets.
            BS_CHARACTER_CREATE_DATA characterCreateData = Document.Instant.Table.FindCharacterCreateData(sex, job);
            if (characterCreateData != null)
            {
                Dictionary<AvatarData.MonsterSlot, ItemInformation> petList = new Dictionary<AvatarData.MonsterSlot, ItemInformation>();
                foreach (AvatarData.MonsterSlot enumData in Enum.GetValues(typeof(AvatarData.MonsterSlot)))
                {
                    // Converts each slot index to a zero-based position in petEquipSlot: a slot
                    // whose index is 1 reads petEquipSlot[0]. The Friend slot is never filled
                    // here. Slots past the end of the array are skipped instead of throwing.
                    int idx = AvatarData.GetMonsterSlotIndex(enumData) - 1;
                    if (enumData == AvatarData.MonsterSlot.Friend)
                    {
                    }
                    else if(idx < characterCreateData.petEquipSlot.Length)
                    {
                        petList.Add(enumData, new ItemInformation(characterCreateData.petEquipSlot[idx], petLevel, DefaultElementType));
                    }
                }
                CreatePets(account, avatarData, petList);
            }
        }
    }
    /// <summary>
    /// Builds the tutorial avatar from the character-create row, which also supplies its pets. If
    /// the row is missing, the pairing is skipped entirely. Only the first skill slot is filled:
    /// 801 for Knight, 901 for Assassin.
    /// </summary>
    private void CreateTutorialCharacter(Account account, AvatarData.SexType sex, AvatarData.JobType job)
    {
        // 더미
        BS_CHARACTER_CREATE_DATA characterCreateData = Document.Instant.Table.FindCharacterCreateData(sex, job);

        if (characterCreateData != null)
        {
            int avatarLevel = 1;
            string avatarName = "Tutorial" + GetNameString(sex, job);
            int itemLevel = 1;

            // 장비
            List<ItemInformation> itemList = new List<ItemInformation>();
            for (int i = 0; i < BS_DATA.MAX_ITEM_EQUIP_SLOT; ++i)
            {
                if (0 != characterCreateData.itemEquipSlot[i])
                {
                    itemList.Add(new ItemInformation(characterCreateData.itemEquipSlot[i], itemLevel, DefaultElementType));
                }
            }
            CreateItems(account, itemList);

            // 아바타 인벤
            AvatarData avatarData = CreateAvatar(account, sex, job, avatarLevel, avatarName);
            // 스킬
            int skilllevel = 1;
            Dictionary<AvatarData.SkillSlot, ItemInformation> skillList = new Dictionary<AvatarData.SkillSlot, ItemInformation>();
            switch (job)
            {
                case AvatarData.JobType.Knight:
                    {
                        skillList.Add(AvatarData.SkillSlot.First, new ItemInformation(801, skilllevel));
                    }
                    break;
                case AvatarData.JobType.Assassin:
                    {
                        skillList.Add(AvatarData.SkillSlot.First, new ItemInformation(901, skilllevel));
                    }
                    break;
                case AvatarData.JobType.Wizard:
                    {
                    }
                    break;
            }
            CreateSkills(avatarData, skillList);

            // 패시브스킬
            List<ItemInformation> passiveList = new List<ItemInformation>();
            switch (job)
            {
                case AvatarData.JobType.Knight:
                    {
                    }
                    break;
                case AvatarData.JobType.Assassin:
                    {
                    }
                    break;
                case AvatarData.JobType.Wizard:
                    {
                    }
                    break;
            }
            CreatePassive(avatarData, passiveList);

            // 펫
            int petLevel = 1;
            // Uses the same slot-to-array mapping as the enemy builder. Here the pets are always
            // built, because the create row was already required to get this far.
            Dictionary<AvatarData.MonsterSlot, ItemInformation> petList = new Dictionary<AvatarData.MonsterSlot, ItemInformation>();
            foreach (AvatarData.MonsterSlot enumData in Enum.GetValues(typeof(AvatarData.MonsterSlot)))
            {
                int idx = AvatarData.GetMonsterSlotIndex(enumData) - 1;
                if (enumData == AvatarData.MonsterSlot.Friend)
                {
                }
                else if (idx < characterCreateData.petEquipSlot.Length)
                {
                    petList.Add(enumData, new ItemInformation(characterCreateData.petEquipSlot[idx], petLevel, DefaultElementType));
                }
            }
            CreatePets(account, avatarData, petList);
        }
    }
    /// <summary>
    /// Builds a fixed high-level character without reading the dummy or create tables: avatar level
    /// 60, level 6 gear with set item ids, three slotted skills and one Leader pet. Wizard gets no
    /// gear and no skills.
    /// </summary>
    private void CreateCustomCharacter(Account account, AvatarData.SexType sex, AvatarData.JobType job)
    {
        int avatarLevel = 60;
		string avatarName = "CustomCharacter";
		int itemLevel = 6;
        ElementTypes elementType = DefaultElementType;

        // equip
        List<ItemInformation> itemList = new List<ItemInformation>();
        if (job == AvatarData.JobType.Knight)
        {
			itemList.Add(new ItemInformation(11007, itemLevel, elementType));
			itemList.Add(new ItemInformation(12007, itemLevel, elementType));
			itemList.Add(new ItemInformation(13007, itemLevel, elementType));
			itemList.Add(new ItemInformation(14007, itemLevel, elementType));
			itemList.Add(new ItemInformation(15007, itemLevel, elementType));
			itemList.Add(new ItemInformation(16007, itemLevel, elementType));
			itemList.Add(new ItemInformation(17007, itemLevel, elementType));
			itemList.Add(new ItemInformation(18007, itemLevel, elementType));
            itemList.Add(new ItemInformation(19000, itemLevel, elementType));
        }
        else if (job == AvatarData.JobType.Assassin)
        {
			itemList.Add(new ItemInformation(21007, itemLevel, elementType));
			itemList.Add(new ItemInformation(22007, itemLevel, elementType));
			itemList.Add(new ItemInformation(23007, itemLevel, elementType));
			itemList.Add(new ItemInformation(24007, itemLevel, elementType));
			itemList.Add(new ItemInformation(25007, itemLevel, elementType));
			itemList.Add(new ItemInformation(26007, itemLevel, elementType));
			itemList.Add(new ItemInformation(27007, itemLevel, elementType));
			itemList.Add(new ItemInformation(28007, itemLevel, elementType));
            itemList.Add(new ItemInformation(29000, itemLevel, elementType));
		}
        else if(job == AvatarData.JobType.Wizard)
        {}
        CreateItems(account, itemList);

        // avatar
        AvatarData avatarData = CreateAvatar(account, sex, job, avatarLevel, avatarName);
        // skill
        int skilllevel = 1;
        Dictionary<AvatarData.SkillSlot, ItemInformation> skillList = new Dictionary<AvatarData.SkillSlot, ItemInformation>();
        // Only this account fills the third slot: 808 for Knight, 919 for Assassin. The first two
        // slots hold the same skills the enemy gets.
        switch(job)
        {
            case AvatarData.JobType.Knight:
                {
                    skillList.Add(AvatarData.SkillSlot.First, new ItemInformation(801, skilllevel));
                    skillList.Add(AvatarData.SkillSlot.Second, new ItemInformation(802, skilllevel));
                    skillList.Add(AvatarData.SkillSlot.Third, new ItemInformation(808, skilllevel));
                }
                break;
            case AvatarData.JobType.Assassin:
                {
                    skillList.Add(AvatarData.SkillSlot.First, new ItemInformation(901, skilllevel));
                    skillList.Add(AvatarData.SkillSlot.Second, new ItemInformation(902, skilllevel));
                    skillList.Add(AvatarData.SkillSlot.Third, new ItemInformation(919, skilllevel));
                }
                break;
            case AvatarData.JobType.Wizard:
                {
                }
                break;
        }
        CreateSkills(avatarData, skillList);

        List<ItemInformation> passiveList = new List<ItemInformation>();
        switch (job)
        {
            case AvatarData.JobType.Knight:
                {
                }
                break;
            case AvatarData.JobType.Assassin:
                {
                }
                break;
            case AvatarData.JobType.Wizard:
                {
                }
                break;
        }
        CreatePassive(avatarData, passiveList);

        // pet
        int petLevel = 1;
        ElementTypes petElementType = DefaultElementType;
        Dictionary<AvatarData.MonsterSlot, ItemInformation> petList = new Dictionary<AvatarData.MonsterSlot, ItemInformation>();
        // Only the Leader slot is filled. CreatePets ignores every slot that is not a key in this
        // dictionary.
        petList.Add(AvatarData.MonsterSlot.Leader, new ItemInformation(8013, petLevel, petElementType));
        CreatePets(account, avatarData, petList);
    }
    /// <summary>
    /// 보스 AI용 캐릭터 데이터 얻기
    /// </summary>
    public AvatarData GetEnemyAvatarData(AvatarData.SexType sex, AvatarData.JobType job)
    {
        // Ignores the passed sex and always looks up a Woman avatar. Knight and Assassin are
        // swapped, and any other job passes through unchanged. Example: Knight with Man becomes
        // Assassin with Woman. The result is whatever enemyAccount holds for that pairing, which
        // requires Initialize to have run with a table row for it.
        sex = AvatarData.SexType.Woman;
        if(job == AvatarData.JobType.Knight)
        {
            job = AvatarData.JobType.Assassin;
        }
        else if(job == AvatarData.JobType.Assassin)
        {
            job = AvatarData.JobType.Knight;
        }

        return enemyAccount.FindAvatarDataBySexJob((AvatarData.SexType)sex, (AvatarData.JobType)job);
    }
    /// <summary>
    /// These return the account objects themselves, not copies, so callers share one state.
    /// </summary>
    public Account GetDummyAccount() { return dummyAccount; }
    public Account GetEnemyAccount() { return enemyAccount; }
    public Account GetCustomAccount() { return customAccount; }
    public Account GetTutorialAccount() { return tutorialAccount; }

    private void OnEnable() { }
    private void OnDisable() { }
    /// <summary>
    /// Uses pre-increment, so the first id handed out is 1.
    /// </summary>
    private int GetDummyIndex() { return ++dummyIndex; }

    /// <summary>
    /// Any job or sex outside the listed cases yields "Unknown", so the name suffix is never null.
    /// </summary>
    private string GetNameString(AvatarData.SexType sex, AvatarData.JobType job)
    {
        if (job == AvatarData.JobType.Knight)
        {
            if (sex == AvatarData.SexType.Man)
            {
                return "KnightMan";
            }
            else if (sex == AvatarData.SexType.Woman)
            {
                return "KnightWoman";
            }
        }
        else if (job == AvatarData.JobType.Assassin)
        {
            if (sex == AvatarData.SexType.Man)
            {
                return "AssassinMan";
            }
            else if (sex == AvatarData.SexType.Woman)
            {
                return "AssassinWoman";
            }
        }
        else if (job == AvatarData.JobType.Wizard)
        {
            if (sex == AvatarData.SexType.Man)
            {
                return "WizardMan";
            }
            else if (sex == AvatarData.SexType.Woman)
            {
                return "WizardWoman";
            }
        }

        return "Unknown";
    }
    /// <summary>
    /// 더미계정은 서버 정보가 없어 기본 엘리먼트로 데이터 생성
    /// </summary>
    private void CreateItems(Account account, List<ItemInformation> itemList)
    {
        // Each item is built, marked as equipped and checked with Verify before insertion. A
        // failed Verify or InsertData only trips Debug.Assert, which is compiled in only for DEBUG
        // builds. In other builds the item is dropped silently and the loop continues.
        // GetDummyIndex runs before Verify, so a rejected item still uses up an id.
        foreach (var iter in itemList)
        {
            // Only element and level come from the ItemInformation. The other factor arguments are
            // the same for every dummy item.
            ItemEquipmentFactor itemFactor = new ItemEquipmentFactor(0, 1, iter.element, iter.level, 0, 0, false);
            ItemEquipmentData itemData = new ItemEquipmentData(GetDummyIndex(), iter.index, itemFactor);
            itemData.SetEquip(true);

            if (itemData.Verify())
            {
                if (account.ItemInventory.InsertData(itemData))
                {
                }
                else { System.Diagnostics.Debug.Assert(false); }
            }
            else { System.Diagnostics.Debug.Assert(false); }
        }
    }
    /// <summary>
    /// Converts sex and job to indices, then creates the avatar with the next shared id, the given
    /// level and the given name, and inserts it into the account. UpdateParts runs only after a
    /// successful insert. If the insert fails, the method asserts and returns null.
    /// </summary>
    private AvatarData CreateAvatar(Account account, AvatarData.SexType sex, AvatarData.JobType job, int level, string name)
    {
        int sexIndex = AvatarData.GetSexIndex(sex);
        int jobIndex = AvatarData.GetJobIndex(job);

        AvatarData avatarData = new AvatarData(account, GetDummyIndex(), name, level, sexIndex, jobIndex, 0, 1, 0);
        if (account.InsertAvatarData(avatarData))
        {
            avatarData.EquipmentSystem.UpdateParts();
            return avatarData;
        }
        else { System.Diagnostics.Debug.Assert(false); }

        return null;
    }
    private void CreateSkills(AvatarData avatarData, Dictionary<AvatarData.SkillSlot, ItemInformation> skills)
    {
        // Visits slots in SkillSlot declaration order rather than dictionary order, and fills only
        // the slots present as keys. Each skill goes through four steps: factor, data, inventory
        // insert, slot binding. An id is taken only once the factor exists.
        foreach (var key in Enum.GetValues(typeof(AvatarData.SkillSlot)))
        {
            AvatarData.SkillSlot skillSlot = (AvatarData.SkillSlot)key;
            if (skills.ContainsKey(skillSlot))
            {
                ItemInformation skillInfo = skills[skillSlot];

                SkillFactor skillFactor = avatarData.SkillInventory.CraeteSkillFactor(skillInfo.index, skillInfo.level);
                if (skillFactor != null)
                {
                    SkillData skillData = avatarData.SkillInventory.CreateSkillData(GetDummyIndex(), skillInfo.index, skillFactor);
                    if (skillData != null)
                    {
                        avatarData.SkillInventory.InsertData(skillData);
                        avatarData.SetSkillData(skillSlot, skillData);
                    }
                    else { System.Diagnostics.Debug.Assert(false); }
                }
                else { System.Diagnostics.Debug.Assert(false); }
            }
        }
    }
    /// <summary>
    /// Uses the same creation steps as CreateSkills, in list order. The skill is only inserted into
    /// the avatar's skill inventory and is never bound to a slot.
    /// </summary>
    private void CreatePassive(AvatarData avatarData, List<ItemInformation> passiveList)
    {
        foreach (var iter in passiveList)
        {
            SkillFactor skillFactor = avatarData.SkillInventory.CraeteSkillFactor(iter.index, iter.level);
            if (skillFactor != null)
            {
                SkillData skillData = avatarData.SkillInventory.CreateSkillData(GetDummyIndex(), iter.index, skillFactor);
                if (skillData != null)
                {
                    avatarData.SkillInventory.InsertData(skillData);
                }
                else { System.Diagnostics.Debug.Assert(false); }
            }
            else { System.Diagnostics.Debug.Assert(false); }
        }
    }
    /// <summary>
    /// Walks MonsterSlot in declaration order. For each slot in the dictionary, it creates a soul
    /// card with the next id and the pet's index, element and level. The slot index is passed
    /// unchanged here, unlike the builders, which subtract 1 to read petEquipSlot. The card goes
    /// into the account-wide monster inventory and is bound to the avatar's slot only if that
    /// insert succeeds.
    /// </summary>
    private void CreatePets(Account account, AvatarData avatarData, Dictionary<AvatarData.MonsterSlot, ItemInformation> petList)
    {
        foreach (var type in Enum.GetValues(typeof(AvatarData.MonsterSlot)))
        {
            AvatarData.MonsterSlot monsterSlot = (AvatarData.MonsterSlot)type;
            if (petList.ContainsKey(monsterSlot))
            {
                int monsterIndex = AvatarData.GetMonsterSlotIndex(monsterSlot);

                ItemInformation petInfo = petList[monsterSlot];
                SoulCardData soulCardData = account.MonsterInventory.CreateSoulCardData(GetDummyIndex(), petInfo.index, petInfo.element, 0, petInfo.level, 0, monsterIndex, false);
                if (soulCardData != null)
                {
                    if (account.MonsterInventory.InsertData(soulCardData))
                    {
                        avatarData.SetSoulCardData(monsterSlot, soulCardData);
                    }
                    else { System.Diagnostics.Debug.Assert(false); }
                }
                else { System.Diagnostics.Debug.Assert(false); }
            }
        }
    }
}
