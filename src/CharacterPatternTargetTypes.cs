/// <summary>
/// Five pattern targets: self, ally team, ally player, enemy team, enemy target.
/// </summary>
public enum CharacterPatternTargetTypes
{
	Self,
	AllyTeam,
	AllyPlayer,
	EnemyTeam,
	EnemyTarget
}
