/// <summary>
/// Turns left before an active skill can be used again, kept across a battle reload through
/// BattleMemory.
/// </summary>
public sealed class SkillMemory
{
	public int coolTime { get; private set; }

	public SkillMemory()
	{
	}

	public SkillMemory(SkillMemory rhs)
	{
		if (rhs != null)
		{
			coolTime = rhs.coolTime;
		}
	}

	public void Clear()
	{
		coolTime = 0;
	}

	/// <summary>
	/// Starts the cool time after a use; a count of 0 or less leaves the skill ready.
	/// </summary>
	public void Reset(int count)
	{
		coolTime = (count > 0) ? count : 0;
	}

	/// <summary>
	/// One turn passes; false when nothing was left to count down.
	/// </summary>
	public bool Decrease()
	{
		if (coolTime > 0)
		{
			coolTime--;
			return true;
		}
		return false;
	}

	public void ReadMemory(string key)
	{
		coolTime = MonoSingleton<BattleMemory>.Instant.ReadValue(key + "SkillCoolTime");
	}

	public void WriteMemory(string key)
	{
		MonoSingleton<BattleMemory>.Instant.WriteValue(key + "SkillCoolTime", coolTime);
	}
}
