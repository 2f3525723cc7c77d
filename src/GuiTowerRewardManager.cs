/// <summary>
/// Single parameterless callback for the tower reward OK button.
/// </summary>
public interface GuiTowerRewardManager
{
	void PushedTowerRewardOK();
}
