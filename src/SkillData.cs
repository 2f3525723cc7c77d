/// <summary>
/// Base for active and passive skills, holding the ID, table index, level, job type and warning
/// type that every skill carries, and declaring the operations subclasses implement. The table
/// constructor skips the skill-tree lookup for negative ids; otherwise the tree row supplies the
/// job type. ChangeLevel stores the new level and then calls the subclass Update so derived stats
/// are reloaded. Static helpers read per-level values from 1-based arrays and build localized skill
/// descriptions. Those descriptions join cool time and mana from the account's own skill inventory
/// with a level-chosen description string from the skill-tree table.
/// </summary>
public abstract class SkillData : Data<SkillData>
{
	public enum SkillTypes
	{
		Active = 1,
		Passive = 2,
	}

	public abstract SkillTypes SkillType { get; }

	public abstract string IconPath { get; protected set; }

	public abstract string Name { get; protected set; }

	public abstract int Mana { get; }

	public abstract bool Compare(SkillData rhs);

	public abstract bool Update(SkillData rhs);

	public abstract bool Verify();

	public abstract bool IsFullCount();

	public abstract bool Check();

	public abstract void Reset();

	/// <summary>
	/// A null rhs leaves every field at its default.
	/// </summary>
	protected SkillData(SkillData rhs)
	{
		if (rhs != null)
		{
			ID = rhs.ID;
			TableIndex = rhs.TableIndex;
			Level = rhs.Level;
			JobType = rhs.JobType;
			warningType = rhs.warningType;
		}
	}

	/// <summary>
	/// Runs before the subclass constructor body, so ID, TableIndex and Level are already set when
	/// the subclass loads its table data.
	/// </summary>
	protected SkillData(int id, int tableIndex, SkillFactor factor)
	{
		Assign(id, tableIndex, factor);
	}

	public int ID { get; private set; }

	public int TableIndex { get; private set; }

	public int Level { get; private set; }

	public AvatarData.JobType JobType { get; private set; }

	public int warningType { get; private set; }

	/// <summary>
	/// Level must be stored before Update(this), because Update reads Level back from the instance
	/// it is given.
	/// </summary>
	public void ChangeLevel(int level)
	{
		Level = level;
		Update(this);
	}

	public void ChangeName(string name)
	{
		Name = name;
	}

	public void ChangeWarningType(int warningType)
	{
		this.warningType = warningType;
	}

	/// <summary>
	/// Looks up the active-skill table by TableIndex itself, not through the skill tree. When no
	/// row matches, it returns a readable message instead of a location id.
	/// </summary>
	public string GetPetSkillLocID()
	{
		BS_SKILL_ACTIVE bS_SKILL_ACTIVE = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILL_ACTIVE>(TableIndex);
		if (bS_SKILL_ACTIVE != null)
		{
			return bS_SKILL_ACTIVE.skillNameLoc.ToString();
		}
		return "Not Found Skill Index : " + ToString();
	}

	/// <summary>
	/// For a negative id, no table is read and JobType keeps its default. For a non-negative id
	/// whose tree row is missing, nothing is assigned at all.
	/// </summary>
	private void Assign(int id, int tableIndex, SkillFactor factor)
	{
		if (id < 0)
		{
			ID = id;
			TableIndex = tableIndex;
			Level = factor.Level;
			warningType = 0;
			return;
		}
		BS_SKILLTREE_INFO bS_SKILLTREE_INFO = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILLTREE_INFO>(tableIndex);
		if (bS_SKILLTREE_INFO != null)
		{
			ID = id;
			TableIndex = tableIndex;
			Level = factor.Level;
			JobType = AvatarData.GetJobType(bS_SKILLTREE_INFO.charClassType);
			warningType = 0;
		}
	}

	/// <summary>
	/// Unknown numbers, including 0, fall back to Active.
	/// </summary>
	public static SkillTypes GetSkillType(int index)
	{
		switch (index)
		{
		case 1:
			return SkillTypes.Active;
		case 2:
			return SkillTypes.Passive;
		default:
			return SkillTypes.Active;
		}
	}

	/// <summary>
	/// Levels are 1-based. Example: with {10, 20, 30}, level 2 gives 20, while level 0 or 4 gives
	/// 0.
	/// </summary>
	public static int GetIntFromArray(int[] array, int level)
	{
		if (level > 0 && level <= array.Length)
		{
			return array[level - 1];
		}
		return 0;
	}

	/// <summary>
	/// Stored values are thousandths. Example: 1500 at a valid level gives 1.5f; an out-of-range
	/// level gives 1f, a neutral multiplier, rather than 0.
	/// </summary>
	public static float GetFloatFromArray(int[] array, int level)
	{
		if (level > 0 && level <= array.Length)
		{
			return array[level - 1] / 1000f;
		}
		return 1f;
	}

