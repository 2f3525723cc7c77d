/// <summary>
/// Single parameterless callback for closing the attendance popup.
/// </summary>
public interface GuiLoginBonusPopupManager
{
	void PushedAttendancePopupClose();
}
