using System;

/// <summary>
/// One message as it goes over the socket: a 2-byte little-endian length counting the whole
/// packet, the 2-byte command id, then the fields in the order XProtocol.Sync visits them. A new
/// packet is empty and is written into; a packet copied from the socket is full and is read.
/// </summary>
public class MDPacket
{
	public const int SIZE = 4096;
	public const int HEADER = 4;

	private byte[] buffer;
	private int size;

	/// <summary>
	/// Position of the next field for XProtocol's Sync calls.
	/// </summary>
	public int Offset;

	public MDPacket()
	{
		this.buffer = new byte[SIZE];
	}

	/// <summary>
	/// Copies the bytes, since the socket clears its buffer once the callback returns.
	/// </summary>
	public MDPacket(byte[] src, int offset, int size)
	{
		this.buffer = new byte[size];
		this.size = size;
		Buffer.BlockCopy(src, offset, this.buffer, 0, size);
	}

	public int Size
	{
		get { return this.size; }
	}

	public byte[] GetBuffer()
	{
		return this.buffer;
	}

	/// <summary>
	/// Makes room for count bytes at Offset and returns where they go.
	/// </summary>
	public int Write(int count)
	{
		int at = this.Offset;
		if (at + count > ushort.MaxValue)
		{
			throw new InvalidOperationException("Packet larger than its 16-bit length field");
		}
		if (at + count > this.buffer.Length)
		{
			Array.Resize(ref this.buffer, Math.Max(at + count, this.buffer.Length * 2));
		}
		this.Offset += count;
		return at;
	}

	/// <summary>
	/// Returns where the next count bytes are, failing past the end of the packet.
	/// </summary>
	public int Read(int count)
	{
		int at = this.Offset;
		if (at + count > this.size)
		{
			throw new IndexOutOfRangeException("Read past the end of the packet");
		}
		this.Offset += count;
		return at;
	}

	/// <summary>
	/// Ends writing: the size becomes what was written and the length field is set to it.
	/// </summary>
	public void Seal()
	{
		this.size = this.Offset;
		this.buffer[0] = (byte)this.size;
		this.buffer[1] = (byte)(this.size >> 8);
	}
}