	/// <summary>
	/// Returns an empty string when skillData is null or its tree row is missing. Otherwise it
	/// gives the formatted cool time, then a newline and the first description string.
	/// </summary>
	public static string GetSkillExplainPet(SkillActiveData skillData)
	{
		string text = string.Empty;
		BS_SKILLTREE_INFO bS_SKILLTREE_INFO = (skillData != null) ? MonoSingleton<Document>.Instant.Table.FindData<BS_SKILLTREE_INFO>(skillData.TableIndex) : null;
		if (skillData != null && bS_SKILLTREE_INFO != null)
		{
			text = string.Format(Localization.instance.Get("400010"), skillData.Spec.coolTime) + Localization.instance.Get("400011") + "[-]";
			text = text + "\n" + Localization.instance.Get(bS_SKILLTREE_INFO.skillDescLoc[0].ToString());
		}
		return text;
	}

	/// <summary>
	/// Same content as GetSkillExplainPet, but joined by " / " on one line instead of a newline.
	/// </summary>
	public static string GetSkillExplainPetCard(SkillActiveData skillData)
	{
		string text = string.Empty;
		BS_SKILLTREE_INFO bS_SKILLTREE_INFO = (skillData != null) ? MonoSingleton<Document>.Instant.Table.FindData<BS_SKILLTREE_INFO>(skillData.TableIndex) : null;
		if (skillData != null && bS_SKILLTREE_INFO != null)
		{
			text = string.Format(Localization.instance.Get("400010"), skillData.Spec.coolTime) + Localization.instance.Get("400011") + "[-] / ";
			text += Localization.instance.Get(bS_SKILLTREE_INFO.skillDescLoc[0].ToString());
		}
		return text;
	}

	/// <summary>
	/// The cool-time and mana lines appear only when a network session exists and the account owns
	/// the skill. The description is then chosen by level.
	/// </summary>
	public static string GetSkillExplainPlayer(int level, int treeTableIndex)
	{
		string text = string.Empty;
		if (MonoSingleton<NetworkSession>.Verify())
		{
			SkillActiveData skillActiveData = (SkillActiveData)MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.FindDataByTableIndex(treeTableIndex);
			if (skillActiveData != null)
			{
				text = string.Format(Localization.instance.Get("400010"), skillActiveData.Spec.coolTime) + Localization.instance.Get("400011") + "[-]\n";
				text = text + string.Format(Localization.instance.Get("400020"), skillActiveData.Spec.manaValue) + "[-]\n";
			}
		}
		BS_SKILLTREE_INFO bS_SKILLTREE_INFO = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILLTREE_INFO>(treeTableIndex);
		// Description index is level minus one, capped at 2 and floored at 0. Example: level 1
		// gives 0, level 2 gives 1, level 5 gives 2, and level 0 gives 0.
		if (level >= 3)
		{
			text = text + "\n" + Localization.instance.Get(bS_SKILLTREE_INFO.skillDescLoc[2].ToString());
		}
		else
		{
			text = text + "\n" + Localization.instance.Get(bS_SKILLTREE_INFO.skillDescLoc[((level - 1 > 0) ? (level - 1) : 0)].ToString());
		}
		return text;
	}

	public static string GetSkillExplainPlayerByTree(int level, int treeTableIndex)
	{
		return GetSkillExplainPlayerByTree(level, treeTableIndex, isNext: false);
	}

	/// <summary>
	/// With isNext false, shows the owned skill's current cool time and mana. With isNext true, it
	/// shows the values the account reports for the given level. Both are one line, joined by " /
	/// ".
	/// </summary>
	public static string GetSkillExplainPlayerByTree(int level, int treeTableIndex, bool isNext)
	{
		string text = string.Empty;
		if (MonoSingleton<NetworkSession>.Verify())
		{
			SkillActiveData skillActiveData = (SkillActiveData)MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.FindDataByTableIndex(treeTableIndex);
			if (skillActiveData != null)
			{
				if (!isNext)
				{
					text = string.Format(Localization.instance.Get("400010"), skillActiveData.Spec.coolTime) + Localization.instance.Get("400011") + "[-] / ";
					text = text + string.Format(Localization.instance.Get("400020"), skillActiveData.Spec.manaValue) + "[-]";
				}
				else
				{
					AvatarData.NextActiveSkillSpecStruct nextActiveSkillSpec = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetNextActiveSkillSpec(skillActiveData.SkillIndex, treeTableIndex, level);
					text = string.Format(Localization.instance.Get("400010"), nextActiveSkillSpec.coolTime) + Localization.instance.Get("400011") + "[-] / ";
					text = text + string.Format(Localization.instance.Get("400020"), nextActiveSkillSpec.manaValue) + "[-]";
				}
			}
		}
		BS_SKILLTREE_INFO bS_SKILLTREE_INFO = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILLTREE_INFO>(treeTableIndex);
		if (level >= 3)
		{
			text = text + "\n" + Localization.instance.Get(bS_SKILLTREE_INFO.skillDescLoc[2].ToString());
		}
		else
		{
			text = text + "\n" + Localization.instance.Get(bS_SKILLTREE_INFO.skillDescLoc[((level - 1 > 0) ? (level - 1) : 0)].ToString());
		}
		return text;
	}
}
