using System.Collections.Generic;

/// <summary>
/// Command id to handler table. Registering a command again replaces its handler, since Reset
/// registers every handler once more on the new socket.
/// </summary>
public class MDPacketHandler
{
	public delegate void ProtocolFunc(MDPacket packet);

	private Dictionary<short, ProtocolFunc> functions = new Dictionary<short, ProtocolFunc>();

	public void AddFunction(short cmd, ProtocolFunc func)
	{
		this.functions[cmd] = func;
	}

	/// <summary>
	/// Null when nothing is registered for the command.
	/// </summary>
	public ProtocolFunc GetFunction(short cmd)
	{
		ProtocolFunc func;
		this.functions.TryGetValue(cmd, out func);
		return func;
	}
}
