using System.Text;

public static class MD5
{
	/// <summary>
	/// The MD5 hash of the UTF-8 text as 32 lower-case hex digits.
	/// </summary>
	public static string Encryption(string text)
	{
		byte[] hash = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text));
		StringBuilder builder = new StringBuilder();
		foreach (byte b in hash)
		{
			builder.Append(b.ToString("x2"));
		}
		return builder.ToString();
	}
}
