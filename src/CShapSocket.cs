/*
 * Base Unity component holding a TCP client socket: subclasses supply connect, send, receive and
 * disconnect, and Close tears the socket down.
 */
using System;
using System.Net.Sockets;
using UnityEngine;

public abstract class CShapSocket : MonoBehaviour
{
	protected Socket			m_Socket;
	protected Socket			m_Listen;

	abstract public void Connect(string IP, int Port);
	abstract public void Send(byte[] Buffer, int Length);
	abstract public void Receive();
	abstract public void Disconnect();

	protected void CreateSocket(ProtocolType Type)
	{
		m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, Type);
	}

	virtual public void Close()
	{
		if (null != m_Socket)
		{
			if (true == m_Socket.Connected)
			{
				// Shut down send and receive.
				m_Socket.Shutdown(SocketShutdown.Both);
			}
			m_Socket.Close();
			// Nulling the field is what makes IsClose return true.
			m_Socket = null;
		}
	}

	public bool IsClose()
	{
		return (null == m_Socket) ? true : false;
	}
}
