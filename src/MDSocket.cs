/*
 * Asynchronous TCP client component that hands length-prefixed packets to a registered callback.
 * Connect replaces the socket and starts BeginConnect. On success, ConnectCallback stores the
 * socket in m_Listen and posts the first read, and each successful ReceiveCallback posts the next
 * one. Connect and disconnect results go into the Notify flags and are raised as events from
 * Update, while send and receive failures raise their events inside the callbacks.
 */
using System;
using System.Net.Sockets;
using UnityEngine;

public sealed class MDSocket : CShapSocket 
{
	public delegate	void	ConnectionEvent();
	public delegate void	PacketCallback(byte[] Buffer, int Offset, int Size);

	private bool			NotifyConnected		= false;
	private bool			NotifyDisconnected	= false;
	private byte[]			m_Buffer;
	private int				m_ReceivedSize		= 0;
	private int				m_FinalOffset		= 0;
	private PacketCallback	m_PacketCallbackFunc;

	public event ConnectionEvent ConnectedEvent;
	public event ConnectionEvent ConnectFailedEvent;
	public event ConnectionEvent DisconnectedEvent;
	public event ConnectionEvent SendSuccessEvent;
	public event ConnectionEvent SendFailEvent;
	public event ConnectionEvent ReceiveFailEvent;

	//MonoBehaviour for Unity
	void Awake()
	{
		// Holds 32 times MDPacket.SIZE bytes; a declared packet length above this is rejected in
		// ReceiveCallback.
		m_Buffer = new byte[MDPacket.SIZE * 32];
		CreateSocket(ProtocolType.Tcp);

		NotifyConnected = false;
	}

	void OnDestroy()
	{
		Close();
	}

	public override void Connect(string IP, int Port)
	{
		try
		{
			if (null != m_Socket)
			{
				// Closing and creating a fresh socket lets Connect run again on a component that
				// still holds a socket.
				Close();
				CreateSocket(ProtocolType.Tcp);

				NotifyConnected = false;

				m_Socket.BeginConnect(IP, Port, new AsyncCallback(ConnectCallback), m_Socket);
			}
			else
			{
				// m_Socket is null after Close, so in that state Connect reports failure instead
				// of connecting.
				if (null != ConnectFailedEvent)
				{
					ConnectFailedEvent();
				}
			}
		}
		catch (SocketException e)
		{
			Debug.Log(e.Message);
			if (null != ConnectFailedEvent)
			{
				ConnectFailedEvent();
			}
		}
	}

	public override void Send(byte[] Buffer, int Size)
	{
		try
		{
			m_Socket.BeginSend(Buffer, 0, Size, SocketFlags.None, new AsyncCallback(SendCallback), m_Socket);
		}
		catch (SocketException e)
		{
			Debug.Log(e.Message);
			if (null != SendFailEvent)
			{
				SendFailEvent();
			}
		}
	}

	public override void Receive()
	{
		// Reads into the free tail of m_Buffer, after any partial packet already kept at its
		// start.
		m_Listen.BeginReceive(m_Buffer, m_ReceivedSize, m_Buffer.Length - m_ReceivedSize, SocketFlags.None, new AsyncCallback(ReceiveCallback), m_Listen);
	}

	public override void Disconnect()
	{
		if (null != m_Socket)
		{
			if (true == m_Socket.Connected)
			{
				// DisconnectCallback sets the flag once the asynchronous disconnect finishes; an
				// unconnected socket is reported on the next Update instead.
				NotifyDisconnected = false;

				m_Socket.Shutdown(SocketShutdown.Both);
				m_Socket.BeginDisconnect(false, new AsyncCallback(DisconnectCallback), m_Socket);
			}
			else
			{
				NotifyDisconnected = true;
			}
		}
	}

	public override void Close()
	{
		base.Close();
	}

	public bool IsConnected()
	{
		if (null != m_Socket)
		{
			return m_Socket.Connected;
		}

		return false;
	}

	public void SetPacketCallback(PacketCallback Callback)
	{
		m_PacketCallbackFunc = Callback;
	}

	//Callback function
	private void ConnectCallback(IAsyncResult AsyncResult)
	{
		// AsyncState is the socket that began this connect, which may no longer be m_Socket if
		// Connect ran again.
		Socket socket = (Socket)AsyncResult.AsyncState;
		// Both branches set the flag, and Update checks IsConnected to choose ConnectedEvent or
		// ConnectFailedEvent.
		if (true == socket.Connected)
		{
			socket.EndConnect(AsyncResult);
			m_Listen = socket;
			Receive();

			NotifyConnected = true;
		}
		else
		{
			NotifyConnected = true;
		}
	}

