/// <summary>
/// Which states an active skill removes, read from the stageClearAttr bits of its row.
/// </summary>
public sealed class StateClear
{
	/// <summary>
	/// Setters are private, so the flags never change once a constructor has run.
	/// </summary>
	public bool AllBuff { get; private set; }
	public bool AllDebuff { get; private set; }
	public bool AllState { get; private set; }
	public bool Stun_Sleep_Silence { get; private set; }
	public bool Toxication_Deathblow_Bleeding { get; private set; }
	public bool AttDown_DefDown { get; private set; }
	public bool AttUp_DefUp_DotHeal { get; private set; }

	/// <summary>
	/// A null rhs leaves every flag false, which gives a copy that clears nothing and whose
	/// IsEnable returns false.
	/// </summary>
	public StateClear(StateClear rhs)
	{
		if (rhs != null)
		{
			AllBuff = rhs.AllBuff;
			AllDebuff = rhs.AllDebuff;
			AllState = rhs.AllState;
			Stun_Sleep_Silence = rhs.Stun_Sleep_Silence;
			Toxication_Deathblow_Bleeding = rhs.Toxication_Deathblow_Bleeding;
			AttDown_DefDown = rhs.AttDown_DefDown;
			AttUp_DefUp_DotHeal = rhs.AttUp_DefUp_DotHeal;
		}
	}

	/// <summary>
	/// Each flag is read on its own from data, so a row with AllState set does not turn on the
	/// narrower flags; a null data throws.
	/// </summary>
	public StateClear(BS_SKILL_ACTIVE data)
	{
		AllBuff = data.CheckAttributeState(BS_SKILL_ACTIVE.StateAttributeValues.AllBuff);
		AllDebuff = data.CheckAttributeState(BS_SKILL_ACTIVE.StateAttributeValues.AllDebuff);
		AllState = data.CheckAttributeState(BS_SKILL_ACTIVE.StateAttributeValues.AllState);
		Stun_Sleep_Silence = data.CheckAttributeState(BS_SKILL_ACTIVE.StateAttributeValues.Stun_Sleep_Silence);
		Toxication_Deathblow_Bleeding = data.CheckAttributeState(BS_SKILL_ACTIVE.StateAttributeValues.Toxication_Deathblow_Bleeding);
		AttDown_DefDown = data.CheckAttributeState(BS_SKILL_ACTIVE.StateAttributeValues.AttDown_DefDown);
		AttUp_DefUp_DotHeal = data.CheckAttributeState(BS_SKILL_ACTIVE.StateAttributeValues.AttUp_DefUp_DotHeal);
	}

	/// <summary>
	/// True when the skill clears anything at all.
	/// </summary>
	public bool IsEnable()
	{
		// One set flag is enough: a row with only AttDown_DefDown set returns true.
		return AllBuff || AllDebuff || AllState || Stun_Sleep_Silence || Toxication_Deathblow_Bleeding || AttDown_DefDown || AttUp_DefUp_DotHeal;
	}
}
