// Stand-in for the game's table container (no Unity here): rows of one exported table, by key.
using System.Collections.Generic;

/// <summary>
/// All rows of one table. File layout: an int (little-endian) row count, then that many rows,
/// each read by T.Load column by column. Rows are keyed by what Load returns; integer keys match
/// by value whatever their type, so an int finds a row keyed by a uint.
/// </summary>
public class ConfigTableBase<T> where T : ITableLoad, new()
{
	private readonly Dictionary<object, T> datas = new Dictionary<object, T>();

	public void Load(byte[] bytes)
	{
		datas.Clear();
		ByteBuffer buffer = new ByteBuffer(bytes);
		int count = buffer.ReadInt();
		for (int i = 0; i < count; i++)
		{
			T row = new T();
			// A repeated key keeps the last row, as an export with duplicate ids would.
			datas[Key(row.Load(buffer))] = row;
		}
	}

	/// <summary>
	/// The row with this key, or null (default) when there is none.
	/// </summary>
	public T FindRecord(object key)
	{
		T row;
		if (key != null && datas.TryGetValue(Key(key), out row))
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

	// int and uint keys are kept as long, so 3 finds the row keyed by 3u.
	private static object Key(object key)
	{
		if (key is uint u)
		{
			return (long)u;
		}
		if (key is int i)
		{
			return (long)i;
		}
		return key;
	}
}
