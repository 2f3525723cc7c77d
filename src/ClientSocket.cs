/*
 * Wraps an MDSocket component as a NetworkSocket: Connect records the manager and opens the
 * connection, and the socket's connect, connect-failed and disconnect events are forwarded to that
 * manager. Received packets are queued by the callback set in Awake, and Update drains that queue
 * each frame, looking up a function by the packet's command. Functions must be registered on
 * PacketHandler to receive anything, and Awake must run before Connect, Send or IsConnected, since
 * those use the socket it creates.
 */
using UnityEngine;

public sealed class ClientSocket : MonoBehaviour, NetworkSocket
{
	private MDSocket socket;
	private MDPacketQueue packetQueue = new MDPacketQueue();
	private MDPacketHandler packetHandler = new MDPacketHandler();
	private MDPacket lastPacket;
	private NetworkSocketManager manager;

	public MDPacketHandler PacketHandler
	{
		get { return this.packetHandler; }
	}

	public bool IsConnected()
	{
		return this.socket.IsConnected();
	}

	public void Disconnect()
	{
		this.socket.Disconnect();
	}

	public void Connect(
		NetworkSocketManager manager,
		string ip,
		short port)
	{
		this.manager = manager;
		this.socket.Connect(ip, (int)port);
	}

	/// <summary>
	/// Returns false without sending when not connected; true only means the buffer was handed to
	/// the socket.
	/// </summary>
	public bool Send(MDPacket packet)
	{
		if (this.socket.IsConnected())
		{
			this.socket.Send(packet.GetBuffer(), packet.Size);

			return true;
		}

		return false;
	}

	public MDPacket GetLastPacket()
	{
		return this.lastPacket;
	}

	private void Awake()
	{
		this.socket = AssetObject.InsertComponent<MDSocket>(this.gameObject);
		if (this.socket != null)
		{
			this.socket.ConnectedEvent += this.ConnectedEvent;
			this.socket.ConnectFailedEvent += this.ConnectFailedEvent;
			this.socket.DisconnectedEvent += this.DisconnectedEvent;
			this.socket.SendSuccessEvent += this.SendSuccessEvent;
			this.socket.SendFailEvent += this.SendFailEvent;
			this.socket.ReceiveFailEvent += this.ReceiveFailEvent;

			// Packets are only queued here; dispatch waits for Update, so handlers run from the
			// component's frame loop.
			this.socket.SetPacketCallback(new MDSocket.PacketCallback(this.packetQueue.Enqueue));
		}
	}

	private void OnDestroy()
	{
		if (this.socket != null)
		{
			this.socket.ConnectedEvent -= this.ConnectedEvent;
			this.socket.ConnectFailedEvent -= this.ConnectFailedEvent;
			this.socket.DisconnectedEvent -= this.DisconnectedEvent;
			this.socket.SendSuccessEvent -= this.SendSuccessEvent;
			this.socket.SendFailEvent -= this.SendFailEvent;
			this.socket.ReceiveFailEvent -= this.ReceiveFailEvent;

			if (this.socket.IsConnected())
			{
				this.socket.Disconnect();
				this.socket.Close();
				this.socket = null;
			}
		}
	}

	private void Update()
	{
		// Drains every queued packet in one frame; a packet whose command has no registered
		// function is dequeued and dropped.
		while (this.packetQueue.Empty == false)
		{
			MDPacket packet = this.packetQueue.Dequeue();
			MDProtocol protocol = new MDProtocol(packet.GetBuffer());

			MDPacketHandler.ProtocolFunc func = this.packetHandler.GetFunction(protocol.Cmd);
			if (func != null)
			{
				func(packet);
			}
		}
	}

	/// <summary>
	/// The manager is null until Connect runs, so socket events before then are ignored.
	/// </summary>
	private void DisconnectedEvent()
	{
		if (this.manager != null)
		{
			this.manager.Disconnected();
		}
	}

	private void ConnectFailedEvent()
	{
		if (this.manager != null)
		{
			this.manager.Connected(false);
		}
	}

	private void ConnectedEvent()
	{
		if (this.manager != null)
		{
			this.manager.Connected(true);
		}
	}

	private void SendSuccessEvent()
	{
	}

	private void SendFailEvent()
	{
	}

	private void ReceiveFailEvent()
	{
	}
}
