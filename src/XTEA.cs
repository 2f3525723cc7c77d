using System;

/// <summary>
/// Each call transforms one 64-bit block in place; key must hold four words.
/// </summary>
public static class XTEA
{
	public static readonly UInt32 ITERATION_COUNT = 32;
	public static readonly UInt32 Delta = 0x9e3779b9;

	// PURPOSE: Encrypt (value1,value2) input vector using the XTEA cipher with a given key and 32 iterations.
	// INPUTS:  value1, value2 (two UInt32s - 64 bit input vector)
	//          key (array of four UInt32s - 128 bit key)
	// OUTPUT:  output overwrites value1 and value2
	public static void Encryption(ref UInt32 value1, ref UInt32 value2, UInt32[] key)
	{
		UInt32 y = value1, z = value2, sum = 0;

		for (UInt32 i = 0; i < ITERATION_COUNT; i++)
		{
			// Here + binds tighter than ^, giving (mix + z) ^ (sum + key word); sum & 3 picks the
			// word.
			y += (z << 4 ^ z >> 5) + z ^ sum + key[sum & 3];
			sum += Delta;
			z += (y << 4 ^ y >> 5) + y ^ sum + key[sum >> 11 & 3];
		}

		value1 = y;
		value2 = z;
	}

	// PURPOSE: Decrypt (value1,value2) input vector using the XTEA cipher with a given key and 32 iterations.
	// INPUTS:  value1, value2 (two UInt32s - 64 bit input vector)
	//          key (array of four UInt32s - 128 bit key)
	// OUTPUT:  output overwrites value1 and value2
	public static void Decryption(ref UInt32 value1, ref UInt32 value2, UInt32[] key)
	{
		// Delta * 32 wraps modulo 2^32 to the sum left by encryption; the steps then run in
		// reverse.
		UInt32 y = value1, z = value2, sum = Delta * ITERATION_COUNT;

		for (UInt32 i = 0; i < ITERATION_COUNT; i++)
		{
			z -= (y << 4 ^ y >> 5) + y ^ sum + key[sum >> 11 & 3];
			sum -= Delta;
			y -= (z << 4 ^ z >> 5) + z ^ sum + key[sum & 3];
		}

		value1 = y;
		value2 = z;
	}
}
