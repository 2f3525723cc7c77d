/// <summary>
/// Header view of a packet buffer: the command id sits after the 2-byte length.
/// </summary>
public class MDProtocol
{
	private byte[] buffer;

	public MDProtocol(byte[] buffer)
	{
		this.buffer = buffer;
	}

	public short Cmd
	{
		get { return (short)(this.buffer[2] | (this.buffer[3] << 8)); }
	}
}
