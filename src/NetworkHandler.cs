/// <summary>
/// Relays four connection notifications to whatever subscribed to its events; each Call method
/// invokes its event and does nothing when nobody is subscribed, with subscribers running
/// synchronously in subscription order. NetworkBehaviour subscribes through the NetworkSession
/// singleton's Handler.
/// </summary>
public sealed class NetworkHandler
{
	public delegate void _EventConnected(bool connected);
	public event _EventConnected EventConnected;

	public delegate void _EventDisconnected();
	public event _EventDisconnected EventDisconnected;

	public delegate void _EventReconnected();
	public event _EventReconnected EventReconnected;

	public delegate void _EventVerifyVersion();
	public event _EventVerifyVersion EventVerifyVersion;

	public void CallConnected(bool connected)
	{
		if (this.EventConnected != null)
		{
			this.EventConnected(connected);
		}
	}

	public void CallDisconnected()
	{
		if (this.EventDisconnected != null)
		{
			this.EventDisconnected();
		}
	}

	public void CallReconnected()
	{
		if (this.EventReconnected != null)
		{
			this.EventReconnected();
		}
	}

	public void CallVerifyVersion()
	{
		if (this.EventVerifyVersion != null)
		{
			this.EventVerifyVersion();
		}
	}
}
