using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Skill choice of an automatic fighter. A skill is usable while running, off cool time and paid
/// for by the current mana; the best one reaches the most characters by its weight. Phase skills
/// fire once each when the fighter's health falls to their limit (percent).
/// </summary>
public sealed class CharacterPattern : MonoBehaviour
{
	private class Entry
	{
		public SkillActiveData skill;
		public int weight;
		public int coolTime;
	}

	private class Phase
	{
		public SkillActiveData skill;
		public int limit;
		public bool done;
	}

	private CharacterPatternManager manager;
	private List<Entry> entryList = new List<Entry>();
	private List<Phase> phaseList = new List<Phase>();
	private bool running = false;
	private bool coolTimeControl = false;
	private bool phaseWait = false;

	public void SetManager(CharacterPatternManager manager)
	{
		this.manager = manager;
	}

	public void Play()
	{
		running = true;
	}

	public void Stop()
	{
		running = false;
	}

	public bool IsRunning()
	{
		return running;
	}

	/// <summary>
	/// With control on, a chosen skill waits its spec's cool time in turns before it is usable
	/// again.
	/// </summary>
	public void SetCoolTimeControl(bool control)
	{
		coolTimeControl = control;
	}

	public void InsertSkill(SkillActiveData skill)
	{
		InsertSkill(skill, 1);
	}

	public void InsertSkill(SkillActiveData skill, int weight)
	{
		Entry entry = new Entry();
		entry.skill = skill;
		entry.weight = (weight > 0) ? weight : 1;
		entryList.Add(entry);
	}

	public void InsertPhase(SkillActiveData skill, int limit)
	{
		Phase phase = new Phase();
		phase.skill = skill;
		phase.limit = limit;
		phaseList.Add(phase);
	}

	/// <summary>
	/// One turn of cool time passes.
	/// </summary>
	public void UpdatePattern()
	{
		foreach (Entry entry in entryList)
		{
			if (entry.coolTime > 0)
			{
				entry.coolTime--;
			}
		}
	}

	/// <summary>
	/// A phase skill blocks the next phase for the rest of its turn.
	/// </summary>
	public void UpdateTurn()
	{
		phaseWait = false;
	}

	public SkillActiveData GetBestSkill()
	{
		Entry best = null;
		int bestScore = 0;
		foreach (Entry entry in entryList)
		{
			if (IsUsable(entry))
			{
				int score = entry.weight * manager.GetSkillMatchCharacterCount(GetTargetType(entry.skill), entry.skill);
				if (score > bestScore)
				{
					best = entry;
					bestScore = score;
				}
			}
		}
		return Use(best);
	}

	/// <summary>
	/// A usable skill drawn at random by weight.
	/// </summary>
	public SkillActiveData GetUsableSkill()
	{
		int total = 0;
		foreach (Entry entry in entryList)
		{
			if (IsUsable(entry))
			{
				total += entry.weight;
			}
		}
		if (total > 0)
		{
			int pick = Random.Range(0, total);
			foreach (Entry entry in entryList)
			{
				if (IsUsable(entry))
				{
					pick -= entry.weight;
					if (pick < 0)
					{
						return Use(entry);
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The highest limit reached first; phases are inserted in ascending order.
	/// </summary>
	public SkillActiveData GetPhaseSkill()
	{
		if (manager == null || phaseWait)
		{
			return null;
		}
		float health = manager.GetHealthRatio(CharacterPatternTargetTypes.Self) * 100.0f;
		for (int i = phaseList.Count - 1; i >= 0; --i)
		{
			Phase phase = phaseList[i];
			if (!phase.done && health <= phase.limit)
			{
				phase.done = true;
				phaseWait = true;
				return phase.skill;
			}
		}
		return null;
	}

	private bool IsUsable(Entry entry)
	{
		if (!running || manager == null)
		{
			return false;
		}
		if (coolTimeControl && (entry.coolTime > 0 || (entry.skill.skillMemory != null && entry.skill.skillMemory.coolTime > 0)))
		{
			return false;
		}
		return manager.GetManaPoint(CharacterPatternTargetTypes.Self) >= entry.skill.Mana;
	}

	private SkillActiveData Use(Entry entry)
	{
		if (entry == null)
		{
			return null;
		}
		if (coolTimeControl)
		{
			entry.coolTime = entry.skill.Spec.coolTime;
		}
		return entry.skill;
	}

	private static CharacterPatternTargetTypes GetTargetType(SkillActiveData skill)
	{
		switch (skill.TargetType)
		{
			case SkillActiveData.TargetTypes.Self:
				return CharacterPatternTargetTypes.Self;
			case SkillActiveData.TargetTypes.SelectedEnemy:
			case SkillActiveData.TargetTypes.RandomEnemy:
			case SkillActiveData.TargetTypes.EnemyOwner:
			case SkillActiveData.TargetTypes.RandomEnemyNoTankerNoKnight:
				return CharacterPatternTargetTypes.EnemyTarget;
			case SkillActiveData.TargetTypes.AllEnemy:
			case SkillActiveData.TargetTypes.DeBuffEnemy:
				return CharacterPatternTargetTypes.EnemyTeam;
			case SkillActiveData.TargetTypes.AllyOwner:
				return CharacterPatternTargetTypes.AllyPlayer;
			default:
				return CharacterPatternTargetTypes.AllyTeam;
		}
	}
}
