/// <summary>
/// Single parameterless callback that is raised when a cool time ends.
/// </summary>
public interface GuiCoolTimeManager
{
	void EndCoolTime();
}
