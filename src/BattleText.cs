/// <summary>
/// Holds one read-only text object per battle mode (mission, boss, arena, ranking, revenge); only
/// Initialize creates them.
/// </summary>
public sealed class BattleText
{
	#region Constant
	#endregion

	#region Field
	#endregion

	#region Property

	public BattleTextMission Mission
	{
		get;
		private set;
	}

	public BattleTextBoss Boss
	{
		get;
		private set;
	}

	public BattleTextArena Arena
	{
		get;
		private set;
	}

	public BattleTextRanking Ranking
	{
		get;
		private set;
	}

	public BattleTextRevenge Revenge
	{
		get;
		private set;
	}

	#endregion

	#region Constructor
	#endregion

	#region Method

	/// <summary>
	/// Every property is null until this runs. Each object is filled right after it is created, and
	/// calling this again replaces all five with fresh lookups.
	/// </summary>
	public void Initialize()
	{
		Mission = new BattleTextMission();
		Mission.Initialize();

		Boss = new BattleTextBoss();
		Boss.Initialize();

		Arena = new BattleTextArena();
		Arena.Initialize();

		Ranking = new BattleTextRanking();
		Ranking.Initialize();

		Revenge = new BattleTextRevenge();
		Revenge.Initialize();
	}

	#endregion
}
