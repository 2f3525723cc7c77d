// Namespaces that callers name with a using; the protocol classes themselves are global.
namespace NetworkProtocol
{
	/// <summary>
	/// The global rs_set_event under the name GuiFrame uses for a reply it raises itself.
	/// </summary>
	public class rs_set_event : global::rs_set_event
	{
	}
}

namespace NetLibSession
{
}

namespace ClientCommon
{
}

namespace Network
{
}
