/// <summary>
/// Plain object singleton: the instance is made on first access and lives for the process.
/// </summary>
public class ScriptSingleton<T> where T : class, new()
{
	private static readonly object key = new object();

	private static T instant;

	public static T Instant
	{
		get
		{
			lock (key)
			{
				if (instant == null)
				{
					instant = new T();
				}
				return instant;
			}
		}
	}

	/// <summary>
	/// True once the instance exists; it is not created here.
	/// </summary>
	public static bool Verify()
	{
		return instant != null;
	}
}
