/// <summary>
/// Stats a character gained by enchanting, as the server reports them; shown apart and added on
/// top of the computed ability.
/// </summary>
public sealed class BonusAbility
{
	public int attackByEnchant;
	public int defenceByEnchant;
	public int healthByEnchant;
	public int manaByEnchant;

	public BonusAbility()
	{
	}

	public BonusAbility(BonusAbility rhs)
	{
		if (rhs != null)
		{
			attackByEnchant = rhs.attackByEnchant;
			defenceByEnchant = rhs.defenceByEnchant;
			healthByEnchant = rhs.healthByEnchant;
			manaByEnchant = rhs.manaByEnchant;
		}
	}
}
