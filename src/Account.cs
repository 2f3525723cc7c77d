/*
 * Builds per-character stats and keeps the player's account state. AvatarSpec derives a
 * character's level, ability values, experience capacity and bone prefab path from the tables
 * reached through the Document singleton. Account holds profile values, currencies, friend and
 * post lists and several inventories, and tracks one selected avatar. Every avatar lookup,
 * selection and removal goes through the private AvatarInventory, and the selection always points
 * at the object the inventory returns, not at the caller's argument. InsertAvatarData selects the
 * first avatar inserted, and removing the selected avatar moves the selection to whatever the
 * inventory holds at index 0.
 */
using UnityEngine;

public struct AvatarSpec
{
    public int level;
    public Ability ability;
    public long experienceCapacity;

    public string bonePath;

    /// <summary>
    /// Copies every field, but ability gets a newly constructed Ability built from rhs.ability
    /// instead of being assigned directly.
    /// </summary>
    public AvatarSpec(AvatarSpec rhs)
    {
        this.level = rhs.level;
        this.ability = new Ability(rhs.ability);
        this.experienceCapacity = rhs.experienceCapacity;
        this.bonePath = rhs.bonePath;
    }

    /// <summary>
    /// Create data is looked up by sex and job index, but the stat row only by job index, so stats
    /// depend on job and level while the bone path depends on both sex and job.
    /// </summary>
    public AvatarSpec(AvatarData.SexType sex, AvatarData.JobType job, int level)
    {
        int sexIndex = AvatarData.GetSexIndex(sex);
        int jobIndex = AvatarData.GetJobIndex(job);
        BS_CHARACTER_CREATE_DATA characterCreateData = MonoSingleton<Document>.Instant.Table.FindCharacterCreateData(sexIndex, jobIndex);
        BS_CHAR_STAT charStat = MonoSingleton<Document>.Instant.Table.FindData<BS_CHAR_STAT>(jobIndex);

        this.level = level;
        this.ability = new Ability();
        // Each stat comes from AbilityCalculator.GetValue, which combines the row's calc column,
        // its base value and the level.
        this.ability.mana = AbilityCalculator.GetValue(charStat.charBaseMpCalc, charStat.charBaseMpValue, level);
        this.ability.health = AbilityCalculator.GetValue(charStat.charBaseHpCalc, charStat.charBaseHpValue, level);
        this.ability.attack = AbilityCalculator.GetValue(charStat.charBaseAtkCalc, charStat.charBaseAtkValue, level);
        this.ability.defence = AbilityCalculator.GetValue(charStat.charBaseDefCalc, charStat.charBaseDefValue, level);
        this.experienceCapacity = MonoSingleton<Document>.Instant.Table.GetCharacterLevelExperienceCapacity(level);

        // Substring(1) drops the first character of boneSet before the prefab extension is added,
        // so boneSet must hold at least one character; on an empty string Substring(1) throws
        // ArgumentOutOfRangeException.
        this.bonePath = characterCreateData.boneSet.Substring(1) + Configuration.PrefabFileExtension;
        // Backslashes become forward slashes, so a boneSet such as "\Char\Bone" turns into
        // "Char/Bone" plus the extension.
        this.bonePath = this.bonePath.Replace("\\", "/");
    }
}

/// <summary>
/// Account アカウント情報を保持しているクラス
/// </summary>
public sealed class Account
{
    /// <summary>
    /// Kept private; callers reach avatars only through the Select, Find, Insert and Remove methods
    /// below.
    /// </summary>
    private AvatarInventory AvatarInventory;
    /// <summary>
    /// Written only by SelectAvatarData(int); selecting by ID, name or instance, inserting and
    /// removing all leave it as it was.
    /// </summary>
    private int slotIndex;

