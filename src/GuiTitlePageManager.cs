/// <summary>
/// Title page click callback named for a CRC check.
/// </summary>
public interface GuiTitlePageManager
{
	void OnClickCheckCRC();
}
