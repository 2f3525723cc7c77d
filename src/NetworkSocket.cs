/// <summary>
/// Socket contract: connect with a NetworkSocketManager, an ip and a short port, then send and read
/// MDPackets, or disconnect.
/// </summary>
public interface NetworkSocket
{
	MDPacketHandler PacketHandler
	{
		get;
	}

	bool IsConnected();

	void Disconnect();

	void Connect(NetworkSocketManager manager, string ip, short port);

	bool Send(MDPacket Packet);

	MDPacket GetLastPacket();
}
