/*
 * Holds the account's skills and creates new ones through an ordered pair of factories, active
 * first and then passive. Each create call returns the first non-null result. Skills created
 * without an id get negative ids from a counter shared by all inventories, which sends them down
 * the id-free loading paths in the skill classes.
 */
using System.Collections.Generic;

public sealed class SkillInventory : Inventory<SkillData>
{
	/// <summary>
	/// Order matters: the active factory gets the first chance to claim a table index.
	/// </summary>
	private List<SkillDataFactory> factoryList = new List<SkillDataFactory>();

	public SkillInventory()
	{
		factoryList.Add(new SkillActiveDataFactory());
		factoryList.Add(new SkillPassiveDataFactory());
	}

	public SkillInventory(SkillInventory rhs)
	{
		factoryList.Add(new SkillActiveDataFactory());
		factoryList.Add(new SkillPassiveDataFactory());
		Assign(rhs);
	}

	/// <summary>
	/// Static, so the negative ids keep falling across every inventory instance.
	/// </summary>
	private static int localIndex;

	public SkillFactor CraeteSkillFactor(int tableIndex, int skillLevel)
	{
		return CraeteSkillFactor(tableIndex, skillLevel, 0);
	}

	/// <summary>
	/// Returns null when no factory recognizes the table index.
	/// </summary>
	public SkillFactor CraeteSkillFactor(int tableIndex, int skillLevel, int proportion)
	{
		foreach (SkillDataFactory factory in factoryList)
		{
			SkillFactor skillFactor = factory.CreateFactor(tableIndex, skillLevel, proportion);
			if (skillFactor != null)
			{
				return skillFactor;
			}
		}
		return null;
	}

	public SkillData CreateSkillData(int skillID, int skillTreeTableIndex, SkillFactor factor)
	{
		foreach (SkillDataFactory factory in factoryList)
		{
			SkillData skillData = factory.CreateData(skillID, skillTreeTableIndex, factor);
			if (skillData != null)
			{
				return skillData;
			}
		}
		return null;
	}

	public SkillData CreateSkillData(int skillTreeTableIndex, SkillFactor factor)
	{
		foreach (SkillDataFactory factory in factoryList)
		{
			// The counter drops once per factory tried. If the active factory returns null and the
			// passive one succeeds, the new id is two below the previous one, for example -1 then
			// -3.
			SkillData skillData = factory.CreateData(--localIndex, skillTreeTableIndex, factor);
			if (skillData != null)
			{
				return skillData;
			}
		}
		return null;
	}

	/// <summary>
	/// Only entries that are active skills have memory to clear; null and passive entries are
	/// skipped.
	/// </summary>
	public void ClearMemory()
	{
		foreach (SkillData data in dataList)
		{
			if (data != null && data.SkillType == SkillData.SkillTypes.Active)
			{
				SkillActiveData skillActiveData = data as SkillActiveData;
				if (skillActiveData != null)
				{
					skillActiveData.skillMemory.Clear();
				}
			}
		}
	}

	/// <summary>
	/// Appends rhs's entries in order after whatever the list already holds.
	/// </summary>
	private void Assign(SkillInventory rhs)
	{
		for (int i = 0; i < rhs.DataCount; i++)
		{
			dataList.Add(rhs.GetData(i));
		}
	}
}
