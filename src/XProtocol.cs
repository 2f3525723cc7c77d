using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Base of every request and reply. Sync lists the fields once and serves both directions:
/// ProcessPacket writes them into an empty packet and reads them from a filled one. Numbers are
/// little-endian, a string is a 2-byte byte count and UTF-8, a list is a 2-byte count and its
/// items.
/// </summary>
public abstract class XProtocol
{
	private delegate void SyncItem<T>(ref T value);

	protected short m_Protocol;

	private MDPacket m_Packet;
	private bool m_Reading;

	public short ProtocolID
	{
		get { return this.m_Protocol; }
	}

	public abstract void Sync();

	public void ProcessPacket(MDPacket packet)
	{
		this.m_Packet = packet;
		this.m_Reading = packet.Size > 0;
		this.Sync();
		this.m_Packet = null;
	}

	/// <summary>
	/// With the header, starts at the packet's front: the length (set by SyncEnd) and the command.
	/// </summary>
	protected void SyncBegin(bool header = true)
	{
		if (header)
		{
			this.m_Packet.Offset = 0;
			this.Number(0, 2);
			this.Number((ulong)this.m_Protocol, 2);
		}
	}

	protected void SyncEnd(bool header = true)
	{
		if (header && this.m_Reading == false)
		{
			this.m_Packet.Seal();
		}
	}

	protected void Sync(ref byte value) { value = (byte)this.Number(value, 1); }
	protected void Sync(ref sbyte value) { value = (sbyte)this.Number((ulong)value, 1); }
	protected void Sync(ref short value) { value = (short)this.Number((ulong)value, 2); }
	protected void Sync(ref ushort value) { value = (ushort)this.Number(value, 2); }
	protected void Sync(ref int value) { value = (int)this.Number((ulong)value, 4); }
	protected void Sync(ref uint value) { value = (uint)this.Number(value, 4); }
	protected void Sync(ref long value) { value = (long)this.Number((ulong)value, 8); }
	protected void Sync(ref float value) { value = BitConverter.Int32BitsToSingle((int)this.Number((ulong)BitConverter.SingleToInt32Bits(value), 4)); }

	protected void Sync(ref string value)
	{
		byte[] text = this.m_Reading ? null : Encoding.UTF8.GetBytes(value ?? string.Empty);
		int count = (int)this.Number(this.m_Reading ? 0 : (ulong)text.Length, 2);
		int at = this.m_Reading ? this.m_Packet.Read(count) : this.m_Packet.Write(count);
		if (this.m_Reading)
			value = Encoding.UTF8.GetString(this.m_Packet.GetBuffer(), at, count);
		else
			Buffer.BlockCopy(text, 0, this.m_Packet.GetBuffer(), at, count);
	}

	protected void Sync(ref List<byte> value) { this.SyncList(ref value, this.Sync); }
	protected void Sync(ref List<sbyte> value) { this.SyncList(ref value, this.Sync); }
	protected void Sync(ref List<ushort> value) { this.SyncList(ref value, this.Sync); }
	protected void Sync(ref List<int> value) { this.SyncList(ref value, this.Sync); }
	protected void Sync(ref List<long> value) { this.SyncList(ref value, this.Sync); }
	protected void Sync(ref List<string> value) { this.SyncList(ref value, this.Sync); }

	/// <summary>
	/// A null list is written as empty; reading always makes a list.
	/// </summary>
	private void SyncList<T>(ref List<T> list, SyncItem<T> sync)
	{
		int count = (int)this.Number(this.m_Reading || list == null ? 0 : (ulong)list.Count, 2);
		if (this.m_Reading)
			list = new List<T>(count);
		for (int i = 0; i < count; i++)
		{
			T item = this.m_Reading ? default(T) : list[i];
			sync(ref item);
			if (this.m_Reading)
				list.Add(item);
		}
	}

	/// <summary>
	/// Writes the low bytes of value, or reads that many bytes and returns them.
	/// </summary>
	private ulong Number(ulong value, int bytes)
	{
		int at = this.m_Reading ? this.m_Packet.Read(bytes) : this.m_Packet.Write(bytes);
		byte[] buffer = this.m_Packet.GetBuffer();
		if (this.m_Reading)
		{
			value = 0;
			for (int i = bytes - 1; i >= 0; i--)
				value = (value << 8) | buffer[at + i];
		}
		else
		{
			for (int i = 0; i < bytes; i++)
				buffer[at + i] = (byte)(value >> (8 * i));
		}
		return value;
	}
}
