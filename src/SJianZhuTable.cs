/*
 * Holds a building's id, name and tili, read in that order; GetJianZhu and GetAllJianZhu serve
 * these records.
 */
using UnityEngine;

public class SJianZhuTable : ITableLoad
{
    public object Load(ByteBuffer byteBuffer)
    {
        id = byteBuffer.ReadString(16);
        name = byteBuffer.ReadString(32);
        tili = byteBuffer.ReadInt();
        return id;
    }

    public string id = string.Empty;
    public string name = string.Empty;
    public int tili;
}
