/// <summary>
/// Arena battle kinds as the server sends them in BattleData.BattleType (rs_pvp_spot_join).
/// </summary>
public enum BattleType
{
	CardHunting	= 2,
	Pvp			= 3,
	PvpRevenge	= 4,
}
