/// <summary>
/// Arena state of the session.
/// </summary>
public sealed class ArenaData
{
	public ArenaHuntingCharListData HuntingCharListData { get; private set; }

	public ArenaData()
	{
		HuntingCharListData = new ArenaHuntingCharListData();
	}
}
