using System.Collections.Generic;

/// <summary>
/// A monster's stats at one level, from its MobInfo row: ability by the row's formulas, element
/// resistance, the boss warning turn and the health limits of its phase skills.
/// </summary>
public struct MonsterSpec
{
	public int level;
	public Ability ability;
	public int resistance;
	public int warningTurn;
	public List<int> phaseList;

	public MonsterSpec(MonsterSpec rhs)
	{
		level = rhs.level;
		ability = new Ability(rhs.ability);
		resistance = rhs.resistance;
		warningTurn = rhs.warningTurn;
		phaseList = new List<int>(rhs.phaseList);
	}

	public MonsterSpec(BS_MOB_INFO information, int level)
	{
		this.level = level;
		ability = new Ability();
		ability.health = AbilityCalculator.GetValue(information.mobHpCalc, information.mobHpValue, level);
		ability.mana = AbilityCalculator.GetValue(information.mobMpCalc, information.mobMpValue, level);
		ability.attack = AbilityCalculator.GetValue(information.mobAtkCalc, information.mobAtkValue, level);
		ability.defence = AbilityCalculator.GetValue(information.mobDefCalc, information.mobDefValue, level);
		resistance = information.mobResistance;
		warningTurn = information.warningTurn;
		phaseList = new List<int>();
		for (int i = 0; i < information.phaseLimit.Length; ++i)
		{
			if (information.phaseSkill[i] != 0)
			{
				phaseList.Add(information.phaseLimit[i]);
			}
		}
	}
}
