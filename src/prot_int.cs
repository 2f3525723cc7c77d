/// <summary>
/// An int kept in memory only masked with a key that changes on every write, so a memory scanner
/// searching for the plain value does not find it. Remove wipes it when its owner is released.
/// </summary>
public class prot_int
{
	private static System.Random random = new System.Random();

	private int key;
	private int masked;

	public prot_int(int value)
	{
		this.Assign(value);
	}

	public void Assign(int value)
	{
		lock (random)
		{
			this.key = random.Next(int.MinValue, int.MaxValue);
		}
		this.masked = value ^ this.key;
	}

	public void Remove()
	{
		this.key = 0;
		this.masked = 0;
	}

	public static implicit operator int(prot_int value)
	{
		return value.masked ^ value.key;
	}

	public static implicit operator prot_int(int value)
	{
		return new prot_int(value);
	}
}
