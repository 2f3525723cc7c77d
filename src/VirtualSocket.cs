using UnityEngine;

/// <summary>
/// The socket of a simulation run: it connects at once, reporting it on the next Update as
/// MDSocket does, and takes every packet without a server. The packet handler is kept for the
/// handlers NetworkSession registers; replies come from the scenes' own local answers.
/// </summary>
public sealed class VirtualSocket : MonoBehaviour, NetworkSocket
{
	private MDPacketHandler packetHandler = new MDPacketHandler();
	private MDPacket lastPacket;
	private NetworkSocketManager manager;
	private bool connected;
	private bool notifyConnected;

	public MDPacketHandler PacketHandler
	{
		get { return this.packetHandler; }
	}

	public bool IsConnected()
	{
		return this.connected;
	}

	public void Disconnect()
	{
		this.connected = false;
		if (this.manager != null)
		{
			this.manager.Disconnected();
		}
	}

	public void Connect(
		NetworkSocketManager manager,
		string ip,
		short port)
	{
		this.manager = manager;
		this.connected = true;
		this.notifyConnected = true;
	}

	/// <summary>
	/// Always accepted, so NetworkSession never starts a reconnect over a real socket.
	/// </summary>
	public bool Send(MDPacket packet)
	{
		this.lastPacket = packet;

		return true;
	}

	public MDPacket GetLastPacket()
	{
		return this.lastPacket;
	}

	private void Update()
	{
		if (this.notifyConnected)
		{
			this.notifyConnected = false;
			if (this.manager != null)
			{
				this.manager.Connected(true);
			}
		}
	}
}