	private void SendCallback(IAsyncResult AsyncResult)
	{
		int Sent = 0;
		try
		{
			Socket socket = (Socket)AsyncResult.AsyncState;
			Sent = socket.EndSend(AsyncResult);
		}
		catch (SocketException e)
		{
			Debug.Log(e.Message);
			if (null != SendFailEvent)
			{
				SendFailEvent();
			}
			return;
		}
		catch (ObjectDisposedException)
		{
			// The socket was closed, or replaced by a new connection, while the send was in flight.
			return;
		}
		if (0 < Sent)
		{
			if (null != SendSuccessEvent)
			{
				SendSuccessEvent();
			}
		}

		Debug.Log("Completed to send packet : " + Sent.ToString() + "bytes");
	}

	private void ReceiveCallback(IAsyncResult AsyncResult)
	{
		try
		{
			Socket socket = (Socket)AsyncResult.AsyncState;
			int received = socket.EndReceive(AsyncResult);

			// A zero-byte read means the connection closed; no further read is posted. It is
			// reported on the next Update, unless the socket was replaced by a new connection.
			if (0 == received)
			{
				if (socket == m_Socket)
				{
					m_ReceivedSize	= 0;
					m_FinalOffset	= 0;
					NotifyDisconnected = true;
				}
				return;
			}
			m_ReceivedSize += received;

			int packetLength	= 0;
			bool bContinue		= true;

			while (true == bContinue)
			{
				if (2 < m_ReceivedSize)
				{
					// Each packet begins with a two-byte little-endian length that counts the
					// whole packet, header included; bytes 0x05 0x00 mean a five-byte packet.
					packetLength = (m_Buffer[m_FinalOffset]) | (m_Buffer[m_FinalOffset + 1] << 8);
					if (2 > packetLength || m_Buffer.Length < packetLength)
					{
						Debug.Log("Invalid packet length : " + packetLength.ToString());
						if (null != ReceiveFailEvent)
						{
							ReceiveFailEvent();
						}

						Disconnect();
						return;
					}

					if (packetLength <= m_ReceivedSize)
					{
						if (null != m_PacketCallbackFunc)
						{
							m_PacketCallbackFunc(m_Buffer, m_FinalOffset, packetLength);
						}
						// The bytes are zeroed after the callback returns, so the callback must
						// copy anything it keeps.
						Array.Clear(m_Buffer, m_FinalOffset, packetLength);

						// With 12 bytes held and a 5-byte packet at offset 0, the offset moves to
						// 5 and 7 bytes remain for the next pass.
						m_FinalOffset  += packetLength;
						m_ReceivedSize -= packetLength;

						if (0 == m_ReceivedSize)
						{
							bContinue		= false;
							m_FinalOffset	= 0;
						}
					}
					else
					{
						// 한개의 패킷이 수신되지 않았다.
						Buffer.BlockCopy(m_Buffer, m_FinalOffset, m_Buffer, 0, m_ReceivedSize);
						// The partial packet now starts at index 0, so the next read appends
						// directly after it.
						m_FinalOffset	= 0;
						bContinue		= false;
					}
				}
				else
				{
					if (0 != m_FinalOffset)
					{
						Buffer.BlockCopy(m_Buffer, m_FinalOffset, m_Buffer, 0, m_ReceivedSize);
						m_FinalOffset	= 0;
					}
					bContinue = false;
				}
			}

			Receive();
		}
		catch (SocketException e)
		{
			if (null != ReceiveFailEvent)
			{
				ReceiveFailEvent();
			}

			Disconnect();
			Debug.Log(e.Message);
		}
	}

	private void DisconnectCallback(IAsyncResult AsyncResult)
	{
		try
		{
			Socket socket = (Socket)AsyncResult.AsyncState;
			socket.EndDisconnect(AsyncResult);
			Debug.Log("Disconnected");
		}
		catch (SocketException e)
		{
			Debug.Log(e.Message);
		}

		try
		{
			// Close nulls m_Socket, so IsConnected returns false and Connect reports failure from
			// then on.
			Close();
		}
		catch (SocketException e)
		{
			Debug.Log(e.Message);
		}

		NotifyDisconnected = true;
	}

	/// <summary>
	/// Runs on Unity's main thread and turns flags set by socket callbacks into events, clearing
	/// each flag once it is handled.
	/// </summary>
	private void Update() 
	{
		if (true == NotifyConnected)
		{
			if (true == IsConnected())
			{
				if (null != ConnectedEvent)
				{
					ConnectedEvent();
				}
			}
			else
			{
				if (null != ConnectFailedEvent)
				{
					ConnectFailedEvent();
				}
			}

			NotifyConnected = false;
		}

		if (true == NotifyDisconnected)
		{
			if (null != DisconnectedEvent)
			{
				DisconnectedEvent();
			}

			NotifyDisconnected = false;
		}
	}
}
