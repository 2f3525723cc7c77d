using System.IO;

/// <summary>
/// Tells whether the game's code was changed while it runs: the checksum of the game assembly
/// taken at the first check is compared with the current one.
/// </summary>
public sealed class MemoryChecker : ScriptSingleton<MemoryChecker>
{
	private uint? firstCrc;

	/// <summary>
	/// True when the code no longer matches the first check.
	/// </summary>
	public bool CheckCRC()
	{
		uint crc = 0;
		foreach (byte b in File.ReadAllBytes(typeof(MemoryChecker).Assembly.Location))
		{
			crc = (crc << 5) + crc + b;
		}
		if (firstCrc == null)
		{
			firstCrc = crc;
		}
		return crc != firstCrc;
	}
}
