/*
 * Holds one chapter record, keyed by its int index. The other tables reference it through their
 * chapter numbers.
 */
using UnityEngine;
public class SChapterTable : ITableLoad
{
    public object Load(ByteBuffer byteBuffer)
    {
        index = byteBuffer.ReadInt();
        // When byStatic is false, GetStageTables builds stage keys 1..stage_num for the chapter
        // from this value.
        stage_num = byteBuffer.ReadInt();
        reward = byteBuffer.ReadString(128);
        scene = byteBuffer.ReadString(128);
        name = byteBuffer.ReadString(64);
        desc = byteBuffer.ReadString(256);
        return index;
    }
    public int index;
    public string reward=string.Empty;
    public string scene = string.Empty;
    public int stage_num;
    public string name = string.Empty;
    public string desc = string.Empty;
}
