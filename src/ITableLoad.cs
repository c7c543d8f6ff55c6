// Stand-in for the game's table row interface (no Unity here): a row reads its columns from a ByteBuffer.

/// <summary>
/// A table row that reads its own columns, in file order, and returns the key it is found by.
/// </summary>
public interface ITableLoad
{
	/// <summary>
	/// Reads one row from the buffer and returns its key (int, uint or string).
	/// </summary>
	object Load(ByteBuffer byteBuffer);
}
