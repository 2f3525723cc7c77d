/// <summary>
/// Holds the six title strings for an arena battle's start, win and lose screens, each read from a
/// localization key. Every property stays null until Initialize runs, and only this class can set
/// them.
/// </summary>
public sealed class BattleTextArena
{
	#region Constant

	#endregion

	#region Field
	#endregion

	#region Property

	public string StartMainTitle
	{
		get;
		private set;
	}

	public string StartSubTitle
	{
		get;
		private set;
	}

	public string WinMainTitle
	{
		get;
		private set;
	}

	public string WinSubTitle
	{
		get;
		private set;
	}

	public string LoseMainTitle
	{
		get;
		private set;
	}

	public string LoseSubTitle
	{
		get;
		private set;
	}

	#endregion

	#region Constructor

	public BattleTextArena()
	{
	}

	#endregion

	/// <summary>
	/// Call once Localization.instance is ready. All three subtitles read the same key, so only the
	/// main titles differ by outcome.
	/// </summary>
	public void Initialize()
	{
        StartMainTitle = Localization.instance.Get("10145"); // 등장
		StartSubTitle = Localization.instance.Get("10124"); // 아레나 배틀
		WinMainTitle = Localization.instance.Get("10147"); // 승리
		WinSubTitle = Localization.instance.Get("10124"); // 아레나 배틀
		LoseMainTitle =Localization.instance.Get("10149"); // 패배
		LoseSubTitle = Localization.instance.Get("10124"); // 아레나 배틀
	}
}
