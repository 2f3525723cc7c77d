/** 各モードのタイトルなど画面に表示されるテキストを管理 */
public sealed class BattleTextMission
{
    /// <summary>
    /// Each title is null until Initialize reads it from Localization.instance, and it keeps that
    /// value until Initialize runs again.
    /// </summary>
    public string StartMainTitle { get; private set; }
    public string StartSubTitle  { get; private set; }
    public string WinMainTitle   { get; private set; }
    public string WinSubTitle    { get; private set; }
    public string LoseMainTitle  { get; private set; }
    public string LoseSubTitle   { get; private set; }
    
    public void Initialize()
    {
        this.StartMainTitle = Localization.instance.Get("10145");
        this.StartSubTitle  = Localization.instance.Get("10146");

        this.WinMainTitle = Localization.instance.Get("10147");
        // The start, win and lose screens share one subtitle key, so all three subtitles show the
        // same text.
        this.WinSubTitle  = Localization.instance.Get("10146");

        this.LoseMainTitle = Localization.instance.Get("10149");
        this.LoseSubTitle  = Localization.instance.Get("10146");
    }
}

/// <summary>
/// Same layout as BattleTextMission, with the same main-title keys; only the subtitle key differs.
/// </summary>
public sealed class BattleTextBoss
{
    public string StartMainTitle { get; private set; }
    public string StartSubTitle  { get; private set; }
    public string WinMainTitle   { get; private set; }
    public string WinSubTitle    { get; private set; }
    public string LoseMainTitle  { get; private set; }
    public string LoseSubTitle   { get; private set; }

    public void Initialize()
    {
        this.StartMainTitle = Localization.instance.Get("10145");
        // Every subtitle here reads this one key, so changing it alters the start, win and lose
        // subtitles together.
        this.StartSubTitle  = Localization.instance.Get("10148");

        this.WinMainTitle = Localization.instance.Get("10147");
        this.WinSubTitle  = Localization.instance.Get("10148");

        this.LoseMainTitle = Localization.instance.Get("10149");
        this.LoseSubTitle  = Localization.instance.Get("10148");

    }
}
