/// <summary>
/// Connection callbacks: Connected reports the outcome as a bool, and Disconnected takes no
/// arguments.
/// </summary>
public interface NetworkSocketManager
{
	void Connected(bool connected);

	void Disconnected();
}
