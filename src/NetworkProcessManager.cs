/// <summary>
/// Single parameterless callback named for the server coming online.
/// </summary>
public interface NetworkProcessManager
{
	void ServerOnLine();
}