    /// <summary>
    /// LanguageCode, MaxCharCount, UserSerial and CheckInTime are not set here and keep their
    /// default values until assigned from outside.
    /// </summary>
    public Account()
    {
        // アカウント情報
        this.Rank = 0;
        this.Nickname = "NoName";
        this.Gold = 0L;
        this.Diamond = 0;
        this.Ruby = 0;
        this.Friendship = 0;
        this.Cash = 0;
        this.IsHungryUser = false;

        // 装備傾向
        this.KnightEquipSex = AvatarData.SexType.Woman;
        this.AssassinEquipSex = AvatarData.SexType.Woman;
        this.WizardEquipSex = AvatarData.SexType.Woman;

        // 主人公認識番号
        this.AvatarData = null;

        // フル装備広告苦手かどうか
        this.HideFullBanner = true;

        // 各種インベントリー
        this.ItemInventory = new ItemInventory();
        this.MonsterInventory = new MonsterInventory();
        this.SoulPieceInventory = new SoulPieceInventory();
        this.AvatarInventory = new AvatarInventory();

        // お友達
        this.FriendList = new FriendList();
        this.FacebookFriendList = new FriendList();
        this.WaitingFriendList = new FriendList();
        this.RecommendFriendList = new FriendList();

        // ポスト
        this.MyPostList = new PostList();

        // AccessToken
        this.AccessToken = string.Empty;

        // タワー進行情報
        this.CurrentTowerEnterFloor = 1;
    }

    /// <summary>
    /// アカウントランク
    /// </summary>
    public int Rank { get; set; }

    /// <summary>
    /// LanguageCode
    /// </summary>
    public string LanguageCode { get; set; }

    /// <summary>
    /// アカウントランクによるキャラクター容量
    /// </summary>
    public int MaxCharCount { get; set; }

    /// <summary>
    /// ニックネーム
    /// </summary>
    public string Nickname { get; set; }

    /// <summary>
    /// 所有主人公の最大レベル
    /// </summary>
    public int HighestCharLevel
    {
        get
        {
            // Starting at 1 means an empty inventory reports 1 and avatars below level 1 never
            // lower the result; levels 3, 7 and 5 give 7.
            int level = 1;
            for (int i = 0; i < this.AvatarInventory.DataCount; i++)
            {
                AvatarData avatarData = this.AvatarInventory.GetData(i);
                if (avatarData != null)
                {
                    if (level <= avatarData.Spec.level)
                    {
                        level = avatarData.Spec.level;
                    }
                }
            }
            return level;
        }
    }

    /// <summary>
    /// 所持ゴールド保持
    /// </summary>
    public long Gold { get; set; }

    /// <summary>
    /// アカウントダイヤモンド
    /// </summary>
    public int Diamond { get; set; }

    /// <summary>
    /// 報酬エメラルド数保持
    /// </summary>
    public int Ruby { get; set; }

    /// <summary>
    /// アカウント絆ポイント
    /// </summary>
    public int Friendship { get; set; }

    public int FriendshipMax
    {
        get
        {
            // An empty or missing inventory yields 500, the same value one level-1 avatar gives: 1
            // × 50 + 450.
            int friendshipMax = 500;
            if (this.AvatarInventory != null && this.AvatarInventory.DataCount > 0)
            {
                int allHeroLevel = 0;
                for (int i = 0; i < this.AvatarInventory.DataCount; i++)
                {
                    AvatarData avatarData = this.AvatarInventory.GetData(i);
                    if (avatarData != null)
                    {
                        allHeroLevel += avatarData.Spec.level;
                    }
                }

                // Sum of all levels times 50 plus 450; avatars at levels 3 and 4 give 7 × 50 + 450
                // = 800. Null entries add nothing.
                friendshipMax = (allHeroLevel * 50) + 450;
            }
            return friendshipMax;
        }
    }

    /// <summary>
    /// アカウントランペニー
    /// </summary>
    public int Cash { get; set; }

    /// <summary>
    /// 飢餓状態のユーザーかどうか
    /// </summary>
    public bool IsHungryUser { get; set; }

    /// <summary>
    /// UserSerial
    /// </summary>
    public long UserSerial { get; set; }

    /// <summary>
    /// AccessToken
    /// </summary>
    public string AccessToken { get; set; }

    /// <summary>
    /// レビュー報酬受け取り判定
    /// </summary>
    public bool ReviewReward { get; set; }

    /// <summary>
    /// Check-ins
    /// </summary>
    public System.DateTime CheckInTime { get; set; }

    /// <summary>
    /// フル装備広告苦手かどうか
    /// </summary>
    public bool HideFullBanner { get; set; }

    /// <summary>
    /// 絆ポイント情報画面表示非表示
    /// </summary>
    public bool HideFriendPointInfo { get; set; }

    public AvatarData.SexType KnightEquipSex { get; private set; }

