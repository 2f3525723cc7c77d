using System.Collections.Generic;

/// <summary>
/// Packets received on the socket's I/O thread, waiting for the main thread; both sides lock.
/// </summary>
public class MDPacketQueue
{
	private Queue<MDPacket> queue = new Queue<MDPacket>();

	public bool Empty
	{
		get { lock (this.queue) { return this.queue.Count == 0; } }
	}

	public void Enqueue(byte[] buffer, int offset, int size)
	{
		MDPacket packet = new MDPacket(buffer, offset, size);
		lock (this.queue)
		{
			this.queue.Enqueue(packet);
		}
	}

	public MDPacket Dequeue()
	{
		lock (this.queue)
		{
			return this.queue.Dequeue();
		}
	}
}
