/// <summary>
/// Sum of the passive skills (or lasting states) of a character. Proportions are fractions
/// (0.1 is 10%), values are flat; elementRegistProporation is a permillage.
/// </summary>
public sealed class PassiveAbility
{
	public float maxHealthProportion;
	public int maxHealthValue;
	public float maxManaProportion;
	public int maxManaValue;
	public float attackProportion;
	public int attackValue;
	public float defenceProportion;
	public int defenceValue;
	public int successProportion;
	public int hitProportion;
	public int avoidProportion;
	public float hyperDamageProporation;
	public int hyperDamageValue;
	public int elementRegistProporation;
	public bool isHeadStart;

	public bool IsHeadStart()
	{
		return isHeadStart;
	}
}