    public AvatarData.SexType AssassinEquipSex { get; private set; }

    public AvatarData.SexType WizardEquipSex { get; private set; }

    // 現在選択している主人公
    public AvatarData AvatarData { get; private set; }

    // アイテムインベントリー
    public ItemInventory ItemInventory { get; private set; }

    // モンスターインベントリー
    public MonsterInventory MonsterInventory { get; private set; }

    // ソウルピースインベントリー
    public SoulPieceInventory SoulPieceInventory { get; private set; }

    public int WaitFriendCount { get; set; }      /// <summary>友達申請中の数</summary>
    public int NewMailCount { get; set; }      /// <summary>新着メールの数</summary>
    public bool HasNewMail { get; set; }      /// <summary>新着メールがあるかどうか</summary>
    public FriendList FriendList { get; private set; }      /// <summary>友達リスト</summary>
    public FriendList FacebookFriendList { get; private set; }      /// <summary>Facebook友達リスト</summary>
    public FriendList WaitingFriendList { get; private set; }      /// <summary>申請中　申請されている中リスト</summary>
    public FriendList RecommendFriendList { get; private set; }      /// <summary>おすすめ友達リスト</summary>
    public PostList MyPostList { get; private set; }      /// <summary>ポストリスト</summary>
    public int CurrentTowerEnterCount { get; set; }       /// <summary>すごろくの目を保持しているかどうか</summary>
    public int CurrentTowerEnterFloor { get; set; }      /// <summary>エンター中のタワーのフロア　トップに戻すため</summary>

    /// <summary>
    /// Only Knight and Assassin are tested; any other job type, not only Wizard, writes
    /// WizardEquipSex.
    /// </summary>
    public void SetEquipmentGender(int job, int gender)
    {
        if (AvatarData.GetJobType(job) == AvatarData.JobType.Knight)
        {
            this.KnightEquipSex = AvatarData.GetSexType(gender);
        }
        else if (AvatarData.GetJobType(job) == AvatarData.JobType.Assassin)
        {
            this.AssassinEquipSex = AvatarData.GetSexType(gender);
        }
        else
        {
            this.WizardEquipSex = AvatarData.GetSexType(gender);
        }
    }

    public bool UpdateAvatarData(AvatarData avatarData)
    {
        // The inventory decides whether the update applies; the AvatarData reference held for the
        // selection is not replaced here.
        return this.AvatarInventory.UpdateData(avatarData);
    }

