/*
 * Reads 32-bit and 64-bit integers and length-prefixed UTF-8 strings in sequence from a
 * TextAsset's bytes, advancing one shared offset. A read that would run past the end sets the
 * offset to -1. After that, IsReadable is false, so every later read fails too.
 */
using UnityEngine;
using System;
using System.Text;

// 二进制文件读取器
public sealed class TextAssetReader
{
	private static readonly int InvalideValue = -1;
	
	private byte[] buffer;
	private int stringBufferSize;
	/// <summary>
	/// -1 marks a reader with no data or one that has been invalidated; only the constructor, given
	/// a non-null asset, sets it to 0.
	/// </summary>
	private int offset = InvalideValue;
	
	public TextAssetReader(TextAsset asset, int stringBufferSize)
	{
		if (asset != null)
		{
			this.buffer = asset.bytes;
			this.offset = 0;
			
			this.stringBufferSize = stringBufferSize;
		}
	}
	
	public bool IsReadable()
	{
		if (this.buffer != null)
		{
			int length = this.buffer.Length;
			// An offset equal to Length also counts as unreadable, so a reader that has consumed
			// every byte fails further reads without being set to -1.
			return this.offset >= 0 && this.offset < length;
		}
		
		return false;
	}
	
	#region type
	// 读取一个32位整型数据
	public int ReadInt32()
	{
		if (IsReadable())
		{
			int dataSize = 4; // int是4字节
			
			// Example: a 10-byte buffer at offset 8 has 2 bytes left, so a 4-byte read fails and
			// the reader is invalidated.
			if (dataSize <= (this.buffer.Length - this.offset))
			{
				int result = System.BitConverter.ToInt32(this.buffer, this.offset);
				this.offset += dataSize;
				return result;
			}
			else
			{
				this.offset = InvalideValue;
			}
		}
		
		// A failed read returns -1, which callers cannot tell apart from a stored value of -1.
		return InvalideValue;
	}
	
	// 读取一个64位整型数据
	public Int64 ReadInt64()
	{
		if (IsReadable())
		{
			int dataSize = 8; // long是8字节
			
			if (dataSize <= (this.buffer.Length - this.offset))
			{
				Int64 result = System.BitConverter.ToInt64(this.buffer, this.offset);
				this.offset += dataSize;
				return result;
			}
			else
			{
				this.offset = InvalideValue;
			}
		}
		
		return InvalideValue;
	}
	
	#endregion
	#region string
	// 读取一个字符串
	public string ReadString()
	{
		// The 4-byte length prefix comes first; if it can't be read, the offset is already -1, so
		// the next call returns null.
		int bufferSize = ReadInt32();
		return ReadString(bufferSize);
	}
	
	// 读取一个字符串
	public string ReadString(int bufferSize)
	{
		if (IsReadable())
		{
			int dataSize = bufferSize;
			
			if (dataSize <= (this.buffer.Length - this.offset))
			{
				string result = GetString(dataSize);
				this.offset += dataSize;
				return result;
			}
			else
			{
				this.offset = InvalideValue;
			}
		}
		
		return null;
	}
	
	// 内部调用
	private string GetString(int size)
	{
		// Decodes UTF-8 up to the first zero byte, yet the caller skips all size bytes. No zero
		// byte within size decodes all size bytes.
		for (int i = 0; i < size; i++)
		{
			if (this.buffer[this.offset + i] == 0)
			{
				string result = Encoding.UTF8.GetString(this.buffer, this.offset, i);
				return result;
			}
		}
		
		return size > 0 ? Encoding.UTF8.GetString(this.buffer, this.offset, size) : null;
	}
	#endregion
}
