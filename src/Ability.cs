/// <summary>
/// The four battle stats of a character or monster. AvatarData sums equipment, level spec,
/// passives and enchant bonus into one Ability.
/// </summary>
public sealed class Ability
{
	public int attack;
	public int defence;
	public int health;
	public int mana;

	public Ability()
	{
	}

	public Ability(Ability rhs)
	{
		if (rhs != null)
		{
			Add(rhs);
		}
	}

	public void Add(Ability rhs)
	{
		attack += rhs.attack;
		defence += rhs.defence;
		health += rhs.health;
		mana += rhs.mana;
	}

	public void AddBonusAbility(BonusAbility bonus)
	{
		attack += bonus.attackByEnchant;
		defence += bonus.defenceByEnchant;
		health += bonus.healthByEnchant;
		mana += bonus.manaByEnchant;
	}

	/// <summary>
	/// Each stat rises by its proportion of the sum so far plus its flat value, truncated; e.g.
	/// attack 200 with 0.1 and 5 becomes 225. Call it after the base parts are added.
	/// </summary>
	public void AddPassiveAbility(PassiveAbility passive)
	{
		attack += (int)(attack * passive.attackProportion) + passive.attackValue;
		defence += (int)(defence * passive.defenceProportion) + passive.defenceValue;
		health += (int)(health * passive.maxHealthProportion) + passive.maxHealthValue;
		mana += (int)(mana * passive.maxManaProportion) + passive.maxManaValue;
	}
}