    /// <summary>
    /// Leaves slotIndex unchanged, so GetAvatarDataIndex can name a different slot than the avatar
    /// now selected.
    /// </summary>
    public bool SelectAvatarDataID(int id)
    {
        AvatarData avatarData = this.AvatarInventory.FindDataByID(id);
        if (avatarData != null)
        {
            this.AvatarData = avatarData;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when a character exists at index, whether or not it is the slot selected
    /// before. Only this overload updates slotIndex.
    /// </summary>
    public bool SelectAvatarData(int index)
    {
        AvatarData avatarData = this.AvatarInventory.GetData(index);
        if (avatarData != null)
        {
            this.slotIndex = index;
            this.AvatarData = avatarData;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Selects the inventory's own matching object and leaves slotIndex unchanged.
    /// </summary>
    public bool SelectAvatarData(string name)
    {
        AvatarData avatarData = this.AvatarInventory.FindData(name);
        if (avatarData != null)
        {
            this.AvatarData = avatarData;
            return true;
        }
        return false;
    }

    public bool SelectAvatarData(AvatarData avatarData)
    {
        // The selection becomes the object found in the inventory, not the instance passed in.
        AvatarData avatarDataSelected = this.AvatarInventory.FindData(avatarData);
        if (avatarDataSelected != null)
        {
            this.AvatarData = avatarDataSelected;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the index last passed to SelectAvatarData(int), 0 before any such call; inserts and
    /// removals do not adjust it.
    /// </summary>
    public int GetAvatarDataIndex()
    {
        return this.slotIndex;
    }

    public int GetAvatarDataCount()
    {
        return this.AvatarInventory.DataCount;
    }

    public AvatarData GetAvatarData(int index)
    {
        return this.AvatarInventory.GetData(index);
    }

    public AvatarData FindAvatarData(string name)
    {
        return this.AvatarInventory.FindData(name);
    }

    public AvatarData FindAvatarData(AvatarData avatarData)
    {
        return this.AvatarInventory.FindData(avatarData);
    }

    public AvatarData FindAvatarDataByID(int id)
    {
        return this.AvatarInventory.FindDataByID(id);
    }

    public AvatarData FindAvatarDataByTableIndex(int tableIndex)
    {
        return this.AvatarInventory.FindDataByTableIndex(tableIndex);
    }

    /// <summary>
    /// Returns the first match in inventory order, or null when no avatar matches.
    /// </summary>
    public AvatarData FindAvatarDataBySexIndex(int sexIndex)
    {
        for (int i = 0; i < this.AvatarInventory.DataCount; i++)
        {
            AvatarData avatarData = this.AvatarInventory.GetData(i);
            if (avatarData != null)
            {
                if (avatarData.CheckSexIndex(sexIndex) == true)
                {
                    return avatarData;
                }
            }
        }
        return null;
    }

    public AvatarData FindAvatarDataByJobIndex(int jobIndex)
    {
        for (int i = 0; i < this.AvatarInventory.DataCount; i++)
        {
            AvatarData avatarData = this.AvatarInventory.GetData(i);
            if (avatarData != null)
            {
                if (avatarData.CheckJobIndex(jobIndex) == true)
                {
                    return avatarData;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on the Sex and Job properties together and returns the first such avatar.
    /// </summary>
    public AvatarData FindAvatarDataBySexJob(AvatarData.SexType sex, AvatarData.JobType job)
    {
        for (int i = 0; i < this.AvatarInventory.DataCount; i++)
        {
            AvatarData avatarData = this.AvatarInventory.GetData(i);
            if (avatarData != null)
            {
                if (avatarData.Sex == sex && avatarData.Job == job)
                {
                    return avatarData;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Clears the selection and the avatar, item, monster and soul piece inventories; friend lists,
    /// posts, currencies and slotIndex stay untouched, and the result is always true.
    /// </summary>
    public bool ClearAccount()
    {
        this.AvatarData = null;
        this.AvatarInventory.ClearData();
        this.ItemInventory.ClearData();
        this.MonsterInventory.ClearData();
        this.SoulPieceInventory.ClearData();

        return true;
    }

    /// <summary>
    /// Always returns true; the avatar becomes the selection only when it is the sole entry after
    /// insertion, so later inserts keep the current choice.
    /// </summary>
    public bool InsertAvatarData(AvatarData avatarData)
    {
        this.AvatarInventory.InsertData(avatarData);
        if (this.AvatarInventory.DataCount == 1)
        {
            this.AvatarData = avatarData;
        }

        return true;
    }

    /// <summary>
    /// Each RemoveAvatarData overload first resolves its argument to the inventory's own object,
    /// returning false when none is found, then shares RemoveAvatarDataEx.
    /// </summary>
    public bool RemoveAvatarData(int index)
    {
        AvatarData avatarData = this.AvatarInventory.GetData(index);
        if (avatarData != null)
        {
            return RemoveAvatarDataEx(avatarData);
        }

        return false;
    }

    public bool RemoveAvatarData(string name)
    {
        AvatarData avatarData = this.AvatarInventory.FindData(name);
        if (avatarData != null)
        {
            return RemoveAvatarDataEx(avatarData);
        }

        return false;
    }

    public bool RemoveAvatarData(AvatarData avatarData)
    {
        AvatarData avatarDataRemove = this.AvatarInventory.FindData(avatarData);
        if (avatarDataRemove != null)
        {
            return RemoveAvatarDataEx(avatarDataRemove);
        }

        return false;
    }

	private bool RemoveAvatarDataEx(AvatarData avatarData)
	{
		// Removing the selected avatar needs a new selection, taken from index 0 after removal;
		// slotIndex is not updated to match.
		if (this.AvatarData.Compare(avatarData))
		{
			if (this.AvatarInventory.RemoveData(avatarData))
			{
				this.AvatarData = this.AvatarInventory.GetData(0);
				return true;
			}
		}
		else
		{
			// Any other avatar is removed without touching the selection, and the inventory's
			// result is returned as is.
			return this.AvatarInventory.RemoveData(avatarData);
		}
		return false;
	}
}
