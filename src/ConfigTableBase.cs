// Stand-in for the game's table container (no Unity here): rows of one exported table, by key.
using System;
using System.Collections.Generic;

/// <summary>
/// All rows of one table. File layout: an int (little-endian) row count, then that many rows,
/// each read by T.Load column by column. Rows are keyed by what Load returns; integer keys match
/// by value whatever their type, so an int finds a row keyed by a uint.
/// </summary>
public class ConfigTableBase<T> where T : ITableLoad, new()
{
	private readonly Dictionary<object, T> datas = new Dictionary<object, T>(new KeyComparer());

	public void Load(byte[] bytes)
	{
		datas.Clear();
		ByteBuffer buffer = new ByteBuffer(bytes);
		if (buffer.Remaining < 4)
		{
			return;
		}
		int count = buffer.ReadInt();
		for (int i = 0; i < count; i++)
		{
			T row = new T();
			object key = row.Load(buffer);
			if (key == null)
			{
				continue;
			}
			// A repeated key keeps the last row, as an export with duplicate ids would.
			datas[key] = row;
		}
		if (buffer.Remaining != 0)
		{
			// Bytes left over mean the row class reads a different layout than the file has.
			UnityEngine.Debug.LogWarning("ConfigTableBase<" + typeof(T).Name + "> " + buffer.Remaining + " bytes left after " + count + " rows");
		}
	}

	/// <summary>
	/// The row with this key, or null (default) when there is none.
	/// </summary>
	public T FindRecord(object key)
	{
		T row;
		if (key != null && datas.TryGetValue(key, out row))
		{
			return row;
		}
		return default(T);
	}

	/// <summary>
	/// Every row by key, in file order.
	/// </summary>
	public Dictionary<object, T> GetAllData()
	{
		return datas;
	}

	/// <summary>
	/// Integer keys compare by value (int 3 equals uint 3); anything else by Equals.
	/// </summary>
	private class KeyComparer : IEqualityComparer<object>
	{
		private static bool AsInteger(object o, out long v)
		{
			switch (o)
			{
				case int i: v = i; return true;
				case uint u: v = u; return true;
				case short s: v = s; return true;
				case ushort us: v = us; return true;
				case byte b: v = b; return true;
				case sbyte sb: v = sb; return true;
				case long l: v = l; return true;
			}
			v = 0;
			return false;
		}

		public new bool Equals(object x, object y)
		{
			long a, b;
			if (AsInteger(x, out a) && AsInteger(y, out b))
			{
				return a == b;
			}
			return object.Equals(x, y);
		}

		public int GetHashCode(object obj)
		{
			long v;
			if (AsInteger(obj, out v))
			{
				return v.GetHashCode();
			}
			return obj == null ? 0 : obj.GetHashCode();
		}
	}
}
