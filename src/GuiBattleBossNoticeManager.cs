/// <summary>
/// Single parameterless callback named for closing the battle boss notice.
/// </summary>
public interface GuiBattleBossNoticeManager
{
	void CloseBossNotice();
}
