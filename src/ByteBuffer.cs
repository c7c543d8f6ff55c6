// Stand-in for the game's table byte reader (no Unity here): little-endian numbers and fixed-width UTF-8 strings.
using System;
using System.Text;

/// <summary>
/// Reads the exported table bytes front to back. Numbers are little-endian; a string column is a
/// fixed number of bytes of UTF-8 padded with zero bytes.
/// </summary>
public class ByteBuffer
{
	private readonly byte[] bytes;
	private int pos;

	public ByteBuffer(byte[] data)
	{
		bytes = data;
	}

	private int Take(int n)
	{
		int start = pos;
		pos += n;
		return start;
	}

	public byte ReadByte()
	{
		return bytes[Take(1)];
	}

	public short ReadShort()
	{
		int p = Take(2);
		return (short)(bytes[p] | (bytes[p + 1] << 8));
	}

	public ushort ReadUShort()
	{
		int p = Take(2);
		return (ushort)(bytes[p] | (bytes[p + 1] << 8));
	}

	public int ReadInt()
	{
		int p = Take(4);
		return bytes[p] | (bytes[p + 1] << 8) | (bytes[p + 2] << 16) | (bytes[p + 3] << 24);
	}

	public uint ReadUInt()
	{
		return (uint)ReadInt();
	}

	public long ReadLong()
	{
		uint lo = ReadUInt();
		uint hi = ReadUInt();
		return (long)(((ulong)hi << 32) | lo);
	}

	public float ReadFloat()
	{
		return BitConverter.Int32BitsToSingle(ReadInt());
	}

	/// <summary>
	/// Reads a column of width bytes: UTF-8 text up to the first zero byte.
	/// </summary>
	public string ReadString(int width)
	{
		int p = Take(width);
		int len = 0;
		while (len < width && bytes[p + len] != 0)
		{
			len++;
		}
		return Encoding.UTF8.GetString(bytes, p, len);
	}
}
